using Assets.game;
using Assets.game.logic.account;
using DraneTro.Storage;
using DraneTro.Unity;

namespace Tests.Logic {
    /// <summary>
    /// Registers storage on PlayerPrefs and the game's logic services from the data, as the start does.
    /// </summary>
    public abstract class LogicTestBase : TestBase {
        protected LogicTestBase() {
            Locator.Register<IStorage>(new PlayerPrefsStorage());
            LogicServices.Register();
        }

        protected static IAccount account => Locator.Resolve<IAccount>();

        protected static T Get<T>() => Locator.Resolve<T>();

        public override void Dispose() {
            LogicServices.Unregister();
            Locator.Unregister<IStorage>();
            base.Dispose();
        }
    }
}
