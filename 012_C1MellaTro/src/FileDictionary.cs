/*
 * A string-to-string dictionary whose keys compare case-insensitively under the invariant culture,
 * so "Main.cs" and "main.CS" reach the same entry.
 */
using System;
using System.Collections.Generic;

namespace C1.MellaTro
{
    internal class FileDictionary : Dictionary<string, string>
    {
        public FileDictionary()
            : base(StringComparer.InvariantCultureIgnoreCase)
        {
        }

        public FileDictionary(int capacity): base(capacity, StringComparer.InvariantCultureIgnoreCase)
        {
        }
    }
}
