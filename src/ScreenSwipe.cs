using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

/// <summary>
/// Fires one event for each finished swipe. The direction comes from the first and last recorded
/// Moved positions.
/// </summary>
public class ScreenSwipe : MonoBehaviour
{
	private List<Vector3> touchPositions = new List<Vector3>();
	private Vector3 fp; //First touch position
	private Vector3 lp; //Last touch position
	private float dragDistance;  //The distance in pixels you must swipe to be considered a swipe

	[SerializeField]
	protected UnityEvent moveRight;
	[SerializeField]
	protected UnityEvent moveLeft;
	[SerializeField]
	protected UnityEvent moveUp;
	[SerializeField]
	protected UnityEvent moveDown;


	void Start()
	{
		// The width is read once, so the threshold does not follow later changes in screen width.
		dragDistance = Screen.width * 20f / 100f; //dragDistance is 20% width of the screen
	}


	void Update()
	{
		// Moved points from every touch go into one shared list.
		foreach(UnityEngine.Touch touch in Input.touches) {
			if (touch.phase == TouchPhase.Moved) {
				//save moved touch 2d point
				touchPositions.Add(touch.position);
			}

			// A touch that ends without moving records nothing, so a tap fires no event.
			if (touch.phase == TouchPhase.Ended && touchPositions.Count != 0) {

				fp = touchPositions[0];
				lp = touchPositions[touchPositions.Count -1]; 

				// One axis must move more than 20% of the screen width. On a 1080-pixel-wide
				// screen that is more than 216 pixels.
				if (Mathf.Abs(lp.x - fp.x) > dragDistance || Mathf.Abs(lp.y - fp.y) > dragDistance)
				{//It's a drag

					// Equal horizontal and vertical movement counts as vertical.
					if (Mathf.Abs(lp.x - fp.x) > Mathf.Abs(lp.y - fp.y))
					{//It's an horizontal move
						if ((lp.x > fp.x))
						{  //If the movement was to the right
							//Right swipe
							Debug.Log("MoveRight");
							moveRight.Invoke();
						}
						else 
						{   //Else the movement was to the left
							Debug.Log("Move left");	
							moveLeft.Invoke();
						}
					}
					else 
					{//It's a vertical move
						if (lp.y > fp.y)
						{  //If the movement was up
							//Up swipe
							Debug.Log("Move Up");
							moveUp.Invoke();
						}
						else 
						{   //Else the movement was down
							Debug.Log("Move Down");	
							moveDown.Invoke();
						}
					}
				}

				//Reset the datat
				touchPositions.Clear();
			}

		}
	}
}
