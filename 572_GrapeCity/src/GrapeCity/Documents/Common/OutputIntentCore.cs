// The two helpers of GrapeCity.Documents.Common.Util that OutputIntent (Pdf/OutputIntent.cs) calls to load the
// library's sRGB profile, written from that caller: a type's assembly, and the one manifest resource whose name ends
// with the given file name (src/Ex/Resources/sRGB.icm, embedded by the project).
using System;
using System.IO;
using System.Reflection;

namespace GrapeCity.Documents.Common
{
    internal static partial class Util
    {
        /// <summary>The assembly that declares the type.</summary>
        public static Assembly GetTypeAssembly(this Type type) => type.GetTypeInfo().Assembly;

        /// <summary>
        /// The stream of the assembly's manifest resource whose name ends with <paramref name="nameEnd"/> (ignoring
        /// case), or null when it has none.
        /// </summary>
        public static Stream GetResourceStreamEndsWith(Assembly assembly, string nameEnd)
        {
            foreach (var name in assembly.GetManifestResourceNames())
                if (name.EndsWith(nameEnd, StringComparison.OrdinalIgnoreCase))
                    return assembly.GetManifestResourceStream(name);
            return null;
        }
    }
}
