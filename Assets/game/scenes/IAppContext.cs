/*
 * App-wide services that scenes resolve from the locator: running a buy command, scrolling the
 * main menu to a page, setting the header, and simulating a currency amount at a point.
 */
using Assets.game.commands;
using Assets.game.views.currencies;
using DraneTro.Async;
using UnityEngine;

namespace Assets.game.scenes
{
    public interface IAppContext
    {
        Future<BuyItemCommandResult> ExecuteCommand(BuyItemCommand command);
        void MainMenuScroll(int pageIndex);
        void ShowHeader(HeaderState state);
        void SimulateCurrency(string currency, int amount, Vector3 point, CurrencyPositionType positionType);
    }
}
