// Replacement for the screen transition package behind GlobalManager.transitionEffect: a stand-in that fades out, then loads a scene.
using System;
using System.Collections.Generic;
using MovementEffects;
using UnityEngine.SceneManagement;

/// <summary>TransitionOut waits OutConfig.Duration seconds (the fade out), then loads OutConfig.SceneToLoad.</summary>
public class ScreenTransition : UnityEngine.MonoBehaviour
{
    [Serializable]
    public class TransitionConfig
    {
        public string SceneToLoad = "";
        public float Duration = 0.5f;
    }

    public TransitionConfig OutConfig = new TransitionConfig();

    public void TransitionOut()
    {
        Timing.RunCoroutine(Out(OutConfig.SceneToLoad, OutConfig.Duration));
    }

    static IEnumerator<float> Out(string scene, float duration)
    {
        yield return Timing.WaitForSeconds(duration);
        SceneManager.LoadScene(scene);
    }
}
