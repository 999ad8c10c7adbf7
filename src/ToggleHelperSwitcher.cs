/*
 * Shows the listed objects while the Toggle is on and hides them while it is off; Awake applies
 * the starting state, and this class never subscribes to the Toggle itself.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class ToggleHelperSwitcher : MonoBehaviour
{

 [SerializeField] protected GameObject[] _argoToSwitch;

 protected void Awake()
 {
   OnValueChanged( GetComponent<Toggle>().isOn );
 }

 public void OnValueChanged(bool isActive)
 {
   foreach ( GameObject arg in _argoToSwitch )
   {
     arg.SetActive( isActive );
   }
 }
}
