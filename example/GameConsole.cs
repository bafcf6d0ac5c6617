/*
 * Turns typed lines into engine input, widget actions, frame steps or printed readings of the
 * screen, the table and the aim. Start registers the scenes, loads "Menu" and runs one frame;
 * Execute then handles one line at a time. Every frame is run through Frames, which after each
 * EngineHost.Frame checks the notification canvas, so lastNotification is the only state kept
 * between calls. Commands that change input or act on a widget run one frame afterwards, so the
 * next reading already shows their effect.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Pool;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part: registers the scenes, runs frames and turns typed commands into input,
/// button presses and readings of the screen, the table and the aim. One command a line.
/// </summary>
public class GameConsole
{
	/// <summary>
	/// "wait" turns seconds into frames with this step: "wait 0.5" gives 0.5 / (1/60) = 30 frames,
	/// with RoundToInt absorbing float error.
	/// </summary>
	public const float FrameStep = 1f / 60f;

	/// <summary>
	/// The notification text last printed; it is reset to "" whenever the canvas is hidden, so the
	/// same text raised again later prints again.
	/// </summary>
	string lastNotification = "";

	/// <summary>
	/// The day and night levels share one builder; every scene name must be registered before
	/// LoadScene can use it.
	/// </summary>
	public static void RegisterScenes()
	{
		EngineHost.RegisterScene("Menu", MenuScene.Build);
		EngineHost.RegisterScene("LevelDay", LevelScene.Build);
		EngineHost.RegisterScene("LevelNight", LevelScene.Build);
		EngineHost.RegisterScene("LevelShared", SharedScene.Build);
	}

	public void Start()
	{
		RegisterScenes();
		EngineHost.LoadScene("Menu");
		// Steps the freshly loaded menu once before the first command runs.
		Frames(1);
	}

	/// Runs one command; false once the game should end (quit typed or the game quit).
	public bool Execute(string line)
	{
		// A null separator array splits on any whitespace, and RemoveEmptyEntries drops the gaps
		// left by repeated spaces.
		string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		// Blank lines and lines starting with # are skipped and keep the game running.
		if (words.Length == 0 || words[0].StartsWith("#")) return true;
		try
		{
			// Only the command word is matched case-insensitively; "down" and "up" in later words
			// must be lowercase, and for "key" any word other than "down" releases the key.
			switch (words[0].ToLowerInvariant())
			{
				case "quit": return false;
				// The name is every word after the command, joined by single spaces.
				case "click": Click(Rest(words, 1)); break;
				case "toggle": Find<Toggle>(Rest(words, 1), t => t.isOn = !t.isOn); break;
				// The last word is the value and the words between are the name: "slide
				// SliderMusic 0.5" acts on "SliderMusic" with 0.5. The value is parsed only once
				// the slider has been found.
				case "slide": Find<Slider>(Rest(words, 1, 1), s => s.value = Number(words[words.Length - 1])); break;
				// Key names are parsed ignoring case, so "space" matches KeyCode.Space.
				case "key": Input.SetKey(Parse<KeyCode>(words[1]), words[2] == "down"); Frames(1); break;
				case "mouse": Mouse(words); break;
				case "axis": Input.SetAxis(words[1], Number(words[2])); Frames(1); break;
				// "touch x y phase": a screen position and a TouchPhase name.
				case "touch": Input.SetTouch(new Vector2(Number(words[1]), Number(words[2])), Parse<TouchPhase>(words[3])); Frames(1); break;
				case "frames": Frames(int.Parse(words[1], CultureInfo.InvariantCulture)); break;
				// Rounds to whole frames: "wait 0.01" gives RoundToInt(0.6) = 1 frame.
				case "wait": Frames(Mathf.RoundToInt(Number(words[1]) / FrameStep)); break;
				case "screen": Print(Screen()); break;
				case "table": Print(TableText()); break;
				case "aim": Print(AimText()); break;
				default: Print("unknown command: " + words[0]); break;
			}
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
		{
			// Missing words, malformed numbers and unknown enum names land here; the line is
			// reported and the game keeps running. Any other exception propagates out of Execute.
			Print("cannot read: " + line.Trim());
		}
		// A command can make the game quit itself, for example a button that exits, which ends the
		// loop as "quit" does.
		return !EngineHost.QuitRequested;
	}

	public void Frames(int count)
	{
		// Stops early once the game asks to quit, so later frames of a long "wait" are not run.
		for (int i = 0; i < count && !EngineHost.QuitRequested; i++)
		{
			EngineHost.Frame();
			// Checked after every frame, so a notification that shows briefly between two commands
			// is still printed.
			WatchNotification();
		}
	}

	void Click(string name)
	{
		Find<Button>(name, button =>
		{
			// A disabled button is reported instead of invoked; Find still runs the frame
			// afterwards.
			if (!button.interactable) Print(name + " cannot be pressed");
			else button.onClick.Invoke();
		});
	}

	void Mouse(string[] words)
	{
		// "mouse 0 down" presses or releases a button; any other form, such as "mouse 120 340",
		// moves the pointer to those coordinates, with z kept at 0.
		if (words.Length == 3 && (words[2] == "down" || words[2] == "up"))
			Input.SetMouseButton(int.Parse(words[1], CultureInfo.InvariantCulture), words[2] == "down");
		else
			Input.SetMousePosition(new Vector3(Number(words[1]), Number(words[2]), 0f));
		Frames(1);
	}

	/// Acts on the widget of an active object with that name, then runs a frame.
	void Find<T>(string name, Action<T> act) where T : Component
	{
		// Objects with the name but without a T are skipped. If several qualify, the last one that
		// EngineHost.AllObjects yields wins.
		T widget = Active().Where(go => go.name == name).Select(go => go.GetComponent<T>()).LastOrDefault(c => c != null);
		if (widget == null)
		{
			// For example "no active button named ButtonPlay"; no frame runs in this case.
			Print("no active " + typeof(T).Name.ToLowerInvariant() + " named " + name);
			return;
		}
		act(widget);
		Frames(1);
	}

	/// Shows each notification the game raises, once, as it appears.
	void WatchNotification()
	{
		GameObject canvas = GameObject.Find("CanvasNotification");
		Text text = canvas != null ? canvas.GetComponentInChildren<Text>() : null;
		// A missing canvas or Text, or an alpha of 0 or below, counts as no notification showing.
		if (text == null || canvas.GetComponent<CanvasGroup>().alpha <= 0f)
		{
			lastNotification = "";
			return;
		}
		// The same text still on screen is not printed again.
		if (text.text == lastNotification) return;
		lastNotification = text.text;
		Print("[notification] " + text.text);
	}

	/// The texts of the active canvases as a player reads them, with their buttons, toggles and
	/// sliders, and the ball and star images.
	public string Screen()
	{
		StringBuilder sb = new StringBuilder();
		// Canvases are recognised by their CanvasScaler. The notification canvas is left out
		// because WatchNotification already prints it.
		foreach (GameObject canvas in Active().Where(go => go.GetComponent<CanvasScaler>() != null && go.name != "CanvasNotification"))
		{
			sb.AppendLine("== " + canvas.name + " ==");
			Describe(canvas.transform, sb);
		}
		// TrimEnd drops the final line break, so an empty screen gives "".
		return sb.ToString().TrimEnd();
	}

	/// <summary>
	/// Depth-first: each child's own text and widget lines come before its descendants. The images
	/// of the direct children are gathered and printed after them all as one line named after the
	/// parent.
	/// </summary>
	void Describe(Transform parent, StringBuilder sb)
	{
		List<string> images = new List<string>();
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform child = parent.GetChild(i);
			GameObject go = child.gameObject;
			// An inactive child is skipped together with its whole subtree.
			if (!go.activeSelf) continue;
			Image image = go.GetComponent<Image>();
			// Images named "Star..." print "o" when gray and "*" otherwise, even without a sprite.
			// Other images need a sprite and print its name, in parentheses below half alpha:
			// sprite "Ball3" at alpha 0.3 shows "(Ball3)".
			if (image != null && image.enabled && (image.sprite != null || go.name.StartsWith("Star")))
				images.Add(go.name.StartsWith("Star") ? (image.color.Equals(Color.gray) ? "o" : "*") :
					image.color.a < 0.5f ? "(" + image.sprite.name + ")" : image.sprite.name);
			Text text = go.GetComponent<Text>();
			// A "Label" child of a button, toggle or slider is not printed here, since its text is
			// printed as that widget's caption. Line breaks become spaces, and gray text is marked
			// "(dim)".
			if (text != null && text.enabled && text.text.Length > 0 && !(go.name == "Label" && IsWidget(parent.gameObject)))
				sb.AppendLine("  " + text.text.Replace("\n", " ") + (text.color.Equals(Color.gray) ? "  (dim)" : ""));
			Transform label = child.Find("Label");
			// The caption comes from an active child named "Label" that has a Text; otherwise it
			// is empty.
			string caption = label != null && label.gameObject.activeSelf && label.GetComponent<Text>() != null ? " " + label.GetComponent<Text>().text : "";
			Button button = go.GetComponent<Button>();
			if (button != null) sb.AppendLine("  [" + go.name + "]" + caption + (button.interactable ? "" : " (disabled)"));
			Toggle toggle = go.GetComponent<Toggle>();
			if (toggle != null) sb.AppendLine("  [" + go.name + "]" + caption + ": " + (toggle.isOn ? "on" : "off"));
			Slider slider = go.GetComponent<Slider>();
			// Shows at most two decimals: a value of 0.333 on a 0..1 slider prints "0.33 (0..1)".
			if (slider != null) sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "  [{0}]{1}: {2:0.##} ({3:0.##}..{4:0.##})", go.name, caption, slider.value, slider.minValue, slider.maxValue));
			Describe(child, sb);
		}
		if (images.Count > 0) sb.AppendLine("  " + parent.name + ": " + string.Join(" ", images));
	}

	static bool IsWidget(GameObject go)
	{
		return go.GetComponent<Button>() != null || go.GetComponent<Toggle>() != null || go.GetComponent<Slider>() != null;
	}

	/// Each ball of the game: where it shows on the table and whether it shows.
	public static string TableText()
	{
		// Prints "no table" while no PoolManager is present, as on the menu.
		GameObject manager = GameObject.Find("PoolManager");
		if (manager == null) return "no table";
		PoolManager poolManager = manager.GetComponent<PoolManager>();
		StringBuilder sb = new StringBuilder();
		// The turn line appears only once the game state exists.
		if (poolManager.GetGameState() != null)
			sb.AppendLine(string.Format("turn: {0}, {1}", poolManager.GetGameState().getTurnType(), poolManager.GetGameState().isPlayer1() ? "player 1" : "player 2"));
		// A null balls array yields no ball lines.
		foreach (Transform ball in poolManager.balls ?? new Transform[0])
		{
			Vector3 p = ball.position;
			// Table coordinates are read from x and z; the name is left-aligned to 9 characters
			// and each number is padded to 6, as in " 0.558".
			sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0,-9} {1,6:0.000} {2,6:0.000}  {3}",
				ball.name, p.x, p.z, ball.gameObject.activeSelf ? "shown" : "hidden"));
		}
		return sb.ToString().TrimEnd();
	}

	/// The cue's shot parameters and where the aiming lines run.
	public static string AimText()
	{
		GameObject manager = GameObject.Find("PoolManager");
		// Prints "no cue" without a PoolManager or before the manager has shot parameters.
		if (manager == null || manager.GetComponent<PoolManager>().GetShotParams() == null) return "no cue";
		ShotParams sp = manager.GetComponent<PoolManager>().GetShotParams();
		StringBuilder sb = new StringBuilder();
		sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "shot: a={0:0.0} b={1:0.0} theta={2:0.0} phi={3:0.0} v={4:0.00}", sp.a, sp.b, sp.theta, sp.phi, sp.v));
		sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "power: {0:0.00}", GameObject.Find("Cue").GetComponent<CueController>().GetPower()));
		foreach (AlignedLineRenderer line in manager.GetComponentsInChildren<AlignedLineRenderer>())
		{
			// A line renderer that is disabled or has no points prints "hidden"; otherwise only
			// its first and last points are shown, by x and z.
			if (!line.enabled || line.Points.Length == 0) sb.AppendLine(line.name + ": hidden");
			else sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0}: ({1:0.000}, {2:0.000}) -> ({3:0.000}, {4:0.000})", line.name,
				line.Points[0].x, line.Points[0].z, line.Points[line.Points.Length - 1].x, line.Points[line.Points.Length - 1].z));
		}
		foreach (string name in new[] { "IndicatorCueBall", "IndicatorGhostBall" })
		{
			GameObject indicator = GameObject.Find(name);
			// An indicator that GameObject.Find does not return is left out of the reading.
			if (indicator != null) sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0}: ({1:0.000}, {2:0.000})", name, indicator.transform.position.x, indicator.transform.position.z));
		}
		return sb.ToString().TrimEnd();
	}

	static IEnumerable<GameObject> Active()
	{
		// activeInHierarchy also excludes objects whose parents are inactive.
		return EngineHost.AllObjects().Where(go => go.activeInHierarchy);
	}

	static string Rest(string[] words, int from, int dropLast = 0)
	{
		// Words ["slide", "Slider", "Music", "0.5"] with from 1 and dropLast 1 take 4 - 1 - 1 = 2
		// words, giving "Slider Music".
		return string.Join(" ", words.Skip(from).Take(words.Length - from - dropLast));
	}

	static float Number(string word)
	{
		// The invariant culture makes "0.5" parse the same whatever the machine's locale.
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	static T Parse<T>(string word) where T : struct
	{
		// The true argument makes enum names match ignoring case.
		return (T)Enum.Parse(typeof(T), word, true);
	}

	static void Print(string text)
	{
		Console.WriteLine(text);
	}
}
