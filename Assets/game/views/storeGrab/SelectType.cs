/*
 * Selection state of a store grab award: cannot be selected, can be selected, or is selected.
 */
namespace Assets.game.views.storeGrab
{
    public enum SelectType
    {
        Unselectable,
        Selectable,
        Selected
    }
}
