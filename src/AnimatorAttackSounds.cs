/*
 * Plays an attack sound effect through the global audio manager each time the animator enters this
 * state. It uses the first clip in soundList, or a random clip when RandomSound is set.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class AnimatorAttackSounds : StateMachineBehaviour
{
    public AudioClip[] soundList;

    public float SoundDelay;

    public bool RandomSound;

    public float SoundVolume = 1f;

    public float SoundPitch = 1f;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        if (!RandomSound)
        {
            GlobalAudioManager.Instance.PlaySE(soundList[0], true);
        }
        else
        {
            // The integer overload of Random.Range excludes the upper bound, so the index runs
            // from 0 to Length - 1.
            int randomIndex = UnityEngine.Random.Range(0, soundList.Length);

            GlobalAudioManager.Instance.PlaySE(soundList[randomIndex], true);
        }
    }
}
