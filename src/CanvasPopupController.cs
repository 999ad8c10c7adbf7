/*
 * Base class for animated canvas popups. Cancel and Valid raise an event, lock input through the
 * CanvasGroup and fire an animator trigger. When that animation state exits, a
 * CanvasPopupBehaviour calls PopupHidden or PopupShown back. PopupHidden reports the popup as
 * closed to SvcPopup, and PopupShown raises the show event. Subclasses override OnBackPressed,
 * which AddBackButtonListener registers with the back-button service on the "PopUps" layer.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

[RequireComponent(typeof(CanvasGroup))]
[RequireComponent(typeof(Animator))]
public class CanvasPopupController : MonoBehaviour
{
	/// <summary>
	/// Trigger hashes are computed once, while Pause and UnPause still pass the "Pause" parameter
	/// by name.
	/// </summary>
	private static readonly int ValidTrigger  = Animator.StringToHash("Valid");
	private static readonly int CancelTrigger = Animator.StringToHash("Cancel");
	
	public string key
	{
		get { return name; }
		set { name = value; }
	}
	[SerializeField]
	protected Text _title;
	public string title{
		set{
			// An empty or null title hides the title object instead of showing a blank line.
			_title.gameObject.SetActive(!string.IsNullOrEmpty(value));
			_title.text = value;
		}
	}
	public bool Active = false;
	private bool _pause = false;

	public void Cancel()
	{
		WordoxEvents.ClosePopup(name);
		GetComponent<CanvasGroup>().interactable = false;
		GetComponent<Animator>().SetTrigger(CancelTrigger);
	}

	public void Valid()
	{
		WordoxEvents.ValidPopup(name);
		GetComponent<CanvasGroup>().interactable = false;
		GetComponent<Animator>().SetTrigger(ValidTrigger);
	}
	
	public void Pause()
	{
		_pause = true;
		GetComponent<CanvasGroup>().interactable = false;
		GetComponent<Animator>().SetBool("Pause", _pause);
	}
	
	public void UnPause()
	{
		_pause = false;
		GetComponent<CanvasGroup>().interactable = true;
		GetComponent<Animator>().SetBool("Pause", _pause);
	}
	
	public virtual void PopupHidden()
	{
		Svc<SvcPopup>.Instance.PopupClosed(this);
	}

	public virtual void PopupShown()
	{
		WordoxEvents.ShowPopup(key);
	}

	protected virtual void Start(){}

	public virtual void AddBackButtonListener()
	{
		Svc<SvcBackButton>.Instance.AddActionToLayer(OnBackPressed, "PopUps");	
	}

	public virtual void RemoveBackButtonListener()
	{
		Svc<SvcBackButton>.Instance.RemoveActionFromLayer(OnBackPressed, "PopUps");	
	}
	
	protected virtual void OnBackPressed()
	{
		Svc<SvcPopup>.Instance.ClosePopup(key, false);
	}
	
	protected void AddActionToButton(UnityAction value, Button button)
	{
		// A non-null action is added next to any existing listeners and shows the button, while
		// null removes every listener and hides the button.
		if(value != null)
		{ 
			button.onClick.AddListener(value);
			button.gameObject.SetActive(true);
		}
		else
		{
			button.onClick.RemoveAllListeners();
			button.gameObject.SetActive(false);
		}
	}

    public void SoundOnClick()
    {
        Svc<SvcSound>.Instance.OnClick();
    }

    public void SoundOnToggle(bool selected)
    {
        Svc<SvcSound>.Instance.OnClick();
    }
}
