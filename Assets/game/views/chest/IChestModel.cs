/*
 * Chest model exposing an item collection and a grab action to invoke.
 */
using System;
using DraneTro.Arch.View;

namespace Assets.game.views.chest
{
    public interface IChestModel
    {
        ICollectionViewModel items { get; }
        Action onGrab { get; }
    }
}
