/*
 * Holds AudioSources assigned in the Unity inspector for general clicks, popups, the gameboard,
 * its score and the rack, and exposes each one through a read-only property of matching name. The
 * class only stores these references and never plays or changes them.
 */
using UnityEngine;

public class SoundList : MonoBehaviour
{
	[Header("General"), SerializeField]
	private AudioSource _click;

	[SerializeField]
	private AudioSource _panelHomeClick;

	[SerializeField, Header("Popup")]
	private AudioSource _popupButtonClick;

	[Header("Gameboard"), SerializeField]
	private AudioSource _letterOnBoard;

	[SerializeField]
	private AudioSource _validWord;

	[SerializeField]
	private AudioSource _wrongWord;

	[SerializeField]
	private AudioSource _vortex;

	[Header("Gameboard Score"), SerializeField]
	private AudioSource _star;

	[SerializeField]
	private AudioSource _score;

	[Header("Rack"), SerializeField]
	private AudioSource _letterOnRack;

	/// <summary>
	/// Each getter returns the inspector reference as it is, so an empty slot compares equal to
	/// null.
	/// </summary>
	public AudioSource click
	{
		get { return _click; }
	}

	public AudioSource panelHomeClick
	{
		get { return _panelHomeClick; }
	}

	public AudioSource popupButtonClick
	{
		get { return _popupButtonClick; }
	}

	public AudioSource letterOnBoard
	{
		get { return _letterOnBoard; }
	}

	public AudioSource validWord
	{
		get { return _validWord; }
	}

	public AudioSource wrongWord
	{
		get { return _wrongWord; }
	}

	public AudioSource star
	{
		get { return _star; }
	}

	public AudioSource score
	{
		get { return _score; }
	}

	public AudioSource letterOnRack
	{
		get { return _letterOnRack; }
	}

	public AudioSource vortex
	{
		get { return _vortex; }
	}
}
