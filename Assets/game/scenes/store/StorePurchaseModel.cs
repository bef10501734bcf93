using Assets.game.commands;
using Assets.game.model.shared.award;
using Assets.game.model.shared.price;
using Assets.game.model.store;
using Assets.game.scenes.commands;
using Assets.game.scenes.helpers;
using Assets.game.views.currencies;
using Assets.game.views.store.items;
using DraneTro.Arch.View;
using DraneTro.Async;
using DraneTro.Localization;
using DraneTro.Unity;
using UnityEngine;

namespace Assets.game.scenes.store
{
    /// <summary>
    /// Модель пакета который продается за реальные игровые деньги.
    /// </summary>
    [AttachViewResolver(typeof(StorePurchaseModel.StorePurchaseModelViewResolver))]
    public class StorePurchaseModel : ViewModel, IStorePurchaseModel
    {
        /// <summary>
        /// Множество этого класса реализует это свойство так как имеет множественный интерфейс и реализует
        /// действия в зависимости от того на какое поле нажали, но это нужно только потому что нету возможности
        /// выводить коллекции с одинаковым набором полей на разные UI и использовать разные оформления. Если бы
        /// это было возможно то это свойтсво должно возвращать null, потому что никакой глобальной логики
        /// у этого класса нету.
        /// </summary>
        public int type
        {
            get
            {
                return m_index;
            }
        }

        /// <summary>
        /// Количество предлагаемого товара
        /// </summary>
        public string amount
        {
            get
            {
                // The text is computed on first read and cached in m_amountMem; later reads reuse
                // the stored atom.
                return Atom.Of(ref m_amountMem, GetAmount);
            }
        }

        /// <summary>
        /// Цена товара с указанием валюты
        /// </summary>
        public string price
        {
            get
            {
                return Atom.Of(ref m_priceMem, GetPrice);
            }
        }

        private readonly IAppContext m_context = Locator.Resolve<IAppContext>();
        private readonly Assets.game.logic.analytics.IAnalytics m_analytics = Locator.Resolve<Assets.game.logic.analytics.IAnalytics>();
        private readonly PriceHelper m_priceHelper = new PriceHelper();
        private readonly StoreItemDef m_def;
        private readonly int m_index;
        private IAtom<string> m_amountMem;
        private IAtom<string> m_priceMem;


        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="key">Ключ</param>
        /// <param name="def">Описание предложения</param>
        public StorePurchaseModel(Key key, StoreItemDef def, int index) : base(key)
        {
            m_def = def;
            m_index = index;
        }

        /// <inheritdoc/>
        public void Buy()
        {

            // Only the offer keyed "rewardtitcket5" is paid for by watching a rewarded video
            // instead of a real-money purchase, so this branch must run before the purchase below.
            if ("rewardtitcket5".Equals(m_def.key))
            {
                UE.ASDK.instance.showRewardVideo(m_def.key, result => 
                {
                    // The tickets are granted only when the callback reports "success"; any other
                    // result grants nothing and shows nothing.
                    if("success".Equals(result))
                        Future.Value().Then(()=> new GrantAwardCommand(AwardDef.NewTicketAward(m_def.amount)).Execute());
                });
                
                // Without this return a rewarded-video offer would also start a real-money
                // purchase.
                return;
            }
            
                    // Analytics are sent only when the purchase command reports Full; other
                    // results send no purchase event.
                    Future.Value()
                        .Then(() => m_context.ExecuteCommand(new BuyItemCommand(m_def.key, PriceDef.NewReal(), AwardDef.NewTicketAward(m_def.amount))))
                        .Then((result) =>
                        {
                            if (result == BuyItemCommandResult.Full)
                                m_analytics.PurchaseTicket(m_def.key);
                        });
                
            

        }

        /// <summary>
        /// Количество товара
        /// </summary>
        private string GetAmount()
        {
            return Localization.Localize("AWARD_AMOUNT", "num", m_def.amount);
        }

        /// <summary>
        /// Цена товара с указанием валюты
        /// </summary>
        private string GetPrice()
        {
            return m_priceHelper.GetLocalizedPrice(m_def.key, PriceDef.NewReal());
        }

        /// <summary>
        /// Резолвер представления для этой модели
        /// </summary>
        public class StorePurchaseModelViewResolver : IViewResolver
        {
            /// <inheritdoc/>
            public string Resolve(IHasKey model)
            {
                var purchaseModel = (IStorePurchaseModel)model;
                // The index passed to the constructor picks the prefab: 1 gives B, 2 gives C, 3
                // gives D, and 0, negative or anything above 3 falls back to A.
                switch (purchaseModel.type)
                {
                    case 3:
                        return "prefabs/store/Purchase D Item Template";
                    case 2:
                        return "prefabs/store/Purchase C Item Template";
                    case 1:
                        return "prefabs/store/Purchase B Item Template";
                    default:
                        return "prefabs/store/Purchase A Item Template";
                }
            }
        }
    }
}
