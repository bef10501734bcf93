/*
 * The time span a leaderboard covers: daily, weekly or all time.
 */
namespace DraneTro.Social {
    public enum SocialLeaderboardTimeSpan {
        Daily,
        Weekly,
        AllTime
    }
}
