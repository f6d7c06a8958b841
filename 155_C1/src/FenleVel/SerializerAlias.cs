// SerializerBase.Alias, in no part of this engine: a saveable type with its name and numeric id in saved documents,
// the entries of C1PrintDocument's and C1MultiDocument's alias tables (019's C1PrintDocument.cs, 018's
// C1MultiDocument.cs), which the serializers register.
using System;

namespace C1.FenleVel
{
    public abstract partial class SerializerBase
    {
        /// <summary>A type, the name saved documents give it and its numeric id (0: none).</summary>
        internal struct Alias
        {
            public Type Type;
            public string Name;
            public int Id;

            public Alias(Type type, string name, int id)
            {
                Type = type;
                Name = name;
                Id = id;
            }
        }
    }
}
