/*
 * Execute wraps one switch on the award type in Future.Run. Currency types add the amount to the
 * account, and item and level types add the awardKey. Types without a case are ignored without
 * error.
 */
using Assets.game.logic.account;
using Assets.game.model.shared.award;
using DraneTro.Async;
using DraneTro.Unity;

namespace Assets.game.commands
{
    /// <summary>
    /// Applies an award to the account at once: currencies are added, items and levels unlocked.
    /// </summary>
    public class GrantAwardCommand
    {
        /// <summary>
        /// Resolved at construction, so the account must already be registered.
        /// </summary>
        private readonly IAccount m_account = Locator.Resolve<IAccount>();
        private readonly AwardDef m_award;

        public GrantAwardCommand(AwardDef award)
        {
            m_award = award;
        }

        public Future Execute()
        {
            return Future.Run(() =>
            {
                switch (m_award.type)
                {
                    // The amount is passed to the account unchanged.
                    case AwardType.Gold: m_account.AddGold(m_award.amount); break;
                    case AwardType.Ticket: m_account.AddTickets(m_award.amount); break;
                    case AwardType.Energy: m_account.AddEnergy(m_award.amount); break;
                    // A key the account already owns changes nothing, since Account's Add skips
                    // duplicates.
                    case AwardType.Knife: m_account.AddKnife(m_award.awardKey); break;
                    case AwardType.Character: m_account.AddCharacter(m_award.awardKey); break;
                    case AwardType.Box: m_account.AddBox(m_award.awardKey); break;
                    case AwardType.Level: m_account.AddLevel(m_award.awardKey); break;
                }
            });
        }
    }
}
