namespace DraneTro.Social {

    /**
    <summary>
        Social Achievement definition class
        </summary>
     */
    public abstract class SocialAchievement {

        /**
        <summary>
            The Achievement ID
            </summary>
         */
        public string id {get; protected set;}

        /**
        <summary>
            True on Achievement revealed
            </summary>
         */
        public bool isRevealed {get; protected set;}

        /**
        <summary>
            True if Achievement is unlocked
            </summary>
         */
        public bool isUnlocked {get; protected set;}

        /**
        <summary>
            True if Achievement is incremental
            </summary>
         */
        public bool isIncremental {get; protected set;}

        /**
        <summary>
            The current steps for the incremental Achievements
            </summary>
         */
        public int currentSteps {get; protected set;}

        /**
        <summary>
            The total steps for the incremental Achievements
            </summary>
         */
        public int totalSteps {get; protected set;}
    }
}
