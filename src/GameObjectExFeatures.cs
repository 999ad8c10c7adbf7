/*
 * Shows or hides its GameObject from an inverted flag: true deactivates it.
 */
using UnityEngine;

public class GameObjectExFeatures : MonoBehaviour
{
    #region methods
    public void SetInactive(bool isInactive)
    {
        gameObject.SetActive(!isInactive);
    }
    #endregion
}
