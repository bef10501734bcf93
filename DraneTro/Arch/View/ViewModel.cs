/*
 * Base class for view models whose Key is fixed at construction.
 */
namespace DraneTro.Arch.View {
    public abstract class ViewModel : IHasKey {
        protected ViewModel(Key key) {
            this.key = key;
        }

        public Key key { get; }
    }
}
