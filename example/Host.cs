using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the Unity player's part: builds each scene's objects when it loads, turns typed commands
/// into the calls that touches, clicks and animation events make, and runs the frames.
/// </summary>
public static class Host
{
	public const float FrameLength = 1f / 30;

	static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>
	{
		{ "Splash", SplashScene.Build },
		{ "MainMenu", MainMenuScene.Build },
		{ "WorldMap", WorldMapScene.Build },
		{ "Level1", LevelScene.Build },
		{ "End", EndScene.Build },
	};

	static readonly HashSet<GameObject> prefabs = new HashSet<GameObject>();

	/// <summary>The methods that animation events and the buttons bound in the editor call: all that `send` reaches.</summary>
	static readonly HashSet<string> Bound = new HashSet<string>
	{
		"AnimationFinished", "AnimationDone", "TicketBoxAnimationDone", "Newspaper1Finished", "Newspaper2Finished",
		"Newspaper3Finished", "NextStep", "OnIntroAnimationFinished", "FrontPaperFlipAnimationFinished", "ResultSpinSound",
		"RevealBuilding", "Destroyed", "FadeoutStart", "FadeoutMiddle", "FadeoutEnd", "PlayWideBiteSound", "PlayWideBurpSound",
		"FreezeSound", "DroneSound", "SiloStepSound", "SetIdle", "PlaySFXRip", "ClaimDone", "Lock", "Unlock",
		"PlaySFXWeatherRainy", "PlaySFXWeatherCloudy", "PlaySFXWeatherPartly", "PlaySFXWeatherSunny", "PlayBlimpSound",
		"PlayContinentClear", "SetLanguage", "HoldDownWeather", "HoldUpWeather", "HoldDownBuilding", "HoldUpBuilding",
		"ShowBuildingDetails", "ClosePanel", "Save", "CheckForSaveFile", "LoadFromCloud", "PlayClip", "PlayMusicClip",
	};

	/// <summary>A new run at the given screen size: everything from before is gone, Splash loads.</summary>
	public static void Boot(int width, int height)
	{
		EngineHost.Reset();
		prefabs.Clear();
		EngineHost.SetScreen(width, height);
		SceneManager.sceneLoaded += (scene, mode) => BuildScene(scene.name);
		SceneManager.LoadScene("Splash");
		EngineHost.Frame(FrameLength);
		// Splash's scripts start in the next frame, as after every scene load.
		EngineHost.Frame(FrameLength);
	}

	static bool sceneBuilt;

	static void BuildScene(string name)
	{
		sceneBuilt = true;
		if (!Scenes.TryGetValue(name, out Action build))
		{
			Debug.LogError("No scene " + name);
			return;
		}
		GameObject[] kept = EngineHost.Roots();
		build();
		foreach (GameObject root in EngineHost.Roots().Except(kept).Except(prefabs)) Blanks(root);
	}

