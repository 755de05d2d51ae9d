/*
 * Runs during a roll animation state. On entry it hides the weapon trail and sets the hit and
 * attack layer weights to 0. While the roll plays it sets IsEvade inside the evade window and
 * RollMove until idleRollMoveStop. On exit it sets both layers back to weight 1 and clears the
 * four flags it set.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;

public class PlayerRollAnim : StateMachineBehaviour
{
    [Range(0f, 1f)]
    public float startEvadeTime;

    private bool activeEvade;


    [Range(0f, 1f)]
    public float endEvadeTime =1f;

    [Range(0f, 1f)]
    public float idleRollMoveStop = 0.7f;


    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool("IsAction", true);

        PlayerMovement.Instance.attackCobtroller.currentRightWeapon.weaponTrail.Deactivate();

        animator.SetLayerWeight(PlayerMovement.Instance.hitLayer, 0);
        animator.SetLayerWeight(PlayerMovement.Instance.AttackLayer, 0);

        animator.SetBool("IsRoll", true);
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool("IsAction", true);

        // normalizedTime % 1 keeps only the fraction of the current loop, so a looping roll
        // repeats the window each cycle; for example, 1.35 is treated as 0.35.
        if (stateInfo.normalizedTime % 1 >= startEvadeTime && stateInfo.normalizedTime % 1 <= endEvadeTime && !activeEvade)
        {
            activeEvade = true;

            animator.SetBool("IsEvade", true);
        }
        else if (stateInfo.normalizedTime % 1 > endEvadeTime && activeEvade)
        {
            activeEvade = false;

            animator.SetBool("IsEvade", false);

        }


        // RollMove is true up to idleRollMoveStop of each cycle and false after it; with the
        // default 0.7, a time of 0.5 gives true and 0.8 gives false.
        if (stateInfo.normalizedTime % 1 > idleRollMoveStop)
        {
            animator.SetBool("RollMove", false);
        }
        else
        {
            animator.SetBool("RollMove", true);
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        activeEvade = false;

        animator.SetLayerWeight(PlayerMovement.Instance.hitLayer, 1);
        animator.SetLayerWeight(PlayerMovement.Instance.AttackLayer, 1);

        animator.SetBool("IsRoll", false);
        animator.SetBool("IsAction", false);
        animator.SetBool("RollMove", false);
        animator.SetBool("IsEvade", false);
    }
}
