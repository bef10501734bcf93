/*
 * Contract for models that build their contents under a given container Transform.
 */
using UnityEngine;

namespace DraneTro.Arch.View {
    public interface ICollectionViewModel {
        void Build(Transform container);
    }
}
