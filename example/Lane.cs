using UnityEngine;

/// <summary>
/// The engine's part of the lane, kept small (centimetres, seconds): a launched ball moves by its
/// velocity, rolls on the lane and drops into the pit past its end or off its sides, to rest on the
/// pit's floor. Its first contact with the lane calls Floor.OnTriggerEnter while the floor's
/// collider is on; leaving the lane calls LaneBoundary.OnTriggerExit. A standing pin within the
/// ball's reach falls, and a falling pin fells the standing pins within one pin spacing behind it.
/// </summary>
public static class Lane {
	public const float BallRadius = 10.8f;
	public const float End = 1940f;
	public const float Gravity = 981f;
	public const float HalfWidth = 53f;
	public const float PinRadius = 6.05f;
	public const float PinSpacing = 30.48f;
	public const float PitDepth = 40f;

	static bool isOnLane;

	public static void Step () {
		Ball ball = Object.FindObjectOfType<Ball>();
		Rigidbody body = ball ? ball.GetComponent<Rigidbody>() : null;
		// Gravity is on only between Launch and Reset or Hide.
		if (!ball || !body.useGravity) {
			isOnLane = false;
			return;
		}

		Vector3 position = ball.transform.position + body.velocity * Engine.frameTime;
		bool isOverLane = Mathf.Abs(position.x) < HalfWidth && position.z < End;
		bool wasOnLane = isOnLane;
		isOnLane = isOverLane && position.y > 0 && position.y < BallRadius + 1;
		if (isOnLane) {
			position.y = BallRadius;
			body.velocity = new Vector3(body.velocity.x, 0, body.velocity.z);
		} else if (position.y > -PitDepth) {
			body.velocity = body.velocity - new Vector3(0, Gravity * Engine.frameTime, 0);
		} else {
			// At rest on the pit's floor.
			position.y = -PitDepth;
			body.velocity = Vector3.zero;
		}
		ball.transform.position = position;

		if (isOnLane && !wasOnLane) {
			Floor floor = Object.FindObjectOfType<Floor>();
			if (floor.GetComponent<BoxCollider>().enabled) {
				floor.gameObject.SendMessage("OnTriggerEnter", ball.GetComponent<Collider>());
			}
		}
		if (wasOnLane && !isOnLane) {
			LeaveLane(ball);
		}
		if (isOnLane) {
			foreach (Pin pin in Object.FindObjectsOfType<Pin>()) {
				if (IsUpright(pin) && pin.transform.position.y < BallRadius && Distance(position, pin.transform.position) < BallRadius + PinRadius) {
					Topple(pin);
				}
			}
		}
	}

	public static void LeaveLane (Ball ball) {
		Object.FindObjectOfType<LaneBoundary>().gameObject.SendMessage("OnTriggerExit", ball.GetComponent<Collider>());
	}

	/// <summary>
	/// Upright enough to be knocked over: tilted less than 45 degrees.
	/// </summary>
	public static bool IsUpright (Pin pin) {
		Vector3 angles = pin.transform.rotation.eulerAngles;
		return Mathf.Abs(Mathf.DeltaAngle(0, angles.x)) < 45 && Mathf.Abs(Mathf.DeltaAngle(0, angles.z)) < 45;
	}

	public static void Topple (Pin pin) {
		pin.GetComponent<Rigidbody>().rotation = Quaternion.Euler(90, 0, 0);
		foreach (Pin other in Object.FindObjectsOfType<Pin>()) {
			Vector3 behind = other.transform.position - pin.transform.position;
			if (IsUpright(other) && behind.z > 0 && Distance(other.transform.position, pin.transform.position) < PinSpacing * 1.01f) {
				Topple(other);
			}
		}
	}

	// Distance on the lane's surface.
	static float Distance (Vector3 a, Vector3 b) {
		return (float)System.Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.z - b.z) * (a.z - b.z));
	}
}
