/*
 * Keeps a text label set to the profile name, updating it whenever the profile service reports a
 * name change; the listener is added in Awake and removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using wordox.services;

public class ProfileNameUpdater : MonoBehaviour {
    [SerializeField]
    private Text _name;

    void Awake()
    {
        Svc<SvcProfile>.Instance.profileNameChanged.AddListener(updateName);
    }

    private void OnDestroy()
    {
        Svc<SvcProfile>.Instance.profileNameChanged.RemoveListener(updateName);
    }

    private void updateName(string username)
    {
        if (_name != null)
        {
            // The name is shown in full, without the 15-character truncation used by ranking rows.
            _name.text = username ;
        }
    }
}
