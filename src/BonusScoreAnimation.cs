/*
 * Plays a bonus-score animation tinted with a letter's color and a sound, optionally drifting the
 * object toward a destination, and reports completion only after both the animation and the sound
 * have ended.
 */
using UnityEngine;

public class BonusScoreAnimation : DestroyableAnimBehavior {

    #region serialized fields
    [SerializeField]
    private AudioSource _sound;
    #endregion

    #region locals
    private Transform _dest;
    // position correction
    public float speedX;
    public float speedY;
    private Vector3 initialPos;
    private bool _correcting;
    private bool _animFinished;
    #endregion

    public void SetLetter(LetterBuilder letter, Transform dest = null)
    {
        _dest = dest;
        LetterColorAnimHelper.InitColor(letter.color, _anim);
    }
    public override void Play()
    {
        base.Play();
        Svc<SvcSound>.Instance.Play(_sound, 0.2f);
        StartCorrection();
    }
    public void StartCorrection()
    {
        _correcting = _dest != null;
        initialPos = transform.position;
    }
    private void Update()
    {
        if(_correcting)
        {
            Vector3 pos = transform.position;

            // Recomputed from initialPos every frame, so speedX and speedY act as blend fractions:
            // 0 keeps the start, 1 sits on _dest, 0.5 from x 0 to 10 gives 5, and values above 1
            // overshoot.
            pos.x = LerpUnclamped(initialPos.x, _dest.position.x, speedX);
            pos.y = LerpUnclamped(initialPos.y, _dest.position.y, speedY);

            transform.position = pos;
        }
        if (_animFinished)
            if (_sound == null || !_sound.isPlaying) // confirm part
                ConfirmFinished();
    }

    private static float LerpUnclamped(float from, float to, float value)
    {
        return (1.0f - value) * from + value * to;
    }
    public override void OnFinished()
    {
        // Only flags completion; Update forwards it to the base once the sound is null or silent.
        _animFinished = true;
    }
    private void ConfirmFinished()
    {
        base.OnFinished();

        _animFinished = false;
        _dest = null;
        _correcting = false;
    }
}
