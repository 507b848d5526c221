// A stand-in for the Unity engine, not Unity itself: PlayerPrefs kept in a plain file, a key and its
// value a line. The file is the PLAYERPREFS_FILE environment variable, else .playerprefs in the
// user's home folder; it is read on first use and written by Save, which Application.Quit calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public static class PlayerPrefs {
		private static Dictionary<string, string> values;

		private static string FilePath {
			get {
				return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")
					?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".playerprefs");
			}
		}

		private static Dictionary<string, string> Values {
			get {
				if (values == null) {
					values = File.Exists(FilePath)
						? File.ReadLines(FilePath).Select(line => line.Split('\t', 2)).ToDictionary(pair => pair[0], pair => pair[1])
						: new Dictionary<string, string>();
				}
				return values;
			}
		}

		public static void DeleteAll () {
			Values.Clear();
		}

		public static int GetInt (string key, int defaultValue = 0) {
			return Values.TryGetValue(key, out string value) ? int.Parse(value) : defaultValue;
		}

		public static string GetString (string key, string defaultValue = "") {
			return Values.TryGetValue(key, out string value) ? value : defaultValue;
		}

		public static void Save () {
			File.WriteAllLines(FilePath, Values.Select(pair => pair.Key + "\t" + pair.Value));
		}

		public static void SetInt (string key, int value) {
			Values[key] = value.ToString();
		}

		public static void SetString (string key, string value) {
			Values[key] = value;
		}
	}
}
