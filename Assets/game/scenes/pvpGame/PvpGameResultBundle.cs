/*
 * Value type carrying a match result: finishing position, rating and an array of award
 * definitions.
 */
using Assets.game.model.shared.award;

namespace Assets.game.scenes.pvpGame
{
    public struct PvpGameResultBundle
    {
        public int position;
        public int rating;
        public AwardDef[] awards;
    }
}
