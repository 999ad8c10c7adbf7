using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using wordox.globals;

/// <summary>
/// The app's strings for the current language. Each language is a TextAsset named after its
/// locale (e.g. "fr_FR") holding "key=value" lines, where "\n" stands for a line break. A key the
/// language lacks reads as the key itself.
/// </summary>
public class Localization
{
	private static Localization _instance;

	private TextAsset[] _languages;
	private string _currentLanguage;
	private Dictionary<string, string> _values = new Dictionary<string, string>();

	public static Localization instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new Localization();
			}
			return _instance;
		}
	}

	/// <summary>
	/// The language assets to pick from; null entries are skipped.
	/// </summary>
	public TextAsset[] languages
	{
		get { return _languages; }
		set { _languages = value; }
	}

	/// <summary>
	/// Setting it loads that language's asset from languages, else from Resources "locale/&lt;name&gt;".
	/// </summary>
	public string currentLanguage
	{
		get { return _currentLanguage; }
		set
		{
			_currentLanguage = value;
			_values = Load(FindAsset(value));
		}
	}

	public CultureInfo CultureInfo
	{
		get
		{
			return _currentLanguage == null ? CultureInfo.InvariantCulture : CultureInfo.CreateSpecificCulture(_currentLanguage.Replace('_', '-'));
		}
	}

	public string Get(string key)
	{
		string value;
		return key != null && _values.TryGetValue(key, out value) ? value : key;
	}

	public static string Localize(string key)
	{
		return instance.Get(key);
	}

	private TextAsset FindAsset(string name)
	{
		if (_languages != null)
		{
			foreach (TextAsset asset in _languages)
			{
				if (asset != null && asset.name == name)
				{
					return asset;
				}
			}
		}
		return name == null ? null : Resources.Load<TextAsset>(AppGlobals.LOCALES_DIR + "/" + name);
	}

	private static Dictionary<string, string> Load(TextAsset asset)
	{
		var values = new Dictionary<string, string>();
		if (asset == null || asset.text == null)
		{
			return values;
		}
		foreach (string line in asset.text.Split('\n'))
		{
			int sep = line.IndexOf('=');
			if (sep > 0)
			{
				values[line.Substring(0, sep).Trim()] = line.Substring(sep + 1).Trim().Replace("\\n", "\n");
			}
		}
		return values;
	}
}
