/*
 * Config asset that turns its inspector-edited list of key/value pairs into a dictionary when the
 * asset is enabled. Each getter reads one field of the stored union. A string value can name other
 * keys in braces, and GetString expands them recursively.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;

[CreateAssetMenu(menuName="AlvoLor/Config/CommonConfigScriptableObject")]
public class CommonConfigScriptableObject : AbstractConfigScriptableObject
{
	
	/// <summary>
	/// The Set methods fill only one of these fields, leaving the others at their defaults and
	/// valueType at its first member.
	/// </summary>
	[System.Serializable]
	public class ValueUnion
	{
		public string stringValue;
		public int intValue;
		public float floatValue;
		public bool boolValue;
		public Object objectValue;

		public ValueTypeEnum valueType;
		
	}
	
	public enum ValueTypeEnum
	{
		stringValue,
		intValue,
		floatValue,
		boolValue,
		objectValue
	}
	
	[System.Serializable]
	public class KeyValueValueUnion
	{
		public string key;
		public ValueUnion value;
	}
	
	[SerializeField]
	private List<KeyValueValueUnion> unionParameters;
	
	[SerializeField]
	private Dictionary<string, ValueUnion> unionDico;
	
	public void OnEnable()
	{
		if(unionParameters != null)
			unionDico = unionParameters.ToDictionary(kv => kv.key, kv => kv.value);
	}
	
	public override string GetString(string key)
	{
		string val = unionDico[key].stringValue;
		
		// Each {name} token with no nested braces is replaced by GetString(name), and that value
		// is expanded first. For example, "Hi {user}" with user = "Ann" yields "Hi Ann".
		MatchCollection matchCollection = Regex.Matches(val, "{[^{}]*}");
		
		for(int i = 0; i< matchCollection.Count;i++)
		{
			Match m = matchCollection[i];
			
			val=val.Replace(m.Value, GetString(m.Value.Substring(1,m.Value.Length-2)));
		}
		return val;
	}
	
	public override int GetInt(string key)
	{
		return unionDico[key].intValue;
	}
	
	public override bool GetBoolean(string key)
	{
		return unionDico[key].boolValue;
	}

	public override float GetFloat(string key)	
	{
		return unionDico[key].floatValue;
	}
	
	public override Object GetObject(string key)
	{
		return unionDico[key].objectValue;
	}
	
	public override bool HasKey(string key)
	{
		return unionDico.ContainsKey(key);
	}

	public override void SetString(string key, string val)
	{
		// Replaces the whole entry, so any earlier value of another type under this key is
		// discarded.
		unionDico[key]=new ValueUnion(){stringValue=val};
	}

	public override void SetInt(string key, int val)
	{
		unionDico[key]=new ValueUnion(){intValue=val};
	}

	public override void SetFloat(string key, float val)
	{
		unionDico[key]=new ValueUnion(){floatValue=val};
	}

	public override void SetBool(string key, bool val)
	{
		unionDico[key]=new ValueUnion(){boolValue=val};
	}

	public override void SetObject(string key, Object val)
	{
		unionDico[key]=new ValueUnion(){objectValue=val};
	}
}
