/*
 * Keeps five record values in Unity's PlayerPrefs, each with its own date string and "new record"
 * flag, all behind static methods so callers never touch the keys. Each record has a get/set pair
 * for the value, the date and the flag. Reads fall back to fixed defaults when nothing has been
 * stored, and the flags are stored as the ints 1 or 0. The setters only write values; none of them
 * compares against what is already stored.
 */
using UnityEngine;

/**
 * This class is used for anything involving persistent data.
 */
public class PersistenceManager : MonoBehaviour {
	/// <summary>
	/// Every record uses three keys: a value key, a date key and a "new" flag key. PlayerPrefs
	/// finds entries by exact string, so renaming a key leaves the earlier saved value unreachable,
	/// and the getter then returns its default.
	/// </summary>
	private const string BEST_LOW_FRAME_SCORE_DATE_KEY = "best_low_frame_score_date";
	private const string BEST_LOW_FRAME_SCORE_KEY = "best_low_frame_score";
	private const string FEWEST_OPEN_FRAMES_DATE_KEY = "fewest_open_frames_date";
	private const string FEWEST_OPEN_FRAMES_KEY = "fewest_open_frames";
	private const string HIGH_SCORE_DATE_KEY = "high_score_date";
	private const string HIGH_SCORE_KEY = "high_score";
	private const string MOST_SPARES_DATE_KEY = "most_spares_date";
	private const string MOST_SPARES_KEY = "most_spares";
	private const string MOST_STRIKES_DATE_KEY = "most_strikes_date";
	private const string MOST_STRIKES_KEY = "most_strikes";
	private const string NEW_BEST_LOW_FRAME_SCORE_KEY = "new_best_low_frame_score";
	private const string NEW_FEWEST_OPEN_FRAMES_KEY = "new_fewest_open_frames";
	private const string NEW_HIGH_SCORE_KEY = "new_high_score";
	private const string NEW_MOST_SPARES_KEY = "new_most_spares";
	private const string NEW_MOST_STRIKES_KEY = "new_most_strikes";

	public static int GetBestLowFrameScore() {
		// Returns 0 when no score has been stored.
		return PlayerPrefs.GetInt(BEST_LOW_FRAME_SCORE_KEY, 0);
	}

	public static string GetBestLowFrameScoreDate() {
		// Like the other date getters, this returns an empty string when no date has been saved,
		// so callers can tell "never set" from a real date.
		return PlayerPrefs.GetString(BEST_LOW_FRAME_SCORE_DATE_KEY, string.Empty);
	}

	public static int GetFewestOpenFrames() {
		// Unlike the other count getters, which fall back to 0, this one falls back to 10 when
		// nothing is stored.
		return PlayerPrefs.GetInt(FEWEST_OPEN_FRAMES_KEY, 10);
	}

	public static string GetFewestOpenFramesDate() {
		return PlayerPrefs.GetString(FEWEST_OPEN_FRAMES_DATE_KEY, string.Empty);
	}

	public static int GetHighScore() {
		return PlayerPrefs.GetInt(HIGH_SCORE_KEY, 0);
	}

	public static string GetHighScoreDate() {
		return PlayerPrefs.GetString(HIGH_SCORE_DATE_KEY, string.Empty);
	}

	public static int GetMostSpares() {
		return PlayerPrefs.GetInt(MOST_SPARES_KEY, 0);
	}

	public static string GetMostSparesDate() {
		return PlayerPrefs.GetString(MOST_SPARES_DATE_KEY, string.Empty);
	}

	public static int GetMostStrikes() {
		return PlayerPrefs.GetInt(MOST_STRIKES_KEY, 0);
	}

	public static string GetMostStrikesDate() {
		return PlayerPrefs.GetString(MOST_STRIKES_DATE_KEY, string.Empty);
	}

	public static bool IsNewBestLowFrameScore() {
		// No default is passed, so GetInt returns 0 for a missing key and the flag reads false.
		// Only an exact stored 1 reads true; any other int reads false.
		return PlayerPrefs.GetInt(NEW_BEST_LOW_FRAME_SCORE_KEY) == 1;
	}

	public static bool IsNewFewestOpenFrames() {
		return PlayerPrefs.GetInt(NEW_FEWEST_OPEN_FRAMES_KEY) == 1;
	}

	public static bool IsNewHighScore() {
		return PlayerPrefs.GetInt(NEW_HIGH_SCORE_KEY) == 1;
	}

	public static bool IsNewMostSpares() {
		return PlayerPrefs.GetInt(NEW_MOST_SPARES_KEY) == 1;
	}

	public static bool IsNewMostStrikes() {
		return PlayerPrefs.GetInt(NEW_MOST_STRIKES_KEY) == 1;
	}

	/// <summary>
	/// The value is written as given, with no check against the stored one. Deciding whether it
	/// beats the old record is up to the caller.
	/// </summary>
	public static void SetBestLowFrameScore(int score) {
		PlayerPrefs.SetInt(BEST_LOW_FRAME_SCORE_KEY, score);
	}

	public static void SetBestLowFrameScoreDate(string date) {
		PlayerPrefs.SetString(BEST_LOW_FRAME_SCORE_DATE_KEY, date);
	}

	public static void SetFewestOpenFrames(int openFrameCount) {
		PlayerPrefs.SetInt(FEWEST_OPEN_FRAMES_KEY, openFrameCount);
	}

	public static void SetFewestOpenFramesDate(string date) {
		PlayerPrefs.SetString(FEWEST_OPEN_FRAMES_DATE_KEY, date);
	}

	public static void SetHighScore(int score) {
		PlayerPrefs.SetInt(HIGH_SCORE_KEY, score);
	}

	public static void SetHighScoreDate(string date) {
		PlayerPrefs.SetString(HIGH_SCORE_DATE_KEY, date);
	}

	public static void SetMostSpares(int spareCount) {
		PlayerPrefs.SetInt(MOST_SPARES_KEY, spareCount);
	}

	public static void SetMostSparesDate(string date) {
		PlayerPrefs.SetString(MOST_SPARES_DATE_KEY, date);
	}

	public static void SetMostStrikes(int strikeCount) {
		PlayerPrefs.SetInt(MOST_STRIKES_KEY, strikeCount);
	}

	public static void SetMostStrikesDate(string date) {
		PlayerPrefs.SetString(MOST_STRIKES_DATE_KEY, date);
	}

	public static void SetNewBestLowFrameScore(bool isNew) {
		// The flag is written as 1 for true and 0 for false, which matches the "== 1" test in the
		// matching IsNew method.
		PlayerPrefs.SetInt(NEW_BEST_LOW_FRAME_SCORE_KEY, isNew ? 1 : 0);
	}

	public static void SetNewFewestOpenFrames(bool isNew) {
		PlayerPrefs.SetInt(NEW_FEWEST_OPEN_FRAMES_KEY, isNew ? 1 : 0);
	}

	public static void SetNewHighScore(bool isNew) {
		PlayerPrefs.SetInt(NEW_HIGH_SCORE_KEY, isNew ? 1 : 0);
	}

	public static void SetNewMostSpares(bool isNew) {
		PlayerPrefs.SetInt(NEW_MOST_SPARES_KEY, isNew ? 1 : 0);
	}

	public static void SetNewMostStrikes(bool isNew) {
		PlayerPrefs.SetInt(NEW_MOST_STRIKES_KEY, isNew ? 1 : 0);
	}
}
