/*
 * Starts animator states by name, either switching at once or blending over a fixed number of
 * seconds.
 */
using UnityEngine;

public class AnimatorPlay : MonoBehaviour{
	public Animator anim;
	public float fixedAnimTime = 0.15f;

	void Awake(){
		if(anim == null){
			anim = GetComponent<Animator>();
		}
	}

	public void PlayAnmation(string name){				
		anim.Play(name);
	}

	public void PlayFixedAnimation(string name){
		anim.CrossFadeInFixedTime(name,fixedAnimTime);
	}
}
