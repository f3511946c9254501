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
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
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

	static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

	static bool Run(string[] words)
	{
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
				var target = GameObject.Find(words[1]);
				if (target == null)
				{
					Console.WriteLine("no active object " + words[1]);
					break;
				}
				EventSystem.current.SetSelectedGameObject(target);
				if (words[0] == "click")
					target.GetComponent<UIButton>()?.onClick.Invoke();
				break;
			case "run":
				for (int i = int.Parse(words[1]); i > 0; i--)
					Engine.Frame();
				break;
			case "show":
				foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>())
					Console.WriteLine(text.name + ": " + text.text);
				foreach (var label in GUILayout.Labels)
					Console.WriteLine(label);
				break;
			case "list":
				var parent = words.Length > 1 ? GameObject.Find(words[1]) : null;
				foreach (var t in UnityEngine.Object.FindObjectsOfType<Transform>())
					if (parent == null ? words.Length == 1 && t.parent == null : t.parent == parent.transform)
						Console.WriteLine($"{t.name} at ({t.position.x:0.0}, {t.position.y:0.0}) rotation {t.rotation.eulerAngles.z:0}");
				break;
			case "quit":
				return true;
			default:
				Console.WriteLine(Help);
				break;
		}
		return false;
	}
}
