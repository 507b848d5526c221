// A stand-in for the Unity engine, not Unity itself: the object registry, GameObjects and their
// components and children, as the game's scripts and the host example use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public virtual string name { get; set; }

		internal bool isDestroyed;

		public static implicit operator bool (Object obj) {
			return obj is not null && !obj.isDestroyed;
		}

		/// <summary>
		/// Clones the GameObject with its components and children into the loaded scene.
		/// </summary>
		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation) {
			GameObject copy = original.Clone();
			GameObject.roots.Add(copy);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		/// <summary>
		/// Destroys at once, where Unity waits for the end of the frame; null is allowed.
		/// </summary>
		public static void Destroy (Object obj) {
			if (obj) {
				obj.OnDestroy();
			}
		}

		internal virtual void OnDestroy () {
			isDestroyed = true;
		}

		public static T FindObjectOfType<T> () where T : Object {
			return FindObjectsOfType<T>().FirstOrDefault();
		}

		public static T[] FindObjectsOfType<T> () where T : Object {
			return GameObject.ActiveInScene().SelectMany(go => go.components).OfType<T>().ToArray();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T> () {
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T> () {
			return gameObject.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T> () {
			return gameObject.GetComponentsInChildren<T>();
		}

		internal virtual Component CloneFor (GameObject owner) {
			Component copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			return copy;
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class GameObject : Object {
		// The loaded scene's root objects, in the order they were made.
		internal static List<GameObject> roots = new List<GameObject>();

		internal List<Component> components = new List<Component>();

		public string tag = "Untagged";

		public bool activeSelf { get; private set; } = true;

		public Transform transform { get; private set; }

		/// <summary>
		/// Makes a root object of the loaded scene; a RectTransform among the types takes the
		/// Transform's place, as in Unity.
		/// </summary>
		public GameObject (string name, params Type[] components) {
			this.name = name;
			transform = (Transform)AddComponent(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
			foreach (Type type in components.Where(type => type != typeof(RectTransform))) {
				AddComponent(type);
			}
			roots.Add(this);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		private Component AddComponent (Type type) {
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		/// <summary>
		/// A stand-in's own call: takes the object out of the scene, as an asset such as a prefab,
		/// which no Find, Start or Update sees; only its clones join the scene.
		/// </summary>
		public GameObject AsAsset () {
			roots.Remove(this);
			return this;
		}

		public static GameObject[] FindGameObjectsWithTag (string tag) {
			return ActiveInScene().Where(go => go.tag == tag).ToArray();
		}

		public T GetComponent<T> () {
			return components.OfType<T>().FirstOrDefault();
		}

		public T GetComponentInChildren<T> () {
			return GetComponentsInChildren<T>().FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T> () {
			return Active().SelectMany(go => go.components).OfType<T>().ToArray();
		}

		/// <summary>
		/// Calls the named method, public or not, on every MonoBehaviour of this object.
		/// </summary>
		public void SendMessage (string methodName, object value = null) {
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray()) {
				behaviour.Call(methodName, value);
			}
		}

		public void SetActive (bool value) {
			activeSelf = value;
		}

		internal static IEnumerable<GameObject> ActiveInScene () {
			return roots.ToArray().SelectMany(root => root.Active());
		}

		// This object and its descendants, depth first, leaving out inactive ones.
		internal IEnumerable<GameObject> Active () {
			if (!activeSelf || isDestroyed) {
				return Enumerable.Empty<GameObject>();
			}
			return new[] { this }.Concat(transform.children.ToArray().SelectMany(child => child.gameObject.Active()));
		}

		internal GameObject Clone () {
			GameObject copy = (GameObject)MemberwiseClone();
			copy.components = components.Select(component => component.CloneFor(copy)).ToList();
			copy.transform = copy.GetComponent<Transform>();
			copy.transform.children = new List<Transform>();
			foreach (Transform child in transform.children) {
				GameObject childCopy = child.gameObject.Clone();
				childCopy.transform.parent = copy.transform;
				copy.transform.children.Add(childCopy.transform);
			}
			return copy;
		}

		internal override void OnDestroy () {
			base.OnDestroy();
			foreach (Component component in components.ToArray()) {
				component.isDestroyed = true;
			}
			foreach (Transform child in transform.children.ToArray()) {
				child.gameObject.OnDestroy();
			}
			transform.SetParent(null);
			roots.Remove(this);
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		private List<IEnumerator> coroutines = new List<IEnumerator>();
		private List<(float time, string methodName)> invokes = new List<(float, string)>();

		/// <summary>
		/// Runs the coroutine to its first yield now and resumes it once a frame after Update.
		/// </summary>
		public void StartCoroutine (IEnumerator routine) {
			if (routine.MoveNext()) {
				coroutines.Add(routine);
			}
		}

		public void StopAllCoroutines () {
			coroutines.Clear();
		}

		public void Invoke (string methodName, float time) {
			invokes.Add((Time.time + time, methodName));
		}

		internal void Call (string methodName, object value = null) {
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null) {
				object[] arguments = method.GetParameters().Length == 0 ? null : new[] { value };
				method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, arguments, null);
			}
		}

		internal override Component CloneFor (GameObject owner) {
			MonoBehaviour copy = (MonoBehaviour)base.CloneFor(owner);
			copy.started = false;
			copy.coroutines = new List<IEnumerator>();
			copy.invokes = new List<(float, string)>();
			return copy;
		}

		internal void ResumeCoroutines () {
			foreach (IEnumerator routine in coroutines.ToArray()) {
				if (this && gameObject.activeInHierarchy && !routine.MoveNext()) {
					coroutines.Remove(routine);
				}
			}
		}

		internal void RunDueInvokes () {
			foreach ((float time, string methodName) invoke in invokes.ToArray()) {
				if (this && invoke.time <= Time.time) {
					invokes.Remove(invoke);
					Call(invoke.methodName);
				}
			}
		}
	}
}
