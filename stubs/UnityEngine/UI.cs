// Stand-in for the Unity engine, written for this project: UI components, events, selection and GUI labels.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	[Serializable]
	public class UnityEvent
	{
		UnityAction calls;
		public void AddListener(UnityAction call) => calls += call;
		public void Invoke() => calls?.Invoke();
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public int fontSize = 14;
	}

	public class Image : Behaviour
	{
		public Color color = Color.white;
		float fill = 1;
		// as drawn: the fill stays between 0 and 1
		public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0, 1); }
	}

	public class Button : Behaviour
	{
		public Events.UnityEvent onClick = new Events.UnityEvent();
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current { get; private set; }
		public GameObject currentSelectedGameObject { get; private set; }

		public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;

		void Awake() => current = this;

		void OnDestroy()
		{
			if (current == this) current = null;
		}
	}
}

namespace UnityEngine
{
	public static class GUILayout
	{
		internal static readonly List<string> labels = new List<string>();
		/// <summary>The labels of the last frame's OnGUI, for the host.</summary>
		public static IReadOnlyList<string> Labels => labels;
		public static void Label(string text) => labels.Add(text);
	}
}
