/*
 * Abstract key-value configuration asset. Subclasses store or route typed values by string key.
 * Callers read the values through the Get methods and write them through the Set methods.
 */
using UnityEngine;

[System.Serializable]
public abstract class AbstractConfigScriptableObject : ScriptableObject
{
	public abstract bool HasKey (string key);

	public abstract string GetString(string key);
	public abstract int GetInt(string key);
	public abstract float GetFloat(string key);
	public abstract bool GetBoolean(string key);
	public abstract Object GetObject(string key);

	public virtual T GetObject<T>(string key) where T : Object
	{
		// If the stored object is not a T, this cast throws InvalidCastException.
		return (T)GetObject(key);
	}


	public abstract void SetString(string key, string val);
	public abstract void SetInt(string key, int val);
	public abstract void SetFloat(string key, float val);
	public abstract void SetBool(string key, bool val);
	public abstract void SetObject(string key, Object val);


}
