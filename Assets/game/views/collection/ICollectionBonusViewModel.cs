/*
 * Bonus reward model exposing only the sprite that the reward view displays.
 */
using UnityEngine;

namespace Assets.game.views.collection
{
    public interface ICollectionBonusViewModel
    {
        Sprite icon { get; }
    }
}
