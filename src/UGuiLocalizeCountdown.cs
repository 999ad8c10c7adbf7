/*
 * Each frame until _endTimeUtc, re-localizes the sibling UGuiLocalize, passing the remaining time
 * on the synced clock as its argument. Before Initialize, the default end time is already past, so
 * nothing updates.
 */
using System;
using UnityEngine;

[RequireComponent( typeof( UGuiLocalize ) )]
public class UGuiLocalizeCountdown : MonoBehaviour
{
  private UGuiLocalize _localize;
  private DateTime _endTimeUtc;

  public UGuiLocalize localize
  {
    get { return _localize; }
  }

  void Awake()
  {
    _localize = GetComponent<UGuiLocalize>();
  }

  void Update()
  {
    if ( Svc<SvcTimeSync>.Instance.UtcNow <= _endTimeUtc )
    {
      string desc = wordox.utils.DateTimeToStringUtils.DescTimer(_endTimeUtc - Svc<SvcTimeSync>.Instance.UtcNow);
      _localize.Localize( desc );
    }
  }

  public void Initialize( DateTime endTimeUtc )
  {
    _endTimeUtc = endTimeUtc;
  }
}
