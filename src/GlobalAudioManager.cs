/*
 * Holds the one active instance for the scene and drives two AudioSources, one looping for music
 * and one for one-shot effects. The music volume is master × music × a fade factor; the effects
 * volume is master × effects. The setters store each value in PlayerPrefs and apply it at once. A
 * music fade coroutine is replaced whenever a new play or stop call starts.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the background music (with fades) and the sound effects. Volumes are kept in PlayerPrefs
/// under the keys OptionWindow reads: MasterVol, BgmVol, SeVol.
/// </summary>
public class GlobalAudioManager : MonoBehaviour
{
    static GlobalAudioManager instance;
    public static GlobalAudioManager Instance
    {
        get { return instance; }
    }

    public AudioSource bgmSource;
    public AudioSource seSource;

    float masterVol = 1f;
    float bgmVol = 1f;
    float seVol = 1f;
    float bgmFade = 1f;     // 페이드 중인 배경음 배율 (0 ~ 1)
    Coroutine bgmCor;

    void Awake()
    {
        // The newest instance takes over. Destroy(instance) removes only the older component, not
        // its GameObject.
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
        masterVol = PlayerPrefs.GetFloat("MasterVol", 1);
        bgmVol = PlayerPrefs.GetFloat("BgmVol", 1);
        seVol = PlayerPrefs.GetFloat("SeVol", 1);
        ApplyVolume();
    }

    void ApplyVolume()
    {
        // For example, master 0.5, music 0.8 and fade 0.5 give a music volume of 0.2.
        bgmSource.volume = masterVol * bgmVol * bgmFade;
        seSource.volume = masterVol * seVol;
    }

    public void SetMasterVol(float value)
    {
        masterVol = value;
        PlayerPrefs.SetFloat("MasterVol", value);
        ApplyVolume();
    }

    public void SetBGMVol(float value)
    {
        bgmVol = value;
        PlayerPrefs.SetFloat("BgmVol", value);
        ApplyVolume();
    }

    public void SetSEVol(float value)
    {
        seVol = value;
        PlayerPrefs.SetFloat("SeVol", value);
        ApplyVolume();
    }

    /// <summary>
    /// Gameplay sounds pass true and get a slightly varied pitch; UI clicks keep the normal pitch.
    /// </summary>
    public void PlaySE(AudioClip clip, bool randomPitch = false)
    {
        // The pitch is set on the shared source, so it also changes any clip that source plays
        // after this.
        seSource.pitch = randomPitch ? Random.Range(0.9f, 1.1f) : 1f;
        seSource.PlayOneShot(clip);
    }

    /// <summary>
    /// A new call replaces any fade still running.
    /// </summary>
    public void PlayBGMSound(bool fade, float delay, float fadeTime, AudioClip clip)
    {
        if (bgmCor != null)
            StopCoroutine(bgmCor);
        bgmCor = StartCoroutine(PlayBGMEvent(fade, delay, fadeTime, clip));
    }

    public void StopBGM(bool fade, float fadeTime)
    {
        if (bgmCor != null)
            StopCoroutine(bgmCor);
        bgmCor = StartCoroutine(StopBGMEvent(fade, fadeTime));
    }

    IEnumerator PlayBGMEvent(bool fade, float delay, float fadeTime, AudioClip clip)
    {
        if (delay > 0f)
            yield return new WaitForSeconds(delay);

        bgmSource.clip = clip;
        bgmSource.loop = true;
        // The fade starts at 0 so the new clip starts silent and rises to full.
        bgmFade = fade ? 0f : 1f;
        ApplyVolume();
        bgmSource.Play();

        // Unscaled time keeps the fade running while Time.timeScale is 0. If fadeTime is 0 the
        // loop is skipped, so there is no division by zero.
        for (float t = 0f; fade && t < fadeTime; t += Time.unscaledDeltaTime)
        {
            // With fadeTime 2, the factor is 0.5 at t = 1.
            bgmFade = t / fadeTime;
            ApplyVolume();
            yield return null;
        }
        bgmFade = 1f;
        ApplyVolume();
        bgmCor = null;
    }

    IEnumerator StopBGMEvent(bool fade, float fadeTime)
    {
        // Fading out from the current factor avoids a jump when a fade-in is interrupted. A
        // fade-in stopped at 0.4 falls from 0.4 to 0.
        float start = bgmFade;
        for (float t = 0f; fade && t < fadeTime; t += Time.unscaledDeltaTime)
        {
            bgmFade = start * (1f - t / fadeTime);
            ApplyVolume();
            yield return null;
        }
        bgmSource.Stop();
        // The factor is reset to 1 after stopping, so the next clip played without a fade starts
        // at full volume.
        bgmFade = 1f;
        ApplyVolume();
        bgmCor = null;
    }
}
