/*
 * Sets up the tutorial's menu buttons and locks the player's attack, stop and skill-slot inputs
 * 0.1 seconds after Start; the public methods unlock each input one at a time.
 */
using UnityEngine;
using System.Collections.Generic;
using MovementEffects;

public class TutorialButtonStat : MonoBehaviour
{
	void Start()
	{
		Timing.RunCoroutine(TutorialSetting());
	}

	IEnumerator<float> TutorialSetting()
	{
		yield return Timing.WaitForSeconds(0.1f);

		GlobalManager.Instance.defeatPreviousButton.SetActive(false);
		GlobalManager.Instance.toTitleButton.SetActive(true);

		GlobalManager.Instance.toExitButton.SetActive(true);
		GlobalManager.Instance.toLobbyButton.SetActive(false);

		PlayerMovement.Instance.pInput.AttackButtonStat(false);
		PlayerMovement.Instance.pInput.StopButtonStat(false);
		PlayerMovement.Instance.pSkill.SlotActiveStat(false);
	}

	/// <summary>
	/// Each unlock method only reopens its own input; the menu buttons set during setup are left as
	/// they are.
	/// </summary>
	public void ActiveAttackButton()
	{
		PlayerMovement.Instance.pInput.AttackButtonStat(true);
	}

	public void ActiveStopButton()
	{
		PlayerMovement.Instance.pInput.StopButtonStat(true);
	}

	public void ActiveSlotButton()
	{
		PlayerMovement.Instance.pSkill.SlotActiveStat(true);
	}
}
