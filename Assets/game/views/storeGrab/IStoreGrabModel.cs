using System;
using DraneTro.Async;
using UnityEngine;

namespace Assets.game.views.storeGrab
{
    /// <summary>
    /// A null icon shows none; typeIconKey names the award type's icon.
    /// </summary>
    public interface IStoreGrabModel
    {
        IAtom<string> amountText { get; }
        IAtom<string> typeIconKey { get; }
        IAtom<Sprite> icon { get; }
        IAtom<string> title { get; }
        IAtom<SelectType> select { get; }
        Action onGrab { get; }
        Action onSelect { get; }
    }
}
