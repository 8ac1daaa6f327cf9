// Stand-in for the NGUI toolkit's Localization: one table a language, read from "key = value"
// lines; Get gives the value for the key in the current language's table, else the key.
using System.Collections.Generic;
using UnityEngine;

public class Localization : MonoBehaviour
{
	static Localization _instance;
	public static Localization instance { get { return _instance; } }

	public string startingLanguage = "English";
	public TextAsset[] languages = new TextAsset[0];

	string _language;
	readonly Dictionary<string, string> _table = new Dictionary<string, string>();

	void Awake()
	{
		_instance = this;
		currentLanguage = startingLanguage;
	}

	void OnDestroy()
	{
		if (_instance == this) _instance = null;
	}

	public string currentLanguage
	{
		get { return _language; }
		set
		{
			_table.Clear();
			_language = value;
			foreach (TextAsset asset in languages)
			{
				if (asset == null || asset.name != value) continue;
				foreach (string line in asset.text.Split('\n'))
				{
					int i = line.IndexOf('=');
					if (i > 0) _table[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim();
				}
			}
		}
	}

	public string Get(string key)
	{
		string value;
		return key != null && _table.TryGetValue(key, out value) ? value : key;
	}
}
