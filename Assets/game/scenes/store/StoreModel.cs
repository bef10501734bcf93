#region

using System.Linq;
using Assets.game.logic.storeRepo;
using Assets.game.views.store;
using DraneTro.Arch.View;
using DraneTro.Async;
using DraneTro.Arch.View.Primitives;
using DraneTro.Unity;
using UnityEngine;

#endregion

namespace Assets.game.scenes.store
{
    public class StoreModel : IStoreModel
    {
        private readonly StoreRepo m_storeRepo = Locator.Resolve<StoreRepo>();
        private IAtom<ICollectionViewModel> m_gridMem;

        /// <summary>
        /// The starter pack entry always comes first, followed by the repo items in order with
        /// their index, the time bonus, the no-ads offer and, in debug builds, the DEV buttons.
        /// Union removes duplicates by equality, and the grid is built once and cached in the atom.
        /// </summary>
        public ICollectionViewModel grid { get { return Atom.Of( ref m_gridMem, () => new CollectionViewModel( ()=> new IHasKey[] {new StoreStarterpackModel("starterpack")}.Union(m_storeRepo.items.Select((item, index) => new StorePurchaseModel(item.key, item, index))).Union(new IHasKey[] {new StoreBonusModel("bonus"), new StoreNoAdsModel("noads")}).Union(Debug.isDebugBuild ? new IHasKey[] {new StoreGodAdsToggleModel("godAds"), new StoreGodBonusRenewModel("godBonus"), new StoreGodStarterpackRenewModel("godStarterpack")} : new IHasKey[0]).ToArray() ) ); } }
    }
}
