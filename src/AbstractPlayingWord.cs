/*
 * Declares what a word being played must expose: its pending letters, word data and invalid-word
 * code.
 */
using wordox.model.dto;
using UnityEngine;
using System.Collections.Generic;

public abstract class AbstractPlayingWord : MonoBehaviour{
    public abstract List<LetterDto> pendingLetters { get; }
    public abstract string wordData { get; }
    public abstract string invalidWordCode { get; }
}
