/*
 * A row of a stats list with name, quantity, unit, avatar, level image and an optional friend code
 * for opening a profile. The setters hide parts instead of showing empty values: an empty name
 * hides the name text, and a quantity of zero or less hides both the quantity and the unit.
 * SetVoid resets the row to that hidden state.
 */
using System.Resources;
using UnityEngine;
using UnityEngine.UI;

public class CtrlerListEntryStat : MonoBehaviour
{
	[SerializeField]
	private Text _txtName;

	[SerializeField]
	private Text _txtQuantity;

	[SerializeField]
	private Text _txtUnit;

	[SerializeField]
	private RawImageLoader _imglderAvatar;

	[SerializeField]
	private ApplyLevelImage _levelImgLoader;

	protected string _friendCode;

	public string eventSource = "Stats";

	public string TxtName
	{
		set
		{
			if (_txtName != null)
			{
				if (string.IsNullOrEmpty(value))
				{
					// The text is assigned even when hidden so that the localizer below always
					// receives the current value.
					_txtName.text = value;
					_txtName.gameObject.SetActive(value: false);
				}
				else
				{
					_txtName.text = value;
					_txtName.gameObject.SetActive(value: true);
				}
				UGuiLocalize component = _txtName.gameObject.GetComponent<UGuiLocalize>();
				if (component != null)
				{
					component.Localize(_txtName.text);
				}
			}
		}
	}

	public int TxtQuantity
	{
		set
		{
			if (_txtQuantity != null)
			{
				if (value > 0)
				{
					// "N" formats with the localization culture's grouping and default decimals;
					// under a culture with comma grouping and two decimal digits, 1234 becomes
					// 1,234.00.
					_txtQuantity.text = value.ToString("N", Localization.instance.CultureInfo.NumberFormat);
					_txtQuantity.gameObject.SetActive(value: true);
					if (_txtUnit != null)
					{
						_txtUnit.gameObject.SetActive(value: true);
					}
				}
				else
				{
					_txtQuantity.text = value.ToString();
					_txtQuantity.gameObject.SetActive(value: false);
					if (_txtUnit != null)
					{
						_txtUnit.gameObject.SetActive(value: false);
					}
				}
				UGuiLocalize component = _txtQuantity.gameObject.GetComponent<UGuiLocalize>();
				if (component != null)
				{
					component.Localize(_txtQuantity.text);
				}
			}
		}
	}

	public string ImgAvatar
	{
		set
		{
			if (_imglderAvatar != null)
			{
				_imglderAvatar.LoadFromUrl(value);
			}
		}
	}

	public int ImgLevel
	{
		set
		{
			if (_levelImgLoader != null)
			{
				_levelImgLoader.Init(value);
			}
		}
	}

	public string FriendCode
	{
		set
		{
			_friendCode = value;
		}
	}

	public void OpenProfile(bool canPlay = true)
	{
		// Without a friend code set, clicking the row does nothing.
		if (!string.IsNullOrEmpty(_friendCode))
		{
			Svc<SvcProfile>.Instance.ShowProfile(_friendCode, _txtName.text, canPlay);
		}
	}

	public void SetVoid()
	{
		// These setters hide the name, the quantity and the unit, and clearing the friend code
		// disables OpenProfile.
		TxtName = null;
		TxtQuantity = 0;
		_friendCode = null;
	}
}
