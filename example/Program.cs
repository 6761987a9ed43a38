// The start: loads scene 0, then runs frames from typed commands, one a line (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using GlobalInfo;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static void Main ()
	{
		Scenes.Register ();
		Engine.LoadLevel (0);
		string line;
		while (!Engine.quit && (line = Console.ReadLine ()) != null && line.Trim () != "quit")
			Run (line);
	}

	public static void Run (string line)
	{
		string[] w = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0)
			return;
		// A name may hold spaces ("Mouse X"); the last word is the value or the method.
		string name = string.Join (" ", w.Skip (1).SkipLast (1));
		try {
			switch (w [0]) {
			case "wait":
				Engine.Run (float.Parse (w [1], CultureInfo.InvariantCulture));
				break;
			case "tap":
				Engine.Tap ();
				Engine.Frame ();
				break;
			case "key":
				Engine.PressKey (Enum.Parse<KeyCode> (w [1]));
				Engine.Frame ();
				break;
			case "click":
				Engine.Frame (() => {
					GameObject target = GameObject.Find (name);
					if (target == null)
						Console.WriteLine ("no active object is named " + name);
					else
						target.SendMessage (w [^1]);
				});
				break;
			case "touch":
				TouchController.SetAxis (name, float.Parse (w [^1], CultureInfo.InvariantCulture));
				break;
			case "press":
				TouchController.PressButton (w [1]);
				Engine.Frame ();
				break;
			case "release":
				TouchController.ReleaseButton (w [1]);
				Engine.Frame ();
				break;
			case "show":
				Show ();
				break;
			default:
				throw new ArgumentException ("there is no command " + w [0]);
			}
		} catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException) {
			Console.WriteLine ($"cannot read \"{line}\": {e.Message}");
		}
	}

	// The scene's number, each active object with what it shows, and the shared state.
	static void Show ()
	{
		Console.WriteLine ("scene " + Engine.loadedLevel);
		foreach (GameObject o in Engine.Objects.Where (o => o.activeInHierarchy)) {
			List<string> shown = new List<string> ();
			if (o.CompareTag ("MainPlayer"))
				shown.Add ("at " + o.transform.position);
			if (o.GetComponent<UILabel> () is UILabel label)
				shown.Add ($"text \"{label.text}\"");
			if (o.GetComponent<UISlider> () is UISlider slider)
				shown.Add ("value " + slider.value.ToString ("0.###", CultureInfo.InvariantCulture));
			if (o.GetComponent<UISprite> () is UISprite sprite)
				shown.Add ("colour " + sprite.color);
			if (o.GetComponent<Image> () is Image image)
				shown.Add ("sprite " + image.sprite);
			if (o.GetComponent<TweenAlpha> () is TweenAlpha tween)
				shown.Add ("alpha " + tween.value.ToString ("0.##", CultureInfo.InvariantCulture));
			if (o.GetComponent<AudioSource> () is AudioSource audio && audio.enabled) {
				if (audio.isPlaying)
					shown.Add ("playing " + audio.clip);
				if (audio.lastOneShot != null)
					shown.Add ("last sound " + audio.lastOneShot);
			}
			Console.WriteLine ("  " + o.name + (shown.Count > 0 ? ": " + string.Join (", ", shown) : ""));
		}
		Console.WriteLine ("  AudioListener.volume = " + AudioListener.volume);
		foreach (FieldInfo f in typeof (MainGameInfo).GetFields ())
			Console.WriteLine ($"  MainGameInfo.{f.Name} = {f.GetValue (null)}");
	}
}
