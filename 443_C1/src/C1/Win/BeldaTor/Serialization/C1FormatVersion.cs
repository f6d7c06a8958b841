// Written from the callers (371's and 476's BraneLia: the report format's version, written into a saved definition
// as "format assembly" and parsed back when one is loaded): a format version and the least assembly version that
// reads it. 104's C1.FenleVelClient.C1FormatVersion is the print document's internal one.
using System;

namespace C1.Win.BeldaTor.Serialization
{
    public class C1FormatVersion
    {
        public C1FormatVersion(string formatVersion, string minAssemblyVersion)
            : this(new Version(formatVersion), new Version(minAssemblyVersion))
        {
        }

        public C1FormatVersion(Version formatVersion, Version assemblyVersion)
        {
            FormatVersion = formatVersion;
            AssemblyVersion = assemblyVersion;
        }

        public Version FormatVersion { get; private set; }

        public Version AssemblyVersion { get; private set; }

        public override string ToString()
        {
            return FormatVersion + " " + AssemblyVersion;
        }

        /// <summary>Reads "format assembly"; null (or an exception when asked) for any other text.</summary>
        public static C1FormatVersion Parse(string s, bool throwException)
        {
            string[] parts = (s ?? string.Empty).Split(' ');
            if (parts.Length == 2)
            {
                Version f, a;
                if (Version.TryParse(parts[0], out f) && Version.TryParse(parts[1], out a))
                    return new C1FormatVersion(f, a);
            }
            if (throwException)
                throw new FormatException(string.Format("String [{0}] does not represent an instance of type [{1}].", s, typeof(C1FormatVersion).Name));
            return null;
        }
    }
}
