/*
 * Drives the game from the console. It sets up the scenes, loads scene 0 and steps two frames so
 * that the boot scene forwards to the menu. It then reads one command per line until quit, end of
 * input or Application.quitting. Run handles each command: press and run step Engine.Frame, axis
 * and mouse only set input for later frames, and click invokes a button at once. A malformed
 * number or a missing argument prints the help text instead of ending the loop.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UIButton = UnityEngine.UI.Button;

/// <summary>Runs the game's frames on commands typed to standard input.</summary>
public static class Program
{
	const string Help = "commands: press BUTTON | axis AXIS VALUE | mouse X Y | select NAME | click NAME | run N | show | list [NAME] | quit";

	public static void Main()
	{
		bool quit = false;
		// Lets a quit raised inside the game end the loop once the current command finishes.
		Application.quitting += () => quit = true;
		GameScenes.Setup();
		SceneManager.LoadSceneAsync(0);
		// the boot scene, then the menu it forwards to
		Engine.Frame();
		Engine.Frame();
		Console.WriteLine(Help);
		string line;
		while (!quit && (line = Console.ReadLine()) != null)
		{
			// RemoveEmptyEntries means runs of spaces give no empty words.
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			// A missing word gives IndexOutOfRangeException and a bad number gives
			// FormatException; any other exception is not caught here.
			try
			{
				if (Run(words))
					quit = true;
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
			{
				Console.WriteLine(Help);
			}
		}
	}

	/// <summary>
	/// Invariant culture, so 0.5 parses with a dot whatever the machine's locale.
	/// </summary>
	static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

	static bool Run(string[] words)
	{
		// names may hold spaces: NAME is the rest of the line
		string name = string.Join(" ", words, 1, words.Length - 1);
		switch (words[0])
		{
			case "press":
				// down in the first frame, up in the second
				Input.Press(words[1]);
				Engine.Frame();
				Engine.Frame();
				break;
			case "axis":
				Input.SetAxis(words[1], Number(words[2]));
				break;
			case "mouse":
				Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]));
				break;
			case "select":
			case "click":
				// Matches the whole joined name, so "click Play Again" looks for an object named
				// exactly "Play Again".
				var target = GameObject.Find(name);
				if (target == null)
				{
					Console.WriteLine("no active object " + name);
					break;
				}
				EventSystem.current.SetSelectedGameObject(target);
				if (words[0] == "click")
					target.GetComponent<UIButton>()?.onClick.Invoke();
				break;
			case "run":
				// A count of 0 or less steps no frames, and a fractional count fails int.Parse
				// with FormatException.
				for (int i = int.Parse(words[1]); i > 0; i--)
					Engine.Frame();
				break;
			case "show":
				foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>())
					Console.WriteLine(text.name + ": " + text.text);
				// GUILayout labels are printed as well, since they are not Text components.
				foreach (var label in GUILayout.Labels)
					Console.WriteLine(label);
				break;
			case "list":
				// A bare "list" prints the root objects; "list NAME" prints the direct children of
				// the first match, and prints nothing if no object matches.
				var parent = words.Length > 1 ? GameObject.Find(name) : null;
				foreach (var t in UnityEngine.Object.FindObjectsOfType<Transform>())
					if (parent == null ? words.Length == 1 && t.parent == null : t.parent == parent.transform)
						Console.WriteLine(Describe(t));
				break;
			case "quit":
				return true;
			default:
				Console.WriteLine(Help);
				break;
		}
		return false;
	}

	// what the screen would show of an object: its place, and where it has them, its sprite, image, text size and camera size
	static string Describe(Transform t)
	{
		// Position is shown to one decimal place, and only the z angle of the rotation is shown.
		string line = $"{t.name} at ({t.position.x:0.0}, {t.position.y:0.0}) rotation {t.rotation.eulerAngles.z:0}";
		var sprite = t.GetComponent<SpriteRenderer>();
		if (sprite != null)
			line += $" sprite {sprite.sprite?.name} colour {Rgb(sprite.color)}" + (sprite.enabled ? "" : " off");
		var image = t.GetComponent<Image>();
		if (image != null)
			line += $" image {Rgb(image.color)} fill {image.fillAmount:0.00}";
		var text = t.GetComponent<Text>();
		if (text != null)
			line += $" font {text.fontSize}";
		var camera = t.GetComponent<Camera>();
		if (camera != null)
			line += $" size {camera.orthographicSize:0.0}";
		return line;
	}

	static string Rgb(Color c) => $"({c.r:0.00}, {c.g:0.00}, {c.b:0.00})";
}
