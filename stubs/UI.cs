// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.EventSystems), its scene loading
// (UnityEngine.SceneManagement) and TextMeshPro (TMPro, which no registry serves): the members
// that the scripts in src/ call, and the click listeners that a Unity scene would wire. Not their code.
using System;

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Button : Behaviour
	{
		/// <summary>
		/// The listeners that the scene sets.
		/// </summary>
		public Action onClick;
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : Behaviour
	{
		public static EventSystem current;
		public GameObject currentSelectedGameObject;
		public EventSystem() { current = this; }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>
		/// Done at the end of the frame; a scene that the start did not register is refused.
		/// </summary>
		public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
	}
}

namespace TMPro
{
	public class TextMeshProUGUI : UnityEngine.Behaviour
	{
		public string text;
	}
}
