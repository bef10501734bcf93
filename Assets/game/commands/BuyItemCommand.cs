/*
 * Execute runs Pay, which picks a payment path by price type and yields None, Partial or Full.
 * Only Full goes on to GrantAwardCommand, and the caller always gets the payment result, after the
 * grant when there is one. Gold and ticket prices are checked and deducted at once; store, ad and
 * social prices wait on futures.
 */
using System;
using Assets.game.logic.account;
using Assets.game.logic.ads;
using Assets.game.logic.adsStore;
using Assets.game.logic.facebook;
using Assets.game.model.shared.award;
using Assets.game.model.shared.price;
using DraneTro.Async;
using DraneTro.Purchasing;
using DraneTro.Unity;

namespace Assets.game.commands
{
    /// <summary>
    /// Pays the price, then grants the award; an ads price is paid one watched ad at a time.
    /// </summary>
    public class BuyItemCommand
    {
        /// <summary>
        /// Resolved when the command is constructed, so IAccount must already be registered.
        /// </summary>
        private readonly IAccount m_account = Locator.Resolve<IAccount>();
        private readonly string m_itemKey;
        private readonly PriceDef m_price;
        private readonly AwardDef m_award;

        public BuyItemCommand(string itemKey, PriceDef price, AwardDef award)
        {
            m_itemKey = itemKey;
            m_price = price;
            m_award = award;
        }

        public Future<BuyItemCommandResult> Execute()
        {
            var payment = Future.Run(Pay);
            // payment.value is read once payment has completed. The grant future is chained back
            // to payment, so the result type stays BuyItemCommandResult.
            return payment.Then(() => payment.value == BuyItemCommandResult.Full
                ? new GrantAwardCommand(m_award).Execute().Then(() => payment)
                : payment);
        }

        private Future<BuyItemCommandResult> Pay()
        {
            switch (m_price.type)
            {
                case PriceType.Real:
                    // The item key is used as the store product id, and the continuation reports
                    // Full.
                    return Locator.Resolve<IStore>().BuyProduct(m_itemKey).Then(() => Paid(true));
                case PriceType.Gold:
                    return Spend(m_account.gold, m_account.AddGold);
                case PriceType.Ticket:
                    return Spend(m_account.tickets, m_account.AddTickets);
                case PriceType.Ads:
                    var adsStore = Locator.Resolve<AdsStore>();
                    return Locator.Resolve<Ads>().ShowCollectionRewarded().Then(() =>
                    {
                        adsStore.AddWatched(m_itemKey);
                        // Each completed ad adds one to the item's count. With a price of 3 ads,
                        // the first and second ads give Partial and the third gives Full.
                        return Future.Value(adsStore.Left(m_itemKey, m_price.amount) == 0 ? BuyItemCommandResult.Full : BuyItemCommandResult.Partial);
                    });
                case PriceType.FacebookConnect:
                    var facebook = Locator.Resolve<FacebookLogic>();
                    facebook.Connect();
                    // Polls while the attempt is still Connecting; only Connected counts as paid.
                    return Future.DoWhile(() => facebook.ConnectState == FacebookLogic.State.Connecting)
                        .Then(() => Paid(facebook.ConnectState == FacebookLogic.State.Connected));
                // Any other price type throws instead of granting anything.
                default: throw new ArgumentException("Unknown price type " + m_price.type);
            }
        }

        private Future<BuyItemCommandResult> Spend(int balance, Action<int> add)
        {
            // With too little balance nothing is charged: 80 gold against 100 returns None, while
            // 100 or more deducts 100 through a negative add.
            if (balance < m_price.amount)
                return Paid(false);
            add(-m_price.amount);
            return Paid(true);
        }

        /// <summary>
        /// Maps paid to Full and unpaid to None; Partial comes only from the ads path.
        /// </summary>
        private static Future<BuyItemCommandResult> Paid(bool paid) => Future.Value(paid ? BuyItemCommandResult.Full : BuyItemCommandResult.None);
    }
}
