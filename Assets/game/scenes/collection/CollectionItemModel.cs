/*
 * View model for one collection entry, built from an item definition and delegates supplied by the
 * scene. Every property is computed when read: the icon through the resources service, owned and
 * active through the scene's account callbacks, and price and requirement through the price
 * helper. Choose forwards to the scene's choose action.
 */
using System;
using Assets.game.model.item;
using Assets.game.model.shared.award;
using Assets.game.scenes.helpers;
using Assets.game.views.collection;
using DraneTro.Arch.View;
using DraneTro.resources;
using DraneTro.Unity;
using UnityEngine;

namespace Assets.game.scenes.collection
{
    /// <summary>
    /// A knife, character or box of a collection page; price and requirement show only while it
    /// is not owned.
    /// </summary>
    internal class CollectionItemModel : ViewModel, ICollectionKnifeViewModel
    {
        private readonly ResourcesService m_resources = Locator.Resolve<ResourcesService>();
        private readonly PriceHelper m_priceHelper = new PriceHelper();
        private readonly ItemDef m_def;
        private readonly AwardDef m_award;
        private readonly Func<bool> m_owned;
        private readonly Func<bool> m_active;
        private readonly Action m_choose;

        public CollectionItemModel(ItemDef def, AwardDef award, Func<bool> owned, Func<bool> active, Action choose)
            : base(def.key)
        {
            m_def = def;
            m_award = award;
            m_owned = owned;
            m_active = active;
            m_choose = choose;
        }

        /// <summary>
        /// The sprite is loaded on every read of icon, not stored.
        /// </summary>
        public Sprite icon { get { return m_resources.LoadSprite(m_def.icon); } }
        public string price { get { return owned ? string.Empty : m_priceHelper.GetLocalizedPrice(m_def.key, m_def.price); } }
        public string requirement { get { return owned ? string.Empty : m_priceHelper.GetLocalizedRequirement(m_award); } }
        public bool owned { get { return m_owned(); } }
        public bool active { get { return m_active(); } }

        public void Choose()
        {
            m_choose();
        }
    }
}
