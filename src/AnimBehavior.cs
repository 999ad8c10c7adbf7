/*
 * Drives an Animator as one step of an animation stack. Triggers are queued first, then Play fires
 * them together, evaluates the Animator at once and marks the step active. LateUpdate keeps it
 * active until every layer rests in a state tagged "FinishState" outside a transition. The
 * Animator's speed is always speed times speedFactor, reapplied whenever either one changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(Animator))]
public class AnimBehavior : MonoBehaviour, IAnimWithExclusivityBehavior, IStackableAnimation {
	private bool _activated;
	private int _exclusiveCount;
	protected Animator _anim;
	protected Queue<int> _triggersToLaunch;

	private static int Launch = Animator.StringToHash("Launch");
	private static int FINISH_STATE_HASH = Animator.StringToHash ("FinishState");

	public bool exclusive = true;
	private bool _exclusiveDebug = true;

	private float defaultSpeed;
	

	private float _speed = 1;
	private float _speedFactor = 1;


	void RefreshAnimatorSpeed ()
	{
		if(_anim != null) {
			_anim.speed = _speed * _speedFactor;
		}
	}

	public float speed {
		set {
			_speed = value;
			RefreshAnimatorSpeed();
		}
		get {			
			return _speed;	
		}
	}

	public float speedFactor {
		set { 
			_speedFactor = value;
			RefreshAnimatorSpeed();
		}
		get {			
			return _speedFactor;	
		}

	}

	// ANIMATION SYSTEM and STACKABLE implementation
	private void Awake() {
		_anim = GetComponent<Animator>();
		// Speed is still its initial 1 here, and OnFinished restores this value after a caller has
		// overridden speed.
		defaultSpeed = speed;
		_triggersToLaunch = new Queue<int>(_anim.layerCount);
		_activated = false;
	}

	protected virtual void Start () {}

	public void AddExclusivity(int layer) {
		// The mask "layer & 31" keeps the shift in range: layer 2 sets value 4, and layer 33 maps
		// to bit 1 (value 2).
		if(exclusive)
			_exclusiveCount |= (1 << (layer & 31));
	}

	protected virtual void LateUpdate() {
		if(_activated) {
			bool finishIsFinish = true;
			for(int i = 0, c = _anim.layerCount; i < c; i++) {
				var state = _anim.GetCurrentAnimatorStateInfo (i);
				// One layer that is not finished keeps the whole behaviour playing.
				bool isFinish = (state.tagHash == FINISH_STATE_HASH) && !_anim.IsInTransition(i);
				finishIsFinish &= isFinish;
			}			
			_activated = !finishIsFinish;
		}
	}

	public void Stop() {
		_activated = false;	
	}

	public virtual void Play() {
		// The count is taken before the queue is drained, so a Play with no queued triggers leaves
		// playing false at once.
		int triggerCount = _triggersToLaunch.Count;

		while(_triggersToLaunch.Count > 0) {
			_anim.SetTrigger(_triggersToLaunch.Dequeue());
		}

		_exclusiveCount = 0;

		// Evaluating with a zero delta applies the triggers this frame, and speed is reapplied
		// after that evaluation.
		_anim.Update(0f);
		RefreshAnimatorSpeed();

		_activated = (triggerCount > 0);

		_exclusiveDebug = exclusive;
	}

	public void FreeExclusivity(int layer) {
		// Play zeroes the mask, so this only has an effect for bits set after the last Play; once
		// it acts, isExclusiveAndActive stays false until the next Play.
		if(_exclusiveCount > 0) {
			_exclusiveCount &= ~(1 << (layer & 31));
			_exclusiveDebug = false;
		}
	}

	public void AddTrigger(int trigger) {
		_triggersToLaunch.Enqueue(trigger);
	}

	public void AddLaunchTrigger() {
		AddTrigger (Launch);
	}

	public bool playing {
		get { return _activated; }
	}
	

	public bool isExclusiveAndActive {
		get { return exclusive && _exclusiveDebug && _activated;}
	}

	public virtual void OnFinished () {
		if (_anim != null) {
			speed = defaultSpeed;
		}
	}

	public virtual  bool isTemporizer {
		get { return false; }
	}
}
