using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// On/off switch drawn as a slider: off at the minimum, on at the maximum. A tap flips it, and
/// onSwitch reports each change of state, including the ones made by InitValue; setting isOn
/// changes the state without reporting it.
/// </summary>
public class ImprovedSlider : Slider, IPointerClickHandler
{
	[Serializable]
	public class SwitchEvent : UnityEvent<bool> { }

	public SwitchEvent onSwitch = new SwitchEvent();

	private bool _silent;

	public bool isOn
	{
		get { return value >= maxValue; }
		set
		{
			_silent = true;
			this.value = value ? maxValue : minValue;
			_silent = false;
		}
	}

	public override float value
	{
		get { return base.value; }
		set
		{
			bool wasOn = isOn;
			base.value = value;
			if (isOn != wasOn && !_silent)
			{
				onSwitch.Invoke(isOn);
			}
		}
	}

	public void InitValue(bool on)
	{
		value = on ? maxValue : minValue;
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		if (IsActive() && IsInteractable())
		{
			value = isOn ? minValue : maxValue;
		}
	}
}
