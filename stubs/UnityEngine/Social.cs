// Stand-in for Unity 4's UnityEngine.Social and UnityEngine.SocialPlatforms (not the real engine): written for this project's scripts; never signed in, callbacks answer false.
using System;
using System.Globalization;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
		Texture2D image { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool> callback);
		IUserProfile[] friends { get; }
		bool authenticated { get; }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		sealed class LocalUser : ILocalUser
		{
			Texture2D picture;

			public string userName { get { return "Uninitialized"; } }
			public string id { get { return "0"; } }
			public bool authenticated { get { return false; } }
			public IUserProfile[] friends { get { return new IUserProfile[0]; } }

			public Texture2D image
			{
				get
				{
					if (picture == null) picture = new Texture2D(32, 32);
					return picture;
				}
			}

			public void Authenticate(Action<bool> callback)
			{
				Console.Out.WriteLine("Social.Authenticate: not signed in");
				if (callback != null) callback(false);
			}
		}

		static readonly LocalUser user = new LocalUser();

		public static ILocalUser localUser { get { return user; } }

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Console.Out.WriteLine("Social.ReportProgress(" + achievementID + ", " + progress.ToString(CultureInfo.InvariantCulture) + "): not signed in");
			if (callback != null) callback(false);
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Console.Out.WriteLine("Social.ReportScore(" + score + ", " + board + "): not signed in");
			if (callback != null) callback(false);
		}

		/// <summary>
		/// This and ShowLeaderboardUI only print a line and show nothing, where Unity opens the
		/// achievements or leaderboard view of the active social platform.
		/// </summary>
		public static void ShowAchievementsUI() { Console.Out.WriteLine("Social.ShowAchievementsUI: not signed in"); }

		public static void ShowLeaderboardUI() { Console.Out.WriteLine("Social.ShowLeaderboardUI: not signed in"); }
	}
}
