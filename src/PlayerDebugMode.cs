/*
 * Debug helper that, when SuperMode is on, raises player health, cuts the first active skill's
 * cooldowns and changes stage time speeds after the first frame. PushButton refills health,
 * stamina and time-stop amount and refreshes the player UI.
 */
using System.Collections;
using UnityEngine;

public class PlayerDebugMode: MonoBehaviour{
	public bool SuperMode;

	IEnumerator Start(){
		if(SuperMode == false){				
			yield break;
		}

		// The changes are applied at the end of the first frame, after objects' Start calls on
		// that frame.
		yield return new WaitForEndOfFrame();

		PlayerMovement.Instance.maxHealth = 9999f;
		PlayerMovement.Instance.currentHealth = 9999f;

		GlobalSkillManager.Instance.activeSkillData[0].baseStats[0].skillCoolTime = 0.1f;
		GlobalSkillManager.Instance.activeSkillData[0].baseStats[0].skillStackCoolTime = 0.1f;

		StageTimeManager.Instance.timeIncreaseSpeed = 30f;
		StageTimeManager.Instance.timeDecreaseSpeed = 1f;		
	}

	public void PushButton(){
		PlayerMovement.Instance.currentHealth = PlayerMovement.Instance.maxHealth;

		PlayerMovement.Instance.steminaStat.currentSteminaAmount = PlayerMovement.Instance.steminaStat.maxSteminaAmount;		
		PlayerMovement.Instance.steminaStat.ReFreshUI();		
		PlayerMovement.Instance.ReFreshUI();

		StageTimeManager.Instance.timeStopCurrentAmount = StageTimeManager.Instance.timeStopMaxAmount;
	}
}
