/*
 * Builds the objects of a named scene in code. Build records the name, clears the reported panels
 * and builds Game, Stats or Info; any other name builds Info. Game builds the ball, camera, floor,
 * worm hole and lane boundary, a pin setter with its pin-set prefab and timed animation clips, a
 * twelve-frame score sheet, and a cover panel. Its buttons are wired by lambdas that capture
 * scripts made earlier in the same method. Stats and Info each build a black overlay, panel
 * objects, texts and buttons from the same small helpers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds in code the objects of the scenes Game, Stats and Info, as the Unity
/// scenes would hold them, sets their public fields and wires their buttons.
/// </summary>
public static class Scenes {
	/// <summary>
	/// Host.Screen prints this name in its header line.
	/// </summary>
	public static string current;

	// The panels the screen reports on.
	public static List<GameObject> panels = new List<GameObject>();

	public static void Build (string name) {
		current = name;
		// Clearing first keeps panels from the previous scene out of the screen report.
		panels.Clear();
		if (name == "Game") {
			BuildGame();
		} else if (name == "Stats") {
			BuildStats();
		} else {
			BuildInfo();
		}
	}

	static void BuildGame () {
		GameObject ball = Make("Ball", null, typeof(Rigidbody), typeof(Collider), typeof(AudioSource), typeof(Renderer), typeof(Ball), typeof(SwipeBallLauncher));
		// The ball's centre sits one radius above y = 0, the height that Lane.Step keeps it at
		// while it rolls.
		ball.transform.position = new Vector3(0, Lane.BallRadius, 0);
		ball.GetComponent<Renderer>().sharedMaterial = new Material { name = "Black", color = new Color(0, 0, 0, 1) };
		Make("Main Camera", null, typeof(CameraControl)).transform.position = new Vector3(0, 60, -150);
		Make("Floor", null, typeof(BoxCollider), typeof(Floor));
		GameObject wormHole = Make("WormHole", null, typeof(Renderer), typeof(WormHole));
		// The worm hole starts at the ball, at zero size and fully transparent.
		wormHole.transform.position = ball.transform.position;
		wormHole.transform.localScale = Vector3.zero;
		wormHole.GetComponent<Renderer>().sharedMaterial = new Material { name = "WormHole", color = new Color(0, 0, 0, 0) };
		Make("LaneBoundary", null, typeof(BoxCollider), typeof(LaneBoundary));

		PinSetter pinSetter = Make("PinSetter", null, typeof(Animator), typeof(PinSetter)).GetComponent<PinSetter>();
		pinSetter.pinSet = MakePinSet();
		pinSetter.pinsStandingCountDisplay = MakeText("PinsStanding", null, string.Empty);
		pinSetter.asteriodStrikeButton = MakeButton("Asteroid Strike", null, pinSetter.DestabilizePins);
		// The asteroid button starts hidden.
		pinSetter.asteriodStrikeButton.gameObject.SetActive(false);
		Animator animator = pinSetter.GetComponent<Animator>();
		// Event times count from SetTrigger and must ascend, because the Animator stops at the
		// first event that is not yet due; for example, RaisePins runs 1 second after
		// MidFrameTrigger and LowerPins 5.5 seconds after it.
		animator.clips["MidFrameTrigger"] = new[] { (1.0f, "RaisePins"), (5.5f, "LowerPins") };
		animator.clips["EndFrameTrigger"] = new[] { (1.0f, "CreatePins"), (2.0f, "LowerPins") };

		ScoreKeeper scoreKeeper = Make("ScoreKeeper", null, typeof(ScoreKeeper)).GetComponent<ScoreKeeper>();
		Transform sheet = Make("ScoreSheet", null, typeof(ScoreSheet)).transform;
		for (int frameNumber = 1; frameNumber <= 12; frameNumber++) {
			GameObject frame = Make("Frame" + frameNumber.ToString("00"), sheet);
			frame.tag = "ScoresheetFrame";
			MakeText("Roll1", frame.transform, string.Empty);
			// Roll2 sits under a StrikeBox child, where Host.Screen looks it up.
			MakeText("Roll2", Make("StrikeBox", frame.transform).transform, string.Empty);
			MakeText("Score", frame.transform, string.Empty);
		}

		GameObject coverPanelObject = Make("CoverPanel", null, typeof(CanvasGroup), typeof(CoverPanel));
		panels.Add(coverPanelObject);
		CoverPanel coverPanel = coverPanelObject.GetComponent<CoverPanel>();
		// The fader is made before the buttons whose lambdas capture it.
		GameFader gameFader = MakeOverlay("GameFader", typeof(GameFader)).GetComponent<GameFader>();
		Transform cover = coverPanelObject.transform;
		coverPanel.commendation = MakeText("Commendation", cover, string.Empty);
		MakeButton("Play", cover, () => coverPanel.SetActive(false));
		coverPanel.statsButton = MakeButton("Stats", cover, () => gameFader.LoadScene("Stats"));
		coverPanel.infoButton = MakeButton("Info", cover, () => gameFader.LoadScene("Info"));
		coverPanel.materials = new[] {
			new Material { name = "Nebula", color = new Color(0.5f, 0, 1, 1) },
			new Material { name = "Mars", color = new Color(1, 0.3f, 0, 1) },
			new Material { name = "Moon", color = new Color(0.8f, 0.8f, 0.8f, 1) }
		};
		for (int materialIndex = 0; materialIndex < coverPanel.materials.Length; materialIndex++) {
			// The for variable is a single variable for the whole loop, so capturing it would make
			// every button call SetBallMaterial(3); this copy gives each lambda its own index.
			int index = materialIndex;
			MakeButton(coverPanel.materials[index].name, cover, () => coverPanel.SetBallMaterial(index));
		}

		scoreKeeper.quitButton = MakeButton("Quit", null, () => coverPanel.SetActive(true));
		SwipeBallLauncher launcher = ball.GetComponent<SwipeBallLauncher>();
		MakeButton("Nudge Left", null, () => launcher.NudgeSideways(-10));
		MakeButton("Nudge Right", null, () => launcher.NudgeSideways(10));
	}

	// The pin-set prefab: 10 pins in the standard triangle, head pin first; an asset, not a scene
	// object.
	static GameObject MakePinSet () {
		GameObject pinSet = Make("PinSet", null);
		int pinNumber = 1;
		for (int row = 0; row < 4; row++) {
			for (int place = 0; place <= row; place++) {
				GameObject pin = Make("Pin" + pinNumber++, pinSet.transform, typeof(Rigidbody), typeof(Collider), typeof(Pin));
				// Rows are centred on x = 0, and rows step by PinSpacing × √0.75, an equilateral
				// triangle's height, so neighbours are exactly PinSpacing apart; row 1 sits at x =
				// ±15.24, z ≈ 26.40.
				pin.transform.localPosition = new Vector3((place - row / 2.0f) * Lane.PinSpacing, 0, row * Lane.PinSpacing * (float)Math.Sqrt(0.75));
				// Each pin carries a beam child whose renderer starts off.
				Make("PinBeam", pin.transform, typeof(Renderer), typeof(PinBeam)).GetComponent<Renderer>().enabled = false;
			}
		}
		// The template pins are removed from the scene, so finds and updates see only the clones
		// made by Instantiate.
		return pinSet.AsAsset();
	}

	static void BuildStats () {
		Stats stats = MakeOverlay("StatsOverlay", typeof(Stats)).GetComponent<Stats>();
		stats.statsPanel = Make("StatsPanel", null);
		panels.Add(stats.statsPanel);
		stats.highScoreRow = MakeStatsRow(stats.statsPanel, "HighScore", "High score");
		stats.lowFrameRow = MakeStatsRow(stats.statsPanel, "LowFrame", "Best low frame");
		stats.openFramesRow = MakeStatsRow(stats.statsPanel, "OpenFrames", "Fewest open frames");
		stats.mostSparesRow = MakeStatsRow(stats.statsPanel, "MostSpares", "Most spares");
		stats.mostStrikesRow = MakeStatsRow(stats.statsPanel, "MostStrikes", "Most strikes");
		// Clear only opens the dialog; Yes or No then calls ClearStats with true or false.
		MakeButton("Clear", stats.statsPanel.transform, stats.ShowClearStatsDialog);
		MakeButton("Back", stats.statsPanel.transform, stats.ReturnToGame);

		stats.modalPanel = Make("ModalPanel", null);
		// The modal panel starts active like every new object and is reported with the panels.
		panels.Add(stats.modalPanel);
		MakeText("ClearQuestion", stats.modalPanel.transform, "Clear all stats?");
		MakeButton("Yes", stats.modalPanel.transform, () => stats.ClearStats(true));
		MakeButton("No", stats.modalPanel.transform, () => stats.ClearStats(false));
	}

	static GameObject MakeStatsRow (GameObject panel, string record, string label) {
		// Names are prefixed with the record, so "HighScore" yields HighScoreRow holding
		// HighScoreLabel, HighScoreIsNew, HighScoreValue and HighScoreDate; only the label has
		// text at the start.
		GameObject row = Make(record + "Row", panel.transform);
		MakeText(record + "Label", row.transform, label);
		MakeText(record + "IsNew", row.transform, string.Empty);
		MakeText(record + "Value", row.transform, string.Empty);
		MakeText(record + "Date", row.transform, string.Empty);
		return row;
	}

	static void BuildInfo () {
		Info info = MakeOverlay("InfoOverlay", typeof(Info)).GetComponent<Info>();
		// Listing RectTransform makes it the object's transform in place of a plain Transform.
		GameObject content = Make("InfoContent", null, typeof(RectTransform), typeof(InfoContent));
		panels.Add(content);
		MakeText("DescriptionText", content.transform, "Bowl ten frames across the cosmos: the worm hole brings your ball back, the asteroid strike shakes the pins that still stand.");
		MakeText("ControlsText", content.transform, "Swipe up to bowl: the faster the swipe, the harder the throw. Nudge the ball left or right before you bowl.");
		InfoContent infoContent = content.GetComponent<InfoContent>();
		// Each button passes the name of a text object made above, so these strings must match
		// those names.
		MakeButton("Description", null, () => infoContent.DisplayContentText("DescriptionText"));
		MakeButton("Controls", null, () => infoContent.DisplayContentText("ControlsText"));
		MakeButton("Back", null, info.ReturnToGame);
	}

	static GameObject Make (string name, Transform parent, params Type[] components) {
		GameObject gameObject = new GameObject(name, components);
		// A null parent leaves the object a root of the scene.
		if (parent != null) {
			gameObject.transform.SetParent(parent);
		}
		return gameObject;
	}

	static Button MakeButton (string name, Transform parent, UnityAction onClick) {
		Button button = Make(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
		button.onClick.AddListener(onClick);
		return button;
	}

	// A full-screen black overlay that the scene's script fades.
	static GameObject MakeOverlay (string name, Type script) {
		GameObject overlay = Make(name, null, typeof(RawImage), script);
		// Opaque black, the overlay's starting colour.
		overlay.GetComponent<RawImage>().color = new Color(0, 0, 0, 1);
		return overlay;
	}

	static Text MakeText (string name, Transform parent, string text) {
		Text textComponent = Make(name, parent, typeof(Text)).GetComponent<Text>();
		textComponent.text = text;
		return textComponent;
	}
}
