/*
 * Shows the object only for a known medal type and passes that type to the Animator as an integer.
 * OnEnable repeats this because the Animator is only updated while it is active and enabled.
 */
using UnityEngine;
using wordox.model.dto;

public class ApplyMedalImage : MonoBehaviour
{
	private MedalTypeDto _medalType = MedalTypeDto.UNKNOWN;

	private void OnEnable()
	{
		TriggerAnim(_medalType);
	}

	public MedalTypeDto medalType
	{
		set
		{
			_medalType = value;
			ApplyMedalType(value);
			TriggerAnim(value);
		}
	}

	private void ApplyMedalType(MedalTypeDto medalType)
	{
		base.gameObject.SetActive(medalType != MedalTypeDto.UNKNOWN);
	}

	private void TriggerAnim(MedalTypeDto medalType)
	{
		Animator component = GetComponent<Animator>();
		if (component != null && component.isActiveAndEnabled)
		{
			component.SetInteger("medalType", (int)medalType);
		}
	}
}
