/*
 * Config asset that forwards every read and write to a single sub-config, chosen by the current
 * bundle ID. OnEnable builds the ID-to-config lookup from the serialized array. Changing
 * CurrentbundleId at runtime redirects all later calls to another sub-config.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(menuName="AlvoLor/Config/SwitchBetweenConfigScriptableObject")]
public class SwitchBetweenConfigScriptableObject : AbstractConfigScriptableObject
{
	[SerializeField]
	private string currentbundleId;

	[SerializeField]
	private BundleIdToAbstractConfig[] subconfigs;

	/// <summary>
	/// Not serialized, and rebuilt from subconfigs on each OnEnable.
	/// </summary>
	private Dictionary<string,AbstractConfigScriptableObject> subconfigDico;

	public string CurrentbundleId {
		get {
			return currentbundleId;
		}
		set {
			currentbundleId = value;
		}
	}

	public void OnEnable()
	{
		subconfigDico = new Dictionary<string,AbstractConfigScriptableObject>();

		for (int i = 0; i < subconfigs.Length; i++) {
			// Dictionary.Add throws ArgumentException on a repeated bundle ID. A null subconfigs
			// array throws NullReferenceException.
			subconfigDico.Add(subconfigs[i].bundleID,subconfigs[i].config);
		}

	}

	public override string GetString(string key)
	{
		// If the current ID is not in the lookup, every forwarding method throws
		// KeyNotFoundException, HasKey included.
		return subconfigDico [currentbundleId].GetString (key);
	}
	
	public override int GetInt(string key)
	{
		return subconfigDico [currentbundleId].GetInt (key);
	}
	
	public override bool GetBoolean(string key)
	{
		return subconfigDico [currentbundleId].GetBoolean (key);
	}
	
	public override float GetFloat(string key)	
	{
		return subconfigDico [currentbundleId].GetFloat (key);
	}
	
	public override Object GetObject(string key)
	{
		return subconfigDico [currentbundleId].GetObject (key);
	}
	
	public override bool HasKey(string key)
	{
		return subconfigDico [currentbundleId].HasKey (key);
	}

	public override void SetString(string key, string val)
	{
		subconfigDico [currentbundleId].SetString (key, val);
	}

	public override void SetInt(string key, int val)
	{
		subconfigDico [currentbundleId].SetInt (key, val);
	}

	public override void SetFloat(string key, float val)
	{
		subconfigDico [currentbundleId].SetFloat (key, val);
	}

	public override void SetBool(string key, bool val)
	{
		subconfigDico [currentbundleId].SetBool (key, val);
	}

	/// <summary>
	/// These wrappers take only a key, which suits callbacks that pass a single string argument.
	/// </summary>
	public void SetBoolToTrue(string key)
	{
		SetBool (key, true);
	}
	
	public void SetBoolToFalse(string key)
	{
		SetBool (key, false);
	}

	public override void SetObject(string key, Object val)
	{
		subconfigDico [currentbundleId].SetObject (key, val);
	}


}
