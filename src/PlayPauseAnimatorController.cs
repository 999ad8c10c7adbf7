/*
 * Forwards an on/off flag to the attached Animator's IsOn bool; SetInOn requires Start to have run
 * first.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class PlayPauseAnimatorController : MonoBehaviour
{
    private static int IsOn = Animator.StringToHash("IsOn");

    private Animator _animator;

    void Start()
    {
        _animator = GetComponent<Animator>();
    }

    public void SetInOn(bool isOn)
    {
        _animator.SetBool(IsOn, isOn);
    }
}
