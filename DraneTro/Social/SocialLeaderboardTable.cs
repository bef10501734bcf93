/*
 * Holds the rows of a leaderboard; the array is set once in the constructor.
 */
namespace DraneTro.Social {

    public class SocialLeaderboardTable {
        public SocialLeaderboardTable(SocialLeaderboardTableItem[] items) {
            this.items = items;
        }

        public SocialLeaderboardTableItem[] items {get; private set;}
    }
}
