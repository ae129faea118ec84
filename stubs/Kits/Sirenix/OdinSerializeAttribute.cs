// Stand-in for the inspector kit's OdinSerialize attribute (Sirenix.Serialization).
using System;

namespace Sirenix.Serialization
{
    /// <summary>
    /// Marks a field the kit serializes although the engine would not.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class OdinSerializeAttribute : Attribute
    {
    }
}
