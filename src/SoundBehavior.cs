/*
 * Plays its assigned AudioSource through Svc<SvcSound> each time the component is enabled.
 */
using UnityEngine;

public class SoundBehavior : MonoBehaviour
{
	[SerializeField]
	private AudioSource _source;
	
	private void OnEnable()
	{
		Svc<SvcSound>.Instance.Play(this._source, 0f);
	}
}
