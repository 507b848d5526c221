/*
 * Drives the info scene's overlay fades and its exit, and clears the new-record flags on the way
 * out.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

/// <summary>
/// Info scene. It fades in on start, and Escape or ReturnToGame fades back to the "Game" scene.
/// </summary>
public class Info : MonoBehaviour
{
    private RawImage    rawImage;
    private float       fadeRate = 1.5f;

    // Use this for initialization
    private void Start()
    {
        rawImage = GetComponent<RawImage>();
        // The fade-in starts from the overlay's current alpha and reaches 0 at 1.5 per second.
        StartCoroutine(FadeInfoIn());
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ReturnToGame();
        }
    }

    private IEnumerator FadeInfoIn()
    {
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

    private IEnumerator FadeInfoOut()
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
        SceneManager.LoadScene("Game");
    }

    public void ReturnToGame()
    {
        // Clearing all five new-record flags makes CoverPanel's stats icon white again in the next
        // game.
        PersistenceManager.SetNewHighScore(false);
        PersistenceManager.SetNewBestLowFrameScore(false);
        PersistenceManager.SetNewFewestOpenFrames(false);
        PersistenceManager.SetNewMostSpares(false);
        PersistenceManager.SetNewMostStrikes(false);
        // Stops a fade-in that is still running, so two coroutines do not change the overlay alpha
        // at once. The fade-out then rises from whatever alpha was reached.
        StopAllCoroutines();
        StartCoroutine(FadeInfoOut());
    }
}
