/*
 * Shows the score sheet on UI Text objects. At Start it collects every object tagged
 * ScoresheetFrame and sorts them by name so that array index matches frame order. Each frame has
 * Roll1, StrikeBox/Roll2 and Score texts. Frames at index 10 and above hold bonus rolls and show a
 * fixed placeholder instead of a score. Updates redraw either an explicit index range or the
 * trailing run of frames that still lack a score.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreSheet : MonoBehaviour {
	private GameObject[] frames;
	/// <summary>
	/// Score text for bonus frames at index 10 and above; UpdateScorelessFrames treats it like an
	/// empty score.
	/// </summary>
	private string extraFramesScore = "---";

	void Start () {
		frames = GameObject.FindGameObjectsWithTag("ScoresheetFrame");
		SortGameObjectsByName(frames);
		ClearAllFrames();
	}

	public void ClearAllFrames () {
		for (int i = 0, n = frames.Length; i < n; i++) {
			SetFrameValuesForIndex(
				i,
				string.Empty,
				string.Empty,
				i < 10 ? string.Empty : extraFramesScore
			);
		}
	}

	void SetFrameValuesForIndex (int frameIndex, string roll1, string roll2, string frameScore) {
		frames[frameIndex].transform.Find("Roll1").GetComponent<Text>().text = roll1;
		frames[frameIndex].transform.Find("StrikeBox").transform.Find("Roll2").GetComponent<Text>().text = roll2;
		frames[frameIndex].transform.Find("Score").GetComponent<Text>().text = frameScore;
	}

	/// <summary>
	/// Sorts in place by repeatedly swapping any later element whose name compares lower, so the
	/// array ends in ascending name order.
	/// </summary>
	void SortGameObjectsByName (GameObject[] array) {
		int length = array.Length;
		GameObject tempGameObject = array[0];

		for (int i = 0; i < length; i++) {
			for (int j = i + 1; j < length; j++) {
				if (array[i].name.CompareTo(array[j].name) > 0) {
					tempGameObject = array[i];
					array[i] = array[j];
					array[j] = tempGameObject;
				}
			}
		}
	}

	/// <summary>
	/// Walks back from endFrameIndex while the shown score is empty or the placeholder, then
	/// redraws from the first such frame; e.g. scores "8", "17", "", "" with end 3 redraw frames 2
	/// and 3.
	/// </summary>
	public void UpdateScorelessFrames (int[,] pinsHit, int[] frameScores, int endFrameIndex) {
		int begFrameIndex = endFrameIndex;
		string frameScore = frames[begFrameIndex].transform.Find("Score").GetComponent<Text>().text;
		while (begFrameIndex > -1 && (frameScore == string.Empty || frameScore == extraFramesScore)) {
			// decrement because we want to update all consecutive empty frames
			begFrameIndex--;
			frameScore = begFrameIndex > -1 ? frames[begFrameIndex].transform.Find("Score").GetComponent<Text>().text : string.Empty;
		}
		begFrameIndex++;

		UpdateFramesForSpecifiedIndices(pinsHit, frameScores, begFrameIndex, endFrameIndex);
	}

	/// <summary>
	/// A 0 roll shows as "-" and unplayed rolls stay blank. A strike shows "X" in the second box
	/// with the first box left blank, and a spare shows "/", e.g. rolls 7 and 3 show "7" and "/".
	/// </summary>
	public void UpdateFramesForSpecifiedIndices (int[,] pinsHit, int[] frameScores, int begFrameIndex, int endFrameIndex) {
		for (int i = begFrameIndex; i < endFrameIndex + 1; i++) {
			int pinsHitRoll1 = pinsHit[i,0];
			int pinsHitRoll2 = pinsHit[i,1];

			string roll1String = pinsHitRoll1 > -1 && pinsHitRoll1 < 10
				? pinsHitRoll1 == 0 ? "-" : pinsHitRoll1.ToString()
				: string.Empty;
			string roll2String = pinsHitRoll2 > -1 && pinsHitRoll2 < 10
				? pinsHitRoll2 == 0 ? "-" : pinsHitRoll2.ToString()
				: string.Empty;

			if (pinsHitRoll1 == 10) {
				roll2String = "X";
			} else if (pinsHitRoll1 + pinsHitRoll2 == 10) {
				roll2String = "/";
			}

			string frameScore = i < 10
				? frameScores[i] > -1 ? frameScores[i].ToString() : string.Empty
				: extraFramesScore;

			this.SetFrameValuesForIndex(i, roll1String, roll2String, frameScore);
		}
	}
}
