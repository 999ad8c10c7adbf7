/*
 * Waits a given number of seconds on the persistent default hook object, then dispatches a
 * taskFinished TaskEvent carrying the task. Each call to execute adds a fresh helper component.
 * That component runs a coroutine, invokes the callback after the wait, and then destroys itself,
 * so no component is left behind on the hook. Calling execute twice runs two independent waits and
 * dispatches two events.
 */
using UnityEngine;
using commons.tasks;
using commons.events;
using System;
using unity.uCommons.utils;

namespace unity.uCommons.tasks {

        public class UnityPauseTask : EventDispatcher, Task {
                #region Variables
                float _seconds;
                #endregion

                #region Constructors
                public UnityPauseTask(float seconds) {
                        _seconds = seconds;
                }
                #endregion

                #region Methods Public
                public void execute() {
                        GameObject go = UnityHelper.DefaultHookObject;
                        // A new component is added on every call rather than reusing one, so
                        // overlapping pauses do not overwrite each other's duration or callback.
                        _Temp_PauseComponent script = go.AddComponent <_Temp_PauseComponent>();
                        script.Pause(_seconds, () => {
                                dispatchEvent(new TaskEvent("taskFinished", this));
                        });
                }

                public string getName() {
                        return "PauseTask";
                }

                public float sizeFactor {
                        get {
                                return 1;
                        }
                }
                #endregion
        }
}

/// <summary>
/// Script temporaire à utiliser.
/// Il sert à temporiser une action
/// </summary>
class _Temp_PauseComponent : MonoBehaviour {
        float _seconds = 0;
        Action _onTimeElapsed = null;
        
        public void Pause(float seconds, Action onTimeElapsed = null) {
                _seconds = seconds;
                _onTimeElapsed = onTimeElapsed;
                // The coroutine is started by its name as a string, so DoWait must keep exactly
                // that name.
                StartCoroutine("DoWait");
        }

        System.Collections.IEnumerator DoWait() {
                // WaitForSeconds counts scaled time, so a Time.timeScale of 0 holds the pause
                // indefinitely.
                yield return new WaitForSeconds(_seconds);
                if (_onTimeElapsed != null)
                        _onTimeElapsed();
                // Destroy(this) removes only this component and leaves the shared hook object
                // alive.
                GameObject.Destroy(this);
        }
}
