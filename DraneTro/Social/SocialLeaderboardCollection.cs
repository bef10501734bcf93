/*
 * Which leaderboard collection to read: public or social.
 */
namespace DraneTro.Social {
    public enum SocialLeaderboardCollection {
        Public,
        Social
    }
}
