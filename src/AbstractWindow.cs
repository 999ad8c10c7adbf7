/*
 * Base for windows configured by a string map. Init stores the map, hands each entry to
 * ParseInitParam, runs AfterSetInitParameters, then calls back. A null map skips parsing but still
 * reaches the hook and the callback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public abstract class AbstractWindow : MonoBehaviour
{
    protected Dictionary<string, string> _initParams;

    public virtual void Init(Dictionary<string, string> parameters, UnityAction callback)
    {
        SetInitParameters(parameters);
        if (callback != null)
        {
            callback();
        }
    }

    protected virtual void SetInitParameters(Dictionary<string, string> initParams)
    {
        _initParams = initParams;
        if (_initParams != null)
        {
            ParseInitParameters();
        }
        AfterSetInitParameters();
    }

    protected virtual void AfterSetInitParameters()
    {
    }

    protected virtual bool ParseInitParam(string key, string val)
    {
        return false;
    }

    void ParseInitParameters()
    {
        foreach (string key in _initParams.Keys)
        {
            string val = _initParams[key];
            // The base ParseInitParam returns false, so any key no subclass claims is logged as
            // unknown.
            if (!ParseInitParam(key, val))
            {
                Debug.LogWarningFormat("unknow init parameter: {0} = {1}", key, val);
            }
        }
    }
}
