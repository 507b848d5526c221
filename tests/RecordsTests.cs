/*
 * Checks the ratings and records a finished game leaves, as well as the Stats and Info screens,
 * material choice, scene fades and Escape. Records go to the file PLAYERPREFS_FILE names, which
 * Play's module initializer points at a temporary file for this process. Play.NewGame clears them
 * before each game. The last test starts the example twice as a separate process on a file of its
 * own, to show records survive between runs.
 */
using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class RecordsTests {
	/// <summary>
	/// Uses the same yyyy-MM-dd form as the saved dates it is compared with.
	/// </summary>
	static readonly string today = DateTime.Now.ToString("yyyy-MM-dd");

	[Fact]
	public void FinishedGameRatesTheScoreSavesRecordsWithTheDateAndTintsTheStatsIcon () {
		Play.NewGame();
		Play.Rolls(10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10);
		Assert.Contains("| X 300| X ---| X ---|", Play.Sheet());
		Assert.Equal("Celestial score!!!!", Play.Text("Commendation").text);
		Assert.Equal(1, Play.Find<CoverPanel>().GetComponent<CanvasGroup>().alpha);
		Assert.Equal((300, today, true), (PersistenceManager.GetHighScore(), PersistenceManager.GetHighScoreDate(), PersistenceManager.IsNewHighScore()));
		Assert.Equal((12, 0, 10), (PersistenceManager.GetMostStrikes(), PersistenceManager.GetFewestOpenFrames(), PersistenceManager.GetBestLowFrameScore()));
		Assert.Contains("Stats (tinted)", Host.Screen());
	}

	[Fact]
	public void TenthFrameStrikeGetsTwoExtraBallsAndASpareInThemCounts () {
		Play.NewGame();
		Play.Rolls(10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 3);
		Assert.False(Play.Find<CoverPanel>());
		Play.Rolls(7);
		// Frame 8 X X X reaches 240 and frame 9 X X 3 adds 23 for 263. The tenth, X 3 7, adds 20
		// for 283, and the 3 and 7 of the extra balls count as a spare.
		Assert.EndsWith("| X 263| X 283|3/ ---|   ---|", Play.Sheet());
		Assert.Equal((1, 10), (PersistenceManager.GetMostSpares(), PersistenceManager.GetMostStrikes()));
	}

	[Fact]
	public void OpenTenthFrameEndsTheGameAMatchedRecordKeepsItsDateAndFewerOpenFramesIsBetter () {
		Play.NewGame();
		PersistenceManager.SetHighScore(257);
		PersistenceManager.SetHighScoreDate("2026-01-02");
		PersistenceManager.SetFewestOpenFrames(2);
		Play.Rolls(10, 10, 10, 10, 10, 10, 10, 10, 10, 3, 4);
		Assert.EndsWith("| X 250|34 257|   ---|   ---|", Play.Sheet());
		// Frames 1 to 7 give 210, frame 8 X X 3 makes 233, frame 9 X 3 4 makes 250 and 3 + 4 makes
		// 257. That equals the stored record, so the old date stays and the record is not new.
		Assert.Equal((257, "2026-01-02", false), (PersistenceManager.GetHighScore(), PersistenceManager.GetHighScoreDate(), PersistenceManager.IsNewHighScore()));
		// One open frame beats the stored 2, so this record and its date are replaced.
		Assert.Equal((1, today), (PersistenceManager.GetFewestOpenFrames(), PersistenceManager.GetFewestOpenFramesDate()));
	}

	[Fact]
	public void QuitBeforeTheTenthFrameRatesAndSavesNothing () {
		Play.NewGame();
		Play.Rolls(10, 9);
		Host.Execute("click Quit");
		Assert.Equal(string.Empty, Play.Text("Commendation").text);
		Assert.Equal((0, string.Empty, 0), (PersistenceManager.GetHighScore(), PersistenceManager.GetHighScoreDate(), PersistenceManager.GetMostStrikes()));
	}

	[Theory]
	[InlineData(300, "Celestial score!!!!")]
	[InlineData(250, "Cosmic score!!!")]
	[InlineData(200, "Galactic score!!!")]
	[InlineData(150, "Stellar score!!")]
	[InlineData(100, "Astral score!!")]
	[InlineData(50, "Spatial score!")]
	[InlineData(1, "Telluric score!")]
	[InlineData(0, "")]
	public void RatingFollowsTheGameScore (int score, string rating) {
		Play.NewGame();
		// No rolls are played: the score is written into the tenth entry of the array from
		// GetFrameScores before Quit. Each row pairs a score with its expected rating, and 0 gives
		// none.
		Play.Find<ScoreKeeper>().GetFrameScores()[9] = score;
		Host.Execute("click Quit");
		Assert.Equal(rating, Play.Text("Commendation").text);
	}

	[Fact]
	public void MaterialButtonPutsItsMaterialOnTheBall () {
		Host.Start();
		Host.Execute("click Mars");
		Assert.Equal("Mars", Play.Find<Ball>().GetComponent<Renderer>().sharedMaterial.name);
	}

	[Fact]
	public void StatsShowRecordsClearOnlyAfterYesAndBackClearsTheNewMarks () {
		Host.Start();
		PlayerPrefs.DeleteAll();
		PersistenceManager.SetHighScore(120);
		PersistenceManager.SetHighScoreDate("2026-01-02");
		PersistenceManager.SetNewHighScore(true);
		Host.Execute("click Stats");
		Host.Wait(2);
		Assert.Equal(("Stats", "New", "120", "2026-01-02"), (Scenes.current, Play.Text("HighScoreIsNew").text, Play.Text("HighScoreValue").text, Play.Text("HighScoreDate").text));
		Host.Execute("click Clear");
		Host.Wait(0.5f);
		// Choosing No keeps the record; Back then clears the New mark but keeps the score.
		Host.Execute("click No");
		Assert.Equal("120", Play.Text("HighScoreValue").text);
		Host.Execute("click Back");
		Host.Wait(1);
		Assert.Equal(("Game", false, 120), (Scenes.current, PersistenceManager.IsNewHighScore(), PersistenceManager.GetHighScore()));

		Host.Execute("click Stats");
		Host.Wait(2);
		Host.Execute("click Clear");
		Host.Wait(0.5f);
		Host.Execute("click Yes");
		Assert.Equal(("0", string.Empty), (Play.Text("HighScoreValue").text, Play.Text("HighScoreDate").text));
	}

	[Fact]
	public void InfoShowsOneTextChosenByNameAndGoesBack () {
		Host.Start();
		Host.Execute("click Info");
		Host.Wait(2);
		Assert.Equal(("Info", true, false), (Scenes.current, Play.Text("DescriptionText").enabled, Play.Text("ControlsText").enabled));
		Host.Execute("click Controls");
		Assert.Equal((false, true), (Play.Text("DescriptionText").enabled, Play.Text("ControlsText").enabled));
		Play.Find<InfoContent>().DisplayContentText("Credits");
		Assert.Equal((false, false), (Play.Text("DescriptionText").enabled, Play.Text("ControlsText").enabled));
		Host.Execute("click Back");
		Host.Wait(1);
		Assert.Equal("Game", Scenes.current);
	}

	[Fact]
	public void ScenesFadeInAndStatsIsReachedThroughAFadeOut () {
		Host.Start();
		RawImage overlay = Play.Find<RawImage>();
		Assert.True(overlay.color.a > 0.9f);
		Host.Wait(1);
		// The scene opens under an almost opaque overlay, which fades to 0 within a second and is
		// then disabled.
		Assert.Equal((0, false), (overlay.color.a, overlay.enabled));
		// Clicking Stats first fades out over the Game scene, which is mid-fade at 0.3 seconds. By
		// 0.8 the Stats scene has loaded with its own overlay fading in, so the overlay is looked
		// up again.
		Host.Execute("click Stats");
		Host.Wait(0.3f);
		Assert.Equal("Game", Scenes.current);
		Assert.InRange(overlay.color.a, 0.3f, 0.7f);
		Host.Wait(0.5f);
		Assert.Equal("Stats", Scenes.current);
		Assert.InRange(Play.Find<RawImage>().color.a, 0.3f, 0.99f);
	}

	[Fact]
	public void EscapeGoesBackFromStatsAndInfoAndQuitsFromTheCoverPanelSavingRecords () {
		Host.Start();
		foreach (string screen in new[] { "Stats", "Info" }) {
			Host.Execute("click " + screen);
			Host.Wait(2);
			Host.Execute("escape");
			Host.Wait(1);
			Assert.Equal("Game", Scenes.current);
		}
		// The file is deleted, so finding the record in it afterwards shows that quitting with
		// Escape wrote it, as a tab-separated name and value line.
		File.Delete(Play.PrefsFile);
		PersistenceManager.SetMostSpares(4);
		Host.Execute("escape");
		Assert.True(Host.hasQuit);
		Assert.Contains("most_spares\t4", File.ReadAllText(Play.PrefsFile));
	}

	[Fact]
	public void RecordsLastFromOneRunOfTheGameToTheNext () {
		// A file of its own keeps both runs apart from this process's records. The first run
		// swipes twelve times and quits with Escape; the second opens Stats and prints the record.
		string prefsFile = Play.PrefsFile + ".runs";
		File.Delete(prefsFile);
		Run(prefsFile, "click Play\nwait 1\n" + string.Concat(System.Linq.Enumerable.Repeat("swipe 0 800 0.5\nwait 10\n", 12)) + "escape\n");
		string secondRun = Run(prefsFile, "click Stats\nwait 2\n");
		Assert.Contains("HighScoreValue \"300\" | HighScoreDate \"" + today + "\"", secondRun);
	}

	static string Run (string prefsFile, string commands) {
		ProcessStartInfo start = new ProcessStartInfo("dotnet", typeof(Host).Assembly.Location) {
			RedirectStandardInput = true,
			RedirectStandardOutput = true
		};
		start.Environment["PLAYERPREFS_FILE"] = prefsFile;
		using Process example = Process.Start(start);
		example.StandardInput.Write(commands);
		// Closing input after the commands lets the program see the end of its input. Output is
		// read in full before WaitForExit, so a full output pipe cannot stall both processes.
		example.StandardInput.Close();
		string output = example.StandardOutput.ReadToEnd();
		example.WaitForExit();
		return output;
	}
}
