// A stand-in for the Unity engine, not Unity itself: the components the game's objects carry. None
// moves, sounds or draws anything by itself: they hold what the scripts set.
using System.Collections.Generic;

namespace UnityEngine {
	public class Rigidbody : Component {
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool useGravity = true;

		public Quaternion rotation {
			get { return transform.rotation; }
			set { transform.rotation = value; }
		}
	}

	public class Collider : Behaviour {
	}

	public class BoxCollider : Collider {
	}

	public class Material : Object {
		public Color color = new Color(1, 1, 1, 1);

		public Material () {
		}

		public Material (Material source) {
			name = source.name;
			color = source.color;
		}
	}

	public class Renderer : Behaviour {
		public Material sharedMaterial;

		private Material instance;

		/// <summary>
		/// This renderer's own copy of its material, made on first use.
		/// </summary>
		public Material material {
			get {
				if (instance == null) {
					instance = new Material(sharedMaterial);
					sharedMaterial = instance;
				}
				return instance;
			}
		}
	}

	public class AudioSource : Behaviour {
		public float volume = 1;

		public bool isPlaying { get; private set; }

		public void Play () {
			isPlaying = true;
		}

		public void Stop () {
			isPlaying = false;
		}
	}

	public class CanvasGroup : Component {
		public float alpha = 1;
	}

	/// <summary>
	/// A trigger plays the clip that the scene gives it: timed events that call methods on this
	/// GameObject by name, as Unity's animation events do.
	/// </summary>
	public class Animator : Behaviour {
		public Dictionary<string, (float time, string methodName)[]> clips = new Dictionary<string, (float, string)[]>();

		private (float time, string methodName)[] playing = new (float, string)[0];
		private int nextEvent;
		private float startTime;

		public void SetTrigger (string name) {
			playing = clips[name];
			nextEvent = 0;
			startTime = Time.time;
		}

		internal void RunDueEvents () {
			while (nextEvent < playing.Length && playing[nextEvent].time <= Time.time - startTime) {
				gameObject.SendMessage(playing[nextEvent++].methodName);
			}
		}
	}
}
