/*
 * Connects the on-screen joystick and buttons to the player. Joystick start and end switch
 * PlayerMovement between Move and Idle, the attack button fires the attack trigger, and the stop
 * button asks StageTimeManager to stop time. Listeners are added in OnEnable and removed in
 * OnDisable, and each press is checked against the player's control, battle and animator state
 * before it acts.
 */
using UnityEngine;
using UnityEngine.Events;

public class PlayerInputManager : MonoBehaviour {
    #region Components
    [Space(10)]
    public ETCJoystick playerJoystick;
    [Space(10)]
    public ETCButton attackButton;
    public ETCButton stopButton;
    #endregion

    #region ETC Button Setting
    private bool isRollCoolTime;
    private float currentRollCoolTime;
    #endregion

    #region Start
    void Awake()
    {
        // The "JoyStick" tag is searched only when no joystick was assigned in the Inspector.
        if (playerJoystick == null)
        {
            playerJoystick = GameObject.FindGameObjectWithTag("JoyStick").GetComponent<ETCJoystick>();
            if (playerJoystick == null)
                Debug.LogWarning("Joystick Don't Find!");
        }
    }
    #endregion

    #region Button Interact

    public void AttackButtonStat(bool stat)
    {
        attackButton.gameObject.SetActive(stat);
    }

    public void StopButtonStat(bool stat)
    {
        stopButton.gameObject.SetActive(stat);
    }

    #endregion

    #region Event Setting
    void OnEnable()
    {
        playerJoystick.onMoveStart.AddListener(MoveStart);
        playerJoystick.onMoveEnd.AddListener(MoveEnd);
        attackButton.onDown.AddListener(AttackOn);
        stopButton.onDown.AddListener(TimeStopDown);

        // Until PlayerPrefs holds this key, the stop button also calls CheckTimeStopOneTime, which
        // removes itself after its first press.
        if (!PlayerPrefs.HasKey("CgkIgt_DtdoNEAIQAg"))
            stopButton.onDown.AddListener(CheckTimeStopOneTime);
    }

    void OnDisable()
    {
        playerJoystick.onMoveStart.RemoveListener(MoveStart);
        playerJoystick.onMoveEnd.RemoveListener(MoveEnd);
        attackButton.onDown.RemoveListener(AttackOn);
        stopButton.onDown.RemoveListener(TimeStopDown);
        // OnEnable adds it again while the key is still absent.
        stopButton.onDown.RemoveListener(CheckTimeStopOneTime);
    }

    void MoveStart()
    {
        PlayerMovement.Instance.playerMoveStat = PlayerMoveStat.Move;
    }

    /// <summary>
    /// Setting Idle also clears the animator's IsMove through the playerMoveStat setter.
    /// </summary>
    void MoveEnd()
    {
        PlayerMovement.Instance.playerMoveStat = PlayerMoveStat.Idle;
    }

    void AttackOn()
    {
        // When the attack is allowed, the sensor turns the player toward its target before the
        // animator trigger starts the swing.
        if (!AttackBlocked())
        {
            PlayerMovement.Instance.sensor.LookAtTarget();
            PlayerMovement.Instance.anim.SetTrigger("IsAttackTrigger");
        }
    }

    void TimeStopDown()
    {
        if(!StopBlocked())
            StageTimeManager.Instance.TimeStop();
    }

    void CheckTimeStopOneTime()
    {
        // Passes the same string id that OnEnable checks in PlayerPrefs.
        GooglePlayGameManager.Instance.Complete("CgkIgt_DtdoNEAIQAg");
        stopButton.onDown.RemoveListener(CheckTimeStopOneTime);
    }

    #endregion

    #region Attack Check Condition
    bool AttackBlocked()
    {
        // Blocked when control is off, when the weapon is stored (Idle battle state), or when the
        // animator is rolling or down.
        if (!PlayerMovement.Instance.isActiveControl
            || PlayerMovement.Instance.playerBattleStat == PlayerBattleStat.Idle
            || PlayerMovement.Instance.anim.GetBool("IsRoll")
            || PlayerMovement.Instance.anim.GetBool("IsDown"))
            return true;
        return false;
    }

    /// <summary>
    /// Same as AttackBlocked, except that a roll does not block time stop.
    /// </summary>
    bool StopBlocked()
    {
        if (!PlayerMovement.Instance.isActiveControl
            || PlayerMovement.Instance.playerBattleStat == PlayerBattleStat.Idle
            || PlayerMovement.Instance.anim.GetBool("IsDown"))
            return true;
        return false;
    }
    #endregion
}
