/*
 * Turns PinSetter callbacks into bowling scores. It keeps a list of bowlers, creating a default
 * one, and for each bowler an array of 10 cumulative frame scores where -1 means not yet scorable.
 * When pins settle it works out how many fell, records the roll on the Bowler, rescores any
 * trailing unscored frames and redraws them on the ScoreSheet. It then sets an Animator trigger on
 * the PinSetter to end the frame or raise the remaining pins. When pins are lowered it rescores,
 * corrects the first-roll count from the lowered pins, and either ends the game once frame 10 has
 * a score or recycles the ball.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ScoreKeeper : MonoBehaviour, PinsListener {
	public Button quitButton;

	Ball ball;

	List<Bowler> bowlers;
	/// <summary>
	/// Cumulative score per frame for each bowler; -1 marks frames whose score cannot be fixed yet
	/// because bonus rolls are pending.
	/// </summary>
	Dictionary<Bowler, int[]> bowlersScorePerFrame;
	int currentBowlerIndex;

	PinSetter pinSetter;
	ScoreSheet scoreSheet;

	/// <summary>
	/// InitBowler must run before listener registration, because callbacks read the current bowler
	/// and its score array.
	/// </summary>
	void Start () {
		ball = GameObject.FindObjectOfType<Ball>();

		InitBowler();

		scoreSheet = GameObject.FindObjectOfType<ScoreSheet>();

		pinSetter = GameObject.FindObjectOfType<PinSetter>();
		pinSetter.RegisterPinsSettledListener(this);
	}

	/// <summary>
	/// ResetBowler replaces the zero-filled array with one filled with -1, because the key already
	/// exists by then.
	/// </summary>
	public void AddBowler (string name) {
		Bowler bowler = new Bowler();
		bowler.SetName(name);
		bowlers.Add(bowler);
		bowlersScorePerFrame.Add(bowler, new int[10]);
		ResetBowler(bowler);
	}

	/// <summary>
	/// Lazily creates the default bowler if the list is missing or empty, so callers always get a
	/// bowler.
	/// </summary>
	public Bowler GetCurrentBowler () {
		if (bowlers == null || bowlers.Count == 0) {
			InitBowler();
		}

		return this.bowlers[currentBowlerIndex];
	}

	public int[] GetFrameScores () {
		return this.bowlersScorePerFrame[GetCurrentBowler()];
	}

	void InitBowler () {
		this.bowlers = new List<Bowler>();
		this.bowlersScorePerFrame = new Dictionary<Bowler, int[]>();

		AddBowler("High Roller");
	}

	public void NotifyPinsCreated () {}

	/// <summary>
	/// Frame indices 10 and 11 hold bonus rolls, so scores are capped at 9 while the sheet update
	/// goes up to 11.
	/// </summary>
	public void NotifyPinsLowered (int pinsLoweredCount) {
		Bowler bowler = GetCurrentBowler();
		int currFrameIndex = bowler.GetFrameNumber() - 1;
		int rollIndex = bowler.GetRollNumber();
		int[,] pinsHitPerFrame = bowler.GetPinsHitPerFrame();
		int[] frameScores = UpdateBowlerScoreForSpecifiedIndices(
			bowler,
			pinsHitPerFrame,
			0,
			Mathf.Min(currFrameIndex, 9)
		);

		// On a second roll, the pins lowered back are the ones that survived roll one; e.g. 7
		// lowered means 3 fell, and a recorded first roll that differs is overwritten and both
		// score and sheet are redrawn.
		if (rollIndex == 2 && pinsLoweredCount < 10) {
			int pinsDownCount = 10 - pinsLoweredCount;
			if (pinsHitPerFrame[currFrameIndex,0] != pinsDownCount) {
				pinsHitPerFrame[currFrameIndex,0] = pinsDownCount;
				bowler.SetPinsHit(currFrameIndex, 0, pinsDownCount);
				frameScores = UpdateBowlerScoreForSpecifiedIndices(bowler, pinsHitPerFrame, 0, Mathf.Min(currFrameIndex, 9));
				scoreSheet.UpdateFramesForSpecifiedIndices(
					pinsHitPerFrame,
					frameScores,
					0,
					Mathf.Min(currFrameIndex, 11)
				);
			}
		}

		// A score in the tenth slot means every frame is final, so the quit button's handlers run
		// instead of a new ball.
		if (frameScores[9] != -1) {
			// stop game after 10th frame is complete
			quitButton.onClick.Invoke();
		} else {
			ball.Recycle();
		}
	}

	public void NotifyPinsRaised () {}

	/// <summary>
	/// Pins down this roll are 10 minus those already down this frame minus those standing; e.g. 6
	/// down on roll one and 1 standing leaves 3 for roll two.
	/// </summary>
	public void NotifyPinsSettled (int pinsStandingCount) {
		Bowler bowler = GetCurrentBowler();
		int currFrameIndex = bowler.GetFrameNumber() - 1;
		int rollIndex = bowler.GetRollNumber();
		int[,] pinsHitPerFrame = bowler.GetPinsHitPerFrame();
		int previousPinsDownCount = rollIndex == 1 ? 0 : pinsHitPerFrame[currFrameIndex,0];
		int pinsDownCount = 10 - previousPinsDownCount - pinsStandingCount;
		bowler.RecordRoll(pinsDownCount);
		pinsHitPerFrame = bowler.GetPinsHitPerFrame();
		// Only the trailing run of unscored frames is recomputed, since earlier scores are already
		// fixed.
		int[] frameScores = UpdateBowlerScoreForEmptyFrames(bowler, pinsHitPerFrame, Mathf.Min(currFrameIndex, 9));

		scoreSheet.UpdateScorelessFrames(
			pinsHitPerFrame,
			frameScores,
			Mathf.Min(currFrameIndex, 11)
		);

		// After RecordRoll, a roll number of 1 means the bowler is on a fresh frame so the rack is
		// cleared; otherwise standing pins are raised for the second ball.
		if (frameScores[9] == -1) {
			rollIndex = bowler.GetRollNumber();
			if (rollIndex == 1) {
				// strike
				pinSetter.GetComponent<Animator>().SetTrigger("EndFrameTrigger");
			} else { // rollIndex == 2
				// spare or open frame - raise all remaining pins
				pinSetter.GetComponent<Animator>().SetTrigger("MidFrameTrigger");
			}
		}
		else {
			pinSetter.GetComponent<Animator>().SetTrigger("EndFrameTrigger");
		}
	}

	public void QuitGame () {
		ball.Hide();
	}

	/// <summary>
	/// The -1 fill is only applied to bowlers that already have a score entry.
	/// </summary>
	public void ResetBowler (Bowler bowler) {
		bowler.ResetToFirstFrame();
		if (bowlersScorePerFrame.ContainsKey(bowler)) {
			bowlersScorePerFrame[bowler] = new int[10] {-1, -1, -1, -1, -1, -1, -1, -1, -1, -1};
		}
	}

	public void SetBallMaterial (Material material) {
		ball.SetMaterial(material);
	}

	/// <summary>
	/// InitPins starts the pin setter's start-of-game pass before the bowler and the sheet are
	/// cleared.
	/// </summary>
	public void StartGame () {
		ball.Recycle();
		pinSetter.InitPins();
		ResetBowler(GetCurrentBowler());
		scoreSheet.ClearAllFrames();
	}

	/// <summary>
	/// Walks back from endFrameIndex over -1 scores to the first unscored frame; e.g. scores 8, 17,
	/// -1, -1 with end 3 give begin 2, and all -1 gives begin 0.
	/// </summary>
	int[] UpdateBowlerScoreForEmptyFrames (
		Bowler bowler,
		int[,] pinsHitPerFrame,
		int endFrameIndex
	) {
		if (bowlersScorePerFrame.ContainsKey(bowler)) {
			int[] frameScores = bowlersScorePerFrame[bowler];
			int begFrameIndex = endFrameIndex;
			while (begFrameIndex > -1 && frameScores[begFrameIndex] == -1) {
				begFrameIndex--;
			}
			begFrameIndex++;

			return UpdateBowlerScoreForSpecifiedIndices(
				bowler,
				pinsHitPerFrame,
				begFrameIndex,
				endFrameIndex
			);
		}
		throw new UnityException("Specified bowler has no score sheet to update");
	}

	/// <summary>
	/// Each frame is cleared to -1 and rebuilt on the previous cumulative score. An open frame adds
	/// its two rolls. A spare also needs the next first roll. A strike needs two more rolls: both
	/// rolls of the next frame when its first roll is under 10, otherwise the first roll of the
	/// frame after. Reading rows i+1 and i+2 means the pin table needs rows up to index 11.
	/// Example: a strike followed by 3 and 4 scores base+17; three strikes in a row give base+30.
	/// </summary>
	int[] UpdateBowlerScoreForSpecifiedIndices (
		Bowler bowler,
		int[,] pinsHitPerFrame,
		int begFrameIndex,
		int endFrameIndex
	) {
		if (bowlersScorePerFrame.ContainsKey(bowler)) {
			int[] frameScores = bowlersScorePerFrame[bowler];
			for (int i = begFrameIndex; i < endFrameIndex + 1; i++) {
				frameScores[i] = -1;
				int frameScoreBase = i > 0 ? frameScores[i - 1] : 0;
				int pinsHitRoll1 = pinsHitPerFrame[i,0];
				int pinsHitRoll2 = pinsHitPerFrame[i,1];

				if (pinsHitRoll1 > -1) {
					if (pinsHitRoll1 == 10 || pinsHitRoll2 > -1) {
						int frameScore = pinsHitRoll1 + (pinsHitRoll2 > -1 ? pinsHitRoll2 : 0);
						if (frameScore < 10) {
							frameScores[i] = frameScoreBase + frameScore;
						} else {
							int pinsHitRoll1Bonus = pinsHitPerFrame[i + 1, 0];
							int pinsHitRoll2Bonus = pinsHitPerFrame[i + 1, 1];
							if (pinsHitRoll1Bonus > -1) {
								if (pinsHitRoll1 < 10) { // spare
									frameScores[i] = frameScoreBase + frameScore + pinsHitRoll1Bonus;
								} else if (pinsHitRoll1Bonus < 10 && pinsHitRoll2Bonus > -1) { // strike improper bonus
									frameScores[i] = frameScoreBase + frameScore + pinsHitRoll1Bonus + pinsHitRoll2Bonus;
								} else {
									int pinsHitRoll1SecondBonus = pinsHitPerFrame[i + 2, 0];
									if (pinsHitRoll1SecondBonus > -1) { // strike proper bonus
										frameScores[i] = frameScoreBase + frameScore + pinsHitRoll1Bonus + pinsHitRoll1SecondBonus;
									}
								}
							}
						}
					}
				}
			}
			return frameScores;
		}
		throw new UnityException("Specified bowler has no score sheet to update");
	}
}
