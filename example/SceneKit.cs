using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Small helpers that build scene objects in code the way the engine's editor would lay them out:
/// named objects, Inspector fields set, buttons, toggles and sliders wired to the game's methods.
/// Art is left out: textures, sprites, clips and materials are blank placeholders.
/// </summary>
static class SceneKit
{
	public static GameObject Obj(string name, Transform parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		if (!active) go.SetActive(false);
		return go;
	}

	public static GameObject Obj(string name, Transform parent, Vector3 localPosition)
	{
		GameObject go = Obj(name, parent);
		go.transform.localPosition = localPosition;
		return go;
	}

	/// A UI object: its transform is a RectTransform.
	public static RectTransform Rect(string name, Transform parent, bool active = true)
	{
		return Obj(name, parent, active).AddComponent<RectTransform>();
	}

	/// A page or dialog of the NavigationManager: inactive until shown, scaled like the others.
	public static T Canvas<T>(string id, Transform navigationManager, bool active = false) where T : Component
	{
		GameObject go = Obj(id, navigationManager, active);
		go.AddComponent<RectTransform>();
		go.AddComponent<CanvasScaler>();
		return go.AddComponent<T>();
	}

	public static Text Label(Transform parent, string name, string text = "")
	{
		Text label = Rect(name, parent).gameObject.AddComponent<Text>();
		label.text = text;
		return label;
	}

	static readonly Font[] replacementFonts = { new Font("Hindi"), new Font("Thai") };

	/// A label that LocalizeText fills from the language file, in the language's font.
	public static Text Localized(Transform parent, string name, string key)
	{
		LocalizeText localize = Rect(name, parent).gameObject.AddComponent<LocalizeText>();
		localize.key = key;
		localize.gameObject.AddComponent<FontReplacer>().fonts = replacementFonts;
		return localize.GetComponent<Text>();
	}

	public static Button Button(Transform parent, string name, string labelKey, params UnityAction[] onClick)
	{
		Button button = Rect(name, parent).gameObject.AddComponent<Button>();
		if (labelKey != null) Localized(button.transform, "Label", labelKey);
		foreach (UnityAction call in onClick) button.onClick.AddListener(call);
		return button;
	}

	public static Slider Slider(Transform parent, string name, string labelKey, float min, float max, bool wholeNumbers, UnityAction<float> onChanged)
	{
		Slider slider = Rect(name, parent).gameObject.AddComponent<Slider>();
		if (labelKey != null) Localized(slider.transform, "Label", labelKey);
		slider.minValue = min;
		slider.maxValue = max;
		slider.wholeNumbers = wholeNumbers;
		slider.onValueChanged.AddListener(onChanged);
		return slider;
	}

	public static Toggle Toggle(Transform parent, string name, string labelKey, UnityAction<bool> onChanged = null)
	{
		Toggle toggle = Rect(name, parent).gameObject.AddComponent<Toggle>();
		if (labelKey != null) Localized(toggle.transform, "Label", labelKey);
		if (onChanged != null) toggle.onValueChanged.AddListener(onChanged);
		return toggle;
	}

	/// Toggles of one group: switching one on switches the others off and runs its method.
	public static GameObject[] ToggleGroup(Transform parent, params (string name, string labelKey, UnityAction onSelected)[] items)
	{
		Toggle[] toggles = new Toggle[items.Length];
		GameObject[] objects = new GameObject[items.Length];
		for (int i = 0; i < items.Length; i++)
		{
			int index = i;
			toggles[i] = Toggle(parent, items[i].name, items[i].labelKey, isOn =>
			{
				if (!isOn) return;
				foreach (Toggle other in toggles) if (other != toggles[index]) other.isOn = false;
				items[index].onSelected();
			});
			objects[i] = toggles[i].gameObject;
		}
		return objects;
	}

	public static Image Image(Transform parent, string name, Sprite sprite = null)
	{
		Image image = Rect(name, parent).gameObject.AddComponent<Image>();
		image.sprite = sprite;
		return image;
	}

	public static Image[] Images(Transform parent, string prefix, int count)
	{
		Image[] images = new Image[count];
		for (int i = 0; i < count; i++) images[i] = Image(parent, prefix + (i + 1));
		return images;
	}

	public static RectTransform Anchored(RectTransform rect, float minX, float minY, float maxX, float maxY)
	{
		rect.anchorMin = new Vector2(minX, minY);
		rect.anchorMax = new Vector2(maxX, maxY);
		return rect;
	}

	public static AudioClip[] Clips(string name)
	{
		return new[] { new AudioClip(name) };
	}

	public static Sprite Sprite(string name)
	{
		return new Sprite { name = name };
	}

	public static T[] Many<T>(int count, Func<int, T> make)
	{
		T[] items = new T[count];
		for (int i = 0; i < count; i++) items[i] = make(i);
		return items;
	}
}
