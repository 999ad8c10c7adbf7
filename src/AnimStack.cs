/*
 * Plays a list of stackable animations through a window between a bottom and a top index, both -1
 * while inactive. Activation sets both indices to 0, starts item 0 and advances the top. Each
 * Update first retires finished items from the bottom, calling OnFinished on each, then advances
 * the top and starts each item it reaches. When both indices reach Count, the stack stops and
 * clears the list, so items must be added again before the next activation.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimStack : List<IStackableAnimation> {
	
	int _currentBottomPlaying = -1, _currentTopPlaying = -1;
	float _speedFactor = 1;

	public bool activated {
		get { return _currentTopPlaying >= 0 && _currentBottomPlaying >= 0; }
		set {
			if(value) {
				if(_currentTopPlaying < 0) {
					_currentTopPlaying = 0;
					_currentBottomPlaying = 0;
					PlayCurrent();
					PlayPlayableAnim();
				} else
					Debug.LogWarning("try to activate activated stack");
			} else {
				if(_currentTopPlaying < 0)
					Debug.LogWarning("try to deActivate activated stack");
				Stop();
			}
		}
	}

	void PlayPlayableAnim() {
		bool continueToWork = true;

		while(continueToWork) {
			continueToWork = false;
			if(_currentTopPlaying < Count) {
				// The top cannot pass an item that is exclusive and still active. It passes a
				// temporizer only when bottom equals top, meaning every earlier item has finished.
				if(!this[_currentTopPlaying].isExclusiveAndActive) {
					if(!this[_currentTopPlaying].isTemporizer || (_currentBottomPlaying ==_currentTopPlaying)) {
						++_currentTopPlaying;
						PlayCurrent();
						continueToWork = true;
					}
				}
			}
		}
	}

	void StopStopableAnim() {
		bool continueToWork = true;
		while(continueToWork) {
			if(_currentBottomPlaying < Count && !this[_currentBottomPlaying].playing) {
				this[_currentBottomPlaying].OnFinished();
				_currentBottomPlaying++;
				// Example: with bottom 0, top 2 and items 0 and 1 done, bottom moves to 1 and then
				// to 2 and stops; item 2 is checked on a later Update.
				continueToWork = (_currentBottomPlaying < _currentTopPlaying);
			} else {
				continueToWork = false;
			}
		}
	}


	public float speedFactor {
		set { 
			_speedFactor = value;
			for(int i = this.Count-1; i >= 0 ; --i) {
				this[i].speedFactor = value;
			}
		}
	}

	public void Update() {
		if(!activated)
			return;
		StopStopableAnim();
		PlayPlayableAnim();

		// With a speedFactor of zero, the stack is not stopped even when every item is done.
		if(_speedFactor > 0 && _currentBottomPlaying == Count && _currentTopPlaying == Count) {
			Stop();
		}
	}

	void PlayCurrent() {
		if(_currentTopPlaying < Count) {
			this[_currentTopPlaying].speedFactor = _speedFactor;
			this[_currentTopPlaying].Play();
		}
	}

	void Stop() {
		int c = Count;
		for(int i = _currentBottomPlaying; i <= _currentTopPlaying && i < c; ++i) {
			this[i].Stop();
		}

		_currentTopPlaying = _currentBottomPlaying = -1;
		Clear();
	}

}
