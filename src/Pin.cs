using System.Collections;
using UnityEngine;

public class Pin : MonoBehaviour {
	private bool isFallen = false;

	public static float RaiseHeight = 40f;

	private float expandRate = 2f;

	private int standingThreshold = 8;

	private void Start() {

	}

	private void Update() {
		// Pins that fall off the world are destroyed once far below the lane.
		if (transform.position.y < -10000f) {
			Destroy(gameObject);
		}
	}

	public void Destabilize() {
		Rigidbody rb = gameObject.GetComponent<Rigidbody>();
		Vector3 velocity = rb.velocity;
		// If the pin doesn't have any tangible velocity at the time of destabilization
		if (Mathf.Abs(velocity.x) < 1 && Mathf.Abs(velocity.y) < 1 && Mathf.Abs(velocity.z) < 1) {
			// Give the pin a slight upward push
			rb.velocity = new Vector3(velocity.x, velocity.y + 2f, velocity.z);
		}

		// Tilt the pin further to prevent it from standing upright
		Vector3 rotation = rb.rotation.eulerAngles;
		// DeltaAngle maps 0..360 into -180..180, so small tilts either side of upright compare
		// correctly against the ±30 window.
		rotation.x = Mathf.DeltaAngle(0f, rotation.x);
		rotation.z = Mathf.DeltaAngle(0f, rotation.z);
		// If the pin is close to upright
		if (rotation.x > -30f && rotation.x < 30f && rotation.z > -30f && rotation.z < 30f) {
			// Get a random number between zero and five
			float incrementX = Random.value * 5f;
			// If the x rotation is directly up, pick a random direction, otherwise keep its direction
			float signX = rotation.x > -1 && rotation.x < 1 ? (Random.value < 0.5f ? -1f : 1f) : Mathf.Sign(rotation.x);
			// Tilt the x rotation further in that direction
			float newRotationX = rotation.x + (signX == 1 ? incrementX : -incrementX);
			// Repeat for z rotation
			float incrementZ = Random.value * 5f;
			float signZ = rotation.z > -1 && rotation.z < 1 ? (Random.value < 0.5f ? -1f : 1f) : Mathf.Sign(rotation.z);
			float newRotationZ = rotation.z + (signZ == 1 ? incrementZ : -incrementZ);

			// Set the rotation of the pin, adding some random rotation
			rb.rotation = Quaternion.Euler(newRotationX, rotation.y, newRotationZ);
		}
	}

	// Expands the visible pin over time
	private IEnumerator Expand() {
		// Scales to 1 on all axes over time
		float currentDiameter = transform.localScale.x;
		// Scaling is clamped at 1, so the loop ends exactly at full size regardless of frame time.
		while (currentDiameter < 1f) {
			// Adds an increment in accordance to the expand rate
			float currentIncrement = Time.deltaTime * expandRate;
			// Ensures that the increment doesn't go over 1
			float remainingDifference = 1f - currentDiameter;
			currentDiameter += Mathf.Min(currentIncrement, remainingDifference);
			transform.localScale = new Vector3(currentDiameter, currentDiameter, currentDiameter);
			yield return null;
		}

		// Make sure the pin stays where it was during expansion
		Stabilize(true);
	}

	public void InitSize() {
		StartCoroutine(Expand());
	}

	public bool IsStanding() {
		bool isStanding = false;
		// Check if the pin has not already been marked as fallen
		if (!isFallen) {
			Vector3 position = transform.position;
			// Make sure the pin is within the aim of the lane and that it hasn't fallen outside of it
			bool isWithinLane = position.x > -50 && position.x < 50 && position.z > 1820 && position.z < 1920;

			Vector3 rotation = transform.rotation.eulerAngles;
			// Folds the Euler angle into the range 0 to 180 of distance from upright, e.g. 350
			// gives (350+180)%360 = 170, so |180-170| = 10 degrees.
			int xDeviation = Mathf.Abs(180 - (Mathf.RoundToInt(rotation.x) + 180) % 360);
			int zDeviation = Mathf.Abs(180 - (Mathf.RoundToInt(rotation.z) + 180) % 360);
			if (isWithinLane && xDeviation < standingThreshold && zDeviation < standingThreshold) {
				isStanding = true;
			} else {
				// Once marked fallen a pin stays fallen, so later calls return false even if it
				// rolls back upright.
				isFallen = true;
			}
		}

		return isStanding;
	}

	public void Lower() {
		transform.Translate(new Vector3(0, -RaiseHeight, 0));
		Stabilize(true);
	}

	public void Raise() {
		// Gravity is switched off before raising so the pin hangs at the raised height instead of
		// dropping back.
		Stabilize(false);
		transform.Translate(new Vector3(0, RaiseHeight, 0));
	}

	public void Stabilize(bool isUsingGravity) {
		Rigidbody rb = gameObject.GetComponent<Rigidbody>();
		rb.rotation = Quaternion.identity;
		rb.velocity = Vector3.zero;
		rb.angularVelocity = Vector3.zero;
		rb.useGravity = isUsingGravity;
	}
}
