/*
 * Maps a keyed model to a string.
 */
namespace DraneTro.Arch.View {
    public interface IViewResolver {
        string Resolve(IHasKey model);
    }
}
