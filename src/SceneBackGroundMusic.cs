/*
 * Plays a scene's music through the global audio manager, either a frame after Start when
 * startPlay is set or when StartBGM is called, and can fade it out.
 */
using UnityEngine;
using System.Collections.Generic;
using MovementEffects;

public class SceneBackGroundMusic : MonoBehaviour {
	public AudioClip sceneBGM;
	public float startDelay = 0;
	/// <summary>
	/// When false, the music only starts if StartBGM is called.
	/// </summary>
	public bool startPlay = true;
	public bool useFade = true;
	public float fadeDuration = 1.0f;
	
	void Start () {
		if(startPlay){
			Timing.RunCoroutine(Setup());
		}
	}
	
	/// <summary>
	/// Fades over time seconds; nothing happens if the global audio manager does not exist.
	/// </summary>
	public void StopBGMFade(float time){
		if(GlobalAudioManager.Instance != null){
			GlobalAudioManager.Instance.StopBGM(true, time);		
		}		
	}
	
	public void StartBGM(){
		if(GlobalAudioManager.Instance != null){
			GlobalAudioManager.Instance.PlayBGMSound(useFade, startDelay, fadeDuration, sceneBGM);			
		}		
	}
	
	/// <summary>
	/// The one-frame wait lets the global audio manager finish setting up first.
	/// </summary>
	IEnumerator<float> Setup(){
		yield return Timing.WaitForOneFrame;
		if(GlobalAudioManager.Instance != null){
			GlobalAudioManager.Instance.PlayBGMSound(useFade, startDelay, fadeDuration, sceneBGM);			
		}
	}
}
