using UnityEngine;

/// <summary>
/// Shows one animated panel at a time: opening a panel closes the one open before it. The panel's
/// animator plays its open and close states from its "isActive" bool.
/// </summary>
public class AnimableActivationComponent : MonoBehaviour
{
	private static readonly int IsActive = Animator.StringToHash("isActive");

	private Animator _current;

	public void OpenPanel(Animator anim)
	{
		if (_current == anim)
			return;
		CloseCurrent();
		anim.gameObject.SetActive(true);
		anim.SetBool(IsActive, true);
		_current = anim;
	}

	public void CloseCurrent()
	{
		if (_current == null)
			return;
		_current.SetBool(IsActive, false);
		_current = null;
	}
}
