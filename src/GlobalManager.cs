using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Singleton kept across scenes: the shared UI, prefabs, sounds and objects, the current level,
/// and the enemies' time scale (0 while time is stopped).
/// </summary>
public class GlobalManager : MonoBehaviour
{
    static GlobalManager instance;
    public static GlobalManager Instance
    {
        get { return instance; }
    }

    [HideInInspector]
    public LevelManager currentLevelManager;
    [HideInInspector]
    public float enemyGlobalTime = 1f;
    public string lastTownName;

    [Header("Objects")]
    public PlayerMovement playerObj;
    public CameraController cameraObj;
    public ScreenTransition transitionEffect;

    [Header("Prefabs")]
    public GameObject defaultDamageTextUI;
    public GameObject guardDamageTextUI;

    [Header("UI Groups")]
    public CanvasGropuFadeEvent interactionButton;
    public CanvasGropuFadeEvent defeatUI;
    public CanvasGropuFadeEvent globalGroup;
    public CanvasGropuFadeEvent controllerGroup;
    public StatsWindow statsWindow;

    [Header("Sounds")]
    public AudioClip normalClickSound;
    public AudioClip backClickSound;

    [Header("Stage Win")]
    public CanvasGropuFadeEvent stageWinUI;
    public Text stageWinExpText;
    public Text powerStatText;
    public Text armorStatText;
    public Text healthStatText;
    public GameObject skillPointNotice;

    [Header("Game Over")]
    public Text gameOverHitCountText;
    public Text gameOverSteminaText;
    public GameObject defeatPreviousButton;
    public GameObject toTitleButton;
    public GameObject toExitButton;
    public GameObject toLobbyButton;

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }

    void Start()
    {
        // Several callers invoke these unchecked, so they always have a subscriber.
        WindowMgr.Instance.InteractionStart += HideControls;
        WindowMgr.Instance.InteractionEnd += ShowControls;
    }

    /// <summary>
    /// The on-screen controls hide during a talk and come back when it ends.
    /// </summary>
    void HideControls()
    {
        globalGroup.FadeEvent(0f, 0.3f, 0f);
        controllerGroup.FadeEvent(0f, 0.3f, 0f);
    }

    void ShowControls()
    {
        globalGroup.FadeEvent(1f, 0.3f, 0f);
        controllerGroup.FadeEvent(1f, 0.3f, 0f);
    }

    /// <summary>
    /// The device has one fixed vibration; the strength is not used.
    /// </summary>
    public void PlayerVibe(float power)
    {
        Handheld.Vibrate();
    }

    /// <summary>
    /// Before leaving for the title or the lobby: time flows again, the player stops and the
    /// stage's panels close. The next level's LevelManager gives control back.
    /// </summary>
    public void AllDisablePlayer()
    {
        if (StageTimeManager.Instance.timeState)
        {
            StageTimeManager.Instance.TimeStop();
        }

        PlayerMovement.Instance.playerMoveStat = PlayerMoveStat.Idle;
        PlayerMovement.Instance.ControlState(false);

        interactionButton.FadeEvent(0f, 0f, 0f);
        defeatUI.FadeEvent(0f, 0f, 0f);
        stageWinUI.FadeEvent(0f, 0f, 0f);
    }

    /// <summary>
    /// Stage cleared: the exp goes to the player and the result panel shows it, with the level-up
    /// lines that GetExp fills (empty when no level was gained).
    /// </summary>
    public void StageWin(ObscuredFloat exp)
    {
        powerStatText.text = string.Empty;
        armorStatText.text = string.Empty;
        healthStatText.text = string.Empty;

        PlayerMovement.Instance.GetExp(exp);

        stageWinExpText.text = "EXP + " + (float)exp;
        stageWinUI.FadeEvent(1f, 1f, 0f);
        CheckSkillPoint();
    }

    /// <summary>
    /// Shows the notice while the player has skill points left to spend.
    /// </summary>
    public void CheckSkillPoint()
    {
        skillPointNotice.SetActive(PlayerMovement.Instance.pSkill.skillPoints > 0);
    }
}
