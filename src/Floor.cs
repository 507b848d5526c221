/*
 * Trigger floor that flags when a Ball enters it. SetTrigger switches its BoxCollider and always
 * clears the flag, so Ball sees one touchdown per launch.
 */
using UnityEngine;

public class Floor : MonoBehaviour
{
    private bool        isBallRolling;

    // Use this for initialization
    private void Start()
    {

    }

    public bool IsBallRolling()
    {
        return isBallRolling;
    }
    
    private void OnTriggerEnter( Collider other )
    {
        if (other.gameObject.GetComponent<Ball>())
        {
            isBallRolling   = true;
        }
    }
    
    public void SetTrigger(bool isEnabled)
    {
        GetComponent<BoxCollider>().enabled = isEnabled;
        isBallRolling = false;
    }
}
