/*
 * Holds a letter tile's text and player color and passes color changes on to its LetterAnim.
 */
using UnityEngine;
using UnityEngine.UI;
using wordox.globals;

public class LetterBuilder : MonoBehaviour
{
	[SerializeField] private Text _text = null;
	[SerializeField] private Image _image = null;
	private EPlayerColor _color;
	[SerializeField] private LetterAnim _anim = null;

	public EPlayerColor color { get { return _color; }}

	private void Awake()
	{
	}

	public void AddAnimToManager(AnimManagerBehavior amb)
	{
		amb.AddAnim(_anim, float.MinValue);
	}

	public void SetLetterParam(string letter, EPlayerColor color)
	{
		SetLetterParam(letter);
		SetLetterParam(color);
	}

	public void SetLetterParam(string letter)
	{
		_text.text = letter;
	}

	public void SetLetterParam(EPlayerColor color)
	{
		_color = color;
		_anim.InitColor(color);
	}

	/// <summary>
	/// Returns false and plays nothing when the color is unchanged, which lets callers skip
	/// updating ownership. Otherwise it records the color and plays the steal animation when
	/// isWithScore is set, or the plain owner-change animation when it is not.
	/// </summary>
	public bool ChangeOwner(EPlayerColor color, bool isWithScore)
	{
		if(_color == color)
		{
			return false;
		}

		_color = color;
		if(isWithScore)
		{
			_anim.StollenBy(color);
		}
		else
		{
			_anim.ChangeOwner(color);
		}

		return true;
	}

	public string letter
	{
		get
		{
			return _text.text;
		}
	}
}
