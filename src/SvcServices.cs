/*
 * Holds registered services on a single GameObject that is built on first Instance access and kept
 * across scene loads. Unity's Update, FixedUpdate, pause and focus callbacks are forwarded to each
 * registered SvcBase in registration order.
 */
using System.Collections.Generic;

using UnityEngine;

public class SvcServices : MonoBehaviour
{
    private List<SvcBase> _lstSvc;

	private static SvcServices _instance = null;
	public static SvcServices Instance
	{
		get {
			if (_instance == null) {
                GameObject go = new GameObject();
                // AddComponent runs Awake at once, so _lstSvc exists before any Register call.
                _instance = go.AddComponent<SvcServices>();
                go.name = "_SvcServices";
                // this line will make this object always stay in the top of the Hierarchy panel
                go.transform.SetAsFirstSibling();
                DontDestroyOnLoad(go);
            }
            return _instance;
		}
	}

    private void Awake()
    {
        _lstSvc = new List<SvcBase>();
    }

    virtual public void OnApplicationQuit()
    {
        // Clearing the static reference makes a later access build a new host rather than return a
        // destroyed one.
        _instance = null;
    }

    public void Register(SvcBase in_toRegister)
    {
        _lstSvc.Add(in_toRegister);
    }

    public void Update()
    {
        // Count is read once, so a service registered during the loop is first updated on the next
        // frame.
        for (int i = 0, pCount = _lstSvc.Count; i < pCount; ++i)
        {
            _lstSvc[i].Update();
        }
    }

    public void FixedUpdate()
    {
        for (int i = 0, pCount = _lstSvc.Count; i < pCount; ++i)
        {
            _lstSvc[i].FixedUpdate();
        }
    }

    public void OnApplicationPause(bool isPaused)
    {
        for (int i = 0, pCount = _lstSvc.Count; i < pCount; ++i)
        {
            _lstSvc[i].OnApplicationPause(isPaused);
        }
    }

    public void OnApplicationFocus(bool hasFocus)
    {
        for (int i = 0, pCount = _lstSvc.Count; i < pCount; ++i)
        {
            _lstSvc[i].OnApplicationFocus(hasFocus);
        }
    }

    public void GetTypeNameList(ref List<string> out_lstNames)
    {
        // Clears the caller's list, then adds each service's type name in registration order.
        out_lstNames.Clear();
        foreach (SvcBase pIt in _lstSvc)
        {
            out_lstNames.Add(pIt.GetTypeName());
        }
    }
}
