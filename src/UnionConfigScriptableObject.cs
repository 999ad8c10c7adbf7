/*
 * Config asset that presents several sub-configs as one. Each lookup scans the array in order and
 * uses the first sub-config that reports the key, so earlier entries shadow later ones with the
 * same key. Writes go only to a sub-config that already has the key, so new keys cannot be added
 * through this class.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(menuName="AlvoLor/Config/UnionConfigScriptableObject")]
public class UnionConfigScriptableObject : AbstractConfigScriptableObject
{
	[SerializeField]
	private AbstractConfigScriptableObject[] subconfigs;



	#region implemented abstract members of AbstractConfigScriptableObject
	public override string GetString (string key)
	{
		// For example, with subconfigs [A, B] and both defining "title", A's value is returned and
		// B is never consulted.
		foreach (AbstractConfigScriptableObject conf in subconfigs) {
			if(conf.HasKey(key))
				return conf.GetString(key);
		}
		// Reached when no sub-config has the key, which includes the case of an empty array.
		throw new KeyNotFoundException(string.Format("Key: {0} not found", key));
	}

	public override int GetInt (string key)
	{
		foreach (AbstractConfigScriptableObject conf in subconfigs) {
			if(conf.HasKey(key))
				return conf.GetInt(key);
		}
		throw new KeyNotFoundException(string.Format("Key: {0} not found", key));
	}

	public override bool GetBoolean (string key)
	{
		foreach (AbstractConfigScriptableObject conf in subconfigs) {
			if(conf.HasKey(key))
				return conf.GetBoolean(key);
		}
		throw new KeyNotFoundException(string.Format("Key: {0} not found", key));
	}

	public override float GetFloat (string key)
	{
		foreach (AbstractConfigScriptableObject conf in subconfigs) {
			if(conf.HasKey(key))
				return conf.GetFloat(key);
		}
		throw new KeyNotFoundException(string.Format("Key: {0} not found", key));
	}

	public override Object GetObject (string key)
	{
		foreach (AbstractConfigScriptableObject conf in subconfigs) {
			if(conf.HasKey(key))
				return conf.GetObject(key);
		}
		throw new KeyNotFoundException(string.Format("Key: {0} not found", key));
	}

	/// <summary>
	/// Returns true if any sub-config has the key, and false for an empty array.
	/// </summary>
	public override bool HasKey (string key)
	{
		foreach (AbstractConfigScriptableObject conf in subconfigs) {
			if(conf.HasKey(key))
				return true;
		}
		return false;
	}

	public override void SetString (string key, string val)
	{
		// Only the first sub-config holding the key is updated, so a shadowed copy in a later
		// sub-config keeps its old value.
		foreach (AbstractConfigScriptableObject conf in subconfigs) {
			if(conf.HasKey(key))
			{
				conf.SetString(key,val);
				return;
			}
		}
		// Unlike CommonConfigScriptableObject's Set methods, which create entries, this rejects an
		// unknown key.
		throw new KeyNotFoundException(string.Format("Key: {0} not found", key));
	}


	public override void SetInt (string key, int val)
	{
		foreach (AbstractConfigScriptableObject conf in subconfigs) {
			if(conf.HasKey(key))
			{
				conf.SetInt(key,val);
				return;
			}
		}
		throw new KeyNotFoundException(string.Format("Key: {0} not found", key));
	}


	public override void SetFloat (string key, float val)
	{
		foreach (AbstractConfigScriptableObject conf in subconfigs) {
			if(conf.HasKey(key))
			{
				conf.SetFloat(key,val);
				return;
			}
		}
		throw new KeyNotFoundException(string.Format("Key: {0} not found", key));
	}


	public override void SetBool (string key, bool val)
	{
		foreach (AbstractConfigScriptableObject conf in subconfigs) {
			if(conf.HasKey(key))
			{
				conf.SetBool(key,val);
				return;
			}
		}
		throw new KeyNotFoundException(string.Format("Key: {0} not found", key));
	}


	public override void SetObject (string key, Object val)
	{
		foreach (AbstractConfigScriptableObject conf in subconfigs) {
			if(conf.HasKey(key))
			{
				conf.SetObject(key,val);
				return;
			}
		}
		throw new KeyNotFoundException(string.Format("Key: {0} not found", key));
	}
	#endregion


}
