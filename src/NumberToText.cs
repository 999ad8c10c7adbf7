/*
 * Writes an int or float into the sibling Text component using default ToString formatting.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class NumberToText : MonoBehaviour {

	public void SetValueFloat (float value) {
		GetComponent<Text>().text = value.ToString();
	}

	public void SetValueInt(int value)
	{
		GetComponent<Text>().text = value.ToString();
	}
}
