// Stand-in for Unity-Chan's IKLookAt (UnityChan): holds the head IK target and switch, moves no bones.
using UnityEngine;

namespace UnityChan
{
    public class IKLookAt : MonoBehaviour
    {
        public Transform lookAtObj;
        public bool ikActive;
    }
}
