/*
 * Runs the end-of-game cover screen. Showing it ends the game in ScoreKeeper, picks a commendation
 * from the final score, updates the saved records and fades the panel in. Hiding it starts a new
 * game and fades the panel out, deactivating it at the end. Records are kept through
 * PersistenceManager, each with a value, a date and a "new" flag, and the stats button is tinted
 * green while any flag is set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class CoverPanel : MonoBehaviour
{
    public Text     commendation;
    public Button   infoButton;
    public Material[]   materials;
    public Button   statsButton;

    private CanvasGroup canvasGroup;
    private float       fadeRate        = 1.5f;
    private ScoreKeeper scoreKeeper;

    // Use this for initialization
    private void Start()
    {
        canvasGroup             = GetComponent<CanvasGroup>();
        canvasGroup.alpha       = 1.0f;
        scoreKeeper             = FindObjectOfType<ScoreKeeper>();
        SetStatsIconColor();
        infoButton.image.color  = new Color(1,1,1,1);
    }

    // Update is called once per frame
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    private void EvaluateStatistics()
    {
        // Index 9 of the frame scores is read as the game total, as in SetActive.
        int high        = scoreKeeper.GetFrameScores()[9];
        int[,] pins     = scoreKeeper.GetCurrentBowler().GetPinsHitPerFrame();
        int bestFrame   = 10;
        int openFrames  = 10;
        int spares      = 0;
        int strikes     = 0;
        // All 12 rows are scanned, so rolls in rows 10 and 11 add to strikes and spares. Only the
        // first 10 rows count toward the lowest frame and the open frames.
        for (int frameIndex = 0; frameIndex < 12; ++frameIndex)
        {
            int firstRoll   = pins[frameIndex,0];
            int secondRoll  = pins[frameIndex,1];
            // A first roll of 10 counts as 10 without the second roll, which stays -1. A 4 then a
            // 6 gives 10 and counts as a spare. An unplayed row gives -1 + -1 = -2.
            int pinsHit     = (firstRoll < 10) ? firstRoll + secondRoll : 10;
            // bestFrame ends as the lowest frame total, so a game whose worst frame is 8 beats a
            // stored 7 below.
            if (frameIndex < 10 && pinsHit < bestFrame)
            {
                bestFrame   = pinsHit;
            }
            if (pinsHit == 10)
            {
                if (frameIndex < 10)
                {
                    --openFrames;
                }
                if (firstRoll == 10)
                {
                    ++strikes;
                }
                else
                {
                    ++spares;
                }
            }
        }

        bool newHighScore       = high > PersistenceManager.GetHighScore();
        bool newBestLowFrame    = bestFrame > PersistenceManager.GetBestLowFrameScore();
        // Fewer open frames is better; the other records are better when higher.
        bool newOpenFrames      = openFrames < PersistenceManager.GetFewestOpenFrames();
        bool newSpares          = spares > PersistenceManager.GetMostSpares();
        bool newStrikes         = strikes > PersistenceManager.GetMostStrikes();
        string    achievementDate = DateTime.Now.ToString("yyyy-MM-dd");

        // Each beaten record sets its new flag, its value and today's date. The flags stay set
        // until Info.ReturnToGame clears them.
        if (newHighScore)
        {
            PersistenceManager.SetNewHighScore(true);
            PersistenceManager.SetHighScore(high);
            PersistenceManager.SetHighScoreDate(achievementDate);
        }
        if (newBestLowFrame)
        {
            PersistenceManager.SetNewBestLowFrameScore(true);
            PersistenceManager.SetBestLowFrameScore(bestFrame);
            PersistenceManager.SetBestLowFrameScoreDate(achievementDate);
        }
        if (newOpenFrames)
        {
            PersistenceManager.SetNewFewestOpenFrames(true);
            PersistenceManager.SetFewestOpenFrames(openFrames);
            PersistenceManager.SetFewestOpenFramesDate(achievementDate);
        }
        if (newSpares)
        {
            PersistenceManager.SetNewMostSpares(true);
            PersistenceManager.SetMostSpares(spares);
            PersistenceManager.SetMostSparesDate(achievementDate);
        }
        if (newStrikes)
        {
            PersistenceManager.SetMostStrikes(strikes);
            PersistenceManager.SetNewMostStrikes(true);
            PersistenceManager.SetMostStrikesDate(achievementDate);
        }

        SetStatsIconColor();
    }
    
    private IEnumerator FadeInCoverScreen()
    {
        while(canvasGroup.alpha < 1.0f)
        {
            float currentIncrement = Time.deltaTime * fadeRate;
            float remainingDifference = 1.0f - canvasGroup.alpha;
            canvasGroup.alpha += Mathf.Min(currentIncrement, remainingDifference);
            yield return null;      
        }
    }
    
    private IEnumerator FadeOutCoverScreen()
    {
        while(canvasGroup.alpha > 0.0f)
        {
            float currentIncrement = Time.deltaTime * fadeRate;
            float remainingDifference = canvasGroup.alpha;
            canvasGroup.alpha -= Mathf.Min(currentIncrement, remainingDifference);
            yield return null;      
        }

        // Deactivating after the fade keeps the panel hidden until SetActive(true) turns it back
        // on.
        gameObject.SetActive(false);
    }

    public void SetActive(bool isVisible)
    {
        if (isVisible)
        {
            scoreKeeper.QuitGame();
            int[] scores = scoreKeeper.GetFrameScores();
            int gameScore = scores[9];
            // Bands go in steps of 50. A score of 300 is the top band, 175 falls in the 150–199
            // band, and 0 or less clears the text.
            if (gameScore > 299)
            {
                commendation.text = "Celestial score!!!!";
            }
            else if (gameScore > 249)
            {
                commendation.text = "Cosmic score!!!";
            }
            else if (gameScore > 199)
            {
                commendation.text = "Galactic score!!!";
            }
            else if (gameScore > 149)
            {
                commendation.text = "Stellar score!!";
            }
            else if (gameScore > 99)
            {
                commendation.text = "Astral score!!";
            }
            else if (gameScore > 49)
            {
                commendation.text = "Spatial score!";
            }
            else if (gameScore > 0)
            {
                commendation.text = "Telluric score!";
            }
            else
            {
                commendation.text = string.Empty;
            }

            // Statistics are evaluated for any score of 0 or more, so even a zero game updates the
            // records.
            if (gameScore > -1)
            {
                EvaluateStatistics();
            }

            // Alpha is set to 0 before activation, so the panel fades in from fully transparent.
            canvasGroup.alpha = 0f;
            gameObject.SetActive(true);
            StartCoroutine(FadeInCoverScreen());
        }
        else
        {
            scoreKeeper.StartGame();
            commendation.text = string.Empty;
            StartCoroutine(FadeOutCoverScreen());
        }
    }

    public void SetBallMaterial(int materialIndex)
    {
        // materialIndex must lie inside the materials array.
        scoreKeeper.SetBallMaterial(materials[materialIndex]);
    }

    private void SetStatsIconColor()
    {
        Color iconColor;
        if (PersistenceManager.IsNewHighScore() ||
            PersistenceManager.IsNewBestLowFrameScore() ||
            PersistenceManager.IsNewFewestOpenFrames() ||
            PersistenceManager.IsNewMostSpares() ||
            PersistenceManager.IsNewMostStrikes())
        {
            // Green tint while any record is flagged as new.
            iconColor = new Color(0.5f, 0.75f, 0.5f, 1.0f);
        }
        else
        {
            iconColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        }
        statsButton.image.color = iconColor;
    }
}
