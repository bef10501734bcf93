/*
 * Kinds of quest requirement: Reach or Increase.
 */
namespace DraneTro.Quests {
    public enum RequerementType {
        Reach,
        Increase
    }
}
