using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Localize the widget on start.
/// </summary>

[RequireComponent(typeof(Text))]
public class LocalizeText : MonoBehaviour
{
	public string key;
	public TextFormatting textFormatting;

	Text text;

	string mLanguage;
	bool mStarted = false;
	
	/// <summary>
	/// Localize the widget when the language has changed.
	/// </summary>

	void OnLocalize (LocalizationManager loc)
	{
		// Re-localizes only when the language differs from the one last applied, so repeated
		// broadcasts do no work.
		if (mLanguage != loc.currentLanguage) Localize();
	}

	/// <summary>
	/// Localize the widget on enable, but only if it has been started already.
	/// </summary>

	void OnEnable ()
	{
		// OnEnable runs before Start on first activation, so mStarted leaves the first pass to
		// Start.
		if (mStarted && LocalizationManager.instance != null) Localize();
	}
	
	/// <summary>
	/// Cache the text component on awake.
	/// </summary>
	
	void Awake () 
	{
		text = GetComponent<Text>();
	}
	
	/// <summary>
	/// Localize the widget on start.
	/// </summary>

	void Start ()
	{
		mStarted = true;
		if (LocalizationManager.instance != null) Localize();
	}
	
	/// <summary>
	/// Refresh the text.
	/// </summary>

	public void Localize ()
	{
		// If no localization key has been specified, use the label's text as the key
		LocalizationManager loc = LocalizationManager.instance;
		// The label text is adopted as the key only on the first pass, while mLanguage is still
		// empty, so translated text never becomes a key.
		if (string.IsNullOrEmpty(mLanguage) && string.IsNullOrEmpty(key) && text != null)
			key = text.text;
		string val = string.IsNullOrEmpty(key) ? string.Empty : loc.Get(key, textFormatting);

		if (text != null)
		{
			// Requires the Text to have a parent transform. When the Text belongs to an
			// InputField, the value goes through the field, which otherwise rewrites its text
			// component.
			InputField input = text.transform.parent.GetComponent<InputField>();
			
			if (input != null && input.textComponent == text)
				input.text = val;
			else
				text.text = val;
		}
		mLanguage = loc.currentLanguage;
	}
}
