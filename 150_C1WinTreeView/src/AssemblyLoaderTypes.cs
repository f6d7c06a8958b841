// Written from their one caller, 354_BrateTra's AssemblyLoader (linked here, through which TreeModel loads the
// expression editor): the read-only view of the types it loaded and the exception it throws. Both stand in no part.
using System;
using System.Collections.Generic;

namespace C1.Reflection
{
    internal class TypeList
    {
        private readonly Dictionary<string, Type> _types;

        public TypeList(Dictionary<string, Type> types)
        {
            _types = types;
        }

        public Type this[string typeName]
        {
            get
            {
                Type type;
                return _types.TryGetValue(typeName, out type) ? type : null;
            }
        }
    }
}

internal class AssemblyLoadingException : Exception
{
    public AssemblyLoadingException(string message, AssemblyLoader loader)
        : this(message, loader, null)
    {
    }

    public AssemblyLoadingException(string message, AssemblyLoader loader, Exception inner)
        : base(message, inner)
    {
        Loader = loader;
    }

    public AssemblyLoader Loader { get; private set; }
}
