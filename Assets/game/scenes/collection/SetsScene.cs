/*
 * Builds the sets page as a collection of SetModel entries, each with its own collection of item
 * models made by the base class. The outer list comes from a function, so every evaluation creates
 * new SetModel objects. Each set's inner collection comes from Cached under the set key and is
 * reused.
 */
using System;
using System.Linq;
using Assets.game.logic.itemRepo;
using Assets.game.logic.sets;
using Assets.game.model.shared.award;
using Assets.game.views.collection;
using DraneTro.Arch.View;
using DraneTro.Unity;

namespace Assets.game.scenes.collection
{
    /// <summary>
    /// Hub page of the sets, each with its progress and its items, chosen as on the collection
    /// page.
    /// </summary>
    internal class SetsScene : BaseItemCollectionScene<CollectionHorizontalItemsView, ICollectionViewModel>
    {
        private readonly Sets m_sets = Locator.Resolve<Sets>();
        private readonly ItemRepo m_itemRepo = Locator.Resolve<ItemRepo>();

        public SetsScene(Action onChoice)
        {
            SetHeader(new HeaderState { back = false, gold = true, ticket = true, energy = true, settings = true, footer = true });

            CreateView(Defines.UI.Sets, new CollectionViewModel(() => m_sets.sets
                .Select(set => (IHasKey)new SetModel(set, Cached(set.key, () => new CollectionViewModel(
                    () => set.items.Select(item => CreateItem(item, onChoice)).ToArray(),
                    CollectionItemViewResolver.Instance))))
                .ToArray()));
        }

        private IHasKey CreateItem(AwardDef item, Action onChoice)
        {
            var def = m_itemRepo.GetItem(item);
            // Knife and Character have their own creators; any other award type is built as a box.
            switch (item.type)
            {
                case AwardType.Knife: return CreateKnife(def, onChoice);
                case AwardType.Character: return CreateCharacter(def, onChoice);
                default: return CreateBox(def, onChoice);
            }
        }
    }
}
