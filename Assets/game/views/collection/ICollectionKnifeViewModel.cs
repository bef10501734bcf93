/*
 * Model for one collection tile: display strings, owned and active flags, and a Choose action.
 */
using UnityEngine;

namespace Assets.game.views.collection
{
    public interface ICollectionKnifeViewModel
    {
        Sprite icon { get; }
        string price { get; }
        string requirement { get; }
        bool owned { get; }
        bool active { get; }
        void Choose();
    }
}
