using Assets.game.commands;
using Assets.game.views.currencies;
using DraneTro.Async;
using DraneTro.Logging;
using UnityEngine;

namespace Assets.game.scenes
{
    /// <summary>
    /// Page changes and currency animations are only logged until the hub's header and footer
    /// take them.
    /// </summary>
    internal class AppContext : IAppContext
    {
        private readonly ILog m_log = LogManager.GetLogger<AppContext>();

        public Future<BuyItemCommandResult> ExecuteCommand(BuyItemCommand command)
        {
            return command.Execute();
        }

        public void MainMenuScroll(int pageIndex)
        {
            m_log.DebugFormat("main menu page {0}", pageIndex);
        }

        public void SimulateCurrency(string currency, int amount, Vector3 point, CurrencyPositionType positionType)
        {
            m_log.DebugFormat("{0} +{1} flies from {2}", currency, amount, point);
        }
    }
}
