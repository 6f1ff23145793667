// The start: does the engine's part. It loads the menu, then reads commands, one a line, until
// the input ends, and after each prints what changed on the screen.
//   OBJECT METHOD [ARG]   a button: calls public METHOD of the script on the scene object OBJECT
//                         (or OBJECT SetActive true|false)
//   type OBJECT TEXT      types TEXT into the input field OBJECT
//   wait SECONDS          lets the game run
//   key NAME              presses a key for one frame (LeftControl, Q, E, F, Space)
//   tilt X                tilts the device sideways (-1 to 1)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Program
{
	public static void Main()
	{
		var program = new Program();
		Console.Write(program.Start());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			Console.Write(program.Command(line));
		}
	}

	string scene;
	readonly Dictionary<GameObject, bool> shown = new Dictionary<GameObject, bool>();
	readonly Dictionary<Component, string> seen = new Dictionary<Component, string>();
	float volume = 1;

	public string Start()
	{
		Scenes.Register();
		SceneManager.LoadScene("Menu");
		Engine.Frame();
		return Screen();
	}

	public string Command(string line)
	{
		string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return "";
		float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);
		switch (words[0])
		{
			case "wait": Engine.Run(Number(words[1])); break;
			case "tilt": Input.acceleration = new Vector3(Number(words[1]), 0, 0); break;
			case "key":
				Input.KeysDown.Add(Enum.Parse<KeyCode>(words[1]));
				Engine.Frame();
				break;
			case "type":
				InputField field = Engine.Find(words[1])?.GetComponent<InputField>();
				if (field == null) return "no input field " + words[1] + "\n";
				field.text = words.Length > 2 ? words[2] : "";
				break;
			default:
				string error = Click(words[0], words.Length > 1 ? words[1] : "", words.Length > 2 ? words[2] : null);
				if (error != null) return error + "\n";
				Engine.Frame();
				break;
		}
		return Screen();
	}

	// A button: SetActive on the object, or the public method of one of its scripts.
	static string Click(string objectName, string method, string arg)
	{
		GameObject target = Engine.Find(objectName);
		if (target == null) return "no object " + objectName;
		if (method == "SetActive") { target.SetActive(bool.Parse(arg)); return null; }
		foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>())
		{
			MethodInfo m = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public);
			if (m == null) continue;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? new object[0] : new[] { Convert.ChangeType(arg, ps[0].ParameterType, CultureInfo.InvariantCulture) };
			m.Invoke(script, args);
			return null;
		}
		return "no method " + method + " on " + objectName;
	}

	// What changed on screen since the last look: the scene, pages shown or hidden, texts, images,
	// the scrollbar, sounds, the volume, and what the service was asked.
	string Screen()
	{
		var text = new StringBuilder();
		if (Engine.CurrentScene != scene)
		{
			scene = Engine.CurrentScene;
			shown.Clear();
			seen.Clear();
			text.AppendLine("scene " + scene);
		}
		var ui = Engine.Objects.Where(UnderCanvas).ToList();
		foreach (GameObject g in ui)
		{
			bool on = g.activeInHierarchy, known = shown.TryGetValue(g, out bool was);
			Transform parent = g.transform.parent;
			// Only the topmost object that changed is told.
			bool parentSteady = parent.name == "Canvas" || (shown.TryGetValue(parent.gameObject, out bool p) && p == parent.gameObject.activeInHierarchy);
			if ((known ? was != on : on) && parentSteady) text.AppendLine((on ? "shown " : "hidden ") + Path(g));
		}
		foreach (GameObject g in ui) shown[g] = g.activeInHierarchy;
		foreach (GameObject g in ui)
			foreach (Component c in Visible(g))
			{
				string now = c switch
				{
					Text t => "\"" + t.text + "\"",
					Image i => (i.sprite ? "sprite " + i.sprite.name + " " : "") + "fill " + i.fillAmount.ToString("0.00", CultureInfo.InvariantCulture),
					Scrollbar s => "scroll " + s.value.ToString("0.00", CultureInfo.InvariantCulture),
					AudioSource a => a.isPlaying && a.clip ? "playing " + a.clip.name : "silent",
					_ => null,
				};
				if (now == null) continue;
				bool known = seen.TryGetValue(c, out string before);
				seen[c] = now;
				if (g.activeInHierarchy && (known ? before != now : now != "\"\"" && now != "silent" && now != "fill 1.00"))
					text.AppendLine(Path(g) + ": " + now);
			}
		if (AudioListener.volume != volume) text.AppendLine("volume " + (volume = AudioListener.volume));
		foreach (string request in AdManager.Requests) text.AppendLine("service: " + request);
		AdManager.Requests.Clear();
		return text.ToString();
	}

	static IEnumerable<Component> Visible(GameObject g) => g.GetComponents<Component>().Where(c => c is Text || c is Image || c is Scrollbar || c is AudioSource);

	static bool UnderCanvas(GameObject g)
	{
		for (Transform t = g.transform.parent; t != null; t = t.parent)
			if (t.name == "Canvas" && t.parent == null) return true;
		return false;
	}

	static string Path(GameObject g)
	{
		string path = g.name;
		for (Transform t = g.transform.parent; t != null && t.name != "Canvas"; t = t.parent) path = t.name + "/" + path;
		return path;
	}
}
