/*
 * Builds the collection screen where the player browses knives, characters and boxes. For each
 * category the constructor sets up two queries: one for items the account owns, in reverse order
 * of the account's list and mapped to repository definitions, and one for repository items flagged
 * visible in the collection that the account lacks. Each category view model joins its pair
 * owned-first. Every item gets the choice callback, which also runs when a purchase attempt
 * through TryToBuyItem completes. A small resolver maps item view models to UI prefab names.
 */
using Assets.game.commands;
using Assets.game.logic.account;
using Assets.game.logic.analytics;
using Assets.game.logic.itemRepo;
using Assets.game.model.item;
using Assets.game.model.shared.award;
using Assets.game.views.collection;
using DraneTro.Arch.View;
using DraneTro.Async;
using DraneTro.Unity;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.game.scenes.collection
{
    /// <summary>
    /// Сцена просмотра и выбора вещей из коллекции игрока.
    /// </summary>
    class CollectionScene : BaseItemCollectionScene<CollectionView, ICollection>
    {
        /// <inheritdoc />
        public override string analyticsName
        {
            get { return "CustomizationScreen"; }
        }

        private readonly ItemRepo m_itemRepo = Locator.Resolve<ItemRepo>();
        private readonly IAccount m_account = Locator.Resolve<IAccount>();
        private readonly Assets.game.logic.analytics.IAnalytics m_analytics = Locator.Resolve<Assets.game.logic.analytics.IAnalytics>();

        /// <summary>
        /// Each category keeps a revealed list of owned items and a hidden list of visible but
        /// unowned ones. The view models join them with Union, so a definition present in both
        /// appears once, in its owned position.
        /// </summary>
        private IAtom<IEnumerable<ItemDef>> m_revealedKnives;
        private IAtom<IEnumerable<ItemDef>> m_hiddenKnives;
        private IAtom<IEnumerable<ItemDef>> m_revealedCharacters;
        private IAtom<IEnumerable<ItemDef>> m_hiddenCharacters;
        private IAtom<IEnumerable<ItemDef>> m_revealedBoxes;
        private IAtom<IEnumerable<ItemDef>> m_hiddenBoxes;

        /// <summary>
        /// Handed to every item view model and also invoked after a buy attempt completes.
        /// </summary>
        private Action onChoice;


        /// <summary>
        /// Конструктор
        /// </summary>
        public CollectionScene(Action onChoice, Transform parent = null)
        {
            this.onChoice = onChoice;
            m_revealedKnives = Atom.Func(() =>
            {
                // Reverse flips the account's stored key order before each key is turned into a
                // definition through the repository.
                return m_account.knives.value
                    .Reverse()
                    .Select(o => m_itemRepo.GetKnife(o));
            });

            m_hiddenKnives = Atom.Func(() =>
            {
                // Only definitions flagged visibleInCollection and not owned go here. Owned items
                // come from the revealed list whatever their flag, so an owned item hidden from
                // the collection still shows.
                return m_itemRepo.GetKnives()
                    .Where(o => o.visibleInCollection)
                    .Where(o => !m_account.HasKnife(o.key));
            });

            m_revealedCharacters = Atom.Func(() =>
            {
                return m_account.characters.value
                    .Reverse()
                    .Select(o => m_itemRepo.GetCharacter(o));
            });

            m_hiddenCharacters = Atom.Func(() =>
            {
                return m_itemRepo.GetCharacters()
                    .Where(o => o.visibleInCollection)    
                    .Where(o => !m_account.HasCharacter(o.key));
            });

            m_revealedBoxes = Atom.Func(() =>
            {
                return m_account.boxes.value
                    .Reverse()
                    .Select(o => m_itemRepo.GetBox(o));
            });

            m_hiddenBoxes = Atom.Func(() =>
            {
                return m_itemRepo.GetBoxes()
                    .Where(o => o.visibleInCollection)
                    .Where(o => !m_account.HasBox(o.key));
            });

            SetHeader(new HeaderState { back = false, energy = true, gold = true, ticket = true , settings = true, footer = true});

            // The six atoms must already be assigned here, because the model built by this call
            // captures closures that read them.
            CreateView(Defines.UI.Collection, CreateCollectionModel(), parent);
        }

        protected override Future TryToBuyItem(ItemDef def, AwardDef award, Action onClick)
        {
            // onChoice is chained onto the base purchase future, so the caller hears about the
            // choice after the attempt finishes rather than at the tap.
            return base.TryToBuyItem(def, award, onClick).WhenComplete(() => onChoice.Invoke());
        }

        /// <summary>
        /// Индексация моделей представления.
        /// </summary>
        private ICollection CreateCollectionModel()
        {
            // The last argument handles tab selection. When a tab index is pulled, a
            // first-interaction event named after it is logged, for example index 2 logs
            // "collection_tab_2". Without a value the tab falls back to 0.
            return new Assets.game.views.collection.Collection(
                CreateKnives(),
                CreateCharacters(),
                CreateBoxes(),
                (IAtomPullRequest<int> next) =>
                {
                    if (next.hasValue)
                    {
                        m_analytics.FirstInteraction("collection_tab_" + next.value);
                    }

                    return next.GetValueOrDefault(0);
                });
        }

        private ICollectionViewModel CreateKnives()
        {
            // Obtained through Cached under the key "Knives". The item list is passed as a
            // function rather than a finished array, so it is built from the atoms' values
            // whenever the view model calls it.
            return Cached<CollectionViewModel>("Knives", () =>
            {
                return new CollectionViewModel(
                    () => m_revealedKnives.value.Union(m_hiddenKnives.value)
                        .Select(def => (IHasKey)CreateKnife(def, onChoice))
                        .ToArray(),
                    CollectionItemViewResolver.Instance);
            });
        }

        protected override void OnPause()
        {
        }

        private ICollectionViewModel CreateCharacters()
        {
            return Cached<CollectionViewModel>("Characters", () =>
            {
                return new CollectionViewModel(
                    () => m_revealedCharacters.value.Union(m_hiddenCharacters.value)
                        .Select(def => (IHasKey)CreateCharacter(def, onChoice))
                        .ToArray(),
                    CollectionItemViewResolver.Instance);
            });
        }

        private ICollectionViewModel CreateBoxes()
        {
            return Cached<CollectionViewModel>("Boxes", () =>
            {
                return new CollectionViewModel(
                    () => m_revealedBoxes.value.Union(m_hiddenBoxes.value)
                        .Select(def => (IHasKey)CreateBox(def, onChoice))
                        .ToArray(),
                    CollectionItemViewResolver.Instance);
            });
        }
    }

    /// <summary>
    /// Создает представление вещи в коллекции по описанию вещи.
    /// </summary>
    class CollectionItemViewResolver : IViewResolver
    {
        /// <summary>
        /// One shared resolver instance serves all three category view models.
        /// </summary>
        public static readonly IViewResolver Instance = new CollectionItemViewResolver();

        /// <inheritdoc/>
        public string Resolve(IHasKey model)
        {
            // Checks run in this order, so a model implementing several of these interfaces gets
            // the first matching prefab. A model matching none resolves to null.
            if (model is ICollectionKnifeViewModel) return Defines.UI.CollectionItem;
            if (model is ICollectionCurrencyViewModel) return Defines.UI.CollectionCurrency;
            if (model is ICollectionBonusViewModel) return Defines.UI.CollectionReward;
            return null;
        }
    }
}
