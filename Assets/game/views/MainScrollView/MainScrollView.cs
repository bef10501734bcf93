/*
 * View over the empty main scroll model; its only member is a scroll-snap component reference.
 */
using DraneTro.Arch.View;
using UnityEngine.UI.Extensions;

namespace Assets.game.views.MainScrollView
{
    public class MainScrollView : UIView<IMainScrollModel>
    {
        public ScrollSnap ScrollSnap;
    }
}
