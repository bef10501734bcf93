/*
 * View model for one set, attached to the Set prefab; progress, canGrab and grabbed read the Sets
 * service each time they are accessed. Grab does nothing unless canGrab holds.
 */
using Assets.game.logic.sets;
using Assets.game.model.sets;
using Assets.game.views.collection;
using DraneTro.Arch.View;
using DraneTro.Localization;
using DraneTro.Unity;

namespace Assets.game.scenes.collection
{
    /// <summary>
    /// A set with its items; grabbing grants the award, then shows it.
    /// </summary>
    [AttachView("prefabs/collection/Set")]
    internal class SetModel : ViewModel, ISetModel
    {
        private readonly Sets m_sets = Locator.Resolve<Sets>();
        private readonly IAppRouter m_router = Locator.Resolve<IAppRouter>();
        private readonly SetDef m_def;

        public SetModel(SetDef def, ICollectionViewModel items)
            : base(def.key)
        {
            m_def = def;
            this.items = items;
        }

        /// <summary>
        /// Owned count over item count; for example, 3 of 5 items owned gives "3/5".
        /// </summary>
        public string progress { get { return $"{m_sets.OwnedCount(m_def)}/{m_def.items.Length}"; } }
        public bool canGrab { get { return m_sets.CanGrab(m_def); } }
        public bool grabbed { get { return m_sets.IsGrabbed(m_def); } }
        public ICollectionViewModel items { get; private set; }

        public void Grab()
        {
            // The award popup opens as an overlay after the future from Sets.Grab completes; Grab
            // itself returns nothing to wait on.
            if (canGrab)
                m_sets.Grab(m_def).Then(() => m_router.OpenGrab(Localization.Localize("YOUR_AWARD"), m_def.award, true));
        }
    }
}
