using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The time stop: the stop button stops time while the gauge lasts. The gauge drains while time is
/// stopped and refills while it flows; time flows again when it is empty.
/// </summary>
public class StageTimeManager : MonoBehaviour
{
    public delegate void PauseHandler();
    public event PauseHandler pauseStop;    // 시간이 멈출 때
    public event PauseHandler pauseStart;   // 시간이 다시 흐를 때

    static StageTimeManager instance;
    public static StageTimeManager Instance
    {
        get { return instance; }
    }

    [HideInInspector]
    public bool timeState;  // true: 시간 정지 중

    [Header("Gauge")]
    public float timeStopMaxAmount = 10f;
    public float timeStopCurrentAmount;
    public float timeDecreaseSpeed = 2f;
    public float timeIncreaseSpeed = 0.5f;
    public Image timeStopGauge;

    void Awake()
    {
        if (instance != null && instance != this)
            Destroy(instance);
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }

    void Start()
    {
        timeStopCurrentAmount = timeStopMaxAmount;
    }

    /// <summary>
    /// The stop button: stops time when the gauge has something left; a press while stopped lets
    /// time flow again.
    /// </summary>
    public void TimeStop()
    {
        if (timeState)
        {
            TimeFlow();
            return;
        }

        if (timeStopCurrentAmount <= 0f)
            return;

        timeState = true;
        // Enemies read enemyGlobalTime in their handlers, so it is set first.
        GlobalManager.Instance.enemyGlobalTime = 0f;
        if (pauseStop != null)
            pauseStop();
    }

    void TimeFlow()
    {
        timeState = false;
        GlobalManager.Instance.enemyGlobalTime = 1f;
        if (pauseStart != null)
            pauseStart();
    }

    void Update()
    {
        if (timeState)
        {
            timeStopCurrentAmount -= timeDecreaseSpeed * Time.deltaTime;
            if (timeStopCurrentAmount <= 0f)
            {
                timeStopCurrentAmount = 0f;
                TimeFlow();
            }
        }
        else
        {
            timeStopCurrentAmount = Mathf.Min(timeStopCurrentAmount + timeIncreaseSpeed * Time.deltaTime, timeStopMaxAmount);
        }

        timeStopGauge.fillAmount = timeStopCurrentAmount / timeStopMaxAmount;
    }
}
