using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The start: does what the Unity player does with the game's scene. It builds the scene, runs the
/// frames, reads commands from standard input (a prompt line before each) and prints the screen.
/// </summary>
public static class Program
{
	const string PROMPT = ">";
	const float BOOT_SECONDS = 1f;

	static readonly Type[] POPUPS = {
		typeof(UIWinView), typeof(UIFailedView), typeof(UISkinView), typeof(UIRewardsView), typeof(UIUnLockView), typeof(UITipsView),
	};

	public static void Main(string[] args)
	{
		Boot();
		string line;
		while (true)
		{
			Console.WriteLine(PROMPT);
			line = Console.ReadLine();
			if (line == null || line.Trim() == "quit") break;
			Console.Write(Execute(line));
		}
	}

	/// <summary>
	/// Loads the Android plugin, as the player does on a phone, builds the scene and runs the first
	/// frames so the boot screen is up.
	/// </summary>
	public static void Boot()
	{
		Assembly.Load("AndroidPlugin");
		Screen.width = 1080;
		Screen.height = 2160;
		Scene.Build();
		Wait(BOOT_SECONDS);
	}

	/// <summary>
	/// Runs one command line and gives back what it prints.
	/// </summary>
	public static string Execute(string line)
	{
		string[] parts = line.Trim().Split(new char[] { ' ' }, 2);
		string arg = parts.Length > 1 ? parts[1].Trim() : "";
		float seconds;
		switch (parts[0])
		{
			case "tap":
				EngineHost.RunFrame(Tap);
				return "";
			case "click":
				Button b = FindButton(arg);
				if (b == null) return "no active button named: " + arg + "\n";
				EngineHost.RunFrame(b.onClick.Invoke);
				return "";
			case "wait":
				if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0)
				{
					return "wait needs a number of seconds: " + line + "\n";
				}
				Wait(seconds);
				return "";
			case "screen":
				return PrintScreen();
			case "":
				return "";
			default:
				return "unknown command: " + line + "\n";
		}
	}

	static void Wait(float seconds)
	{
		int frames = (int)Math.Round(seconds * (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60));
		for (int i = 0; i < frames; i++) EngineHost.RunFrame();
	}

	/// <summary>
	/// The topmost open popup catches the finger and presses its own root Button when it has an
	/// interactable one; otherwise the touch panel gets it.
	/// </summary>
	static void Tap()
	{
		Transform views = Scene.Views.transform;
		for (int i = views.childCount - 1; i >= 0; i--)
		{
			GameObject view = views.GetChild(i).gameObject;
			if (!view.activeInHierarchy || !IsPopup(view)) continue;
			Button b = view.GetComponent<Button>();
			if (b != null && b.interactable) b.onClick.Invoke();
			return;
		}
		Scene.TouchPanel.GetComponent<IPointerDownHandler>().OnPointerDown(new PointerEventData());
	}

	static bool IsPopup(GameObject view)
	{
		MonoBehaviour script = view.GetComponent<MonoBehaviour>();
		return script != null && Array.IndexOf(POPUPS, script.GetType()) >= 0;
	}

	/// <summary>
	/// The active, interactable Button on the object named name, or whose label reads name; the
	/// topmost view is searched first.
	/// </summary>
	static Button FindButton(string name)
	{
		var found = new List<Button>(Scene.Canvas.GetComponentsInChildren<Button>());
		found.Reverse();
		foreach (Button b in found)
		{
			if (b.interactable && b.gameObject.name == name) return b;
		}
		foreach (Button b in found)
		{
			Text t = b.GetComponentInChildren<Text>();
			if (b.interactable && t != null && t.text == name) return b;
		}
		return null;
	}

	//------------------------------------------------------------------ screen
	public static string PrintScreen()
	{
		var sb = new StringBuilder();
		Transform views = Scene.Views.transform;
		for (int i = 0; i < views.childCount; i++)
		{
			if (views.GetChild(i).gameObject.activeInHierarchy) PrintTree(sb, views.GetChild(i), 0);
		}
		GameBox box = Scene.GameRoot.GetComponent<GameRoot>().mGameBox.GetComponent<GameBox>();
		var hoops = (System.Collections.IList)Field(box, "mHoopList");
		CfgDataColor colors = GameGlobal.GetColorCfg();
		string under = "none";
		if (hoops.Count > 0)
		{
			var top = (uHoop)hoops[hoops.Count - 1];
			bool breakable = top.CheckBreakSite();
			under = string.Format("{0} {1} (top ring at {2:F0} degrees)", breakable ? "breakable" : "unbreakable",
				breakable ? colors.clBreakable : colors.clUnbreakable, ((Transform)Field(top, "mTrans")).localEulerAngles.y);
		}
		sb.AppendFormat("game: level {0}, score {1}, rings left {2}, under the ball: {3}, shield {4}, ball skin {5}\n",
			Field(box, "mLevel"), Field(box, "mScore"), hoops.Count, under, box.ShieldIsWorking() ? "on" : "off", Field(box, "mBallKey"));
		sb.AppendFormat("camera: background {0}, orthographic size {1:F2}\n",
			Scene.MainCamera.backgroundColor, Scene.MainCamera.orthographicSize);
		sb.AppendFormat("music: {0}\n", Audio(Scene.Music));
		sb.AppendFormat("sounds: {0}, {1}\n", Audio(Scene.Sounds[0]), Audio(Scene.Sounds[1]));
		return sb.ToString();
	}

	static void PrintTree(StringBuilder sb, Transform t, int depth)
	{
		sb.Append(' ', depth * 2).Append(t.gameObject.name);
		Text text = t.GetComponent<Text>();
		if (text != null) sb.AppendFormat(" \"{0}\"", text.text);
		Button b = t.GetComponent<Button>();
		if (b != null) sb.Append(b.interactable ? " [button]" : " [button, not interactable]");
		Image img = t.GetComponent<Image>();
		if (img != null && img.sprite != null) sb.AppendFormat(" sprite {0}", img.sprite.name);
		if (img != null && img.fillAmount < 1f) sb.AppendFormat(" fill {0:F2}", img.fillAmount);
		var rt = t as RectTransform;
		if (rt != null && (rt.sizeDelta.x != 0 || rt.sizeDelta.y != 0)) sb.AppendFormat(" size {0:F0}x{1:F0}", rt.sizeDelta.x, rt.sizeDelta.y);
		sb.Append('\n');
		for (int i = 0; i < t.childCount; i++)
		{
			if (t.GetChild(i).gameObject.activeSelf) PrintTree(sb, t.GetChild(i), depth + 1);
		}
	}

	static string Audio(AudioSource s)
	{
		if (s.clip == null) return "none";
		return s.clip.name + (s.isPlaying ? " playing" : s.isPaused ? " paused" : " stopped");
	}

	static object Field(object target, string name)
	{
		return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
	}
}
