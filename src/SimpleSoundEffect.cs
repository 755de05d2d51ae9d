/*
 * Plays one clip through the global audio manager when it exists.
 */
using UnityEngine;

public class SimpleSoundEffect : MonoBehaviour{
	public AudioClip playSound;

	public void PlaySoundEffect(){
		if(GlobalAudioManager.Instance != null){
			GlobalAudioManager.Instance.PlaySE(playSound, true);	
		}		
	}
}
