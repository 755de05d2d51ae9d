/*
 * Options screen that loads and applies volume settings and offers leaving to the lobby, title or
 * desktop behind one shared confirmation pop-up. Volume sliders start from PlayerPrefs, defaulting
 * to 1, and each change is forwarded to GlobalAudioManager. OpenPopUp binds the pop-up's yes
 * button to one of the three exit actions. Each exit saves first; the lobby and title exits hide
 * the player, camera and global UI, start the scene transition and close all windows.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionWindow : BasicWindow
{
    public Slider masterVolSlider;
    public Slider bgmVolSlider;
    public Slider seVolSlider;

    public GameObject quitPopUp;
    public Button quitPopUpYesBUtton;

    private void OnEnable()
    {
        masterVolSlider.value = PlayerPrefs.GetFloat("MasterVol", 1);
        bgmVolSlider.value = PlayerPrefs.GetFloat("BgmVol", 1);
        seVolSlider.value = PlayerPrefs.GetFloat("SeVol", 1);
    }

    public void BackButton()
    {
        Close(true);
    }

    public override void Close(bool value)
    {
        // Time scale is restored on every close, whichever path closes this window.
        Time.timeScale = 1.0f;
        base.Close(value);
    }

    public void OnChangeMasterVolume()
    {
        GlobalAudioManager.Instance.SetMasterVol(masterVolSlider.value);
    }

    public void OnChangeBGMVolume()
    {
        GlobalAudioManager.Instance.SetBGMVol(bgmVolSlider.value);
    }

    public void OnChangeSEVolume()
    {
        GlobalAudioManager.Instance.SetSEVol(seVolSlider.value);
    }

    public void OpenPopUp(int index)
    {
        quitPopUp.SetActive(true);
        // Old listeners are removed so only the chosen action runs; an index other than 0 to 2
        // leaves the yes button with no action.
        quitPopUpYesBUtton.onClick.RemoveAllListeners();
        if(index == 0)
        {
            quitPopUpYesBUtton.onClick.AddListener(GoToLobby);
        }
        else if (index == 1)
        {
            quitPopUpYesBUtton.onClick.AddListener(QuitTheGame);
        }
        else if (index == 2)
        {
            quitPopUpYesBUtton.onClick.AddListener(GoToTitle); // 타이틀
        }
    }

    public void ClosePopUp()
    {
        quitPopUp.SetActive(false);
        
    }

    public void GoToTitle()
    {
        ClosePopUp();
        // Saving happens before the player and camera are disabled and the scene changes.
        SaveMgr.Instance.SaveAll();

        if(GlobalAudioManager.Instance != null)
        {
            GlobalAudioManager.Instance.StopBGM(true, 0.3f);
        }

        // The target scene must be set before TransitionOut starts the transition.
        GlobalManager.Instance.transitionEffect.OutConfig.SceneToLoad = "Title";

        // Hiding and unblocking both canvas groups keeps the in-game UI from showing or catching
        // input during the transition.
        GlobalManager.Instance.globalGroup.cg.blocksRaycasts = false;
        GlobalManager.Instance.globalGroup.cg.alpha = 0.0f;
        GlobalManager.Instance.controllerGroup.cg.blocksRaycasts = false;
        GlobalManager.Instance.controllerGroup.cg.alpha = 0.0f;

        GlobalManager.Instance.transitionEffect.TransitionOut();

        GlobalManager.Instance.playerObj.gameObject.SetActive(false);
        GlobalManager.Instance.cameraObj.gameObject.SetActive(false);

        // 활성화된 적 전부 풀링하기
        if (PathologicalGames.PoolManager.Pools.ContainsKey("Enemy"))
        {
            PathologicalGames.PoolManager.Pools["Enemy"].DespawnAll();
        }

        Close(true);
        GlobalManager.Instance.AllDisablePlayer();
        WindowMgr.Instance.CloseAllWindows();
    }

    public void GoToLobby()
    {
        SaveMgr.Instance.SaveAll();
        ClosePopUp();

        // 로비에 갈 경우 체력을 회복 시키는 페널티 적용
        if (GlobalAudioManager.Instance != null)
        {
            GlobalAudioManager.Instance.StopBGM(true, 0.3f);
        }

        // Returns to the last recorded town instead of a fixed scene.
        GlobalManager.Instance.transitionEffect.OutConfig.SceneToLoad = GlobalManager.Instance.lastTownName;

        PlayerMovement.Instance.PlayerStatRecovery();

        GlobalManager.Instance.playerObj.gameObject.SetActive(false);
        GlobalManager.Instance.cameraObj.gameObject.SetActive(false);

        GlobalManager.Instance.globalGroup.cg.blocksRaycasts = false;
        GlobalManager.Instance.globalGroup.cg.alpha = 0.0f;
        GlobalManager.Instance.controllerGroup.cg.blocksRaycasts = false;
        GlobalManager.Instance.controllerGroup.cg.alpha = 0.0f;

        GlobalManager.Instance.transitionEffect.TransitionOut();

        GlobalManager.Instance.AllDisablePlayer();
        Close(true);
        WindowMgr.Instance.CloseAllWindows();
    }

    public void QuitTheGame()
    {
        SaveMgr.Instance.SaveAll();

        // Application.Quit does nothing in the Unity editor, so the save is the only visible
        // effect there.
        Application.Quit();
    }

}
