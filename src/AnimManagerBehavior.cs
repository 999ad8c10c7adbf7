/*
 * Owns an AnimStack and runs it from Update. LaunchAnim stores an end callback, then activates the
 * stack either at once or after a delay counted down with Time.deltaTime scaled by speedFactor.
 * The callback runs on the frame the stack deactivates itself; Stop does not run it. Animations
 * are added with AddAnim, and AddTemporization inserts a barrier between groups of steps.
 */
using UnityEngine;

public class AnimManagerBehavior : MonoBehaviour
{
	protected float _timeBeforeLaunch = 0;
	protected readonly AnimStack _stack = new AnimStack();

	public delegate void OnAnimManagerEnd();
	event OnAnimManagerEnd _endCallback;

	float _speedFactor = 1;

	public  float speedFactor {
		set { 
			_speedFactor = _stack.speedFactor = value;
		}
		get {			
			return _speedFactor;	
		}
	}

	protected virtual void Update() {
		if(_timeBeforeLaunch > 0) {
			_timeBeforeLaunch -= Time.deltaTime * speedFactor;
			if(_timeBeforeLaunch <= 0) {
				_stack.activated = true;
			}
		} else if(_stack.activated) {		
			_stack.Update();

			if(_endCallback != null && !_stack.activated) {
				_endCallback();
			}
		}
	}

	public void Stop() {
		if(_timeBeforeLaunch >= 0) {
			_timeBeforeLaunch = 0;
		}
		_stack.activated = false;
	}

	public bool playing {
		get { return _stack.activated; }
	}
	
	public void LaunchAnim(OnAnimManagerEnd endCallback, float delay = 0) {
		_endCallback = endCallback;
		_timeBeforeLaunch = delay;

		if(delay <= 0) {
			_stack.activated = true;
		}
	}

	public virtual void AddAnim(IStackableAnimation anim, float speed = float.MinValue) {
		if(anim == null) {
			return;
		}
		else {
			// float.MinValue means no speed was given, and any larger value overrides the
			// animation's own speed.
			if(speed > float.MinValue) {
				anim.speed = speed;
			}
			_stack.Add(anim);
		}
	}

	public void AddTemporization() {
		int c = _stack.Count;
		if(c > 0) {
			// An empty stack gets nothing, and a temporizer is never added directly after another
			// one.
			if(!_stack[c-1].isTemporizer) {
				AddAnim(new TemporizerAnimBehaviour());
			}
		}
	}
}
