/*
 * Turns a PriceDef into a buy rule and display text, and turns an AwardDef into a collection
 * requirement line. The helper resolves the ads store, purchase store, quests and item repository
 * from Locator when it is constructed. Each method then switches on the price or award type and
 * reads the matching service. Strings come from Localization keys, with a "num" argument wherever
 * a count is shown.
 */
#region

using System;
using Assets.game.logic.adsStore;
using Assets.game.logic.itemRepo;
using Assets.game.logic.quests;
using Assets.game.model.shared.award;
using Assets.game.model.shared.price;
using DraneTro.Localization;
using DraneTro.Purchasing;
using DraneTro.Unity;
using UnityEngine;

#endregion

namespace Assets.game.scenes.helpers
{
    #region

    #endregion

    internal class PriceHelper
    {
        private readonly AdsStore m_adsStore = Locator.Resolve<AdsStore>();
        private readonly IStore m_store = Locator.Resolve<IStore>();
        private readonly Quests m_quests = Locator.Resolve<Quests>();
        private readonly ItemRepo m_itemRepo = Locator.Resolve<ItemRepo>();

        public bool CanBuy(string itemKey, PriceDef priceDef)
        {
            // Only PriceType.None blocks buying; every other known type returns true, and the item
            // key is not read.
            switch (priceDef.type)
            {
                case PriceType.None: return false;
                case PriceType.Real: return true;
                case PriceType.Ads: return true;
                case PriceType.Gold: return true;
                case PriceType.Ticket: return true;
                case PriceType.FacebookConnect: return true;
                default: throw new ArgumentException("Unknown price type " + priceDef.type);
            }
        }

        public string GetLocalizedPrice(string itemKey, PriceDef priceDef)
        {
            switch (priceDef.type)
            {
                case PriceType.None:
                    return string.Empty;
                case PriceType.Real:
                    // When the store reports that it already has this product, the KNIFE_RESTORE
                    // text is shown instead of a price.
                    if (m_store.HasProduct(itemKey))
                        return Localization.Localize("KNIFE_RESTORE");

                    var purchasePrice = m_store.GetProductPrice(itemKey);
                    purchasePrice = UE.ASDK.instance.GetRealPrice(itemKey);
                    // A price such as "12<sprite name=ticket>" is read as a ticket price: the text
                    // before the first '<' parses to 12, and priceDef becomes Ticket with amount
                    // 12. The string itself is still returned below, and Convert.ToInt32 throws if
                    // that prefix is not an integer.
                    if (purchasePrice != null && purchasePrice.Contains("<sprite name=ticket>"))
                    {
                        var amount = System.Convert.ToInt32(purchasePrice.Substring(0, purchasePrice.IndexOf("<")));
                        priceDef.type = PriceType.Ticket;
                        priceDef.amount = amount;
                    }
                    
                    // A null price, or a price equal to the item key, is shown as unavailable.
                    if (purchasePrice == null || itemKey == purchasePrice)
                        return Localization.Localize("PRICE_UNAVAILABLE");

                    return purchasePrice;

                case PriceType.Ads:
                    // Shows how many ads are left for this item out of the required amount, as the
                    // ads store reports it.
                    var left = m_adsStore.Left(itemKey, priceDef.amount);
                    return Localization.Localize("PRICE_ADS", "num", left);

                case PriceType.Gold:
                    return Localization.Localize("PRICE_GOLD", "num", priceDef.amount);

                case PriceType.Ticket:
                    return Localization.Localize("PRICE_TICKET", "num", priceDef.amount);

                case PriceType.FacebookConnect:
                    return Localization.Localize("PRICE_FREE");

                default: throw new ArgumentException("Unknown price type " + priceDef.type);
            }
        }

        public string GetLocalizedRequirement(AwardDef awardDef)
        {
            // Knives, characters and boxes that have their own price show no requirement line.
            if (awardDef.type == AwardType.Knife && m_itemRepo.GetKnife(awardDef.awardKey).price.type != PriceType.None)
                return string.Empty;

            if (awardDef.type == AwardType.Character && m_itemRepo.GetCharacter(awardDef.awardKey).price.type != PriceType.None)
                return string.Empty;

            if (awardDef.type == AwardType.Box && m_itemRepo.GetBox(awardDef.awardKey).price.type != PriceType.None)
                return string.Empty;

            string questNum;
            // Only awards that the quests service reports as extra quest awards name a quest
            // number.
            if (m_quests.IsQuestExtraAward(awardDef, out questNum))
                return Localization.Localize("COLLECTION_QUEST_REQUIRED", "num", questNum);

            return Localization.Localize("COLLECTION_NOTHING_REQUIRED");
        }
    }
}
