/*
 * Drives the game from typed commands. The static constructor gives scene building to Scenes.Build
 * and flags a quit. Main loads the Game scene, prints the command list and the screen, then runs
 * each non-blank line through Execute and prints the resulting screen, until a quit or the end of
 * input. Execute turns a command into a mouse position, launcher calls, a button click or a key
 * press, and advances time through Wait, which steps Lane before each engine frame. Screen renders
 * the visible state as text.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The host's part, as Unity's player would do it: loads the Game scene, runs frames, turns typed
/// commands into the player's input and prints what the screen shows after each.
/// </summary>
public static class Host {
	/// <summary>
	/// Printed once at start and returned for any unknown command or one with the wrong count of
	/// numbers.
	/// </summary>
	public const string Commands = "commands: swipe DX DY SECONDS | click BUTTON | escape | wait SECONDS";

	/// <summary>
	/// Set by the Application.quitting handler; it ends the read loop in Main and the frame loop in
	/// Wait.
	/// </summary>
	public static bool hasQuit;

	/// <summary>
	/// Every swipe starts at this mouse position and ends at this position plus DX and DY.
	/// </summary>
	static readonly Vector3 swipeStart = new Vector3(400, 100, 0);

	static Host () {
		// Scene loading is routed to Scenes.Build, which builds the named scene's objects in code.
		SceneManager.sceneBuilder = Scenes.Build;
		Application.quitting += () => hasQuit = true;
	}

	public static void Main () {
		Start();
		Console.WriteLine(Commands);
		Console.WriteLine(Screen());
		string line;
		// ReadLine returns null at the end of input, which ends the loop like a quit does.
		while (!hasQuit && (line = Console.ReadLine()) != null) {
			if (line.Trim().Length > 0) {
				Console.WriteLine("> " + line.Trim());
				Console.WriteLine(Execute(line));
			}
		}
		// The end of the input closes the game, which saves PlayerPrefs as a quit does.
		if (!hasQuit) {
			Application.Quit();
		}
	}

	public static void Start () {
		// One frame after loading gives each new behaviour its Start call before the first command
		// runs.
		hasQuit = false;
		SceneManager.LoadScene("Game");
		Wait(Engine.frameTime);
	}

	public static string Execute (string line) {
		// The limit of 2 keeps everything after the first space as one argument, so "click Nudge
		// Left" finds the button named "Nudge Left".
		string[] words = line.Trim().Split(' ', 2);
		string argument = words.Length > 1 ? words[1].Trim() : string.Empty;
		// A word that is not a number becomes NaN but still counts, so "wait x" passes the count
		// check and waits on NaN, which runs no frames.
		float[] numbers = argument.Split(' ', StringSplitOptions.RemoveEmptyEntries)
			.Select(word => float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float number) ? number : float.NaN).ToArray();
		SwipeBallLauncher launcher = Object.FindObjectOfType<SwipeBallLauncher>();
		// For "swipe 0 300 0.5" the mouse goes down at (400, 100), 25 frames pass, then it lifts
		// at (400, 400) and one more frame runs.
		if (words[0] == "swipe" && numbers.Length == 3 && launcher) {
			Input.mousePosition = swipeStart;
			launcher.SwipeBeg();
			Wait(numbers[2]);
			Input.mousePosition = swipeStart + new Vector3(numbers[0], numbers[1], 0);
			launcher.SwipeEnd();
			Wait(Engine.frameTime);
		} else if (words[0] == "click") {
			// The name must match the whole argument, and only enabled buttons on active objects
			// are found.
			Button button = Object.FindObjectsOfType<Button>().FirstOrDefault(shown => shown.enabled && shown.name == argument);
			if (!button) {
				// No time passes when no button matches.
				return "no button named '" + argument + "' shows\n" + Screen();
			}
			button.onClick.Invoke();
			Wait(Engine.frameTime);
		} else if (words[0] == "escape") {
			Input.PressKey(KeyCode.Escape);
			// The pressed key reads as down during this one frame only.
			Wait(Engine.frameTime);
		} else if (words[0] == "wait" && numbers.Length == 1) {
			Wait(numbers[0]);
		} else {
			return Commands;
		}
		return Screen();
	}

	public static void Wait (float seconds) {
		// The frame count is seconds / 0.02 rounded, so 0.5 gives 25 frames and a negative value
		// gives none; the hasQuit check stops a wait as soon as a frame quits.
		for (int frame = 0; frame < Math.Round(seconds / Engine.frameTime) && !hasQuit; frame++) {
			// The ball moves and triggers the lane's messages before the behaviours' Update in the
			// same frame.
			Lane.Step();
			Engine.Frame();
		}
	}

	public static string Screen () {
		StringBuilder screen = new StringBuilder();
		screen.AppendFormat(CultureInfo.InvariantCulture, "[{0}] at {1:0.00} s{2}\n", Scenes.current, Time.time, hasQuit ? ", quit" : string.Empty);
		// The zero-padded names Frame01 to Frame12 make name order match frame order.
		GameObject[] frames = GameObject.FindGameObjectsWithTag("ScoresheetFrame").OrderBy(frame => frame.name).ToArray();
		if (frames.Length > 0) {
			// An empty roll pads to one space and the score is right-aligned to three, so a strike
			// with a score of 20 prints "X   20|".
			screen.Append("sheet: |" + string.Concat(frames.Select(frame => string.Format("{0,1}{1,1} {2,3}|",
				TextOf(frame.transform, "Roll1"), TextOf(frame.transform.Find("StrikeBox"), "Roll2"), TextOf(frame.transform, "Score")))) + "\n");
		}
		// Texts inside scoresheet frames are left out here because the sheet line already shows
		// them.
		Text[] texts = Object.FindObjectsOfType<Text>().Where(text => text.enabled && !IsInSheet(text.transform)).ToArray();
		screen.Append("texts: " + string.Join(" | ", texts.Select(text => text.name + " \"" + text.text + "\"")) + "\n");
		Ball ball = Object.FindObjectOfType<Ball>();
		// Only the Game scene has a ball; this block also expects a WormHole and a CameraControl
		// in that scene.
		if (ball) {
			AudioSource sound = ball.GetComponent<AudioSource>();
			Renderer wormHole = Object.FindObjectOfType<WormHole>().GetComponent<Renderer>();
			Pin[] pins = Object.FindObjectsOfType<Pin>();
			screen.AppendFormat(CultureInfo.InvariantCulture, "ball {0}{1}, camera {2}\n", ball.transform.position,
				ball.IsLaunched() ? " launched" : string.Empty, Object.FindObjectOfType<CameraControl>().transform.position);
			screen.AppendFormat(CultureInfo.InvariantCulture, "rolling sound: {0}, volume {1:0.00}\n", sound.isPlaying ? "playing" : "off", sound.volume);
			screen.AppendFormat(CultureInfo.InvariantCulture, "worm hole: size {0:0.0}, alpha {1:0.00}\n", wormHole.transform.localScale.x, wormHole.sharedMaterial.color.a);
			// A pin counts as standing when it is tilted less than 45 degrees; tilted means
			// standing with any rotation besides identity; raised means above half of
			// Pin.RaiseHeight.
			screen.AppendFormat("pins: {0} standing ({1} tilted), {2} raised, {3} beams on\n", pins.Count(Lane.IsUpright),
				pins.Count(pin => Lane.IsUpright(pin) && !pin.transform.rotation.Equals(Quaternion.identity)),
				pins.Count(pin => pin.transform.position.y > Pin.RaiseHeight / 2), Object.FindObjectsOfType<PinBeam>().Count(beam => beam.GetComponent<Renderer>().enabled));
			screen.Append("ball material: " + ball.GetComponent<Renderer>().sharedMaterial.name + "\n");
		}
		screen.Append("buttons: " + string.Join(", ", Object.FindObjectsOfType<Button>().Select(button =>
			button.name + (button.image.color.Equals(new Color(1, 1, 1, 1)) ? string.Empty : " (tinted)"))) + "\n");
		// Destroyed and inactive panels are skipped; the alpha is shown only for panels that carry
		// a CanvasGroup.
		screen.Append("panels: " + string.Join(", ", Scenes.panels.Where(panel => panel && panel.activeInHierarchy).Select(panel =>
			panel.name + (panel.GetComponent<CanvasGroup>() ? string.Format(CultureInfo.InvariantCulture, " (alpha {0:0.00})", panel.GetComponent<CanvasGroup>().alpha) : string.Empty))) + "\n");
		// Each scene that Scenes builds contains one RawImage overlay, and this reads the first
		// one found.
		RawImage overlay = Object.FindObjectOfType<RawImage>();
		screen.AppendFormat(CultureInfo.InvariantCulture, "overlay: alpha {0:0.00}{1}", overlay.color.a, overlay.enabled ? string.Empty : " (off)");
		return screen.ToString();
	}

	static bool IsInSheet (Transform transform) {
		// Walks up the parents, so Roll2 under StrikeBox under a tagged frame counts as in the
		// sheet, while a root object does not.
		return transform.parent != null && (transform.parent.gameObject.tag == "ScoresheetFrame" || IsInSheet(transform.parent));
	}

	static string TextOf (Transform parent, string name) {
		return parent.Find(name).GetComponent<Text>().text;
	}
}
