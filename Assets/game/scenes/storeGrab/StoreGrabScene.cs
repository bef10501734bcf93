/*
 * Presents a reward the player has just won and lets them collect it, and equip it if it is a
 * character, knife or box. The constructor hides the header and picks a view. It binds the model's
 * amount, icon, title and selection state to the award definition and the account, and starts the
 * store grab music, which OnDrop stops. Grab runs at most once per scene: currency awards fly into
 * the counters from the view's grab point, then the caller's onGrab runs.
 */
using System;
using Assets.game.model.item;
using Assets.game.model.shared.award;
using Assets.game.logic.itemRepo;
using DraneTro.Async;
using DraneTro.resources;
using DraneTro.Unity;
using UnityEngine;
using Assets.game.views.storeGrab;
using Assets.game.views.currencies;
using Assets.game.logic.account;
using DraneTro.Audio;
using DraneTro.Localization;

namespace Assets.game.scenes.storeGrab
{
    internal class StoreGrabScene : SingleViewScene<StoreGrabView, IStoreGrabModel>
    {
        private readonly AwardDef m_def;
        private readonly Action m_onGrab;

        private readonly ResourcesService m_resources = Locator.Resolve<ResourcesService>();
        private readonly ItemRepo m_itemRepo = Locator.Resolve<ItemRepo>();
        private readonly IAccount m_account = Locator.Resolve<IAccount>();

        private readonly AudioPlayer m_theme = Audio.GetPlayer(Defines.Audio.STORE_GRAB);

        /// <summary>
        /// Set by the first Grab, so a later grab from the button, or from select with
        /// grabOnSelect, does nothing.
        /// </summary>
        private bool m_grabbed;

        //--------------------------------------------------------------------------------------------------------------

        public StoreGrabScene(string title, AwardDef def, Action onGrab, bool overlay)
        {
            m_def = def;
            m_onGrab = onGrab;

            SetHeader(new HeaderState
            {
                back = false,
                gold = false,
                ticket = false,
                settings = false,
                footer = false
            });

            // Overlay mode picks the epic or the normal store grab view by IsEpicAward. Otherwise
            // the quest grab view is used and rarity is not checked.
            var viewName = overlay ? IsEpicAward(def) ? Defines.UI.StoreGrabEpic : Defines.UI.StoreGrab : Defines.UI.QuestGrab;
            CreateView(viewName, new StoreGrabModel(
                amountText: Atom.Func(() => Localization.Localize("AWARD_AMOUNT", "num", m_def.amount)),
                typeIconKey: Atom.Value(m_def.type.GetAwardTypeKey()),
                icon: Atom.Func(() =>
                {
                    // Only item awards have an icon sprite, loaded from the item's icon key;
                    // currencies get null.
                    switch (m_def.type)
                    {
                        case AwardType.Character:
                        case AwardType.Knife:
                        case AwardType.Box:
                            return m_resources.LoadSprite(m_itemRepo.GetItem(m_def).icon);
                    }

                    return null;
                }),
                title: Atom.Value(title),
                select: Atom.Func(() =>
                {
                    // An item award reads Selected when the account already has this item active,
                    // and Selectable otherwise. Other award types cannot be selected.
                    var activate = false;

                    switch (m_def.type)
                    {
                        case AwardType.Box:
                            activate = m_account.activeBox.value == m_def.awardKey;
                            break;
                        case AwardType.Character:
                            activate = m_account.activeCharacter.value == m_def.awardKey;
                            break;
                        case AwardType.Knife:
                            activate = m_account.activeKnife.value == m_def.awardKey;
                            break;
                        default:
                            return SelectType.Unselectable;
                    }

                    return activate ? SelectType.Selected : SelectType.Selectable;
                }),
                onGrab: () => Grab(),
                onSelect: () =>
                {
                    // Equips the item on the account. Other types activate nothing, but the grab
                    // can still follow.
                    switch (m_def.type)
                    {
                        case AwardType.Knife:
                            m_account.ActivateKnife(m_def.awardKey);
                            break;
                        case AwardType.Character:
                            m_account.ActivateCharacter(m_def.awardKey);
                            break;
                        case AwardType.Box:
                            m_account.ActivateBox(m_def.awardKey);
                            break;
                    }

                    if (view.grabOnSelect)
                    {
                        Grab();
                    }
                }));


            m_theme.Play();
        }

        private bool IsEpicAward(AwardDef def)
        {
            // Tickets always count as epic and item awards depend on the item's rarity; gold,
            // energy and any other type never count.
            if (def.type == AwardType.Ticket)
                return true;

            if (def.type == AwardType.Box || def.type == AwardType.Knife || def.type == AwardType.Character)
            {
                var item = m_itemRepo.GetItem(def);
                if (item.rarity == ItemRarity.Epic)
                    return true;
            }

            return false;
        }

        //--------------------------------------------------------------------------------------------------------------

        protected override void OnDrop()
        {
            base.OnDrop();
            m_theme.Stop();
        }

        private void Grab()
        {
            if (m_grabbed)
                return;

            m_grabbed = true;

            // Only gold, ticket and energy animate a currency gain; item awards go straight to the
            // callback.
            switch (m_def.type)
            {
                case AwardType.Gold:
                    context.SimulateCurrency("gold", m_def.amount, view.grabPoint, CurrencyPositionType.Legacy);
                    break;
                case AwardType.Ticket:
                    context.SimulateCurrency("ticket", m_def.amount, view.grabPoint, CurrencyPositionType.Legacy);
                    break;
                case AwardType.Energy:
                    context.SimulateCurrency("energy", m_def.amount, view.grabPoint, CurrencyPositionType.Legacy);
                    break;
            }

            // Runs after the currency simulation is requested, and only on the first Grab.
            m_onGrab();
        }
    }
}
