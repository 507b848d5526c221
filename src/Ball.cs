/*
 * Keeps the ball hidden until it is launched, plays its rolling sound and fades it, and on recycle
 * runs a worm-hole animation that brings the ball back to the start. Recycle runs FadeInWormHole,
 * which ends by calling Reset. Reset schedules ReleaseWormHole 0.1 s later, which runs
 * FadeOutWormHole. Floor reports touchdown, and Update reacts to it once per launch.
 */
using UnityEngine;
using System.Collections;

public class Ball : MonoBehaviour
{
    private WormHole      wormHole;
    private Floor         floorTrigger;
    private bool          isLaunched;
    private AudioSource   launchAudio;
    private Vector3       launchPosition;
    private Rigidbody     rigbody;
    private float         wormHoleFadeRate     = 1.0f;
    /// <summary>
    /// Works out to 29, the worm-hole diameter at the moment its alpha reaches wormHoleMinOpacity.
    /// </summary>
    private float         wormHoleMaxDiameter  = 0.025f * 1160;
    private float         wormHoleMinOpacity   = 0.6f;
    private Vector3       hidePosition         = new Vector3(0,0.025f * -640,0.025f * 80000);

    // Use this for initialization
    private void Start()
    {
        wormHole        = FindObjectOfType<WormHole>();
        floorTrigger    = FindObjectOfType<Floor>();
        launchAudio     = GetComponent<AudioSource>();
        rigbody         = GetComponent<Rigidbody>();
        rigbody.useGravity = false;
        // Taken before Hide moves the ball away, so Reset returns the ball to where it sat in the
        // scene.
        launchPosition  = rigbody.transform.position;
        Hide();
    }

    // Update is called once per frame
    private void Update()
    {
        if (isLaunched)
        {
            if (floorTrigger.IsBallRolling())
            {
                // Disabling the trigger also clears the rolling flag, so the sound starts only
                // once per launch; Reset re-enables the trigger.
                floorTrigger.SetTrigger(false);
                PlayRollingAudio();
            }
            
            if (launchAudio.isPlaying)
            {
                // Below y 0 the sound stops. Otherwise volume falls linearly with z: z 200 gives
                // (800 - 200) / 800 = 0.75, and z 800 or more gives 0.
                if (transform.position.y < 0.025f * 0)
                {
                    launchAudio.Stop();
                }
                else
                {
                    launchAudio.volume = Mathf.Max( ((0.025f * 32000) - transform.position.z) / (0.025f * 32000), 0.0f);
                }
            }
        }
    }

    public Vector3 GetLaunchPosition()
    {
        return launchPosition;
    }

    public void Hide()
    {
        rigbody.transform.position    = hidePosition;
        rigbody.useGravity     = false;
    }
    
    public bool IsLaunched()
    {
        return isLaunched;
    }
    
    public void Launch( Vector3 velocity )
    {
        isLaunched          = true;
        rigbody.velocity    = velocity;
        rigbody.useGravity  = true;
    }
    
    private void PlayRollingAudio()
    {
        launchAudio.Play();
        launchAudio.volume = Mathf.Max( ((0.025f * 32000) - transform.position.z) / (0.025f * 32000), 0.0f);
    }
    
    public void Recycle()
    {
        StartCoroutine(FadeInWormHole());
    }

    // Release the worm hole after a hundred milliseconds of allowed ball settling time
    // after the ball is reset and before the worm hole starts fading out.
    private void ReleaseWormHole()
    {
        StartCoroutine(FadeOutWormHole());
    }
    
    /// <summary>
    /// Puts the ball at rest on the launch position with gravity off and the floor trigger
    /// re-armed, then waits 0.1 s before the hole starts closing.
    /// </summary>
    void Reset()
    {
        floorTrigger.SetTrigger(true);
        isLaunched          = false; 
        rigbody.transform.position    = launchPosition;
        rigbody.rotation    = Quaternion.identity;
        rigbody.velocity    = Vector3.zero;
        rigbody.angularVelocity = Vector3.zero;
        rigbody.useGravity  = false;
        Invoke("ReleaseWormHole", 0.1f);
    }

    public void SetMaterial(Material material)
    {
        Renderer rend       = GetComponent<Renderer>();
        rend.sharedMaterial = material;
    }

    private IEnumerator FadeInWormHole()
    {
        float diameter = 0.1f;
        wormHole.SetSize(new Vector3(diameter,diameter,diameter));
        
        Color materialColor = new Color(0.0f, 0.0f, 0.0f, 1.0f);
        wormHole.SetMaterialColor(materialColor);
        // Alpha falls from 1 to 0.6 at 1 per second, taking about 0.4 s, while the diameter grows
        // toward 29; at alpha 0.8 it is 29 × 0.2 / 0.4 = 14.5. Clamping the step to the remaining
        // difference lands alpha exactly on the minimum, so the loop ends.
        while(materialColor.a > wormHoleMinOpacity)
        {
            float currentIncrement = Time.deltaTime * wormHoleFadeRate;
            float remainingDifference = materialColor.a - wormHoleMinOpacity;
            materialColor.a -= Mathf.Min(currentIncrement, remainingDifference);
            wormHole.SetMaterialColor(materialColor);
            
            diameter = wormHoleMaxDiameter * (1.0f - materialColor.a) / (1.0f - wormHoleMinOpacity);
            wormHole.SetSize(new Vector3(diameter,diameter,diameter));
            
            yield return null;      
        }

        Reset();
    }

    private IEnumerator FadeOutWormHole()
    {
        // Starts at 29 × 0.6 = 17.4, but the first pass overrides it. Alpha then climbs from where
        // the fade-in left it, normally 0.6, to 1 as the diameter shrinks to 0.
        float diameter = wormHoleMaxDiameter * wormHoleMinOpacity;
        wormHole.SetSize(new Vector3(diameter,diameter,diameter));
        
        Color materialColor = wormHole.GetMaterialColor();
        while(materialColor.a < 1.0f)
        {
            float currentIncrement = Time.deltaTime * wormHoleFadeRate;
            float remainingDifference = 1.0f - materialColor.a;
            materialColor.a += Mathf.Min(currentIncrement, remainingDifference);

            diameter = wormHoleMaxDiameter * (1.0f - materialColor.a) / (1.0f - wormHoleMinOpacity);
            wormHole.SetSize(new Vector3(diameter,diameter,diameter));

            wormHole.SetMaterialColor(materialColor);
            
            yield return null;
        }
        
        // Alpha 0 hides the hole until the next fade-in sets it back to 1.
        materialColor.a = 0.0f;
        wormHole.SetMaterialColor(materialColor);
    }
}
