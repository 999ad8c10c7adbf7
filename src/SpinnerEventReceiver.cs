/*
 * OnEvent does nothing, so calling it has no effect.
 */
using UnityEngine;

public class SpinnerEventReceiver : MonoBehaviour
{
    public void OnEvent()
    {
    }
}
