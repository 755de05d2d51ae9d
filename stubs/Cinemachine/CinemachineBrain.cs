// Stand-in for Cinemachine's CinemachineBrain (Cinemachine): a plain component switched on and off.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineBrain : MonoBehaviour
    {
    }
}
