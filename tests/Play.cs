using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the example's own Game scene; the engine is one per process, so tests run one at a time.
/// </summary>
public static class Play {
	public static readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "bowling-tests-" + Environment.ProcessId + ".prefs");

	[ModuleInitializer]
	internal static void UseOwnPrefsFile () {
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", PrefsFile);
	}

	public static void NewGame () {
		Host.Start();
		PlayerPrefs.DeleteAll();
		Host.Execute("click Play");
		Host.Wait(1);
	}

	/// <summary>
	/// The lane's part of a roll with a set result: that many standing pins fall and the ball
	/// leaves the lane; then the pin cycle and the ball's return run.
	/// </summary>
	public static void Rolls (params int[] pinsDown) {
		foreach (int count in pinsDown) {
			Knock(count);
			Lane.LeaveLane(Object.FindObjectOfType<Ball>());
			Host.Wait(12);
		}
	}

	public static void Knock (int count) {
		foreach (Pin pin in Object.FindObjectsOfType<Pin>().Where(Lane.IsUpright).Take(count)) {
			pin.GetComponent<Rigidbody>().rotation = Quaternion.Euler(90, 0, 0);
		}
	}

	public static string Sheet () {
		return Host.Screen().Split('\n').First(line => line.StartsWith("sheet:"));
	}

	public static Text Text (string name) {
		return Object.FindObjectsOfType<Text>().First(text => text.name == name);
	}

	public static T Find<T> () where T : Object {
		return Object.FindObjectOfType<T>();
	}
}
