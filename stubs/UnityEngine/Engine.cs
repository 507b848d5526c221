// A stand-in for the Unity engine, not Unity itself: the frame, time, input and the application.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	/// <summary>
	/// A stand-in's own class: the host runs the frames that Unity's player loop would.
	/// </summary>
	public static class Engine {
		public const float frameTime = 0.02f;

		/// <summary>
		/// Time advances; each behaviour on an active object gets Start once before its first
		/// Update, then Update; coroutines resume, due Invoke calls and animation events run.
		/// </summary>
		public static void Frame () {
			Time.Advance(frameTime);
			Input.NextFrame();
			Component[] components = Object.FindObjectsOfType<Component>();
			MonoBehaviour[] behaviours = components.OfType<MonoBehaviour>().ToArray();
			foreach (MonoBehaviour behaviour in behaviours.Where(b => IsLive(b) && !b.started)) {
				behaviour.started = true;
				behaviour.Call("Start");
			}
			foreach (MonoBehaviour behaviour in behaviours.Where(b => b.started && IsLive(b))) {
				behaviour.Call("Update");
			}
			foreach (MonoBehaviour behaviour in behaviours) {
				behaviour.ResumeCoroutines();
			}
			foreach (MonoBehaviour behaviour in behaviours) {
				behaviour.RunDueInvokes();
			}
			foreach (Animator animator in components.OfType<Animator>().Where(IsLive)) {
				animator.RunDueEvents();
			}
		}

		private static bool IsLive (Behaviour behaviour) {
			return behaviour && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
		}
	}

	public static class Time {
		private static double now;

		public static float deltaTime { get; private set; }

		public static float time {
			get { return (float)now; }
		}

		internal static void Advance (float seconds) {
			deltaTime = seconds;
			now += seconds;
		}
	}

	public enum KeyCode {
		Escape
	}

	public static class Input {
		private static HashSet<KeyCode> down = new HashSet<KeyCode>();
		private static HashSet<KeyCode> pressed = new HashSet<KeyCode>();

		/// <summary>
		/// Set by the host, which plays the mouse.
		/// </summary>
		public static Vector3 mousePosition { get; set; }

		public static bool GetKeyDown (KeyCode key) {
			return down.Contains(key);
		}

		/// <summary>
		/// A stand-in's own call: the key is down for the next frame only.
		/// </summary>
		public static void PressKey (KeyCode key) {
			pressed.Add(key);
		}

		internal static void NextFrame () {
			down = pressed;
			pressed = new HashSet<KeyCode>();
		}
	}

	public static class Application {
		public static event Action quitting;

		/// <summary>
		/// Saves PlayerPrefs, as Unity does on quit, and tells the host to stop.
		/// </summary>
		public static void Quit () {
			PlayerPrefs.Save();
			quitting?.Invoke();
		}
	}

	public class UnityException : Exception {
		public UnityException (string message) : base(message) {
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class RequireComponent : Attribute {
		public RequireComponent (Type requiredComponent) {
		}
	}
}
