/*
 * Starts a removal animation through the "isRemoving" trigger and runs the stored callback when
 * OnAnimRemovingDone is called, clearing it so it runs at most once.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(SimpleEventBehavior))]
[RequireComponent(typeof(Animator))]
public class RemoveWithAnim : MonoBehaviour {
    Action _onAnimRemovingDone;

    /// <summary>
    /// Calling Remove again before completion replaces the earlier callback.
    /// </summary>
    public void Remove(Action onAnimRemovingDone = null) {
        _onAnimRemovingDone = onAnimRemovingDone;
        GetComponent<Animator>().SetTrigger("isRemoving");
    }

    public void OnAnimRemovingDone() {
        if (_onAnimRemovingDone != null) {
            _onAnimRemovingDone();
            _onAnimRemovingDone = null;
        }
    }
}
