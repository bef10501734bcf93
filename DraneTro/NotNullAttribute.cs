/*
 * Marker for fields, properties and parameters; it holds no data.
 */
using System;

namespace DraneTro {
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Parameter)]
    public sealed class NotNullAttribute : Attribute {
    }
}
