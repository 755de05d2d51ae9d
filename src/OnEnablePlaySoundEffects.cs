/*
 * Plays a clip through the global audio manager one frame after each time the object is enabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MovementEffects;

public class OnEnablePlaySoundEffects: MonoBehaviour
{
	public AudioClip playClip;

	void OnEnable()
	{
		Timing.RunCoroutine(Play());
	}

	IEnumerator<float> Play()
	{
		yield return Timing.WaitForOneFrame;
		
		GlobalAudioManager.Instance.PlaySE(playClip, true);
	}
}
