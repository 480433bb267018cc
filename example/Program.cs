using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host: what Unity would do around the scripts. It loads the first scene, runs the frames and
/// passes on the typed touches, back key and button clicks.
/// </summary>
public static class Program {
	static void Main () {
		Start();
		string line;
		while((line = Console.ReadLine()) != null) {
			Run(line);
		}
	}

	public static void Start () {
		Engine.Reset();
		Scenes.Register();
		SceneManager.LoadScene("Start");
		Engine.Frame();
	}

	public static void Run (string line) {
		string[] words = line.Trim().Split(' ', 2);
		switch(words[0]) {
		case "wait":
			for(int i = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) * 60.0f); i > 0; --i) {
				Engine.Frame();
			}
			break;
		case "tap":
			Engine.Frame(tap: true);
			break;
		case "back":
			Engine.Frame(back: true);
			break;
		case "click":
			Button button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.gameObject.name == words[1]);
			if(button != null && button.interactable) {
				button.onClick.Invoke();
			} else {
				Console.WriteLine(words[1] + " can't be clicked");
			}
			break;
		case "look":
			foreach(Transform t in UnityEngine.Object.FindObjectsOfType<Transform>()) {
				string what = t.GetComponent<Text>() is Text text && text.enabled ? "\"" + text.text.Replace('\n', ' ') + "\""
					: t.GetComponent<RawImage>() is RawImage image ? "uv " + image.uvRect.x.ToString("0.00", CultureInfo.InvariantCulture)
					: t.GetComponent<Button>() is Button b ? (b.interactable ? "button" : "button, can't be clicked")
					: t.GetComponent<Collider2D>() != null ? "collider" : null;
				if(what != null) {
					Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} ({1:0.00}, {2:0.00}) {3}",
						t.gameObject.name, t.position.x, t.position.y, what));
				}
			}
			break;
		case "":
			break;
		default:
			Console.WriteLine("commands: wait SECONDS, tap, back, click NAME, look");
			break;
		}
	}
}
