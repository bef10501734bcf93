using Assets.game.views.currencies;
using UnityEngine;

namespace Assets.game.scenes
{
    public interface IAppContext
    {
        void MainMenuScroll(int pageIndex);
        void SimulateCurrency(string currency, int amount, Vector3 point, CurrencyPositionType positionType);
    }
}
