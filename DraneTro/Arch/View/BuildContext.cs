/*
 * A class with no members, so its instances carry no data.
 */
namespace DraneTro.Arch.View {
    public class BuildContext {
    }
}
