/*
 * Lets a whole AnimManagerBehavior sequence act as a single step in another stack. Play launches
 * the inner stack with no end callback, and playing is true while that stack is active. The
 * interface's Stop and speedFactor are routed to the manager's own members. With _hasDefaultSpeed
 * set, animations added without a speed get _defaultSpeed, which the speed setter also overwrites.
 */
using UnityEngine;

public class StackableAnimManagerBehaviour : AnimManagerBehavior, IStackableAnimation
{
	[SerializeField]
	protected bool _hasDefaultSpeed = false;
	[SerializeField]
	protected float _defaultSpeed = 0;
	
	public bool exclusive = true;
	public void Play() {
		LaunchAnim (null);
	}

	public void OnFinished() {
	}

	public bool playing {
		get { return _stack.activated; }
	}

	public float speed {
		set { _defaultSpeed = value; }
	}

	public bool isExclusiveAndActive {
		// This returns the exclusive field alone, whether or not the inner stack is still playing.
		get { return exclusive; }
	}

	public bool isTemporizer {
		get { return false; }
	}

	public override void AddAnim(IStackableAnimation anim, float speed = float.MinValue) {
		if (_hasDefaultSpeed && speed == float.MinValue) {
			speed = _defaultSpeed;
		}
		base.AddAnim(anim, speed);
	}

	void IStackableAnimation.Stop() {
		Stop ();
	}

	float IStackableAnimation.speedFactor {
		set { 
			speedFactor = value;
		}
	}

	public virtual string animName
	{
		get { return "StackableAnimManager"; }
	}
}
