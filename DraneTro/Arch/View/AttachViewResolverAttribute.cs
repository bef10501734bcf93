/*
 * Class-level attribute that stores a resolver Type, read back through resolverType. The type is
 * not checked here.
 */
using System;

namespace DraneTro.Arch.View {
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AttachViewResolverAttribute : Attribute {
        public AttachViewResolverAttribute(Type resolverType) {
            this.resolverType = resolverType;
        }

        public Type resolverType { get; }
    }
}
