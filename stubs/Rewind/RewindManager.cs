// Replacement for the rewind package's RewindManager: a stand-in recording its units and custom values and playing them back.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// While time runs forward, records each frame the pose (and Rigidbody velocity) of every unit in
/// RewUnits, the custom MyRewindFloat/MyRewindBool values and the animation points. While
/// rewinding (StartRewind..StopRewind, or holding S) it walks the record back at RewindSpeed
/// recorded seconds per second, restoring them; passing an animation point plays its clip again.
/// FreezeAll..UnfreezeAll holds the units still and pauses the record.
/// </summary>
public class RewindManager : MonoBehaviour
{
    public static GameObject RewindObj;
    public static float RewindSpeed = 1f;
    public static bool RewindStarted;
    public static float[] MyRewindFloat = new float[10];
    public static bool[] MyRewindBool = new bool[10];

    public List<GameObject> RewUnits = new List<GameObject>();

    struct Pose
    {
        public GameObject unit;
        public Vector3 position, velocity;
        public Quaternion rotation;
    }

    class Frame
    {
        public float time;
        public float[] floats;
        public bool[] bools;
        public List<Pose> poses = new List<Pose>();
    }

    class AnimPoint
    {
        public float time;
        public GameObject obj;
        public string clip;
    }

    static bool frozen;
    static readonly List<AnimPoint> animPoints = new List<AnimPoint>();
    readonly List<Frame> frames = new List<Frame>();
    readonly Dictionary<Rigidbody, bool> wasKinematic = new Dictionary<Rigidbody, bool>();
    float clock;

    void Awake()
    {
        RewindObj = gameObject;
        RewindStarted = false;
        frozen = false;
        MyRewindFloat = new float[10];
        MyRewindBool = new bool[10];
        animPoints.Clear();
    }

    public static void StartRewind() { RewindStarted = true; }
    public static void StopRewind() { RewindStarted = false; }
    public static void FreezeAll() { frozen = true; }
    public static void UnfreezeAll() { frozen = false; }

    /// <summary>Notes that obj started the clip now, so a rewind passing this moment plays it again.</summary>
    public static void RecAnimationPoint(GameObject obj, string clip, RewindTimeData.PlType type)
    {
        if (RewindObj == null) return;
        animPoints.Add(new AnimPoint { time = RewindObj.GetComponent<RewindManager>().clock, obj = obj, clip = clip });
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.S)) StartRewind();
        if (Input.GetKeyUp(KeyCode.S)) StopRewind();
    }

    void LateUpdate()
    {
        RewUnits.RemoveAll(u => u == null);
        HoldBodies(RewindStarted || frozen);

        if (RewindStarted)
        {
            clock = Mathf.Max(clock - Time.deltaTime * RewindSpeed, 0f);
            while (frames.Count > 1 && frames[frames.Count - 1].time > clock) frames.RemoveAt(frames.Count - 1);
            for (int i = animPoints.Count - 1; i >= 0 && animPoints[i].time > clock; i--)
            {
                if (animPoints[i].obj != null) animPoints[i].obj.GetComponent<Animation>().Play(animPoints[i].clip);
                animPoints.RemoveAt(i);
            }
            if (frames.Count > 0) Apply(frames[frames.Count - 1]);
        }
        else if (frozen)
        {
            if (frames.Count > 0) Apply(frames[frames.Count - 1]);
        }
        else
        {
            clock += Time.deltaTime;
            var f = new Frame { time = clock, floats = (float[])MyRewindFloat.Clone(), bools = (bool[])MyRewindBool.Clone() };
            foreach (GameObject u in RewUnits)
            {
                var body = u.GetComponent<Rigidbody>();
                f.poses.Add(new Pose { unit = u, position = u.transform.position, rotation = u.transform.rotation, velocity = body != null ? body.velocity : Vector3.zero });
            }
            frames.Add(f);
        }
    }

    void Apply(Frame f)
    {
        f.floats.CopyTo(MyRewindFloat, 0);
        f.bools.CopyTo(MyRewindBool, 0);
        foreach (Pose p in f.poses)
        {
            if (p.unit == null) continue;
            p.unit.transform.position = p.position;
            p.unit.transform.rotation = p.rotation;
            var body = p.unit.GetComponent<Rigidbody>();
            if (body != null) body.velocity = p.velocity;
        }
    }

    // Rigidbodies stay kinematic while rewinding or frozen, and get their recorded velocity back after.
    void HoldBodies(bool hold)
    {
        if (hold)
        {
            foreach (GameObject u in RewUnits)
            {
                var body = u.GetComponent<Rigidbody>();
                if (body != null && !wasKinematic.ContainsKey(body))
                {
                    wasKinematic[body] = body.isKinematic;
                    body.isKinematic = true;
                }
            }
        }
        else if (wasKinematic.Count > 0)
        {
            foreach (var pair in wasKinematic)
                if (pair.Key != null) pair.Key.isKinematic = pair.Value;
            wasKinematic.Clear();
            if (frames.Count > 0) Apply(frames[frames.Count - 1]);
        }
    }
}
