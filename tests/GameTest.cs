using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;
using UIButton = UnityEngine.UI.Button;

/// <summary>Each test starts from an empty engine, a fresh MetaManager and the example's scenes and prefabs.</summary>
public abstract class GameTest : IDisposable
{
	/// <summary>
	/// The engine and the MetaManager singleton are static, so each test clears them before
	/// building anything.
	/// </summary>
	protected GameTest()
	{
		Engine.Reset();
		// Clearing the private singleton field makes the next Get build a new MetaManager instead
		// of reusing the last test's.
		typeof(MetaManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		// A fixed seed makes the random map, spawns and colours repeat on every run.
		UnityEngine.Random.InitState(7);
		GameScenes.Setup();
	}

	public void Dispose()
	{
		// Any error the engine logged during the test fails it, even when every assert passed.
		Assert.Equal(0, Engine.Errors);
		Engine.Reset();
	}

	protected static void Run(int frames)
	{
		for (int i = 0; i < frames; i++)
			Engine.Frame();
	}

	protected static void Press(string button)
	{
		Input.Press(button);
		// The press gets two frames to be read and acted on.
		Run(2);
	}

	protected static void Click(string name)
	{
		var target = GameObject.Find(name);
		// Selecting first lets handlers that look at the current selection see this button.
		EventSystem.current.SetSelectedGameObject(target);
		target.GetComponent<UIButton>().onClick.Invoke();
	}

	protected static void Boot()
	{
		// The load is asynchronous, so scene 0 exists only after frames run.
		SceneManager.LoadSceneAsync(0);
		Run(2);
	}

	protected static void StartArena(string mode = "Deathmatch")
	{
		Boot();
		Click(mode);
		Run(3);
	}

	/// <summary>Two players join and the countdown runs out.</summary>
	protected static void StartMatch(string mode = "Deathmatch")
	{
		StartArena(mode);
		Press("buttonStartP1");
		Press("buttonStartP2");
		Run(260);
	}

	protected static GameObject Cat(int number) => GameObject.Find("Cat" + number);

	protected static Player Player(int number) => PlayerManager.Get().GetPlayer(number).GetComponent<Player>();

	/// <summary>Puts the two cats where a test needs them.</summary>
	protected static void Place(Vector2 cat1, Vector2 cat2)
	{
		Cat(1).transform.position = cat1;
		Cat(2).transform.position = cat2;
	}

	protected static T Field<T>(object target, string name)
	{
		// DeclaredOnly never returns another type's private field, so each base type is searched
		// in turn.
		for (var t = target.GetType(); t != null; t = t.BaseType)
		{
			var f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
			if (f != null)
				return (T)f.GetValue(target);
		}
		// No type in the chain declares the field.
		throw new MissingFieldException(name);
	}
}
