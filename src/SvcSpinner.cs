/*
 * Shows one shared spinner while any caller holds a key, so overlapping requests keep it visible.
 * The first key turns the back button off. When the last key is released, the spinner and back
 * button are restored either at once or after a short countdown run in Update. ActiveSpinner
 * switches the spinner, its container and raycast blocking together.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class SvcSpinner : SvcCanvasContainer<SvcSpinner> {

	/// <summary>
	/// Seconds between releasing the last key and hiding the spinner.
	/// </summary>
	const float DEACTIVE_DURATION = 0.6f;

	/// <summary>
	/// Each key appears once; a null or empty key is stored as "spinner".
	/// </summary>
	private readonly List<string> _spinnerList = new List<string> ();

	private SpinnerController _activeSpinner;

	public SvcSpinner() {
		containerTag = "SpinnerContainer";
	}

	protected override String GetLogColor() {
		return "fuchsia";
	}

	public override void Start() {
		base.Start ();
		if(_activeSpinner == null) {
			_activeSpinner = (UnityEngine.Object.Instantiate(Resources.Load("prefabs/Spinner", typeof(GameObject))) as GameObject).GetComponent<SpinnerController>();
			_activeSpinner.gameObject.transform.SetParent(_container.transform, false);
			_activeSpinner.coroutineLauncher = Svc<SvcSpinner>.coroutineLauncher;
			_activeSpinner.Active = false;
		}
	}

	/// --------- Public Methods
	public bool showSpinner(string key, bool locked = false, bool showImmediatly = false)
	{
		// A key already held changes nothing and still returns true.
		if(_spinnerList.Contains(string.IsNullOrEmpty(key) ? "spinner" : key))
		{
			return true;
		}

		ActiveSpinner(true, showImmediatly);

		// Checked before the key is added, so only the first key disables the back button.
		if( _spinnerList.Count <= 0 ) {
			Svc<SvcBackButton>.Instance.SetActive(false);
		}

		// A null or empty key is stored as "spinner".
		if(string.IsNullOrEmpty(key))
		{
			key = "spinner";
		}

		_spinnerList.Add(key);

		return true;
	}

	/// --------- Public Methods
	public bool hideSpinner(string key, bool unlock = false, bool immediate = false)
	{
		if(string.IsNullOrEmpty(key))
		{
			key = "spinner";
		}

		if(_spinnerList.Contains(key))
		{
			_spinnerList.Remove(key);
		}
		
		if( _spinnerList.Count <= 0 ) {
			if(immediate) {
				deactiveTimer = 0;
				ActiveSpinner(false);
				Svc<SvcBackButton>.Instance.SetActive(true);
			} else {
				// Example: hideSpinner("A") with no other keys starts a 0.6 s countdown. A
				// showSpinner within that time adds a key, so Update finds the list non-empty and
				// leaves the spinner on.
				deactiveTimer = DEACTIVE_DURATION;
			}
		}
		
		return true;
	}

	public bool hasSpinner(string key) {
		return _spinnerList.Contains(string.IsNullOrEmpty(key) ? "spinner" : key);
	}

	private float deactiveTimer;
	public override void Update() {
		if(deactiveTimer > 0) {
			deactiveTimer -= Time.deltaTime;
			if(deactiveTimer <= 0 && _spinnerList.Count <= 0) {
				ActiveSpinner(false);
				Svc<SvcBackButton>.Instance.SetActive(true);
			}
		}
	}

	/// --------- Public Methods
	public bool removeAllSpinners(bool immediate = false) {
		
		if(_activeSpinner == null) {
			return false;
		}

		// Clears every key and hides at once whatever immediate is. Returns false only if Start
		// has not yet created the spinner.
		_spinnerList.Clear();
		ActiveSpinner(false);
		Svc<SvcBackButton>.Instance.SetActive(true);
		return true;
	}

	public SpinnerController getActiveSpinner() {
		return _activeSpinner;
	}

	/// ------------- Private Methods

	private void ActiveSpinner(bool isActive, bool forceActive = false)
	{
		if(_activeSpinner == null) {
			return;
		}

		// Do not reset deactiveTimer here because deactiveTimer serve as global spinner canvas deactivation

		if(isActive && forceActive)
		{
			// Reached only when showing with showImmediatly set; every other call goes through the
			// Active setter.
			_activeSpinner.ForceActivation();
		}
		else
		{
			_activeSpinner.Active = isActive;
		}
		_container.SetActive(isActive);
		BlockRaycaster(isActive);
	}

}
