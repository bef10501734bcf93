/*
 * Set model: progress text, the can-grab and grabbed flags, its items, and a Grab action.
 */
using DraneTro.Arch.View;

namespace Assets.game.views.collection
{
    public interface ISetModel
    {
        string progress { get; }
        bool canGrab { get; }
        bool grabbed { get; }
        ICollectionViewModel items { get; }
        void Grab();
    }
}
