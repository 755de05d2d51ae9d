// Stand-in for X-Weapon Trail's XWeaponTrail (XftWeapon): keeps the trail's state, draws nothing.
using UnityEngine;

namespace XftWeapon
{
    public class XWeaponTrail : MonoBehaviour
    {
        /// <summary>True while the trail shows (after Activate, until Deactivate or the end of StopSmoothly's fade).</summary>
        public bool Active { get; private set; }
        float fadeLeft = -1f;

        public void Init() { }
        public void Activate() { Active = true; fadeLeft = -1f; }
        public void Deactivate() { Active = false; fadeLeft = -1f; }
        public void StopSmoothly(float fadeTime) { if (Active) fadeLeft = fadeTime; }

        void Update()
        {
            if (fadeLeft < 0f) return;
            fadeLeft -= Time.deltaTime;
            if (fadeLeft < 0f) Active = false;
        }
    }
}
