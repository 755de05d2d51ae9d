/*
 * Runs the core-slot screen. It shows each slot as locked, empty or holding a core, unlocks slots
 * for core scraps, and swaps cores through a chain of pop-ups. Awake builds one hidden choice
 * button per core defined in the data. OnEnable closes every pop-up, redraws the slot images and
 * shows the player's stat totals. Clicking a slot calls OpenSlot, which branches on
 * PlayerInventory.myCoreSlots: a locked slot opens the unlock pop-up, an opened one opens the core
 * list. From the list, the player confirms, and ChangeSlot writes the slot, recomputes stats and
 * refreshes the texts.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class RebellTap : MonoBehaviour {
    [Header("Prefabs")]
    public GameObject prefabChoiceBtn;
    public Sprite nullIcon;

    [Header("UI : Rebelle Tap")]
    public Text totalAttack;
    public Text totalHealth;
    public Text totalArmnor;
    public Text totalAttackSpeed;
    public Text totalMoveSpeed;
    [Space]
    public Text coreName;
    public Text coreDescription;
    [Space]
    public Image[] coreSlotImages;
    public GameObject[] coreSlotLockedObjects;
    /// <summary>
    /// Scrap cost of unlocking each slot, indexed like myCoreSlots.
    /// </summary>
    public int[] requireCoreCount;


    [Header("PopUps")]
    public GameObject[] popUps;
    [Space]
    public Transform myCoreView;
    [Serializable]
    public class ChoiceButton {
        public GameObject go;
        public Button btn;
        public Image coreImage;
        public Text nameText;
        public Text descriptionText;
    }
    /// <summary>
    /// Sized to the number of cores in TextJsonData, which caps how many owned cores
    /// OpenChangeSlotPopUp can list.
    /// </summary>
    ChoiceButton[] choiceBtns;
    public Button changeEmptyBtn;
    [Space]
    public Text changeText;
    public Button changeOkBtn;
    [Space]
    public Text yourCores;
    public Text openCoreTextBody;
    public Button openOkBtn;
    public Text openOkText;

    void Awake() {
        InstantiateButtons();
    }

    void OnEnable() {
        // Each visit starts with all pop-ups hidden.
        for (int i = 0; i < popUps.Length; i++) {
            BackFromPopUp(i);
        }
        InitSlots();
        InitPlayerTotalStats();
    }

    void InstantiateButtons() {
        int count = TextJsonData.Instance.GetCoreCount();
        choiceBtns = new ChoiceButton[count];

        for (int i = 0; i < count; i++) {
            var go = Instantiate(prefabChoiceBtn, myCoreView);
            var cb = new ChoiceButton();
            // Relies on the prefab's child order. The first two Text components are the name and
            // the description. Index 2 of GetComponentsInChildren<Image>, a list that includes the
            // root, is the core icon.
            var textGroup = go.GetComponentsInChildren<Text>();

            cb.go = go;
            cb.coreImage = go.GetComponentsInChildren<Image>()[2];
            cb.btn = go.GetComponent<Button>();
            cb.nameText = textGroup[0];
            cb.descriptionText = textGroup[1];

            choiceBtns[i] = cb;
            go.SetActive(false);
        }
    }

    public void BackFromPopUp(int index) {
        popUps[index].SetActive(false);
    }

    void InitSlots() {
        // Every slot starts locked and is unlocked below for each entry other than -1. Slots
        // holding 20000 keep whatever sprite they already show.
        for (int i = 0; i < coreSlotLockedObjects.Length; i++) {
            coreSlotLockedObjects[i].SetActive(true);
        }

        for (int i = 0; i < PlayerMovement.Instance.pInventory.myCoreSlots.Length; i++) {
            //셋팅된 코어가 있다면
            if (PlayerMovement.Instance.pInventory.myCoreSlots[i] != -1) {
                coreSlotLockedObjects[i].SetActive(false);

                //비어있는 코어가 아니라면
                if (PlayerMovement.Instance.pInventory.myCoreSlots[i] != 20000) {
                    coreSlotImages[i].sprite = TextJsonData.Instance.GetCoreInfo(PlayerMovement.Instance.pInventory.myCoreSlots[i]).image;
                }
            }
        }
    }

    public void OpenSlot(int index) {
        //개방되어있는 슬롯이 없다면
        if (PlayerMovement.Instance.pInventory.myCoreSlots[index] == -1) {
            OpenNewSlotPopUp(index);
        }
        //슬롯이 개방되어있으면 바꾸기 슬롯을 보여줌
        else {
            OpenChangeSlotPopUp(index);
        }
    }

    void OpenNewSlotPopUp(int index) {
        // The Core_Scraps count decides whether the unlock can be afforded.
        int cores = PlayerMovement.Instance.pInventory.GetItemCount(ITEMS.Core_Scraps);

        popUps[2].SetActive(true);
        yourCores.text = "보유 코어: " + cores;

        //코어가 충분하다면
        if (cores >= requireCoreCount[index]) {
            StringBuilder stb = new StringBuilder();
            stb.Append("필요 코어조각 :   ");
            stb.Append("<size=28>");
            stb.Append(requireCoreCount[index]);
            stb.Append("</size>");
            stb.Append("\n\n");
            stb.Append(index + 1);
            stb.Append("번 슬롯을 개방 하시겠습니까?");
            openCoreTextBody.text = stb.ToString();
            openOkBtn.interactable = true;
            // Clearing listeners first keeps repeated opens from stacking several unlock calls on
            // the button.
            openOkBtn.onClick.RemoveAllListeners();
            openOkBtn.onClick.AddListener(() => { OpenNewSlot(index); });
            openOkText.text = "슬롯 개방";
            openOkText.color = Color.white;
        }
        else {
            StringBuilder stb = new StringBuilder();
            stb.Append("필요 코어조각 :   ");
            stb.Append("<size=28>");
            stb.Append(requireCoreCount[index]);
            stb.Append("</size>");
            stb.Append("\n\n");
            stb.Append("<코어조각> 이 ");
            stb.Append("<color=red>");
            stb.Append(requireCoreCount[index] - cores);
            stb.Append("개 부족합니다.");
            stb.Append("</color>");
            openCoreTextBody.text = stb.ToString();
            openOkBtn.interactable = false;
            openOkBtn.onClick.RemoveAllListeners();
            openOkText.text = "코어 부족";
            openOkText.color = Color.gray;
        }
    }

    void OpenNewSlot(int index) {
        // Pays the cost, then marks the slot as opened with no core (20000). Stats do not change
        // because empty slots add nothing.
        PlayerMovement.Instance.pInventory.RemoveItem(ITEMS.Core_Scraps, requireCoreCount[index]);
        BackFromPopUp(2);
        PlayerMovement.Instance.pInventory.myCoreSlots[index] = 20000;
        coreSlotLockedObjects[index].SetActive(false);
    }

    /// <summary>
    /// Fills one choice button per owned core, in the set's enumeration order, each wired to the
    /// confirmation pop-up for this slot.
    /// </summary>
    void OpenChangeSlotPopUp(int index) {
        popUps[0].SetActive(true);
        var ie = PlayerMovement.Instance.pInventory.GetCoreInventory();
        int i = 0;
        while (ie.MoveNext()) {
            // Copied per iteration so each listener captures its own id instead of reading the
            // enumerator later.
            int coreId = ie.Current;
            choiceBtns[i].go.SetActive(true);
            choiceBtns[i].btn.onClick.RemoveAllListeners();
            choiceBtns[i].btn.onClick.AddListener(() => { OpenChangeSlotConfirmPopUp(index, coreId); });
            choiceBtns[i].coreImage.sprite = TextJsonData.Instance.GetCoreInfo(ie.Current).image;
            choiceBtns[i].nameText.text = TextJsonData.Instance.GetCoreInfo(ie.Current).name;
            choiceBtns[i].descriptionText.text = TextJsonData.Instance.GetCoreInfo(ie.Current).description;
            i++;
        }
        //빈슬롯이 아닌 경우에만 이를 교체해 줄 수 있음.
        if (PlayerMovement.Instance.pInventory.myCoreSlots[index] == 20000) {
            changeEmptyBtn.gameObject.SetActive(false);
        }
        else {
            changeEmptyBtn.gameObject.SetActive(true);
            changeEmptyBtn.onClick.RemoveAllListeners();
            changeEmptyBtn.onClick.AddListener(() => { OpenChangeSlotConfirmPopUp(index, 20000); });
        }
    }

    /// <summary>
    /// Builds a colored rich-text line naming the current slot content and the new content. 20000
    /// on either side is shown with the empty-slot label.
    /// </summary>
    private void OpenChangeSlotConfirmPopUp(int index, int coreId) {
        popUps[1].SetActive(true);
        changeOkBtn.onClick.RemoveAllListeners();
        changeOkBtn.onClick.AddListener(() => { ChangeSlot(index, coreId); });
        StringBuilder stb = new StringBuilder();

        stb.Append("<color=#587CFFFF> <");
        if (PlayerMovement.Instance.pInventory.myCoreSlots[index] == 20000) {
            stb.Append("빈 슬롯");
        }
        else {
            stb.Append(TextJsonData.Instance.GetCoreInfo(PlayerMovement.Instance.pInventory.myCoreSlots[index]).name);
        }
        stb.Append("> </color> 을\n");
        stb.Append("<color=#00FF00FF> <");
        if (coreId == 20000) {
            stb.Append("빈 슬롯");
        }
        else {
            stb.Append(TextJsonData.Instance.GetCoreInfo(coreId).name);
        }
        stb.Append("> </color> 으로\n");
        stb.Append("교체합니다.");

        changeText.text = stb.ToString();
    }

    /// <summary>
    /// Clears coreId from every other slot before writing it into slot index, so a core is equipped
    /// in one slot at most. Slots {3, 20000, 5} with ChangeSlot(1, 5) become {3, 5, 20000}.
    /// Choosing 20000 empties the slot; slots already holding 20000 just stay empty.
    /// </summary>
    public void ChangeSlot(int index, int coreId) {
        BackFromPopUp(0);
        BackFromPopUp(1);
        for (int i = 0; i < PlayerMovement.Instance.pInventory.myCoreSlots.Length; i++) {
            if (PlayerMovement.Instance.pInventory.myCoreSlots[i] == coreId) {
                PlayerMovement.Instance.pInventory.myCoreSlots[i] = 20000;
                coreSlotImages[i].sprite = nullIcon;
            }
        }

        PlayerMovement.Instance.pInventory.myCoreSlots[index] = coreId;
        if (coreId != 20000) {
            coreName.text = TextJsonData.Instance.GetCoreInfo(coreId).name;
            coreDescription.text = TextJsonData.Instance.GetCoreInfo(coreId).description;
            coreSlotImages[index].sprite = TextJsonData.Instance.GetCoreInfo(coreId).image;
        }
        else if (coreId == 20000) {
            coreName.text = string.Empty;
            coreDescription.text = string.Empty;
            coreSlotImages[index].sprite = nullIcon;
        }

        // Totals are recomputed from the slots before the texts read them.
        PlayerMovement.Instance.pInventory.InitStats();
        InitPlayerTotalStats();
    }

    /// <summary>
    /// Copies the totals last computed by InitStats into the texts without recomputing them.
    /// </summary>
    void InitPlayerTotalStats() {
        totalAttack.text = PlayerMovement.Instance.pInventory.stats.totalAttack.ToString();
        totalHealth.text = PlayerMovement.Instance.pInventory.stats.totalHealth.ToString();
        totalArmnor.text = PlayerMovement.Instance.pInventory.stats.totalArmor.ToString();
        totalAttackSpeed.text = PlayerMovement.Instance.pInventory.stats.totalASpeed.ToString();
        totalMoveSpeed.text = PlayerMovement.Instance.pInventory.stats.totalMSpeed.ToString();
    }
}
