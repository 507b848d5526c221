/*
 * Moves the camera with the ball at a fixed offset until the ball passes z 1700. It then holds for
 * 3 s and glides back to its start position over the next 4 s, snapping back to following when the
 * ball returns below that z.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour
{
    private Ball    ball;
    private Vector3 deltaPosition;
    private Vector3 initialPosition;
    private bool    isReturning;
    private Vector3 offset;
    private float   returnTime;

    // Use this for initialization
    private void Start()
    {
        ball            = FindObjectOfType<Ball>();
        initialPosition = transform.position;
        offset          = transform.position - ball.GetLaunchPosition();
    }
    
    // Update is called once per frame
    private void Update()
    {
        // A missing ball counts as z 2000, past the limit, and so does the ball's hidden position.
        Vector3 ballPosition = ball ? ball.transform.position : new Vector3(0,0,0.025f * 80000);
        if (ballPosition.z < 0.025f * 68000)
        {
            transform.position = ballPosition + offset;

            if (isReturning)
            {
                isReturning     = false;
            }
        }
        else if (!isReturning)
        {
            isReturning     = true;
            returnTime      = Time.time + 7.0f;
            deltaPosition   = transform.position - initialPosition;
        }
        else
        {
            float remainingReturnTime = returnTime - Time.time;
            // x runs from 1 to 0 over the last 4 s of the 7. With 2 s left, the camera sits
            // halfway between where it stopped following and its start.
            if (remainingReturnTime > 0.0f && isReturning && remainingReturnTime < 4.0f)
            {
                float x         = remainingReturnTime / 4.0f;
                float returnX   = initialPosition.x + deltaPosition.x * x;
                float returnY   = initialPosition.y + deltaPosition.y * x;
                float returnZ   = initialPosition.z + deltaPosition.z * x;
                transform.position = new Vector3(returnX, returnY, returnZ);
            }
        }
    }
}
