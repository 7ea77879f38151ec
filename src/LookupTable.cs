/*
 * Loads a localization table once into static state shared by all callers, and answers lookups in
 * the device language. The first instance parses its Android text asset and survives scene loads,
 * while later instances destroy themselves. GetLookupValue reads the static dictionary, so it
 * needs that first Awake to have run.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class LookupTable : MonoBehaviour
{
	public struct LanguageValue
	{
		public string English;
		public string Spanish;
		public string French;
		public string Portuguese;
		public string German;
		public string Italian;
	}

	public TextAsset lookupDataIos;
	public TextAsset lookupDataAndroid;
	
	static bool initialized = false;
	static Dictionary<string, LanguageValue> dict;
	void Awake()
	{
		if (initialized)
		{
			Destroy(this.transform.gameObject);
			return;
		}
		
		DontDestroyOnLoad(this.transform.gameObject);
		Initialize();
	}
	public void Initialize()
	{
		dict = new Dictionary<string, LanguageValue>();
		
		// Rows are split on '^' and fields on '|'. Each row needs at least seven fields, the key
		// followed by English, Spanish, French, Portuguese, German and Italian, or the indexing
		// below throws.
		var rows = from s in lookupDataAndroid.text.Split(new char[] {'^'}, StringSplitOptions.RemoveEmptyEntries) select s.Split('|');

		
		foreach(string[] strings in rows)
		{
			// Keys are stored lowercased, so keys that differ only in case collide; the first row
			// wins and later ones are skipped with a warning.
			if (dict.ContainsKey(strings[0].ToLower()))
			{
				Debug.LogWarning("DUPLICATE KEY " + strings[0].ToLower());
				continue;
			}
			
			LanguageValue value = new LanguageValue();
			value.English = strings[1];
			value.Spanish = strings[2];
			value.French = strings[3];
			value.Portuguese = strings[4];
			value.German = strings[5];
			value.Italian = strings[6];
			
			dict.Add(strings[0].ToLower(), value);
		}
		
		_language = Application.systemLanguage.ToString();

		initialized = true;
	}
	
	private static string _language;
	
	public static string GetLookupValue(string key)
	{
		if (!initialized)
		{
			Debug.LogError("No LookupTable object present (missing a prefab?)");
			return "Undefined";
		}
		if (!dict.ContainsKey(key.ToLower()))
		{
			Debug.LogWarning("Lookup Not Found: " + key);
			return "BAD KEY";
		}
		
		LanguageValue val = dict[key.ToLower()];
		
		if (_language == "English") return val.English;
		if (_language == "Spanish") return val.Spanish;
		if (_language == "French") return val.French;
		if (_language == "Portuguese") return val.Portuguese;
		if (_language == "German") return val.German;
		if (_language == "Italian") return val.Italian;
		
		// Any other system language falls back to English.
		return val.English;
	}

}
