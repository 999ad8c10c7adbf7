/*
 * Popup whose shown handler fires the "Ready" animator trigger before the base show event. Its
 * button switches to the "NewGame" level and then runs the callback from Configure.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using wordox.model;
using wordox.model.dto;
using wordox.game.util;

public class PopupFirstWordController : CanvasPopupController {

	[SerializeField]
	[Header("Animation")]
	private Animator _animator;

	private UnityAction _onQuit;

	public void Configure(UnityAction onQuit){
		_onQuit = onQuit;
	}

	public override void PopupShown ()
	{
		_animator.SetTrigger("Ready");

		base.PopupShown();
	}

	public void OnClickNewParty()
	{
		WordoxAppRoot.root.switchToLevel("NewGame");
		_onQuit();
	}
}
