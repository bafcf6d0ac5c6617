using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts of the current language, read from Resources "Localization/&lt;language&gt;" as key = value
/// lines. English answers for keys that the current language lacks; a missing key returns itself.
/// </summary>
public class LocalizationManager
{
	const string fallbackLanguage = "English";

	static LocalizationManager mInstance;

	public static LocalizationManager instance
	{
		get
		{
			if (mInstance == null) mInstance = new LocalizationManager();
			return mInstance;
		}
	}

	string mLanguage;
	Dictionary<string, string> mDictionary;
	Dictionary<string, string> mFallback;

	/// <summary>
	/// The language in use. Setting it loads that language's file (English when there is none)
	/// and tells every LocalizeText under a LocalizationRoot to refresh.
	/// </summary>
	public string currentLanguage
	{
		get
		{
			Load();
			return mLanguage;
		}
		set
		{
			Load();
			Dictionary<string, string> dictionary = value == fallbackLanguage ? null : Read(value);
			mDictionary = dictionary ?? mFallback;
			mLanguage = dictionary != null ? value : fallbackLanguage;
			LocalizationRoot.Broadcast("OnLocalize", this);
		}
	}

	public string Get(string key)
	{
		return Get(key, TextFormatting.Normal);
	}

	public string Get(string key, TextFormatting textFormatting)
	{
		Load();
		string val;
		if (!mDictionary.TryGetValue(key, out val) && !mFallback.TryGetValue(key, out val))
			val = key;
		return textFormatting == TextFormatting.ToUpperCase ? val.ToUpperInvariant() : val;
	}

	/// <summary>
	/// Loads English when no language has been set yet.
	/// </summary>
	void Load()
	{
		if (mDictionary != null) return;
		mFallback = Read(fallbackLanguage) ?? new Dictionary<string, string>();
		mDictionary = mFallback;
		mLanguage = fallbackLanguage;
	}

	static Dictionary<string, string> Read(string language)
	{
		TextAsset asset = Resources.Load("Localization/" + language) as TextAsset;
		return asset == null ? null : new ByteReader(asset).ReadDictionary();
	}
}
