/*
 * Forwards OpenFAQ calls to the SvcSupport service singleton's ShowHOFFaq method.
 */
using UnityEngine;

public class HelpshiftFAQOpen : MonoBehaviour
{
    public void OpenFAQ()
    {
        Svc<SvcSupport>.Instance.ShowHOFFaq();
    }
}
