/*
 * Shows the support service's count as text and hides itself when the count is not positive. At
 * Start it subscribes to both count events, shows the cached count and can ask for a server
 * update; OnDestroy unsubscribes.
 */
using com.selrilio.core.services;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SupportCountWidget : MonoBehaviour
{
    [SerializeField] protected Text _text;
    [SerializeField] protected bool _syncToServerAtStart = false;

    // Use this for initialization
    void Start()
    {
        Svc<SvcSupport>.Instance.OnDidReceiveInAppNotificationCount.AddListener(SupportCount);
        Svc<SvcSupport>.Instance.OnDidReceiveNotificationCount.AddListener(SupportCount);
        SupportCount(Svc<SvcSupport>.Instance.GetSupportCount().ToString());
        if (_syncToServerAtStart)
        {
            Svc<SvcSupport>.Instance.UpdateSupportCount();
        }
    }

    void OnDestroy()
    {
        Svc<SvcSupport>.Instance.OnDidReceiveInAppNotificationCount.RemoveListener(SupportCount);
        Svc<SvcSupport>.Instance.OnDidReceiveNotificationCount.RemoveListener(SupportCount);
    }

    void SupportCount(string count)
    {
        Debug.LogFormat("Support Count - {0}", count);
        _text.text = count;
        int tmp = 0;
        // A failed parse leaves tmp at 0, so text like abc is still written to _text but
        // deactivates the widget.
        int.TryParse(count, out tmp);
        gameObject.SetActive(tmp > 0);
    }
}
