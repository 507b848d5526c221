// A stand-in for the Unity engine, not Unity itself: the UI, events and scenes that the scripts use.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text = string.Empty;
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Image : Behaviour {
		public Color color = new Color(1, 1, 1, 1);
	}

	public class RawImage : Behaviour {
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Button : Behaviour {
		public UnityEvent onClick = new UnityEvent();

		/// <summary>
		/// The Image on the button's GameObject.
		/// </summary>
		public Image image {
			get { return GetComponent<Image>(); }
		}
	}
}

namespace UnityEngine.Events {
	public delegate void UnityAction ();

	public class UnityEvent {
		private UnityAction listeners;

		public void AddListener (UnityAction call) {
			listeners += call;
		}

		public void Invoke () {
			listeners?.Invoke();
		}
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		/// <summary>
		/// A stand-in's own hook: the host builds the named scene's objects, as Unity loads them
		/// from the scene file.
		/// </summary>
		public static Action<string> sceneBuilder;

		/// <summary>
		/// The loaded scene's objects go, and the named scene is built.
		/// </summary>
		public static void LoadScene (string sceneName) {
			foreach (GameObject root in GameObject.roots.ToArray()) {
				Object.Destroy(root);
			}
			sceneBuilder(sceneName);
		}
	}
}
