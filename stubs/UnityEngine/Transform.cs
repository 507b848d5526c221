// A stand-in for the Unity engine, not Unity itself: positions and the parent-child tree. A child's
// position is its parent's plus its local position: no parent rotates or scales its children here.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Transform : Component {
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent { get; internal set; }

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public Transform Find (string name) {
			return children.FirstOrDefault(child => child.name == name);
		}

		/// <summary>
		/// Keeps the local position, as Unity's SetParent(parent, false); null makes a scene root.
		/// </summary>
		public void SetParent (Transform parent) {
			if (this.parent == null) {
				GameObject.roots.Remove(gameObject);
			} else {
				this.parent.children.Remove(this);
			}
			this.parent = parent;
			if (parent == null) {
				GameObject.roots.Add(gameObject);
			} else {
				parent.children.Add(this);
			}
		}

		public void Translate (Vector3 translation) {
			position = position + translation;
		}

		public void Translate (float x, float y, float z) {
			Translate(new Vector3(x, y, z));
		}
	}

	public class RectTransform : Transform {
	}
}
