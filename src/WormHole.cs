/*
 * Reads and sets the color of this object's renderer material and sets its local scale.
 */
using UnityEngine;

public class WormHole : MonoBehaviour {
	private Renderer wormHoleRenderer;

	void Start () {
		wormHoleRenderer = GetComponent<Renderer>();
	}

	public Color GetMaterialColor () {
		return wormHoleRenderer.material.color;
	}

	public void SetMaterialColor (Color color) {
		wormHoleRenderer.material.color = color;
	}

	public void SetSize (Vector3 size) {
		transform.localScale = size;
	}
}
