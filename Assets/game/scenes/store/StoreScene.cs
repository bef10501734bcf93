/*
 * Store screen scene, reported to analytics as "BankScreen". Its constructor shows a header with
 * gold, energy, ticket, settings and footer but no back button, then creates the Defines.UI.Store
 * view bound to a new StoreModel.
 */
#region

using Assets.game.views.store;
using DraneTro.Async;
using DraneTro.Unity;
using UnityEngine;

#endregion

namespace Assets.game.scenes.store
{
    #region

    #endregion

    internal sealed class StoreScene : SingleViewScene<StoreView, IStoreModel>
    {
        public override string analyticsName { get { return "BankScreen"; } }

        public StoreScene(Transform parent = null)
        {
            SetHeader
            (
                new HeaderState
                {
                    back = false,
                    gold = true,
                    energy = true,
                    ticket = true,
                    settings = true,
                    footer = true
                }
            );

            CreateView( Defines.UI.Store, new StoreModel(), null );
        }
    }
}
