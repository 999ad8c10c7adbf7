/*
 * Declares the two callbacks a gameboard controller must handle: a successful play response and an
 * invalid word.
 */
using wordox.model.dto;
using UnityEngine;

public abstract class AbstractGameboardController : MonoBehaviour {
    public abstract void PlayServiceSuccess(PlayWord2ResponseDto resp);
    public abstract void InvalidWordDetected(string code, string word, bool stateChanged);
}