	public static GameObject Obj(string name, GameObject parent = null)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent.transform, false);
		return go;
	}

	public static T Add<T>(string name, GameObject parent = null) where T : Component
	{
		return Obj(name, parent).AddComponent<T>();
	}

	/// <summary>What a button bound to a method in the editor does.</summary>
	public static Button Button(string name, GameObject parent, UnityAction onClick)
	{
		Button button = Add<Button>(name, parent);
		button.gameObject.AddComponent<Image>();
		button.onClick.AddListener(onClick);
		return button;
	}

	/// <summary>Fills the prefab's blanks and makes it an asset that Instantiate copies.</summary>
	public static GameObject Prefab(GameObject go)
	{
		Blanks(go);
		prefabs.Add(go);
		EngineHost.MakeAsset(go);
		return go;
	}

	/// <summary>Every unset reference of the project's components gets a blank of its kind; lists start empty.</summary>
	static void Blanks(GameObject go)
	{
		foreach (Component component in go.GetComponents<Component>())
		{
			if (component.GetType().Assembly == typeof(GameObject).Assembly) continue;
			foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
				if (field.GetValue(component) == null)
					field.SetValue(component, Blank(field.FieldType, field.Name, go));
		}
		foreach (Transform child in go.transform) Blanks(child.gameObject);
	}

	/// <summary>A blank of that kind: a child object named after the field, or an asset.</summary>
	public static object Blank(Type type, string name, GameObject parent)
	{
		if (type == typeof(GameObject)) return Obj(name, parent);
		if (typeof(Component).IsAssignableFrom(type))
		{
			Component c = Obj(name, parent).AddComponent(type);
			if (c is Button) c.gameObject.AddComponent<Image>();
			return c;
		}
		if (typeof(UnityEngine.Object).IsAssignableFrom(type))
		{
			var asset = (UnityEngine.Object)Activator.CreateInstance(type, true);
			asset.name = name;
			return asset;
		}
		if (type == typeof(string)) return "";
		if (type.IsClass && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null) return Activator.CreateInstance(type);
		return null;
	}

	/// <summary>Runs one typed command, then at least one frame; false once the game should end.</summary>
	public static bool Run(string line)
	{
		string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		switch (words[0])
		{
			case "send": Send(words); break;
			case "click": Click(line.Trim().Substring(5).Trim()); break;
			case "open": case "close":
				GameObject go = words.Length > 1 ? Named(words[1]) ?? EngineHost.FindAny(words[1]) : null;
				if (go == null) Console.WriteLine("No object " + (words.Length > 1 ? words[1] : ""));
				else go.SetActive(words[0] == "open");
				break;
			case "key": EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true)); break;
			case "tap": EngineHost.Tap(new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture), 0)); break;
			case "wait":
				int frames = (int)Math.Ceiling(float.Parse(words[1], CultureInfo.InvariantCulture) / FrameLength - 0.001);
				for (int i = 1; i < frames && !EngineHost.QuitRequested; i++) EngineHost.Frame(FrameLength);
				break;
			case "load": SceneManager.LoadScene(words[1]); break;
			case "show": Console.Write(Show()); return true;
			case "quit": return false;
			default:
				Console.WriteLine("Commands: send <object> <method> [arg], click <label>, open <object>, close <object>, key <KeyCode>, tap <x> <y>, wait <seconds>, load <scene>, show, quit");
				return true;
		}
		sceneBuilt = false;
		EngineHost.Frame(FrameLength);
		// A scene that loaded at the end of that frame starts its scripts in one more.
		if (sceneBuilt) EngineHost.Frame(FrameLength);
		return !EngineHost.QuitRequested;
	}

	static void Send(string[] words)
	{
		GameObject go = words.Length > 2 ? Named(words[1]) : null;
		if (go == null)
		{
			Console.WriteLine("No active object " + (words.Length > 1 ? words[1] : "") + " (send <object> <method> [arg])");
			return;
		}
		string[] call = words[2].Split(' ', 2);
		if (!Bound.Contains(call[0]))
		{
			Console.WriteLine("No animation event or bound method " + call[0] + " (send <object> <method> [arg])");
			return;
		}
		object arg = call.Length > 1 ? call[1] : null;
		foreach (Component component in go.GetComponents<Component>())
			for (Type t = component.GetType(); t != null && arg is string; t = t.BaseType)
			{
				MethodInfo method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == call[0] && m.GetParameters().Length == 1);
				if (method != null) arg = Convert.ChangeType(arg, method.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture);
			}
		go.SendMessage(call[0], arg);
	}

	static void Click(string label)
	{
		Button[] buttons = UnityEngine.Object.FindObjectsOfType<Button>()
			.Where(b => b.interactable && b.GetComponentInParent<Canvas>()?.enabled != false && (b.name == label || b.GetComponentsInChildren<Text>().Any(t => t.text == label))).ToArray();
		Button button = buttons.FirstOrDefault(b => Covering(b.transform) == null);
		if (button != null) button.onClick.Invoke();
		else if (buttons.Length > 0) Console.WriteLine(label + " is covered by " + Covering(buttons[0].transform).name);
		else if (EngineHost.Gui.Contains("[" + label + "]")) EngineHost.ClickGui(label);
		else Console.WriteLine("No active button " + label);
	}

	/// <summary>The active panel (an image that holds other objects) drawn after the button that covers it and catches its touch, or null.</summary>
	static Transform Covering(Transform button)
	{
		for (Transform t = button; t.parent != null; t = t.parent)
		{
			bool after = false;
			foreach (Transform panel in t.parent)
			{
				if (after && panel.gameObject.activeSelf && panel.GetComponent<Image>() != null && panel.GetComponent<Button>() == null && panel.childCount > 0) return panel;
				after |= panel == t;
			}
		}
		return null;
	}

	/// <summary>The objects that show prints, in its order: the active ones, none under a hidden canvas.</summary>
	static IEnumerable<Transform> Shown()
	{
		return EngineHost.Roots().Where(root => root.activeInHierarchy).SelectMany(root => Shown(root.transform));
	}

	static IEnumerable<Transform> Shown(Transform t)
	{
		if (t.GetComponent<Canvas>()?.enabled == false) return Enumerable.Empty<Transform>();
		return new[] { t }.Concat(t.Cast<Transform>().Where(child => child.gameObject.activeInHierarchy).SelectMany(Shown));
	}

	/// <summary>The active object of that name that show prints first, or the n-th one for "name#n".</summary>
	static GameObject Named(string name)
	{
		int n = 1;
		int mark = name.LastIndexOf('#');
		if (mark > 0 && int.TryParse(name.Substring(mark + 1), out int index))
		{
			n = index;
			name = name.Substring(0, mark);
		}
		return Shown().Where(t => t.name == name).Skip(n - 1).FirstOrDefault()?.gameObject;
	}

	/// <summary>The screen: the active objects in their hierarchy, with their texts, buttons and the pixels of the
	/// world's objects, a second object of one name marked #2 and so on; then what OnGUI drew.</summary>
	public static string Show()
	{
		var screen = new StringBuilder();
		var seen = new Dictionary<string, int>();
		foreach (Transform t in Shown())
		{
			int depth = 0;
			for (Transform parent = t.parent; parent != null; parent = parent.parent) depth++;
			seen[t.name] = seen.TryGetValue(t.name, out int count) ? count + 1 : 1;
			screen.Append(new string(' ', depth * 2) + t.name + (seen[t.name] > 1 ? "#" + seen[t.name] : ""));
			Text text = t.GetComponent<Text>();
			Button button = t.GetComponent<Button>();
			if (text != null && text.text != "") screen.Append(" \"" + text.text.Replace("\n", "\\n") + "\"");
			if (button != null) screen.Append(button.interactable ? " [button]" : " [button, disabled]");
			if (t.GetComponent<SpriteRenderer>() != null && Camera.main != null)
			{
				Vector3 pixel = Camera.main.WorldToScreenPoint(t.position);
				screen.Append(" at " + Math.Round(pixel.x) + " " + Math.Round(pixel.y));
			}
			screen.AppendLine();
		}
		foreach (string gui in EngineHost.Gui) screen.AppendLine("gui: " + gui);
		return screen.ToString();
	}
}
