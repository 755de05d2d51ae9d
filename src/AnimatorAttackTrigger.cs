/*
 * Drives one attack animation state by its normalized time, where 0 is the start and 1 is the end
 * of one loop. It turns the current right weapon's trail on and off inside a window and raises the
 * motion-skip flag once skipMotionTime has passed. It can also lock player movement and rotation
 * for part of the clip. Every player effect goes through the PlayerMovement singleton, and
 * OnStateExit clears the flags so the next attack starts from false.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;

public class AnimatorAttackTrigger : StateMachineBehaviour
{
    [Range(0f, 1f)]
    public float startTrailTime;
    [Range(0f, 1f)]
    public float DisableTrailTime;
    [Range(0f, 1f)]
    public float skipMotionTime = 0.5f;

    [Range(0f, 1f)]
    public float activeMoveTime;


    [Range(0f, 1f)]
    public float disableRotTime;
    [Range(0f, 1f)]
    public float activeRotTime;



    public bool useTrailEffect = true;

    public bool isDisableTrailAction = true;


    public bool isLastAttack;

    public bool isMoveStop;
    public bool isRotStop;

    private bool isTrailStart;


    private bool isRotDisable;


    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Entering always starts with the trail off; the update step turns it on only once
        // normalizedTime reaches startTrailTime.
        PlayerMovement.Instance.attackCobtroller.currentRightWeapon.weaponTrail.Deactivate();

        if (isMoveStop)
        {
            PlayerMovement.Instance.moveEnable = false;
        }

        // IsAttack stays true for the whole state, because each update sets it again and only
        // OnStateExit clears it.
        animator.SetBool("IsAttack", true);
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool("IsAttack", true);


        if (useTrailEffect)
        {
            // isTrailStart makes Activate run once per window. Example: with startTrailTime 0.2
            // and DisableTrailTime 0.6, the trail starts on the first update at or past 0.2 and
            // fades out over 0.15 s on the first update past 0.6.
            if (stateInfo.normalizedTime >= startTrailTime && stateInfo.normalizedTime <= DisableTrailTime && !isTrailStart)
            {
                isTrailStart = true;
                PlayerMovement.Instance.attackCobtroller.currentRightWeapon.weaponTrail.Activate();
            }
            else if (stateInfo.normalizedTime > DisableTrailTime && isTrailStart)
            {
                PlayerMovement.Instance.attackCobtroller.currentRightWeapon.weaponTrail.StopSmoothly(0.15f);

                isTrailStart = false;
            }
        }

        if(stateInfo.normalizedTime> skipMotionTime) // 모션 스킵
        {
            // Once the flag is set it stays true until OnStateExit; nothing in the update sets it
            // back to false.
            animator.SetBool("EnableAttackMotionSkip", true);
        }

        // Only a move-stop state locks movement, until activeMoveTime.
        if(stateInfo.normalizedTime > activeMoveTime && isMoveStop) // 이동 스탑
        {
            // With isMoveStop, movement is locked again on every update until normalizedTime
            // passes activeMoveTime, and unlocked on every update after that.
            PlayerMovement.Instance.moveEnable = true;
        }
        else if (isMoveStop)
        {
            PlayerMovement.Instance.moveEnable = false;
        }

        if(isRotStop)
        {
            // Rotation is disabled once when time enters the range from disableRotTime to
            // activeRotTime, and enabled again once at or past activeRotTime; isRotDisable keeps
            // each call from repeating every frame.
            if(stateInfo.normalizedTime >= disableRotTime && stateInfo.normalizedTime <= activeRotTime && !isRotDisable)
            {
                PlayerMovement.Instance.rotEnable = false;
                isRotDisable = true;
            }
            else
            {
                if(stateInfo.normalizedTime >= activeRotTime && isRotDisable)
                {
                    PlayerMovement.Instance.rotEnable = true;
                    isRotDisable = false;
                }
            }
        }



    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool("IsAttack", false);
        animator.SetBool("EnableAttackMotionSkip", false);

        // Both window flags are reset so the next entry into the state can open its trail and
        // rotation windows again.
        isRotDisable = false;
        isTrailStart = false;

        if (isLastAttack)
        {
            // Only the final attack of a chain clears IsAttackTrigger and turns the trail off at
            // once, instead of waiting for the update step.
            animator.ResetTrigger("IsAttackTrigger");
            PlayerMovement.Instance.attackCobtroller.currentRightWeapon.weaponTrail.Deactivate();

        }

        // Exit unlocks movement and rotation even if the unlock time was never reached, so leaving
        // the state early does not leave the player locked.
        if(isMoveStop)
        {
            PlayerMovement.Instance.moveEnable = true;
        }
        if(isRotStop)
        {
            PlayerMovement.Instance.rotEnable = true;
        }
    }
}
