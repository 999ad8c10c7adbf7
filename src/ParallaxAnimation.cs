/*
 * Moves a UI element's anchored Y by speed units per second and keeps its X at the starting value.
 * Once Y reaches limitY, it snaps back to the starting Y.
 */
using UnityEngine;

public class ParallaxAnimation : MonoBehaviour
{
	public float limitY;
	private float _posY;
	private RectTransform _transform;
	private Vector2 _startPosition;
	public float speed = 50f;

	private void Awake ()
	{
		_transform = GetComponent<RectTransform> ();
		_startPosition = _transform.anchoredPosition;
	}

	private void Update ()
	{
		_posY += speed * Time.deltaTime;
		if (_transform.anchoredPosition.y >= limitY)
		{
			_posY = _startPosition.y;
		}
		Vector2 position = new Vector2 (_startPosition.x, _posY);
		_transform.anchoredPosition = position;
	}
}
