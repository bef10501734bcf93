/*
 * Implements IStoreGrabModel by holding the atoms and callbacks given to its constructor. The
 * get-only properties never change afterwards. StoreGrabView reads the atoms on Render and runs
 * onGrab and onSelect from its two buttons.
 */
using System;
using DraneTro.Async;
using UnityEngine;

namespace Assets.game.views.storeGrab
{
    public class StoreGrabModel : IStoreGrabModel
    {
        public IAtom<string> amountText { get; }
        public IAtom<string> typeIconKey { get; }
        public IAtom<Sprite> icon { get; }
        public IAtom<string> title { get; }
        public IAtom<SelectType> select { get; }
        public Action onGrab { get; }
        public Action onSelect { get; }

        /// <summary>
        /// Arguments are stored unchecked. The value of typeIconKey becomes part of the icon
        /// resource path that StoreGrabView loads.
        /// </summary>
        public StoreGrabModel(IAtom<string> amountText, IAtom<string> typeIconKey, IAtom<Sprite> icon, IAtom<string> title, IAtom<SelectType> select, Action onGrab, Action onSelect)
        {
            this.amountText = amountText;
            this.typeIconKey = typeIconKey;
            this.icon = icon;
            this.title = title;
            this.select = select;
            this.onGrab = onGrab;
            this.onSelect = onSelect;
        }
    }
}
