/*
 * One leaderboard row with the user's ID, score, date and rank, all set in the constructor and
 * read-only from outside the class afterward.
 */
namespace DraneTro.Social {
    using System;

    public class SocialLeaderboardTableItem {

        public SocialLeaderboardTableItem(string userID, long score, DateTime date, int rank) {
            this.userID = userID;
            this.score = score;
            this.date = date;
            this.rank = rank;
        }

        public string userID {get; private set;}

        public long score {get; private set;}

        public DateTime date {get; private set;}

        public int rank {get; private set;}
    }
}
