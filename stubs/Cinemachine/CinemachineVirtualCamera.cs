// Stand-in for Cinemachine's CinemachineVirtualCamera (Cinemachine): holds the lens and look-at target.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public LensSettings m_Lens = new LensSettings { FieldOfView = 60f };
        public Transform LookAt;
    }
}
