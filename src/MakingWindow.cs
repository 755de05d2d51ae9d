/*
 * Builds the core-crafting list once and lets the player spend core scraps to make a core. Awake
 * creates one hidden button per makable core, and each OnEnable closes both pop-ups and shows only
 * the cores the player does not yet own. Clicking a button fills the making pop-up for that core
 * and, if the player has enough scraps, binds the make button to Making. Making adds the core,
 * deducts its cost, shows the completion pop-up, refreshes the list and checks for the first-core
 * achievement.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class MakingWindow : BasicWindow
{
    [Space]
    public GameObject prefabMakingBtn;
    [Space]

    public Transform makableListView;

    public Text yourMoney;
    /// <summary>
    /// Core ids of the makable cores, index-matched to makableListObjs; slots after the last
    /// makable core keep 0.
    /// </summary>
    private int[] makableList;

    /// <summary>
    /// Sized to the total core count, so entries past the makable cores stay null, which is why
    /// InitBtns skips null entries.
    /// </summary>
    private GameObject[] makableListObjs;

    [Header("Pop Ups")]
    public GameObject[] popUps; // 0: making, 1: complite
    public Image coreImage;
    public Text makingName;
    public Text makingDescription;
    public Text howManyCore;

    public Button makeBtn;
    public Text makeBtnText;

    [Space]
    public Text compliteMaking;

    void Awake()
    {
        // Runs once, so the buttons persist across openings and OnEnable only toggles their
        // visibility.
        InstantiateBtns();
    }

    void OnEnable()
    {
        // Both pop-ups are hidden first so reopening the window always starts on the plain list.
        BackFromPopUps((int)MakingPopUp.Making);
        BackFromPopUps((int)MakingPopUp.Complite);
        InitBtns();
    }

    void InstantiateBtns()
    {
        // Both arrays take the full core count even though only makable cores fill them, so their
        // length is an upper bound, not the number of buttons.
        makableListObjs = new GameObject[TextJsonData.Instance.GetCoreCount()];
        makableList = new int[TextJsonData.Instance.GetCoreCount()];
        int count = 0;
        foreach (int i in TextJsonData.Instance.GetCoreKeys())
        {
            if(TextJsonData.Instance.GetCoreInfo(i).makable)
            {
                // Each button is parented under the list view, so it becomes one row of the list.
                GameObject listObj = Instantiate(prefabMakingBtn, makableListView);
                
                // The prefab's Text children are read by position: 0 is the name, 1 the
                // description and 2 the scrap requirement.
                Text[] texts = listObj.GetComponentsInChildren<Text>();
                // The click listener below captures this id, so each button opens its own core.
                int coreId = i;

                Image[] images = listObj.GetComponentsInChildren<Image>();
                // GetComponentsInChildren includes the button's own Image, and index 2 is taken as
                // the icon slot, so the prefab's hierarchy order must keep the icon there.
                images[2].sprite = TextJsonData.Instance.GetCoreInfo(i).image;

                StringBuilder boardSb = new StringBuilder();
                boardSb.Append("< ");
                boardSb.Append(TextJsonData.Instance.GetCoreInfo(i).name);
                boardSb.Append(" >");
                texts[0].text = boardSb.ToString();

                texts[1].text = TextJsonData.Instance.GetCoreInfo(i).description;
                
                StringBuilder scrapSb = new StringBuilder();
                scrapSb.Append("필요 코어 조각: ");
                scrapSb.Append(TextJsonData.Instance.GetCoreInfo(i).requireScraps);
                texts[2].text = scrapSb.ToString();

                listObj.GetComponent<Button>().onClick.AddListener(() => OpenMakingPopUp(coreId));

                makableList[count] = coreId;
                makableListObjs[count] = listObj;
                // Buttons start hidden; InitBtns decides which are shown.
                listObj.SetActive(false);
                count++;
            }
        }
    }

    public void InitBtns()
    {
        // The scrap balance is refreshed on every call, including the one after a successful
        // craft.
        yourMoney.text = "코어 조각: " + PlayerMovement.Instance.pInventory.GetItemCount(ITEMS.Core_Scraps);
        for(int i = 0; i < makableList.Length; i++)
        {
            if (makableListObjs[i] == null)
            {
                continue;
            }
            // A core the player already owns is hidden, so each core can be crafted only while it
            // is absent from coreInventory.
            if(PlayerMovement.Instance.pInventory.coreInventory.Contains(makableList[i]))
            {
                makableListObjs[i].SetActive(false);
            }
            else
            {
                makableListObjs[i].SetActive(true);
            }
        }
    }

    public void BackFromPopUps(int index)
    {
        popUps[index].SetActive(false);
    }

    public void ExitMaking()
    {
        WindowMgr.Instance.Open((int)WindowName.ChoiceWindow, false);
    }

    public void OpenMakingPopUp(int coreId)
    {
        Item_Core info = TextJsonData.Instance.GetCoreInfo(coreId);

        popUps[(int)MakingPopUp.Making].SetActive(true);
        coreImage.sprite = info.image;
        makingName.text = info.name;
        makingDescription.text = info.description;
        // Clearing old listeners keeps a previous core's Making call from staying bound to the
        // shared make button.
        makeBtn.onClick.RemoveAllListeners();

        // Example: with requireScraps 10 and 12 scraps this branch binds Making; with 4 scraps the
        // else branch shows a shortfall of 6.
        if (PlayerMovement.Instance.pInventory.GetItemCount(ITEMS.Core_Scraps) >= info.requireScraps)
        {
            StringBuilder makeTextSb = new StringBuilder();
            makeTextSb.Append("* 제작 시 코어조각 ");
            makeTextSb.Append(info.requireScraps);
            makeTextSb.Append("개를\n");
            makeTextSb.Append("소모합니다.");
            howManyCore.text = makeTextSb.ToString();
            makeBtn.onClick.AddListener(() => Making(coreId));
            makeBtnText.color = Color.white;
            makeBtnText.text = "코어 제작";
            makeBtn.interactable = true;
        }
        else
        {
            StringBuilder makeTextSb = new StringBuilder();
            makeTextSb.Append("<color=red>코어조각이 ");
            // Shortfall is the cost minus the current balance, so it is always positive in this
            // branch.
            makeTextSb.Append(info.requireScraps - PlayerMovement.Instance.pInventory.GetItemCount(ITEMS.Core_Scraps));
            makeTextSb.Append("개 부족합니다.\n");
            makeTextSb.Append("필요 코어 조각: ");
            makeTextSb.Append(info.requireScraps);
            makeTextSb.Append("개</color>");
            howManyCore.text = makeTextSb.ToString();
            makeBtnText.color = Color.gray;
            makeBtnText.text = "제작 불가";
            // With no listener bound and the button disabled, the pop-up can only be closed.
            makeBtn.interactable = false;
        }
    }

    public void Making(int coreId)
    {
        // The core is added before the count check in FirstCoreMade, so that check sees the new
        // total.
        PlayerMovement.Instance.pInventory.AddCore(coreId);

        PlayerMovement.Instance.pInventory.RemoveItem(ITEMS.Core_Scraps, TextJsonData.Instance.GetCoreInfo(coreId).requireScraps);

        BackFromPopUps((int)MakingPopUp.Making);
        popUps[(int)MakingPopUp.Complite].SetActive(true);

        StringBuilder makeTextSb = new StringBuilder();
        makeTextSb.Append("< ");
        makeTextSb.Append(TextJsonData.Instance.GetCoreInfo(coreId).name);
        makeTextSb.Append(" >이 완성됐어!\n쓸모가 있으면 좋겠는데.\n그럼, 장비 목록에 넣어놓을게.");
        compliteMaking.text = makeTextSb.ToString();

        // Refreshing hides the button of the core just made and updates the scrap balance text.
        InitBtns();
        FirstCoreMade();
    }

    public void FirstCoreMade()
    {
        // A count of exactly 1 means the core just added is the first, so the achievement
        // completion is reported only then.
        if(PlayerMovement.Instance.pInventory.coreInventory.Count == 1)
        {
            GooglePlayGameManager.Instance.Complete("ACHIEVEMENT_ID_PLACEHOLDER");
        }
    }
}
