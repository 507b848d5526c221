/*
 * Runs the bowling game scene end to end. The constructor starts a new game for each test. Each
 * test then issues clicks and swipes through Host.Execute and advances simulated time with
 * Host.Wait. It reads results from scene objects or from the sheet line of Host.Screen().
 * Play.Rolls and Play.Knock fix a roll's result by tipping standing pins, so scoring and pin
 * timing are checked without aiming a throw.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class GameTests {
	/// <summary>
	/// xUnit makes a new GameTests for each test, so these belong to that test's freshly built
	/// scene.
	/// </summary>
	readonly Ball ball;
	readonly PinSetter pinSetter;

	public GameTests () {
		Play.NewGame();
		ball = Play.Find<Ball>();
		pinSetter = Play.Find<PinSetter>();
	}

	[Fact]
	public void NudgesMoveTheBallOnlyBeforeLaunchAndInsideTheLaneAndASwipeLaunchesIt () {
		for (int click = 0; click < 5; click++) {
			Host.Execute("click Nudge Right");
		}
		Assert.Equal(40, ball.transform.position.x);

		Host.Execute("swipe 400 800 0.5");
		Assert.Equal(new Vector3(100, 0, 1600), ball.GetComponent<Rigidbody>().velocity);
		float x = ball.transform.position.x;
		Host.Execute("click Nudge Left");
		// After launch the Left nudge must not move the ball; the only change is one frame of
		// launch velocity, 100 times Engine.frameTime.
		Assert.Equal(x + 100 * Engine.frameTime, ball.transform.position.x, 3);
	}

	[Fact]
	public void RollingSoundStartsOnTheLaneFadesWithDistanceAndStopsInThePit () {
		AudioSource sound = ball.GetComponent<AudioSource>();
		Assert.False(sound.isPlaying);
		Host.Execute("swipe 0 800 0.5");
		Host.Wait(0.3f);
		Assert.True(sound.isPlaying);
		// Volume falls linearly down the lane: at z 400 it is (800 - 400) / 800 = 0.5.
		Assert.Equal((800 - ball.transform.position.z) / 800, sound.volume, 3);
		Assert.InRange(sound.volume, 0.1f, 0.6f);
		Host.Wait(1.5f);
		Assert.False(sound.isPlaying);
	}

	[Fact]
	public void CameraFollowsTheBallThenEasesBackToItsStart () {
		Transform camera = Play.Find<CameraControl>().transform;
		Vector3 start = camera.position;
		Host.Execute("swipe 0 800 0.5");
		Host.Wait(0.5f);
		Assert.Equal(ball.transform.position.z + start.z, camera.position.z, 3);
		Host.Wait(5.6f);
		Assert.InRange(camera.position.z, start.z + 600, start.z + 1100);
		Host.Wait(3);
		Assert.Equal(start, camera.position);
	}

	[Fact]
	public void PinSetterShowsTheCountOnceItHoldsForThreeSecondsAndAChangeRestartsTheWait () {
		for (int click = 0; click < 4; click++) {
			Host.Execute("click Nudge Right");
		}
		Host.Execute("swipe 0 800 0.5");
		Host.Wait(1.5f);
		Assert.True(pinSetter.IsActivated());
		Assert.Equal("7", Play.Text("PinsStanding").text);
		Host.Wait(2);
		Play.Knock(1);
		Host.Wait(2.5f);
		// The extra pin at 3.5 seconds restarts the three-second wait. The setter is still active
		// at 6 seconds and has settled by 7 on 6 standing, so the first roll scores 10 - 6 = 4.
		Assert.True(pinSetter.IsActivated());
		Host.Wait(1);
		Assert.False(pinSetter.IsActivated());
		Assert.Equal("6", Play.Text("PinsStanding").text);
		Assert.StartsWith("sheet: |4 ", Play.Sheet());
	}

	[Fact]
	public void MidFrameRaisesStandingPinsClearsFallenOnesAndLowersThemWithTheAsteroidButtonOnlyWhilePinsWait () {
		GameObject asteroidStrike = pinSetter.asteriodStrikeButton.gameObject;
		Assert.True(asteroidStrike.activeSelf);
		Play.Knock(3);
		Lane.LeaveLane(ball);
		Host.Wait(4.5f);
		Pin[] pins = Object.FindObjectsOfType<Pin>();
		Assert.Equal(10, pins.Length);
		Assert.Equal(7, pins.Count(pin => pin.transform.position.y == Pin.RaiseHeight && pin.GetComponentInChildren<PinBeam>().GetComponent<Renderer>().enabled));
		Assert.False(asteroidStrike.activeSelf);
		Host.Wait(4);
		// By 8.5 seconds the three fallen pins are cleared. By 10.5 the seven are lowered to y 0,
		// with beams off and the asteroid button back.
		Assert.Equal(7, Object.FindObjectsOfType<Pin>().Length);
		Host.Wait(2);
		Assert.All(Object.FindObjectsOfType<Pin>(), pin => Assert.Equal(0, pin.transform.position.y));
		Assert.DoesNotContain(Object.FindObjectsOfType<PinBeam>(), beam => beam.GetComponent<Renderer>().enabled);
		Assert.True(asteroidStrike.activeSelf);

		Host.Execute("click Asteroid Strike");
		Assert.All(Object.FindObjectsOfType<Pin>(), pin => Assert.NotEqual(Quaternion.identity, pin.transform.rotation));
	}

	[Fact]
	public void EndOfFrameRacksANewSetThatGrowsIn () {
		Play.Knock(10);
		Lane.LeaveLane(ball);
		Host.Wait(4.3f);
		Pin[] rack = Object.FindObjectsOfType<Pin>();
		Assert.Equal(10, rack.Length);
		// The new rack starts under a fifth of full scale and reaches 1 two seconds later.
		Assert.All(rack, pin => Assert.True(Lane.IsUpright(pin) && pin.transform.localScale.x < 0.2f));
		Host.Wait(2);
		Assert.All(rack, pin => Assert.Equal(1, pin.transform.localScale.x));
	}

	[Fact]
	public void BallReturnsThroughTheWormHoleWhichThenCloses () {
		Renderer wormHole = Play.Find<WormHole>().GetComponent<Renderer>();
		Host.Execute("swipe 900 600 0.5");
		float widest = 0;
		// Stops when the ball is no longer launched, after 600 frames at most, keeping the widest
		// x scale; 0.025 times 1160 is 29.
		for (int frame = 0; frame < 600 && ball.IsLaunched(); frame++) {
			Host.Wait(Engine.frameTime);
			widest = Mathf.Max(widest, wormHole.transform.localScale.x);
		}
		Assert.Equal(0.025f * 1160, widest, 3);
		Assert.Equal(ball.GetLaunchPosition(), ball.transform.position);
		Assert.Equal(0.6f, wormHole.material.color.a, 3);
		Host.Wait(1);
		Assert.Equal(0, wormHole.material.color.a);
		Assert.Equal(0, wormHole.transform.localScale.x);
	}

	[Fact]
	public void StrikesAndSparesTakeTheirBonusesAndTheSheetMarksThem () {
		Play.Rolls(10, 10, 4, 0, 7, 3, 0, 10, 0, 0);
		// Frame one is 10 + 10 + 4 = 24 and frame two 24 + 10 + 4 + 0 = 38. The 7/ takes the next
		// 0 for 52, and -/ takes the following 0 for 62.
		Assert.StartsWith("sheet: | X  24| X  38|4-  42|7/  52|-/  62|--  62|      |", Play.Sheet());

		// A pin that falls once the count has settled, before the pins rise, is the first roll's:
		// the spare before it takes the corrected bonus, and keeps it.
		Play.Rolls(7, 3);
		Play.Knock(7);
		Lane.LeaveLane(ball);
		Host.Wait(3.5f);
		Play.Knock(1);
		Host.Wait(8.5f);
		Play.Rolls(1, 0, 0);
		// The late pin makes the roll 8, so the earlier 7/ takes 8 as its bonus: 62 + 18 = 80, and
		// 8 then 1 gives 89.
		Assert.EndsWith("|7/  80|81  89|--  89|      |   ---|   ---|", Play.Sheet());
	}

	[Fact]
	public void TenthFrameSpareGetsOneExtraBallThenTheGameEnds () {
		Play.Rolls(10, 10, 10, 10, 10, 10, 10, 10, 10, 7, 3);
		Assert.False(Play.Find<CoverPanel>());
		Play.Rolls(5);
		// Frames 1 to 7 give 210, frame 8 X X 7 adds 27 and frame 9 X 7 3 adds 20 for 257. The
		// tenth, 7 + 3 + 5, makes 272.
		Assert.EndsWith("| X 257|7/ 272|5  ---|   ---|", Play.Sheet());
		Assert.Equal("Cosmic score!!!", Play.Text("Commendation").text);
	}

	[Fact]
	public void NewGameClearsTheSheetRacksNewPinsReturnsTheBallAndFadesTheCoverAway () {
		Play.Rolls(4);
		Host.Execute("click Quit");
		Host.Wait(1);
		Assert.Equal(1, Play.Find<CoverPanel>().GetComponent<CanvasGroup>().alpha);
		Host.Execute("click Play");
		Host.Wait(0.3f);
		Assert.InRange(Object.FindObjectOfType<CoverPanel>().GetComponent<CanvasGroup>().alpha, 0.1f, 0.9f);
		Host.Wait(1);
		Assert.False(Object.FindObjectOfType<CoverPanel>());
		Assert.StartsWith("sheet: |      |", Play.Sheet());
		Assert.Equal(10, Object.FindObjectsOfType<Pin>().Count(Lane.IsUpright));
		Assert.Equal(ball.GetLaunchPosition(), ball.transform.position);
		Assert.False(ball.IsLaunched());
	}
}
