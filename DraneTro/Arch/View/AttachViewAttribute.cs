/*
 * Class-level attribute that stores a prefab path string, read back through prefabPath.
 */
using System;

namespace DraneTro.Arch.View {
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AttachViewAttribute : Attribute {
        public AttachViewAttribute(string prefabPath) {
            this.prefabPath = prefabPath;
        }

        public string prefabPath { get; }
    }
}
