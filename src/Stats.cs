/*
 * Runs the statistics screen. On Start it fills each stats row from PersistenceManager and fades a
 * full-screen RawImage overlay from opaque to transparent to reveal it. Returning, by Escape or
 * ReturnToGame, clears every "new record" flag, stops running fades, fades the overlay back in and
 * loads the Game scene. Clearing stats fades the overlay in and swaps the stats panel for a modal
 * dialog. ClearStats handles the answer, deleting stored prefs if confirmed, and fades the overlay
 * out again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class Stats : MonoBehaviour {
	public GameObject highScoreRow;
	public GameObject lowFrameRow;
	public GameObject modalPanel;
	public GameObject mostSparesRow;
	public GameObject mostStrikesRow;
	public GameObject openFramesRow;
	public GameObject statsPanel;

	private RawImage rawImage;
	/// <summary>
	/// Alpha change per second: the dialog fade takes about 1/3 s and the scene fade (fadeRate)
	/// about 2/3 s.
	/// </summary>
	private float dialogFadeRate = 3.0f;
	private float fadeRate = 1.5f;

	void Start () {
		rawImage = GetComponent<RawImage>();
		DisplayStats();

		StartCoroutine (FadeStatsIn());

		// The confirmation dialog starts hidden; only FadeClearStatsDialogIn shows it.
		modalPanel.SetActive(false);
	}

	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			ReturnToGame();
		}
	}

	/// <summary>
	/// Called with the dialog's answer; both answers hide the dialog and restore the panel, but
	/// only a true answer wipes and redraws the stats.
	/// </summary>
	public void ClearStats (bool isToBeCleared) {
		if (isToBeCleared) {
			// DeleteAll removes every PlayerPrefs key, not only the ones read on this screen.
			PlayerPrefs.DeleteAll();
			DisplayStats();
		}

		modalPanel.SetActive(false);
		statsPanel.SetActive(true);
		StartCoroutine(FadeClearStatsDialogOut());
	}

	void DisplayStats () {
		DisplayHighScore();
		DisplayMostStrikes();
		DisplayMostSpares();
		DisplayOpenFrames();
		DisplayLowFrame();
	}

	/// <summary>
	/// Each row matches its child Text objects by exact name, so renamed children are left
	/// untouched; the other Display methods follow the same pattern.
	/// </summary>
	void DisplayHighScore () {
		foreach (Text child in highScoreRow.GetComponentsInChildren<Text>()) {
			if (child.name == "HighScoreIsNew") {
				child.text = PersistenceManager.IsNewHighScore() ? "New" : string.Empty;
			} else if (child.name == "HighScoreValue") {
				child.text = PersistenceManager.GetHighScore().ToString();
			} else if (child.name == "HighScoreDate") {
				child.text = PersistenceManager.GetHighScoreDate();
			}
		}
	}

	void DisplayLowFrame () {
		foreach (Text child in lowFrameRow.GetComponentsInChildren<Text>()) {
			if (child.name == "LowFrameIsNew") {
				child.text = PersistenceManager.IsNewBestLowFrameScore() ? "New" : string.Empty;
			} else if (child.name == "LowFrameValue") {
				child.text = PersistenceManager.GetBestLowFrameScore().ToString();
			} else if (child.name == "LowFrameDate") {
				child.text = PersistenceManager.GetBestLowFrameScoreDate();
			}
		}
	}

	void DisplayMostSpares () {
		foreach (Text child in mostSparesRow.GetComponentsInChildren<Text>()) {
			if (child.name == "MostSparesIsNew") {
				child.text = PersistenceManager.IsNewMostSpares() ? "New" : string.Empty;
			} else if (child.name == "MostSparesValue") {
				child.text = PersistenceManager.GetMostSpares().ToString();
			} else if (child.name == "MostSparesDate") {
				child.text = PersistenceManager.GetMostSparesDate();
			}
		}
	}

	void DisplayMostStrikes () {
		foreach (Text child in mostStrikesRow.GetComponentsInChildren<Text>()) {
			if (child.name == "MostStrikesIsNew") {
				child.text = PersistenceManager.IsNewMostStrikes() ? "New" : string.Empty;
			} else if (child.name == "MostStrikesValue") {
				child.text = PersistenceManager.GetMostStrikes().ToString();
			} else if (child.name == "MostStrikesDate") {
				child.text = PersistenceManager.GetMostStrikesDate();
			}
		}
	}

	void DisplayOpenFrames () {
		foreach (Text child in openFramesRow.GetComponentsInChildren<Text>()) {
			if (child.name == "OpenFramesIsNew") {
				child.text = PersistenceManager.IsNewFewestOpenFrames() ? "New" : string.Empty;
			} else if (child.name == "OpenFramesValue") {
				child.text = PersistenceManager.GetFewestOpenFrames().ToString();
			} else if (child.name == "OpenFramesDate") {
				child.text = PersistenceManager.GetFewestOpenFramesDate();
			}
		}
	}

	/// <summary>
	/// Mathf.Min clamps the last step so alpha lands exactly on 1 and the loop ends; e.g. deltaTime
	/// 0.02 adds 0.06 per frame.
	/// </summary>
	IEnumerator FadeClearStatsDialogIn() {
		rawImage.enabled = true;
		Color currentColor = rawImage.color;
		while (currentColor.a < 1.0f) {
			float currentIncrement = Time.deltaTime * dialogFadeRate;
			float remainingDifference = 1.0f - currentColor.a;
			currentColor.a += Mathf.Min(currentIncrement, remainingDifference);
			rawImage.color = currentColor;
			yield return null;
		}
		statsPanel.SetActive(false);
		modalPanel.SetActive(true);
	}

	/// <summary>
	/// Mirror of the fade-in: alpha drops to exactly 0, then the overlay is disabled so it stops
	/// covering the panel.
	/// </summary>
	IEnumerator FadeClearStatsDialogOut() {
		rawImage.enabled = true;
		Color currentColor = rawImage.color;
		while (currentColor.a > 0.0f) {
			float currentIncrement = Time.deltaTime * dialogFadeRate;
			float remainingDifference = currentColor.a;
			currentColor.a -= Mathf.Min(currentIncrement, remainingDifference);
			rawImage.color = currentColor;
			yield return null;
		}
		rawImage.enabled = false;
	}

	/// <summary>
	/// Reveals the screen at Start by fading the overlay out at the slower scene rate.
	/// </summary>
	IEnumerator FadeStatsIn() {
		rawImage.enabled = true;
		Color currentColor = rawImage.color;
		while (currentColor.a > 0.0f) {
			float currentIncrement = Time.deltaTime * fadeRate;
			float remainingDifference = currentColor.a;
			currentColor.a -= Mathf.Min(currentIncrement, remainingDifference);
			rawImage.color = currentColor;
			yield return null;
		}
		rawImage.enabled = false;
	}

	/// <summary>
	/// The scene loads only after the overlay is fully opaque.
	/// </summary>
	IEnumerator FadeStatsOut() {
		rawImage.enabled = true;
		Color currentColor = rawImage.color;
		while (currentColor.a < 1.0f) {
			float currentIncrement = Time.deltaTime * fadeRate;
			float remainingDifference = 1.0f - currentColor.a;
			currentColor.a += Mathf.Min(currentIncrement, remainingDifference);
			rawImage.color = currentColor;
			yield return null;
		}
		SceneManager.LoadScene("Game");
	}

	/// <summary>
	/// StopAllCoroutines stops any fade still running so it cannot work against the fade-out.
	/// </summary>
	public void ReturnToGame () {
		PersistenceManager.SetNewHighScore(false);
		PersistenceManager.SetNewBestLowFrameScore(false);
		PersistenceManager.SetNewFewestOpenFrames(false);
		PersistenceManager.SetNewMostSpares(false);
		PersistenceManager.SetNewMostStrikes(false);

		StopAllCoroutines();
		StartCoroutine(FadeStatsOut());
	}

	public void ShowClearStatsDialog () {
		StartCoroutine(FadeClearStatsDialogIn());
	}
}
