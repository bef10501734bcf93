/*
 * Tab holder for the collection screen: three collection view models for knives, characters and
 * boxes, plus the chosen tab index.
 */
using System;
using DraneTro.Arch.View;
using DraneTro.Async;

namespace Assets.game.views.collection
{
    public class Collection : ICollection
    {
        public ICollectionViewModel knives { get; private set; }
        public ICollectionViewModel characters { get; private set; }
        public ICollectionViewModel boxes { get; private set; }
        public IMutableAtom<int> tab { get; private set; }

        public Collection(ICollectionViewModel knives, ICollectionViewModel characters, ICollectionViewModel boxes, Func<IAtomPullRequest<int>, int> tab)
        {
            this.knives = knives;
            this.characters = characters;
            this.boxes = boxes;
            // The tab index becomes a mutable atom built from the given pull function;
            // CollectionView writes the clicked tab's index into it.
            this.tab = Atom.New(tab);
        }
    }
}
