// Written from its callers: the helpers of the report engine's Utils that its files call and that Utils.cs does not
// hold. Most hand on to the document library's Utils (C1.Xaml.Document.Utils); the reflection lookups with
// parameter types and the empty size are written here (the document library has none).
using System;
using System.IO;
using System.Reflection;
#if WINFORMS
using C1.Win.Interop;
using Point = C1.Win.Interop.Point;
using Size = C1.Win.Interop.Size;
using Rect = C1.Win.Interop.Rect;
#else
using Windows.Foundation;
#endif

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
    internal static partial class Utils
    {
        public static readonly Size ZeroSize = new Size(0, 0);
        public static readonly Rect ZeroRect = new Rect(0, 0, 0, 0);

        public static bool GetFlag(int flags, int mask)
        {
            return (flags & mask) != 0;
        }

        public static void SetFlag(ref int flags, int mask, bool value)
        {
            if (value)
                flags |= mask;
            else
                flags &= ~mask;
        }

        public static bool IsNull(object v)
        {
#if WINFORMS
            return C1.Win.BeldaTor.Utils.IsNull(v);
#else
            return C1.Xaml.Document.Utils.IsNull(v);
#endif
        }

        public static bool AreObjectsEqual(object v1, object v2)
        {
#if WINFORMS
            return C1.Win.BeldaTor.Utils.AreObjectsEqual(v1, v2);
#else
            return C1.Xaml.Document.Utils.AreObjectsEqual(v1, v2);
#endif
        }

        public static void CopyStream(Stream src, Stream dst)
        {
#if WINFORMS
            C1.Win.BeldaTor.Utils.CopyStream(src, dst);
#else
            C1.Xaml.Document.Utils.CopyStream(src, dst);
#endif
        }

        public static Type GetInterface(Type type, string interfaceName, bool ignoreCase)
        {
#if WINFORMS
            return C1.Win.BeldaTor.Utils.GetInterface(type, interfaceName, ignoreCase);
#else
            return C1.Xaml.Document.Utils.GetInterface(type, interfaceName, ignoreCase);
#endif
        }

        /// <summary>The constructor without parameters, public or not (null if none).</summary>
        public static ConstructorInfo GetParameterlessCtor(Type type)
        {
            return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
        }

        // The document library keeps its formatter internal and grants this assembly no InternalsVisibleTo: it is
        // reached by reflection.
#if WINFORMS
        private static readonly MethodInfo s_FormatValue = typeof(C1.Win.BeldaTor.Utils).GetMethod("FormatValueTalleRen",
#else
        private static readonly MethodInfo s_FormatValue = typeof(C1.Xaml.Document.Utils).GetMethod("FormatValueTalleRen",
#endif
            BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null,
            new[] { typeof(string), typeof(System.Globalization.CultureInfo), typeof(object) }, null);

        /// <summary>Formats a value with a format string of the report's (Basic-like) kind, through the document library.</summary>
        public static string FormatValueTalleRen(string fmt, System.Globalization.CultureInfo culture, object val)
        {
            try
            {
                return (string)s_FormatValue.Invoke(null, new object[] { fmt, culture, val });
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        /// <summary>The method with a name and exactly these parameter types (null if none).</summary>
        public static MethodInfo GetMethod(Type type, string name, BindingFlags flags, Type[] types)
        {
            try
            {
                return type.GetMethod(name, flags, null, types ?? Type.EmptyTypes, null);
            }
            catch (AmbiguousMatchException)
            {
                return null;
            }
        }

        /// <summary>The property (or indexer, with parameter types) with a name (null if none).</summary>
        public static PropertyInfo GetProperty(Type type, string name, BindingFlags flags, Type returnType, Type[] types)
        {
            try
            {
                return type.GetProperty(name, flags, null, returnType, types ?? Type.EmptyTypes, null);
            }
            catch (AmbiguousMatchException)
            {
                return null;
            }
        }
    }
}
