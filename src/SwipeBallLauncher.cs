/*
 * Moves a Ball on the same object. Sideways nudges are allowed only before launch and only while x
 * stays strictly within ±50. A swipe timed from SwipeBeg to SwipeEnd turns into a launch force.
 */
using UnityEngine;

[RequireComponent(typeof(Ball))]
public class SwipeBallLauncher : MonoBehaviour {
	private Ball ball;
	
	private Vector3 swipeBegPos;
	private float swipeBegTime;

	void Start () {
		ball = GetComponent<Ball>();
	}

	public void NudgeSideways (int delta) {
		if (!ball.IsLaunched()) {
			float newPositionX = ball.transform.position.x + delta;
			if (-50.0f < newPositionX && newPositionX < 50.0f) {
				ball.transform.Translate(delta, 0.0f, 0.0f);
			}
		}
	}

	public void SwipeBeg () {
		swipeBegPos = Input.mousePosition;
		swipeBegTime = Time.time;
	}

	public void SwipeEnd () {
		Vector3 deltaSwipePos = Input.mousePosition - swipeBegPos;
		// The time is floored at one frame, which keeps the divisions below finite. Sideways force
		// is damped by 8 and forward force is at least 60; e.g. a swipe of 40,300 over 0.5 s gives
		// 10 and 600.
		float deltaSwipeTime = Mathf.Max(Time.time - swipeBegTime, Time.deltaTime);
		Vector3 throwForce = new Vector3(
			deltaSwipePos.x / (deltaSwipeTime * 8),
			0.0f,
			Mathf.Max(deltaSwipePos.y / deltaSwipeTime, 60.0f)
		);

		if (!ball.IsLaunched()) {
			ball.Launch(throwForce);	
		}
	}
}
