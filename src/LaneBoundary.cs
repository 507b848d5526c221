/*
 * Calls PinSetter.Activate when the ball leaves this trigger volume.
 */
using UnityEngine;

public class LaneBoundary : MonoBehaviour
{
    private PinSetter pinSetter;
    
    // Use this for initialization
    private void Start()
    {
        pinSetter = FindObjectOfType<PinSetter>();
    }

    private void OnTriggerExit( Collider other )
    {
        if (other.gameObject.GetComponent<Ball>())
        {
            pinSetter.Activate();
        }
    }
}
