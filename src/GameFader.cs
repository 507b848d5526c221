/*
 * Fades an overlay RawImage out when the scene starts, and back in before loading another scene,
 * at 1.5 alpha per second. A full fade takes about 0.67 s.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class GameFader : MonoBehaviour
{
    private RawImage    rawImage;
    private float       fadeRate     = 1.5f;

    // Use this for initialization
    private void Start()
    {
        rawImage = GetComponent<RawImage>();
        StartCoroutine(FadeGameIn());
    }

    private IEnumerator FadeGameIn()
    {
        // The image is enabled while fading and disabled once it is clear, so it is only drawn
        // during a fade.
        rawImage.enabled = true;
        Color currentColor = rawImage.color;
        while(currentColor.a > 0f)
        {
            float currentIncrement = Time.deltaTime * fadeRate;
            float remainingDifference = currentColor.a;
            currentColor.a -= Mathf.Min(currentIncrement, remainingDifference);
            rawImage.color = currentColor;
            yield return null;      
        }
        rawImage.enabled = false;
    }

    private IEnumerator FadeGameOutToScene(string sceneName)
    {
        rawImage.enabled = true;
        Color currentColor = rawImage.color;
        while(currentColor.a < 1f)
        {
            float currentIncrement = Time.deltaTime * fadeRate;
            float remainingDifference = 1.0f - currentColor.a;
            currentColor.a += Mathf.Min(currentIncrement, remainingDifference);
            rawImage.color = currentColor;
            yield return null;      
        }
        // The scene loads only after the overlay is fully opaque.
        SceneManager.LoadScene(sceneName);
    }

    public void LoadScene(string sceneName)
    {
        StartCoroutine(FadeGameOutToScene(sceneName));
    }
}
