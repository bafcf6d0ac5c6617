/*
 * On start, sets the Text font to the fonts entry at the current language's index in keys, so Thai
 * at index 1 uses fonts[1]. Unmatched languages keep their font.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

#pragma warning disable 109

[RequireComponent(typeof(Text))]
public class FontReplacer : MonoBehaviour
{
	public List<string> keys = new List<string> {"Hindi", "Thai"};
	public Font[] fonts;

	void Start()
	{
		if (keys == null || fonts == null) return;
		string lang = LocalizationManager.instance.currentLanguage;
		int index = keys.IndexOf(lang);
		if (index < 0 || index >= fonts.Length) return;
		
		Font font = fonts [index];
		Text text = GetComponent<Text>();
		if (text != null) {
			text.font = font;
		}
	}
}
