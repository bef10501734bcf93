/*
 * Where a leaderboard listing starts: at the top scores or around the player.
 */
namespace DraneTro.Social {
    public enum SocialLeaderboardStart {
        TopScores,
        PlayerCentered
    }
}
