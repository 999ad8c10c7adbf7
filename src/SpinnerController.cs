using System.Collections;

using UnityEngine;

/// <summary>
/// Allow to activate an animation just if it needed
/// </summary>
[AddComponentMenu("Wordox/Commons/SpinnerController")]
public class SpinnerController : MonoBehaviour {
	
	public MonoBehaviour coroutineLauncher;

	public bool Active {
		get {
			// Counts as active while the delayed activation is pending, even though the object is
			// still hidden.
			return _activation != null || (gameObject != null && gameObject.activeSelf);
		}
		
		set {
			if(value)
			{
				// The first request only starts a delay; a second request while waiting shows the
				// spinner at once.
				if (_activation == null)
				{
					_activation = ActivateCoroutine();
					// A separate launcher runs the coroutine because this object may be inactive
					// and cannot run its own.
					coroutineLauncher.StartCoroutine(_activation);
				}
				else
				{
					gameObject.SetActive(true);
				}
			}
			else
			{
				if(_activation != null)
				{
					coroutineLauncher.StopCoroutine(_activation);
					_activation = null;
				}
				
				// Stopping before the delay ends means short loads never show the spinner.
				gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// A call to this method force the activation of the spinner.
	/// It's recommanded to use that when you know the loading process will be long
	/// </summary>
	public void ForceActivation ()
	{
		// Clearing the handle marks the delayed activation as finished.
		_activation = null;
		gameObject.SetActive(true);
	}
	
	private IEnumerator _activation;
	private IEnumerator ActivateCoroutine ()
	{
		//Wait for lazyness
		yield return new WaitForSeconds(0.5f);
		
		ForceActivation();
		yield return null;
	}
}
