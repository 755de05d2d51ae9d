// Replacement for the rewind package's RewindTimeData: a stand-in marking an object as a rewind unit and holding the point types.
using UnityEngine;

/// <summary>
/// Put on an object to have the RewindManager record and rewind it; it joins the manager's
/// RewUnits in Start (so Instantiate'd copies join too).
/// </summary>
public class RewindTimeData : MonoBehaviour
{
    public enum PlType { Play }

    void Start()
    {
        if (RewindManager.RewindObj != null)
            RewindManager.RewindObj.GetComponent<RewindManager>().RewUnits.Add(gameObject);
    }
}
