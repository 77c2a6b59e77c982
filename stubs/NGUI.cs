// Stand-in for NGUI, the UI framework of the Unity scene: a small working replacement with the members
// that the game's scripts call. Not NGUI's code.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UIButton : MonoBehaviour
{
	/// <summary>A disabled button takes no click.</summary>
	public bool isEnabled = true;
}

public class UIScrollBar : MonoBehaviour
{
	public float value;
}

public class UIProgressBar : MonoBehaviour
{
	public float value;
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		return listener ?? go.AddComponent<UIEventListener>();
	}
}

/// <summary>Lays out its children in one column, a cell each.</summary>
public class UIGrid : MonoBehaviour
{
	public float cellHeight = 100f;

	public void Reposition()
	{
		for (int i = 0; i < transform.childCount; i++)
			transform.GetChild(i).localPosition = new Vector3(0, -i * cellHeight, 0);
	}
}

/// <summary>Moves to its end at once.</summary>
public class TweenTransform : MonoBehaviour
{
	public static TweenTransform Begin(GameObject go, float duration, Transform to)
	{
		return Begin(go, duration, null, to);
	}

	public static TweenTransform Begin(GameObject go, float duration, Transform from, Transform to)
	{
		if (to != null)
		{
			go.transform.position = to.position;
			go.transform.rotation = to.rotation;
		}
		return go.GetComponent<TweenTransform>() ?? go.AddComponent<TweenTransform>();
	}
}

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = GameObject.Instantiate(prefab);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		return go;
	}

	/// <summary>Detaches the object from its parent at once, then destroys it.</summary>
	public static void Destroy(GameObject go)
	{
		go.Destroy();
	}
}

/// <summary>Reads NGUI's localization data, KEY,value lines in Localization.txt; a missing key answers itself.</summary>
public static class Localization
{
	private static Dictionary<string, string> dictionary;

	public static string Get(string key)
	{
		if (dictionary == null)
		{
			dictionary = new Dictionary<string, string>();
			foreach (string line in File.ReadAllLines(Path.Combine(Application.streamingAssetsPath, "Localization.txt")))
			{
				int comma = line.IndexOf(',');
				if (comma > 0)
					dictionary[line.Substring(0, comma)] = line.Substring(comma + 1).Replace("\\n", "\n");
			}
		}
		string value;
		return dictionary.TryGetValue(key, out value) ? value : key;
	}
}
