/*
 * At start, reads a boolean from the config and deactivates this object when it is true, or when
 * it is false if invert is set.
 */
using UnityEngine;

public class DeActivateOnConfigParameterScript : MonoBehaviour
{
	[SerializeField]
	private AbstractConfigScriptableObject config;
	[SerializeField]
	private string configParameter;
	[SerializeField]
	private bool invert;

	public void Start()
	{
		bool b = config.GetBoolean(configParameter);
		
		if(invert?!b:b)
		{
			gameObject.SetActive(false);
		}	
	}

}
