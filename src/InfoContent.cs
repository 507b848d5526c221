/*
 * Shows one child Text at a time, chosen by its GameObject name, starting with "DescriptionText".
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoContent : MonoBehaviour
{
    private RectTransform   rectTransform;
    private Text[]          contentTexts;

    // Use this for initialization
    private void Start()
    {
        rectTransform   = GetComponent<RectTransform>();
        contentTexts    = GetComponentsInChildren<Text>();

        DisplayContentText("DescriptionText");
    }
    
    public void DisplayContentText(string name)
    {
        // Every other Text is disabled, and each match moves the content back to its local origin.
        // If no name matches, all texts are hidden and the position stays as it was.
        for (int textIndex = 0, textCount = contentTexts.Length; textIndex < textCount; ++textIndex)
        {
            if (contentTexts[textIndex].name == name)
            {
                rectTransform.localPosition = new Vector3(0,0,0);
                contentTexts[textIndex].enabled = true;
            }
            else
            {
                contentTexts[textIndex].enabled = false;
            }
        }
    }
}
