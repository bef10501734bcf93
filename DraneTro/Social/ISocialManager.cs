/*
 * Describes a social service contract for sign-in, sign-out, tokens, achievements and
 * leaderboards, with most calls returning Future results.
 */
using System;
using DraneTro.Async;

namespace DraneTro.Social
{
	/// <summary>
	/// Passing true as the error flag makes any reference to this interface a compile error rather
	/// than just a warning.
	/// </summary>
	[Obsolete("ISocialManager is obsolete", true)]
	public interface ISocialManager
	{
		string userId { get; }
		bool isAuthenticated { get; }
		SocialAchievement[] achievements { get; }

		Future Authenticate( bool silent );
		Future LogOut();
		Future<string> GetToken();
		SocialAchievement GetAchievement( string achievementID );
		Future LoadAchievements();
		Future SetAchievementSteps( string achievementID, int steps );
		Future<SocialLeaderboardTable> GetScore( string leaderboardID, SocialLeaderboardStart start, int rowCount, SocialLeaderboardCollection collection, SocialLeaderboardTimeSpan timeSpan );
		Future ReportScore( string leaderboardID, int score, string tag );
		Future ShowNativeLeaderboardUI( string leaderboardID );
		Future ShowNativeAchievementsUI();
	}
}
