// Replacement for EZ Camera Shake's CameraShaker (EZCameraShake): a stand-in written from the scripts' calls.
using System.Collections.Generic;
using UnityEngine;

namespace EZCameraShake
{
    /// <summary>
    /// Offsets its transform's localPosition while shakes last. A shake of magnitude m moves up to
    /// 0.1 * m units, wobbling at roughness Hz, fading in over fadeIn seconds and out over fadeOut.
    /// </summary>
    public class CameraShaker : MonoBehaviour
    {
        public static CameraShaker Instance;

        class Shake
        {
            public float magnitude, roughness, fadeIn, fadeOut, t;
        }

        readonly List<Shake> shakes = new List<Shake>();
        Vector3 applied; // the offset currently added to localPosition

        void Awake()
        {
            Instance = this;
        }

        public void ShakeOnce(float magnitude, float roughness, float fadeInTime, float fadeOutTime)
        {
            shakes.Add(new Shake { magnitude = magnitude, roughness = roughness, fadeIn = fadeInTime, fadeOut = fadeOutTime });
        }

        void Update()
        {
            Vector3 offset = Vector3.zero;
            foreach (Shake s in shakes)
            {
                s.t += Time.deltaTime;
                float amount = s.t < s.fadeIn ? s.t / s.fadeIn : 1f - (s.t - s.fadeIn) / s.fadeOut;
                float phase = s.t * s.roughness * 2f * Mathf.PI;
                offset += new Vector3(Mathf.Sin(phase), Mathf.Sin(phase * 1.3f + 1f), Mathf.Sin(phase * 0.7f + 2f))
                    * (0.1f * s.magnitude * Mathf.Clamp01(amount));
            }
            shakes.RemoveAll(s => s.t >= s.fadeIn + s.fadeOut);
            transform.localPosition += offset - applied;
            applied = offset;
        }

        void OnDisable()
        {
            shakes.Clear();
            transform.localPosition -= applied;
            applied = Vector3.zero;
        }
    }
}
