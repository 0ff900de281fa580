using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The player's typed commands, one a line; each answers on standard output.
public static class Commands
{
	const float Frame = 1f / 30f;

	static void Say(string line) { Host.Print(line); }

	// NAME, or NAME#k for the k-th active one of that name.
	static T Find<T>(string name) where T : Component
	{
		int k = 1, hash = name.LastIndexOf('#');
		if (hash > 0 && int.TryParse(name.Substring(hash + 1), out k))
			name = name.Substring(0, hash);
		else
			k = 1;
		return Host.Hierarchy().Where(g => g.name == name && g.activeInHierarchy).Select(g => g.GetComponent<T>())
			.Where(c => c != null).Skip(k - 1).FirstOrDefault();
	}

	static bool Reachable(Selectable s)
	{
		if (!s.isActiveAndEnabled || !s.IsInteractable())
			return false;
		for (Transform t = s.transform; t != null; t = t.parent)
			if (t.GetComponents<CanvasGroup>().Any(g => g.enabled && !g.blocksRaycasts))
				return false;
		return true;
	}

	static void Touch(float x, TouchPhase phase, float dx = 0f)
	{
		Host.AddTouch(new Vector2(x + dx, Screen.height / 2f), phase);
		Host.Step(Frame);
	}

	// Runs one command; false when the player is to stop.
	public static bool Execute(string line)
	{
		string[] p = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		if (p.Length == 0)
			return true;
		string arg = p.Length > 1 ? p[1] : string.Empty;
		switch (p[0])
		{
			case "tap":
				Button b = Find<Button>(arg);
				if (b == null)
					Say("no button " + arg);
				else if (!Reachable(b))
					Say(arg + " is not interactable");
				else
				{
					Say("tapped " + arg);
					Host.Tap(b);
					Host.Step(Frame);
				}
				break;
			case "type":
				InputField f = Find<InputField>(arg);
				if (f == null)
					Say("no input field " + arg);
				else
				{
					f.text = p.Length > 2 ? p[2] : string.Empty;
					Say("typed into " + arg);
				}
				break;
			case "key":
				if (arg != "escape")
				{
					Say("unknown key " + arg);
					break;
				}
				Host.PressKey(KeyCode.Escape);
				Say("pressed escape");
				Host.Step(Frame);
				break;
			case "swipe":
				float dx = arg == "left" ? -300f : 300f;
				Say("swiped " + arg);
				Touch(Screen.width / 2f, TouchPhase.Began);
				Touch(Screen.width / 2f, TouchPhase.Moved, dx);
				Touch(Screen.width / 2f, TouchPhase.Ended, dx);
				break;
			case "hold":
				float x = arg == "left" ? Screen.width / 4f : Screen.width * 3f / 4f;
				float seconds = p.Length > 2 ? float.Parse(p[2], CultureInfo.InvariantCulture) : 1f;
				Say("holding " + arg + " for " + seconds + " s");
				Touch(x, TouchPhase.Began);
				for (float t = Frame; t < seconds - Frame; t += Frame)
					Touch(x, TouchPhase.Stationary);
				Touch(x, TouchPhase.Ended);
				break;
			case "select":
				Transform target = Find<Transform>(arg);
				if (target == null || EventSystem.current == null)
					Say("cannot select " + arg);
				else
				{
					EventSystem.current.SetSelectedGameObject(target.gameObject);
					Say("selected " + arg);
					Host.Step(Frame);
				}
				break;
			case "wait":
				float s = float.Parse(arg, CultureInfo.InvariantCulture);
				Host.Run(s, Frame);
				Say("waited " + s + " s");
				break;
			case "net":
				Host.Network = arg == "on";
				Say("network " + (Host.Network ? "on" : "off"));
				break;
			case "focus":
				Host.Focus(arg == "on");
				Say("focus " + arg);
				break;
			case "show":
				Show();
				break;
			case "quit":
				Say("bye");
				return false;
			default:
				Say("unknown command: " + p[0]);
				break;
		}
		return !Host.QuitRequested;
	}

	static void Show()
	{
		Say("scene " + Host.ActiveScene);
		foreach (GameObject g in Host.Hierarchy().Where(g => g.activeInHierarchy).ToList())
		{
			foreach (Text t in g.GetComponents<Text>())
				Say("  text " + g.name + ": " + t.text);
			foreach (Button b in g.GetComponents<Button>())
				Say("  button " + g.name + (Reachable(b) ? string.Empty : " (not interactable)"));
			foreach (InputField f in g.GetComponents<InputField>())
				Say("  input " + g.name + ": " + f.text);
			foreach (Slider s in g.GetComponents<Slider>())
				Say("  slider " + g.name + ": " + s.value.ToString("0.00", CultureInfo.InvariantCulture));
			foreach (Image i in g.GetComponents<Image>())
				if (i.sprite != null)
					Say("  image " + g.name + ": " + i.sprite.name);
		}
	}
}
