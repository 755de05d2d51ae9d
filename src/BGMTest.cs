/*
 * Test hooks for the global audio manager: each method starts one of two clips with or without a
 * two-second fade, or stops the music.
 */
using UnityEngine;

public class BGMTest : MonoBehaviour {
	public AudioClip testBGM1;
	public AudioClip testBGM2;

	public void BGM1FadeStart(){
		GlobalAudioManager.Instance.PlayBGMSound(true, 0f, 2f, testBGM1);
	}

	public void BGM1Start(){
		GlobalAudioManager.Instance.PlayBGMSound(false, 0f, 0f, testBGM1);
	}

	public void BGM2FadeStart(){
		GlobalAudioManager.Instance.PlayBGMSound(true, 0f, 2f, testBGM2);
	}
	
	public void BGM2Start(){
		GlobalAudioManager.Instance.PlayBGMSound(false, 0f, 0f, testBGM2);
	}

	public void BGMFade(){
		// Fades the music out over 1.5 seconds instead of cutting it off.
		GlobalAudioManager.Instance.StopBGM(true, 1.5f);
	}

	public void BGMStop(){
		GlobalAudioManager.Instance.StopBGM(false, 0f);
	}
}
