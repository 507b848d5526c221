using UnityEngine;

/**
* A beam whose visibility can be switched on and off.
*/
public class PinBeam : MonoBehaviour {
	private void Start() {

	}

	/// <summary>
	/// Only the renderer is toggled, so any colliders or scripts on the beam stay active while it
	/// is hidden.
	/// </summary>
	public void Enable(bool isOn) {
		GetComponent<Renderer>().enabled = isOn;
	}
}
