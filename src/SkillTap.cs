/*
 * Lets the player assign learned active skills to joystick slots, where an index of -1 marks an
 * empty slot. Awake builds one hidden change button per active and passive skill from a prefab. A
 * slot click opens the change popup for that slot, a skill click opens the confirm popup, and its
 * yes button calls ChangeSkillSlot. ChangeSkillSlot moves the skill into the slot and redraws all
 * slots with normal or composing icons.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class SkillTap : MonoBehaviour
{
    public PlayerSlotSystem[] joyStickSlots;

	public Sprite nullIcon;
	[Header("Active Skill")]
	public Button normalSkillBtn;
	public Button composeSkillBtn;
	public Button[] slots;
	Image[] slotImages;


	[Space]
	public GameObject prefabSkillChangeButton;

	[Space]
	public GameObject[] popUps;		//0: PopUp-ChangeSkill	1: popUpChangeConfirmYes

	[Header("PopUp-ChangeSkill")]
	public Transform activeSkillView;
	public Button activeSkillOffBtn;
	Image[] activeSkillImages;

	Button[] activeSkillButtons;

	public Transform passiveSkillView;
	public Button passiveSkillOffBtn;
	Button[] passiveSkillButtons;


	public Button popUpChangeConfirmYes;

	public Text popUpChangeText;


	[Header("PopUp-OpenNewSlot")]
	public Button popUpOpenSlotConfrimYes;

	[Header("Passive Skill")]
	public Sprite sourcePassiveOpenedSlotImage;
	public Sprite sourcePassiveLockedSlotImage;
	public Image[] passiveSkillSlotImages;
	public Button[] passiveSkillSlotBtns;

	private void Awake()
    {
        InstantiateButtons();
    }
    private void OnEnable()
	{
		// Every popup is closed on enable, so the tab opens on the slot view.
		for (int i = 0; i < popUps.Length; i++)
		{
			BackFromPopUp(i);
		}
		ShowNormalSkillSlots();
		
    }

	/// <summary>
	/// 팝업을 닫음
	/// </summary>
	/// <param name="index">팝업 인덱스</param>
	public void BackFromPopUp(int index)
	{
		popUps[index].SetActive(false);
	}

	/// <summary>
	/// 스킬을 바꾸는 버튼을 스킬 개수만큼 생성함
	/// </summary>
	private void InstantiateButtons()
	{
		ActiveSkill[] activeData = GlobalSkillManager.Instance.activeSkillData;
		activeSkillImages = new Image[activeData.Length];
		activeSkillButtons = new Button[activeData.Length];

		for (int i = 0; i < activeData.Length; i++)
		{
			GameObject button = Instantiate(prefabSkillChangeButton, activeSkillView);
			Button btn = button.GetComponent<Button>();
			// The prefab's first two Text children take the name and the description, in that
			// order.
			Text[] txts = button.GetComponentsInChildren<Text>();

			// 부모: ID 2: 아이콘
			activeSkillImages[i] = button.GetComponentsInChildren<Image>()[2];
			activeSkillButtons[i] = btn;

			txts[0].text = activeData[i].skillName;
			txts[1].text = activeData[i].skillDescription;

			// Buttons start hidden; InitActiveSkillButtons later shows the learned ones.
			button.SetActive(false);
		}

		PassiveSkil[] passiveData = GlobalSkillManager.Instance.passiveSkillData;
		passiveSkillButtons = new Button[passiveData.Length];

		for (int i = 0; i < passiveData.Length; i++)
		{
			GameObject button = Instantiate(prefabSkillChangeButton, passiveSkillView);
			Button btn = button.GetComponent<Button>();
			Text[] txts = button.GetComponentsInChildren<Text>();

			button.GetComponentsInChildren<Image>()[2].sprite = passiveData[i].skillIcon;
			passiveSkillButtons[i] = btn;

			txts[0].text = passiveData[i].skillName;
			txts[1].text = passiveData[i].skillDescription;

			button.SetActive(false);
		}
		// slotImages[i] pairs with slots[i] and is read with joyStickSlots' i, so slots needs at
		// least as many entries as joyStickSlots.
		slotImages = new Image[slots.Length];
		for (int i = 0; i < slots.Length; i++)
		{
			slotImages[i] = slots[i].GetComponent<Image>();
		}
	}

	/// <summary>
	/// 가장 처음 슬롯을 보여줄 때
	/// </summary>
	public void ShowNormalSkillSlots()
    {
        // With no learned skills, the slots keep their previous sprites and listeners.
        if (PlayerMovement.Instance.pSkill.playerActiveSkill.Count == 0)
        {
            return;
        }
		for (int i = 0; i < joyStickSlots.Length; i++)
		{
			// slotNum copies i for the listener. The listener reads joyStickSlots[slotNum].index
			// when clicked, not when added, so it follows later slot changes.
			int slotNum = i;

			if (joyStickSlots[i].index == -1)
			{
				slotImages[i].sprite = nullIcon;
			}
			else
			{
				slotImages[i].sprite = GlobalSkillManager.Instance.activeSkillData[PlayerMovement.Instance.pSkill.playerActiveSkill[joyStickSlots[i].index].activeSkillIndexID].skillIcon;				
			}
			slots[i].onClick.RemoveAllListeners();
			slots[i].onClick.AddListener(() => { OpenPopUpActiveSkillView(joyStickSlots[slotNum].index, slotNum, false); });
		}	
	}
	/// <summary>
	/// 장착 스킬 변경 창에서 '루틴 조합 가능 스킬'을 보여주고 있을 때
	/// </summary>
	public void ShowComposeSkillSlots()
    {
        if (PlayerMovement.Instance.pSkill.playerActiveSkill.Count == 0)
        {
            return;
        }
		// Mirrors ShowNormalSkillSlots, but uses composingSkillIcon and passes compose true, so
		// later changes keep the composing view.
		for (int i = 0; i < joyStickSlots.Length; i++)
		{
			int slotNum = i;

			if (joyStickSlots[i].index == -1)
			{
				slotImages[i].sprite = nullIcon;
			}
			else
			{
				slotImages[i].sprite = GlobalSkillManager.Instance.activeSkillData[PlayerMovement.Instance.pSkill.playerActiveSkill[joyStickSlots[i].index].activeSkillIndexID].composingSkillIcon;
			}
			slots[i].onClick.RemoveAllListeners();
			slots[i].onClick.AddListener(() => { OpenPopUpActiveSkillView(joyStickSlots[slotNum].index, slotNum, true); });
		}
	}

	/// <summary>
	/// 장착가능한 모든 ActiveSkill 버튼을 활성화
	/// </summary>
	private void InitActiveSkillButtons()
	{
		List<ActiveSkillData> lists = PlayerMovement.Instance.pSkill.playerActiveSkill;

		for (int i = 0; i < lists.Count; i++)
		{
			// This runs on every popup open, so a button hidden below for the slot's current skill
			// reappears on the next open.
			activeSkillButtons[lists[i].activeSkillIndexID].gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// 스킬 장착변경 팝업을 여는 버튼을 눌렀을 때
	/// </summary>
	/// <param name="index">스킬 ID</param>
	/// <param name="slotNum">제이스틱 스킬을 장착하는 슬롯 번호</param>
	/// <param name="compose">ActiveSkillView를 보여줄지, 매개체 스킬을 보여줄지 판단하는 변수. true:ComposeSkillView, false:ActiveSkillView</param>
	public void OpenPopUpActiveSkillView(int index, int slotNum, bool compose)
	{
		activeSkillView.gameObject.SetActive(true);
		passiveSkillView.gameObject.SetActive(false);
		popUps[0].SetActive(true);

		InitActiveSkillButtons();

        for (int i = 0; i < activeSkillButtons.Length; i++)
        {
            // Every button is rewired on each open, so its listener carries the current slotNum
            // and compose.
            int _index = i;
            activeSkillButtons[i].onClick.RemoveAllListeners();
            activeSkillButtons[i].onClick.AddListener(() => { OpenPopUpChangeA_SkillConfirm(_index, slotNum, compose); });

			if (compose)
			{
				activeSkillImages[i].sprite = GlobalSkillManager.Instance.activeSkillData[i].composingSkillIcon;
			}
			else
			{
				activeSkillImages[i].sprite = GlobalSkillManager.Instance.activeSkillData[i].skillIcon;
			}
        }


        activeSkillOffBtn.onClick.RemoveAllListeners();
        // The skill already in the slot is hidden from the list and the off button is offered,
        // which confirms with -1 to empty the slot. An empty slot hides the off button.
        if (index != -1)
		{
            activeSkillButtons[index].gameObject.SetActive(false);
			activeSkillOffBtn.gameObject.SetActive(true);
            // The off button passes compose false, so unequipping redraws the slots with normal
            // icons even from the composing view.
            activeSkillOffBtn.onClick.AddListener(() => { OpenPopUpChangeA_SkillConfirm(-1, slotNum, false); });
        }
        else if (index == -1)
        {
            activeSkillOffBtn.gameObject.SetActive(false);
        }
    }

	/// <summary>
	/// 스킬 장착변경 컨펌을 여는 버튼을 눌렀을 때
	/// </summary>
	/// <param name="index">스킬 ID</param>
	/// <param name="slotNum">제이스틱 스킬을 장착하는 슬롯 번호</param>
	/// <param name="compose">ActiveSkillView를 보여줄지, 매개체 스킬을 보여줄지 판단하는 변수. true:ComposeSkillView, false:ActiveSkillView</param>
    public void OpenPopUpChangeA_SkillConfirm(int index, int slotNum, bool compose)
	{
		
		popUps[1].SetActive(true);

		popUpChangeConfirmYes.onClick.RemoveAllListeners();
		popUpChangeConfirmYes.onClick.AddListener(() => { ChangeSkillSlot(index, slotNum, compose); });
		

        // A chosen skill shows the old and new names, using the fixed empty-slot label when the
        // slot is empty. For -1, the unequip text is used.
        if (index != -1)
        {
            if (joyStickSlots[slotNum].index != -1)
            {
                popUpChangeText.text = SetChangeText(GlobalSkillManager.Instance.activeSkillData[joyStickSlots[slotNum].index].skillName, GlobalSkillManager.Instance.activeSkillData[index].skillName);
            }
            else
            {
                popUpChangeText.text = SetChangeText("빈 스킬 슬롯", GlobalSkillManager.Instance.activeSkillData[index].skillName);
            }
        }
        else if (index == -1)
        {
            popUpChangeText.text = "장착중인 스킬을 해제합니다.";
        }

    }
	/// <summary>
	/// ChangeConfirm 팝업에 들어갈 텍스트를 수정하는 메소드. 스킬 이름에 색상 입힘
	/// </summary>
	/// <param name="before">이전의 스킬</param>
	/// <param name="after">이후의 스킬</param>
	/// <returns>StringBuilder로 만든 텍스트</returns>
	private string SetChangeText(string before, string after)
	{
		StringBuilder sb = new StringBuilder();

		// Each name is wrapped in a rich-text color span with angle brackets, then a fixed joining
		// word and a line break.
		sb.Append("<color=#587CFFFF> <");
		sb.Append(before);
		sb.Append("> </color>");
		sb.Append("을\n");


		sb.Append("<color=#00FF00FF> <");
		sb.Append(after);
		sb.Append("> </color>");
		sb.Append("으로\n");

		sb.Append("교체합니다.");

		return sb.ToString();
	}
	/// <summary>
	/// ChangeConfirm 팝업에서 예를 눌렀을 때 호출하는 메소드
	/// </summary>
	/// <param name="index">장착할 스킬의 ID</param>
	/// <param name="slotNum">아직 장착하지 않은 슬롯의 번호</param>
	/// <param name="compose">슬롯을 조합 스킬 아이콘으로 보여줄지(true), 일반 스킬 아이콘으로 보여줄지(false)</param>
    public void ChangeSkillSlot(int index, int slotNum, bool compose)
    {
        popUps[0].SetActive(false);
        popUps[1].SetActive(false);
		
        // Clearing any slot that already holds this skill keeps each skill in at most one slot.
        // For example, equipping skill 2 in slot 1 while slot 0 holds it sets slot 0 to -1, then
        // slot 1 to 2.
        for (int i = 0; i < joyStickSlots.Length; i++)
        {
			if (joyStickSlots[i].index == index)
            {
				joyStickSlots[i].index = -1;
            }
        }
		joyStickSlots[slotNum].index = index;

		if (compose)
		{
			ShowComposeSkillSlots();
		}
		else
        {
            ShowNormalSkillSlots();
		}

	}
}
