/*
 * Builds the game's object tree from the Objects table, fills in every component's empty public
 * fields, then activates the roots so the components start, and afterwards turns text commands
 * into clicks, method calls, field writes and fixed steps on that tree. Build must run once before
 * Execute. Build resets Player, points Application.persistentDataPath at the data folder, creates
 * every path with Add, hides the screens and marks, wires each component with Wire, and only then
 * activates the roots and runs one Player.Frame. Execute parses a line, dispatches it, runs a
 * frame and prints the labels of every active screen. FindAny, Descendants and PathOf are the
 * lookups that the commands and the printing share.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds the objects that the game's Unity scene would hold, wires their public fields as the
/// inspector would (by name, else by type), starts them, and runs the host's commands on them.
/// </summary>
public static class HostScene
{
	/// <summary>
	/// Entries read "Name:Type". An entry without a colon makes a bare object with no component.
	/// TopBar is reused by four screens and Grid by two.
	/// </summary>
	private static readonly string[] TopBar = { "CoinLabel:UILabel", "CategoryLabel:UILabel", "LevelLabel:UILabel" };
	private static readonly string[] Grid = { "Scrollview:UIScrollBar", "Scrollview/Grid:UIGrid" };
	/// <summary>
	/// The dialogs' coin-flight parts. Coin and Coin_InitialPosition get no component here, and
	/// Build hides every object with those names.
	/// </summary>
	private static readonly string[] CoinFlight = { "NextButton:UIButton", "LabelCoin:UILabel", "Coin", "Coin_InitialPosition", "TopBarCoin", "LabelTopBarCoin:UILabel" };
	/// <summary>
	/// Children of both stage button prefabs. Build gives each prefab's SolvedMark its own text, so
	/// printed labels tell solved from locked.
	/// </summary>
	private static readonly string[] StageButton = { "StageLabel:UILabel", "ProgressBar:UIProgressBar", "ProgressBarLabel:UILabel", "SolvedMark:UILabel" };
	private static readonly string[] LevelButton = { "LevelLabel:UILabel", "SolvedMark:UILabel" };

	/// <summary>Each object: a path, then its components; the screens and dialogs list their children.</summary>
	private static readonly Dictionary<string, string[]> Objects = new Dictionary<string, string[]>
	{
		{ "UI Root/Camera/ChooseCategoryScreen:MyChooseCategoryManager", TopBar.Concat(Enumerable.Range(1, 6).Select(i => "Category" + i + "Button:UIButton")).ToArray() },
		{ "UI Root/Camera/ChooseStageScreen:MyChooseStageScreenManager", TopBar.Concat(Grid).ToArray() },
		{ "UI Root/Camera/ChooseLevelScreen:MyChooseLevelScreenManager", TopBar.Concat(Grid).ToArray() },
		{ "UI Root/Camera/PlayScreen:MyQuestionManager", TopBar.Concat(new[] { "QuestionLabel:UILabel", "HintButton:UIButton", "HintLabel:UILabel" })
			.Concat(Enumerable.Range(1, 4).SelectMany(i => new[] { "Option" + i + "Button:UIButton", "Option" + i + "Button/Option" + i + "Label:UILabel" })).ToArray() },
		{ "UI Root/Camera/CoinShopScreen:MyCoinShopScreenManager", new[] { "TopBarCoinLabel:UILabel", "CloseButton:UIButton", "AdColonyButton:UIButton" }
			.Concat(Enumerable.Range(1, 5).SelectMany(i => new[] { "CoinPack" + i + "Button:UIButton", "CoinPack" + i + "Button/CoinPack" + i + "_CoinAmountLabel:UILabel", "CoinPack" + i + "Button/CoinPack" + i + "_PriceLabel:UILabel" })).ToArray() },
		{ "UI Root/Camera/EndLevelDialogBox:MyEndLevelDialogBoxManager", CoinFlight.Concat(new[] { "LabelAnswer:UILabel", "LabelExplanation:UILabel" }).ToArray() },
		{ "UI Root/Camera/EndStageDialogBox:MyEndStageDialogBoxManager", CoinFlight },
		{ "UI Root/Camera/EndCategoryDialogBox:MyEndCategoryDialogBoxManager", CoinFlight },
		{ "UI Root/Camera/EndGameDialogBox:MyEndGameDialogBoxManager", new[] { "NextButton:UIButton" } },
		{ "UI Root/Camera/DailyFreeCoinDialogBox:MyDailyFreeCoinManager", new[] { "LabelFreeCoin:UILabel", "CloseButton:UIButton" } },
		{ "UI Root/Camera/ExitDialogBox:MyExitDialogBox", new[] { "ExitButton:UIButton", "BackButton:UIButton" } },
		{ "UI Root/ToastLabel:UILabel", new string[0] },
		{ "UI Root/AdmobBannerBack", new string[0] },
		{ "GameManager:MyScreensLoader", new string[0] },
		{ "SoundManager:MySoundManager,AudioSource", new string[0] },
		{ "AdNetworkSelectManager:MyAdNetworkSelectManager", new string[0] },
		{ "AdmobManager:MyAdmobManager", new string[0] },
		{ "InmobiManager:MyInmobiManagerBanner,MyInmobiManagerInterstitial", new string[0] },
		{ "FlurryManager:MyFlurryManager", new string[0] },
		{ "TapjoyManager:MyTapjoyManager", new string[0] },
		{ "AppLovinManager:MyAppLovinManager", new string[0] },
		{ "AdColonyManager:MyAdColonyManager", new string[0] },
		{ "VideoAdManager:MyVideoAdManager", new string[0] },
		{ "FacebookManager:MyFacebookManager", new string[0] },
		{ "Mover:MovementController", new string[0] },
		{ "Prefabs/EnabledStageButton_Prefab:MyStageButtonManager,UIButton", StageButton },
		{ "Prefabs/DisabledStageButton_Prefab:MyStageButtonManager,UIButton", StageButton },
		{ "Prefabs/LevelButtonWithNumber_Prefab:MyLevelButtonManager,UIButton", LevelButton },
		{ "Prefabs/LevelButtonWithImage_Prefab:MyLevelButtonManager,UIButton", LevelButton },
	};

	/// <summary>Builds and starts the scene; the game keeps its data in dataFolder.</summary>
	public static void Build(string dataFolder)
	{
		Player.Reset();
		Directory.CreateDirectory(dataFolder);
		// Set before any root is activated, because MyGameConstants builds its connection strings
		// from this path on every read. A relative folder is made absolute here.
		Application.persistentDataPath = Path.GetFullPath(dataFolder);
		// Each key creates its path and components, and each value entry is added under the key's
		// last object. For example, "Option1Button/Option1Label:UILabel" lands below PlayScreen.
		// Roots are created inactive, so nothing starts in this loop.
		foreach (KeyValuePair<string, string[]> entry in Objects)
		{
			GameObject parent = Add(entry.Key);
			foreach (string child in entry.Value)
				Add(child, parent);
		}
		// Screens directly under "Camera" start hidden, and MyScreensLoader shows them with
		// SetActive. ToList takes a copy before any object changes state.
		foreach (GameObject screen in Player.AllObjects().Where(o => o.transform.parent != null && o.transform.parent.name == "Camera").ToList())
			screen.SetActive(false);
		// Every object with one of these names, in every dialog and prefab, is hidden.
		foreach (string inactive in new[] { "Coin", "Coin_InitialPosition", "SolvedMark" })
			foreach (GameObject go in Player.AllObjects().Where(o => o.name == inactive).ToList())
				go.SetActive(false);
		// LevelButtonWithImage_Prefab's SolvedMark gets no text. Disabling the disabled stage
		// prefab's button makes a click on it print "is disabled".
		FindAny("EnabledStageButton_Prefab/SolvedMark").GetComponent<UILabel>().text = "solved";
		FindAny("DisabledStageButton_Prefab/SolvedMark").GetComponent<UILabel>().text = "locked";
		FindAny("DisabledStageButton_Prefab").GetComponent<UIButton>().isEnabled = false;
		FindAny("LevelButtonWithNumber_Prefab/SolvedMark").GetComponent<UILabel>().text = "solved";
		// Runs over every object, prefabs included, while all roots are still inactive, so each
		// field is already set when the roots are activated below.
		foreach (GameObject go in Player.AllObjects().ToList())
			foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
				Wire(mb);
		// FindAny runs inside the callback, so the logged position is read at arrival time.
		FindAny("Mover").GetComponent<MovementController>().SetCallback(() => Debug.Log("Mover arrived at " + FindAny("Mover").transform.position));
		// Every root except Prefabs is activated. Prefabs stays inactive, so the prefab buttons
		// are never found by GameObject.Find in Click.
		foreach (GameObject root in Player.AllObjects().Where(o => o.transform.parent == null && o.name != "Prefabs").ToList())
			root.SetActive(true);
		Player.Frame();
	}

	/// <summary>"path:Component,Component" under parent; the path's missing objects are made on the way.</summary>
	private static GameObject Add(string spec, GameObject parent = null)
	{
		// For example, "Prefabs/EnabledStageButton_Prefab:MyStageButtonManager,UIButton" gives the
		// path "Prefabs/EnabledStageButton_Prefab" and the components
		// "MyStageButtonManager,UIButton".
		string[] parts = spec.Split(':');
		GameObject go = parent;
		foreach (string name in parts[0].Split('/'))
		{
			// Each segment is first looked up among the current object's direct children. At the
			// top, it is looked up among the existing roots, so every entry under "UI Root" reuses
			// one root instead of making another.
			Transform existing = go == null ? null : go.transform.Find(name);
			if (existing == null && go == null)
				existing = Player.AllObjects().Where(o => o.transform.parent == null && o.name == name).Select(o => o.transform).FirstOrDefault();
			if (existing != null)
			{
				go = existing.gameObject;
				continue;
			}
			GameObject created = new GameObject(name);
			// A new root starts inactive and a new child starts active. A child therefore becomes
			// active in the hierarchy as soon as its root is activated.
			created.SetActive(go != null);
			created.transform.parent = go == null ? null : go.transform;
			go = created;
		}
		// Specs with no colon, such as "UI Root/AdmobBannerBack", add no component.
		if (parts.Length > 1)
			foreach (string type in parts[1].Split(','))
				go.AddComponent(typeof(MyScreensLoader).Assembly.GetType(type) ?? typeof(MyScreensLoader).Assembly.GetType("UnityEngine." + type));
		return go;
	}

	/// <summary>Sets each empty public field as the inspector would: an object by the field's name, its own children first, else by type.</summary>
	private static void Wire(MonoBehaviour mb)
	{
		// Only public instance fields declared on the component's own class are considered.
		// Inherited fields are left as they are.
		foreach (FieldInfo f in mb.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
		{
			// A field that already holds a value is kept.
			if (f.GetValue(mb) != null)
				continue;
			// An empty AudioClip field gets a new clip named after the field, such as SoundClick.
			if (f.FieldType == typeof(AudioClip))
				f.SetValue(mb, new AudioClip { name = f.Name });
			if (f.FieldType != typeof(GameObject) && !typeof(Component).IsAssignableFrom(f.FieldType))
				continue;
			// Name matches come from the component's own descendants first, then from all objects.
			// So PlayScreen's LevelLabel field takes its own child before the LevelLabel on
			// ChooseStageScreen.
			IEnumerable<GameObject> candidates = Descendants(mb.gameObject).Concat(Player.AllObjects()).Where(o => o.name == f.Name);
			if (f.FieldType == typeof(GameObject))
			{
				// A GameObject field takes the first name match, or stays null when there is none.
				f.SetValue(mb, candidates.FirstOrDefault());
				continue;
			}
			// After the name matches, every object is tried regardless of name. The field gets the
			// first component that is an instance of its type, so a field with no same-named
			// object takes that type from the first object that carries it.
			Component c = candidates.Concat(Player.AllObjects()).Select(o => o.GetComponents<Component>().FirstOrDefault(f.FieldType.IsInstanceOfType)).FirstOrDefault(x => x != null);
			f.SetValue(mb, c);
		}
	}

	/// <summary>
	/// Depth-first and lazy: each child is yielded before its own children, then its next sibling.
	/// </summary>
	private static IEnumerable<GameObject> Descendants(GameObject go)
	{
		for (int i = 0; i < go.transform.childCount; i++)
		{
			GameObject child = go.transform.GetChild(i).gameObject;
			yield return child;
			foreach (GameObject d in Descendants(child))
				yield return d;
		}
	}

	/// <summary>An object by name or by a path of names, inactive too.</summary>
	public static GameObject FindAny(string nameOrPath)
	{
		// The first segment is matched by name against all objects, inactive ones too, and the
		// rest is resolved under that object with transform.Find. For example,
		// "EnabledStageButton_Prefab/SolvedMark" gives that prefab's child. When a name repeats,
		// as LevelLabel does on four screens, the first object from AllObjects wins.
		string[] parts = nameOrPath.Trim('/').Split('/');
		GameObject go = Player.AllObjects().FirstOrDefault(o => o.name == parts[0]);
		Transform t = go == null || parts.Length == 1 ? go?.transform : go.transform.Find(string.Join("/", parts.Skip(1)));
		return t == null ? null : t.gameObject;
	}

	/// <summary>Runs one command line; what it prints goes to standard output.</summary>
	public static void Execute(string line)
	{
		// Empty entries are dropped, so repeated spaces don't shift the arguments, and a blank
		// line does nothing.
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return;
		try
		{
			switch (words[0])
			{
			case "click":
				// The rest of the words are joined again, so names containing spaces, such as "UI
				// Root", still work.
				Click(string.Join(" ", words.Skip(1)));
				break;
			case "call":
				// Too few words throw an index error, which is caught below and printed as an
				// error line.
				Call(words[1], words[2], words.Skip(3).ToArray());
				break;
			case "set":
				Set(words[1], words[2], words.Skip(3).ToArray());
				break;
			case "step":
				// "step 5" runs Player.FixedStep five times. A non-number fails in int.Parse and
				// is printed as an error.
				for (int i = 0; i < int.Parse(words[1]); i++)
					Player.FixedStep();
				break;
			case "pause":
				Player.Pause();
				break;
			case "show":
				Show(string.Join(" ", words.Skip(1)));
				// Returns before the frame and before the screen listing, so show prints only the
				// object asked for.
				return;
			default:
				// Any unknown word, including "help", prints this usage line and still runs a
				// frame and lists the screens.
				Console.WriteLine("commands: click NAME | call NAME METHOD [ARG...] | set NAME FIELD VALUE | step N | pause | show NAME | quit");
				break;
			}
			Player.Frame();
		}
		catch (Exception e)
		{
			// A failing command prints one line, and the listing of active screens below still
			// runs.
			Console.WriteLine("error: " + e.Message);
		}
		// Lists every active screen directly under Camera with its active labels.
		foreach (GameObject screen in Player.AllObjects().Where(o => o.activeInHierarchy && o.transform.parent != null && o.transform.parent.name == "Camera").ToList())
		{
			Console.WriteLine("[" + screen.name + "]");
			PrintLabels(screen);
		}
	}

	private static void Click(string name)
	{
		// GameObject.Find sees only active objects, so buttons on hidden screens report "no active
		// object". The checks run in this order: missing, disabled, no click listener.
		GameObject go = GameObject.Find(name);
		UIButton button = go == null ? null : go.GetComponent<UIButton>();
		UIEventListener listener = go == null ? null : go.GetComponent<UIEventListener>();
		if (go == null)
			Console.WriteLine("no active object " + name);
		else if (button != null && !button.isEnabled)
			Console.WriteLine(name + " is disabled");
		else if (listener == null || listener.onClick == null)
			Console.WriteLine(name + " takes no click");
		else
			listener.onClick(go);
	}

	private static void Call(string name, string method, string[] args)
	{
		// Components are tried in order, and within each the public methods with that name. The
		// first whose parameters accept all the words is invoked. DoNotWrapExceptions lets the
		// method's own exception message reach the error line.
		GameObject go = FindAny(name) ?? throw new ArgumentException("no object " + name);
		foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
		{
			foreach (MethodInfo m in mb.GetType().GetMethods().Where(m => m.Name == method))
			{
				object[] values = Convert(m.GetParameters().Select(p => p.ParameterType).ToArray(), args);
				if (values != null)
				{
					m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, values, null);
					return;
				}
			}
		}
		throw new ArgumentException("no method " + method + " on " + name + " for these arguments");
	}

	private static void Set(string name, string field, string[] value)
	{
		GameObject go = FindAny(name) ?? throw new ArgumentException("no object " + name);
		foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
		{
			// The value goes into the first component whose public field of that name accepts the
			// words.
			FieldInfo f = mb.GetType().GetField(field);
			object[] values = f == null ? null : Convert(new[] { f.FieldType }, value);
			if (values != null)
			{
				f.SetValue(mb, values[0]);
				return;
			}
		}
		throw new ArgumentException("no field " + field + " on " + name + " for this value");
	}

	/// <summary>The words as values of the given types (three numbers for a Vector3); null when they do not fit.</summary>
	private static object[] Convert(Type[] types, string[] words)
	{
		// Words are consumed left to right, one per parameter, except Vector3, which takes three
		// invariant-culture floats. For example, types (Vector3, float) with "1 2 3 0.5" give
		// (1,2,3) and 0.5.
		List<object> values = new List<object>();
		int w = 0;
		try
		{
			foreach (Type t in types)
			{
				if (t == typeof(Vector3))
				{
					float[] xyz = words.Skip(w).Take(3).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
					values.Add(new Vector3(xyz[0], xyz[1], xyz[2]));
					w += 3;
				}
				else if (t == typeof(GameObject))
					values.Add(FindAny(words[w++]) ?? throw new ArgumentException());
				else if (t.IsEnum)
					values.Add(Enum.Parse(t, words[w++]));
				else
					values.Add(System.Convert.ChangeType(words[w++], t, CultureInfo.InvariantCulture));
			}
		}
		catch (Exception)
		{
			// A parse failure or running out of words means these types don't fit, and Call or Set
			// then tries the next candidate.
			return null;
		}
		// Every word must be used. For example, "1 2" against a single int parameter is rejected,
		// because one word is left over.
		return w == words.Length ? values.ToArray() : null;
	}

	private static void Show(string name)
	{
		GameObject go = FindAny(name);
		if (go == null)
		{
			Console.WriteLine("no object " + name);
			return;
		}
		// The rotation is printed as the z Euler angle with one decimal.
		Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0}: active={1} position={2} rotation z={3:F1}",
			name, go.activeInHierarchy, go.transform.position, go.transform.rotation.eulerAngles.z));
		PrintLabels(go);
	}

	private static void PrintLabels(GameObject root)
	{
		// The root and its descendants are printed only when active in the hierarchy. Line breaks
		// in a label are shown as " / ".
		foreach (GameObject go in new[] { root }.Concat(Descendants(root)).Where(o => o.activeInHierarchy))
		{
			UILabel label = go.GetComponent<UILabel>();
			if (label != null)
				Console.WriteLine("  " + PathOf(go) + " = " + label.text.Replace("\n", " / "));
		}
	}

	private static string PathOf(GameObject go)
	{
		// Builds the full path from the root, for example "UI
		// Root/Camera/PlayScreen/QuestionLabel".
		return go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;
	}
}
