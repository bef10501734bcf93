/*
 * Empty implementation of the main scroll model; it carries no data or behaviour.
 */
namespace Assets.game.views.MainScrollView
{
    public class MainScrollModel : IMainScrollModel
    {
    }
}
