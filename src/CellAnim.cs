/*
 * Drives a cell's vortex animation: AddVortex picks a left or right trigger and sets a countdown
 * from the distance, which Play pushes to the animator and each event of the added component
 * lowers by one.
 */
using UnityEngine;
using UnityEngine.Events;

public class CellAnim : AnimBehavior {

    private static int VortexLeft = Animator.StringToHash("VortexLeft");
    private static int VortexRight = Animator.StringToHash("VortexRight");
    private static int Counter = Animator.StringToHash("Counter");

    #region locals
    private int _counter;
    #endregion
    #region listeners
    private void Start()
    {
        SimpleEventBehavior seb = gameObject.AddComponent<SimpleEventBehavior>();
        seb.OnEvent = new UnityEvent();
        seb.OnEvent.AddListener(DecCounter);
    }
    public void DecCounter()
    {
        if(_counter > 0)
        {
            _counter--;
            _anim.SetInteger(Counter, _counter);
        }
    }
    public void AddCounter()
    {
        _counter++;
    }
    public override void Play()
    {
        _anim.SetInteger(Counter, _counter);

        base.Play();
    }
    #endregion

    public void AddVortex(bool isUp, bool isLeft, int dist)
    {
        if (isLeft)
            AddTrigger(VortexLeft);
        else
            AddTrigger(VortexRight);

        // Abs makes a negative distance count the same, so -3 gives 3; Play must follow for the
        // animator to see it.
        _counter = Mathf.Abs(dist);
    }
}
