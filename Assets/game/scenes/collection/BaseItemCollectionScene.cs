/*
 * Builds the item models for collection-style scenes and decides what choosing one does.
 * CreateKnife, CreateCharacter and CreateBox differ only in the account lookups, active atom and
 * activate call they pass to CreateItem. The choose action activates an owned item and reports the
 * choice. Otherwise, if the price helper allows it, it runs a BuyItemCommand through the app
 * context and, on a Full result, calls choose again, which now goes through the owned branch.
 */
using System;
using Assets.game.commands;
using Assets.game.logic.account;
using Assets.game.model.item;
using Assets.game.model.shared.award;
using Assets.game.scenes.helpers;
using DraneTro.Arch.View;
using DraneTro.Async;
using DraneTro.Unity;

namespace Assets.game.scenes.collection
{
    /// <summary>
    /// Base of the pages listing knives, characters and boxes: choosing an owned item activates
    /// it; choosing any other buys it at its price, when it has one.
    /// </summary>
    internal abstract class BaseItemCollectionScene<TView, TModel> : SingleViewScene<TView, TModel> where TView : UIView<TModel>
    {
        private readonly IAccount m_account = Locator.Resolve<IAccount>();
        private readonly PriceHelper m_priceHelper = new PriceHelper();

        /// <summary>
        /// Once the price is fully paid onClick runs, which activates the item just bought.
        /// </summary>
        protected virtual Future TryToBuyItem(ItemDef def, AwardDef award, Action onClick)
        {
            return context.ExecuteCommand(new BuyItemCommand(def.key, def.price, award)).Then(result =>
            {
                // Results other than Full skip onClick.
                if (result == BuyItemCommandResult.Full)
                    onClick();
            });
        }

        protected CollectionItemModel CreateKnife(ItemDef def, Action onChoice)
        {
            return CreateItem(def, AwardDef.NewKnifeAward(def.key), m_account.HasKnife, m_account.activeKnife, m_account.ActivateKnife, onChoice);
        }

        protected CollectionItemModel CreateCharacter(ItemDef def, Action onChoice)
        {
            return CreateItem(def, AwardDef.NewCharacterAward(def.key), m_account.HasCharacter, m_account.activeCharacter, m_account.ActivateCharacter, onChoice);
        }

        protected CollectionItemModel CreateBox(ItemDef def, Action onChoice)
        {
            return CreateItem(def, AwardDef.NewBoxAward(def.key), m_account.HasBox, m_account.activeBox, m_account.ActivateBox, onChoice);
        }

        private CollectionItemModel CreateItem(ItemDef def, AwardDef award, Func<string, bool> has, IAtom<string> active, Action<string> activate, Action onChoice)
        {
            // Declared before it is assigned so the lambda can pass itself to TryToBuyItem as the
            // follow-up after buying.
            Action choose = null;
            choose = () =>
            {
                if (has(def.key))
                {
                    activate(def.key);
                    onChoice();
                }
                else if (m_priceHelper.CanBuy(def.key, def.price))
                {
                    // An OperationCanceledException from the purchase is swallowed here.
                    TryToBuyItem(def, award, choose).Catch(new Action<OperationCanceledException>((ex) => { }));
                }
            };
            // owned and active are passed as delegates, so the model reads the account each time
            // they are queried rather than keeping a snapshot.
            return new CollectionItemModel(def, award, () => has(def.key), () => active.value == def.key, choose);
        }
    }
}
