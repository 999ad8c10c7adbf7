/*
 * Halts a paged animation at the next whole step in its direction of travel. SetSpeed picks a
 * clamped target step once per enable, and Update watches _stepNb, which this class never changes,
 * until it reaches that target.
 */
using UnityEngine;
using UnityEngine.Events;

public class PagedAnimManager : MonoBehaviour
{
  public delegate void PageEvent(int page);
  public event PageEvent enterPage = (int a) => { };
  [SerializeField] [Space(10)] protected float _stepNb;
  [SerializeField] protected int _stepMin;
  [SerializeField] protected int _stepMax;
  [SerializeField] public UnityEvent OnStop;
  private int _targetStop = 1;

  private float speed;
  private bool dirty = true;

  void OnEnable()
  {
    dirty = true;
  }

  public void SetSpeed( float speed )
  {
    if ( dirty )
    {
      dirty = false;
      this.speed = speed;
      // Example: _stepNb 2.4 gives target 3 for positive speed and 2 otherwise; 2.0 gives 3 or 1.
      _targetStop = (speed > 0) ? Mathf.FloorToInt( _stepNb ) + 1 : Mathf.CeilToInt( _stepNb ) - 1;
      _targetStop = Mathf.Clamp( _targetStop, _stepMin, _stepMax );
    }
  }

  protected void Update()
  {
    // Flooring forward and ceiling backward matches the stop as soon as _stepNb reaches the
    // target.
    int stepNb = ( speed > 0 ) ? Mathf.FloorToInt( _stepNb ) : Mathf.CeilToInt( _stepNb );
    if ( stepNb == _targetStop )
    {
      enterPage( _targetStop );
      OnStop.Invoke();
      speed = 0;
    }
  }
}
