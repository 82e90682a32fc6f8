// Plain in-memory stand-in for the Game Jolt API client (GJAPI, GJAPIHelper): no service is
// reached. Sign-in, scores and trophies are kept here, and each call prints one line.
using System;
using System.Collections.Generic;
using System.Linq;

public static class GJAPI {

	// The verified user's name; null while nobody is signed in.
	public static string User { get; private set; }

	public static void Init (int gameId, string privateKey, bool verbose, int version) {
	}

	public static class Users {

		public static event Action<bool> VerifyCallback;

		// A user with a name and a token signs in; an empty one is refused.
		public static void Verify (string name, string token) {
			bool success = !string.IsNullOrEmpty (name) && !string.IsNullOrEmpty (token);
			User = success ? name : null;
			if (VerifyCallback != null) {
				VerifyCallback (success);
			}
		}
	}

	public static class Scores {

		public static readonly List<(string score, uint sort, string name)> sent = new List<(string, uint, string)> ();

		public static void Add (string score, uint sort, uint table, string extraData) {
			Keep (score, sort, User);
		}

		public static void AddForGuest (string score, uint sort, string guestName, uint table, string extraData) {
			Keep (score, sort, guestName);
		}

		static void Keep (string score, uint sort, string name) {
			sent.Add ((score, sort, name));
			Console.WriteLine ("Game Jolt: score " + score + " for " + name);
		}
	}

	public static class Trophies {

		public static readonly List<uint> achieved = new List<uint> ();

		public static void Add (uint trophyId) {
			achieved.Add (trophyId);
			Console.WriteLine ("Game Jolt: trophy " + trophyId + " for " + User);
		}
	}
}

public static class GJAPIHelper {

	public static class Users {
		public static void ShowGreetingNotification () {
			Console.WriteLine ("Game Jolt: welcome, " + GJAPI.User + "!");
		}
	}

	public static class Scores {
		// Best first.
		public static void ShowLeaderboards () {
			Console.WriteLine ("Game Jolt leaderboard:");
			int rank = 0;
			foreach (var entry in GJAPI.Scores.sent.OrderByDescending (entry => entry.sort)) {
				Console.WriteLine (++rank + ". " + entry.score + " " + entry.name);
			}
		}
	}

	public static class Trophies {
		public static void ShowTrophies () {
			Console.WriteLine ("Game Jolt trophies: " + string.Join (", ", GJAPI.Trophies.achieved));
		}
	}
}
