using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public enum FontType
{
	SELECTED
}

/// <summary>
/// Texts of the chosen language (Resources/Languages/&lt;language&gt;), kept from one start to the next.
/// </summary>
public class LanguageManager : MonoBehaviour
{
	private static LanguageManager _instance;

	public static LanguageManager Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = new GameObject("LanguageManager");
				_instance = go.AddComponent<LanguageManager>();
			}
			return _instance;
		}
		private set
		{
			_instance = value;
		}
	}

	public List<Font> fonts;

	private LanguageData languageData;

	void Awake()
	{
		Instance = this;
		DontDestroyOnLoad(gameObject);
		SetLanguage(PlayerPrefs.GetString("Language", "English"));
	}

	public void SetLanguage(string language)
	{
		languageData = JsonConvert.DeserializeObject<LanguageData>(Resources.Load<TextAsset>("Languages/" + language).text);
		PlayerPrefs.SetString("Language", language);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// The key itself when the language has no text for it.
	/// </summary>
	public string GetText(string key)
	{
		string text;
		return languageData.language.TryGetValue(key, out text) ? text : key;
	}

	public Font GetFont(int index)
	{
		return fonts[index];
	}
}
