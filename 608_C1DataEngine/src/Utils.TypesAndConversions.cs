/*
 * Type and conversion helpers for the engine's column storage. The static constructor fills
 * typeWeight, which GetMaxType uses to pick a common numeric type for several columns, while
 * IsSupportedType, IsConvertableType and ConvertType decide which .NET types are stored as is and
 * what the others become. Raw-pointer helpers follow: quicksorts that keep a row-index array in
 * step with the keys, element-wise converting Copy loops, and binary searches that find the
 * position range of values in a sorted column between BeginRead and EndRead. ConvertToDataType,
 * AllowNull and GetDefaultValue share one null scheme, in which a null becomes either the column's
 * NullValue or the type's minimum, held in an any value. StringToID and its variants turn a
 * column's index groups into long ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Reflection;

namespace C1.DataEngine
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal static partial class Utils
    {
        /// <summary>
        /// Ranks the eight numeric types from narrowest (char, weight 0) to widest (decimal, weight
        /// 7) in typeWeight. As a static constructor it runs once, before any static member of
        /// Utils is first used, so GetMaxType can rely on the table being filled.
        /// </summary>
        static Utils()
        {
            typeWeight = new Dictionary<Type, int>();
            Type[] supportedTypesPriority = new Type[] {
                typeof(char),
                typeof(byte),
                typeof(short),
                typeof(int),
                typeof(float),
                typeof(long),
                typeof(double),
                typeof(decimal)
            };
            for (int i = 0; i < supportedTypesPriority.Length; i++)
            {
                // The array position becomes the weight, so reordering the array changes which
                // type GetMaxType prefers.
                typeWeight[supportedTypesPriority[i]] = i;
            }
        }

        /// <summary>
        /// Removes the *.data files in folder and then the folder itself. With recursive set, every
        /// subfolder is handled first, so a parent is only deleted after its children have been
        /// emptied and removed.
        /// </summary>
        internal static void DeleteColumns(string folder, bool recursive = false)
        {
            // A missing folder is a no-op, not an error.
            if (!Directory.Exists(folder)) return;
            if (recursive)
            {
                string[] folders = Directory.GetDirectories(folder);
                foreach (var item in folders)
                {
                    DeleteColumns(item, recursive);
                }
            }

            // Only files with the .data extension are deleted; any other file keeps the folder
            // non-empty.
            var ps = Directory.GetFiles(folder, "*.data");
            foreach (var item in ps)
            {
                // A file that cannot be deleted, for example because it is still open, is skipped
                // silently and the loop goes on with the next one.
                try
                {
                    File.Delete(item);
                }
                catch
                { }
            }

            try
            {
                // Directory.Delete without the recursive flag fails on a non-empty folder; the
                // failure is swallowed, so the folder stays in place with whatever was left in it.
                Directory.Delete(folder);
            }
            catch
            { }
        }

        /// <summary>
        /// Expresses path relative to the directory relativeTo, using Uri to compute the relative
        /// reference and then converting it back to platform separators. Example on Windows: path
        /// C:\data\a\b.data with relativeTo C:\data gives a\b.data.
        /// </summary>
        internal static string GetRelativePath(string path, string relativeTo)
        {
            try
            {
                // An empty relativeTo or an empty path returns path as is; a null path throws on
                // Length and reaches the catch, which returns it as well.
                if (relativeTo == null || relativeTo.Length == 0 || path.Length == 0) return path;
                var uri = new Uri(path);
                // A path that parses as a URI of another scheme, such as http, yields an empty
                // string rather than the input.
                if (!uri.IsFile) return string.Empty;

                // Without a trailing separator Uri treats the last segment of relativeTo as a file
                // name and resolves against its parent, so C:\data would give data\a\b.data
                // instead of a\b.data.
                string dir = relativeTo.Last() != Path.DirectorySeparatorChar ? relativeTo + Path.DirectorySeparatorChar : relativeTo;
                var result = new Uri(dir).MakeRelativeUri(uri);
                // When the two paths share no root, for example on different drives,
                // MakeRelativeUri returns an absolute URI and its local path is returned in full.
                if (result.IsAbsoluteUri) return result.LocalPath;
                // A relative URI is percent-encoded and uses forward slashes, so it is unescaped
                // and its separators replaced; a space that came out as %20 is restored.
                string s = Uri.UnescapeDataString(result.ToString());
                s = s.Replace('/', Path.DirectorySeparatorChar);
                return s;
            }
            catch
            {
                // Any parsing failure, such as a relative path that the Uri constructor rejects,
                // falls back to the unchanged path.
                return path;
            }
        }

        /// <summary>
        /// Creates the operation named by info.OperationFullName through reflection, using the
        /// public constructor whose parameter types equal types and passing args to it. Returns
        /// null when the type or such a constructor is not found, or when the created object does
        /// not implement IOperation. An exception thrown inside the constructor arrives wrapped in
        /// TargetInvocationException.
        /// </summary>
        internal static IOperation GetOperation(Metadata.ColumnInfo info, Type[] types, object[] args)
        {
            // Type.GetType finds a type by bare full name only in the calling assembly or the core
            // library; types from other assemblies need an assembly-qualified name here.
            Type type = Type.GetType(info.OperationFullName);
            if (type == null) return null;
            var constr = type.GetConstructor(types);
            if (constr == null) return null;
            return constr.Invoke(args) as IOperation;
        }

        /// <summary>
        /// Resolves the type by name and looks for a static Deserialize method on it or a base
        /// type; a name that does not resolve returns null.
        /// </summary>
        internal static MethodInfo GetDeserializeMethod(string operationClassName)
        {
            Type type = Type.GetType(operationClassName);
            return GetDeserializeMethod(type);
        }
        /// <summary>
        /// Walks up the base-type chain until a public static method named Deserialize is found,
        /// and returns null once it has passed object.
        /// </summary>
        internal static MethodInfo GetDeserializeMethod(Type type)
        {
            if (type == null) return null;
            // GetMethod with the default binding flags does not return static methods declared on
            // base types, which is why the search climbs BaseType itself; an instance Deserialize
            // found here is passed over. Several public Deserialize overloads on one type make
            // GetMethod throw AmbiguousMatchException.
            var method = type.GetMethod("Deserialize");
            if (method != null && method.IsStatic) return method;
            return GetDeserializeMethod(type.GetTypeInfo().BaseType);
        }

        /// <summary>
        /// Reads FullOriginalName of each column in order, unlike the MultiColumn overload, which
        /// reads FullName; the result has one entry per column.
        /// </summary>
        internal static string[] GetColumnNames(Column[] columns)
        {
            string[] names = new string[columns.Length];
            for (int i = 0; i < columns.Length; i++)
                names[i] = columns[i].FullOriginalName;
            return names;
        }
        public static string[] GetColumnNames(MultiColumn column)
        {
            string[] names = new string[column.Columns.Length];
            for (int i = 0; i < column.Columns.Length; i++)
                names[i] = column.Columns[i].FullName;
            return names;
        }
        /// <summary>
        /// A BaseIndex yields a one-element array holding its Name, a BaseIndex2 yields the names
        /// of its Values columns, and any other index yields null, which callers have to handle.
        /// </summary>
        public static string[] GetColumnNames(IIndex index)
        {
            if (index is BaseIndex)
                return new string[] { index.Name };
            if (index is BaseIndex2)
                return GetColumnNames((index as BaseIndex2).Values);
            return null;
        }
        /// <summary>
        /// Looks up each name in meta by full name; the result is parallel to columnNames, position
        /// for position.
        /// </summary>
        internal static ColumnImpl[] GetColumns(Metadata meta, string[] columnNames)
        {
            ColumnImpl[] cols = new ColumnImpl[columnNames.Length];
            for (int i = 0; i < columnNames.Length; i++)
                cols[i] = meta.FindByFullname(columnNames[i]);
            return cols;
        }

        /// <summary>
        /// Classifies by TypeCode, so bool counts as an integer while char and decimal do not. An
        /// enum reports the code of its underlying type and so counts as an integer, and a null
        /// type gives TypeCode.Empty and false.
        /// </summary>
        public static bool IsInteger(Type type)
        {
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean:
                case TypeCode.Byte:
                case TypeCode.Int16:
                case TypeCode.Int32:
                case TypeCode.Int64:
                case TypeCode.SByte:
                case TypeCode.UInt16:
                case TypeCode.UInt32:
                case TypeCode.UInt64:
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Only float and double; decimal is not treated as floating point here.
        /// </summary>
        public static bool IsFloat(Type type)
        {
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Double:
                case TypeCode.Single:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the marshaled, unmanaged size, which differs from the managed size for some
        /// types: char marshals to 1 byte and bool to 4, which is why GetTypeSize handles those two
        /// itself. Types that cannot be marshaled, such as generic ones, make Marshal.SizeOf throw
        /// ArgumentException.
        /// </summary>
        public static int SizeOf(Type type)
        {
            return Marshal.SizeOf(type);
        }

        /// <summary>
        /// The types a column can store directly, checked by exact type, so a nullable form such as
        /// int? is not accepted. The types listed in IsConvertableType are absent here and go
        /// through ConvertType first.
        /// </summary>
        public static bool IsSupportedType(Type type)
        {
            if (type == typeof(long)) return true;
            if (type == typeof(int)) return true;
            if (type == typeof(short)) return true;
            if (type == typeof(byte)) return true;
            if (type == typeof(char)) return true;
            if (type == typeof(float)) return true;
            if (type == typeof(double)) return true;
            if (type == typeof(decimal)) return true;
            if (type == typeof(bool)) return true;
            if (type == typeof(string)) return true;
            if (type == typeof(DateTime)) return true;
            if (type == typeof(Guid)) return true;
            if (type == typeof(sbyte)) return true;
            return false;
        }
        /// <summary>
        /// Types that are not stored as they are but have a stored counterpart in ConvertType; each
        /// type that returns true here maps to a type IsSupportedType accepts.
        /// </summary>
        public static bool IsConvertableType(Type type)
        {
            if (type == typeof(ushort)) return true;
            if (type == typeof(uint)) return true;
            if (type == typeof(ulong)) return true;
            if (type == typeof(TimeSpan)) return true;
            if (type == typeof(DateTimeOffset)) return true;
            if (type == typeof(byte[])) return true;
            return false;
        }
        /// <summary>
        /// Maps each convertible type to a supported one wide enough for its range: ushort up to
        /// 65535 fits int, uint up to 4294967295 fits long, and ulong up to 18446744073709551615
        /// exceeds long and so goes to decimal. TimeSpan becomes long, DateTimeOffset becomes
        /// DateTime and byte[] becomes string; any other type is returned unchanged.
        /// </summary>
        public static Type ConvertType(Type type)
        {
            if (type == typeof(ushort)) return typeof(int);
            if (type == typeof(uint)) return typeof(long);
            if (type == typeof(ulong)) return typeof(decimal);
            if (type == typeof(TimeSpan)) return typeof(long);
            if (type == typeof(DateTimeOffset)) return typeof(DateTime);
            if (type == typeof(byte[])) return typeof(string);
            return type;
        }

        /// <summary>
        /// Bytes per value used for sizing. string and byte[] are counted as a fixed 32 bytes
        /// whatever their length, Guid as 16 and TimeSpan as 8, and the remaining primitive types
        /// as their marshaled size.
        /// </summary>
        public static int GetTypeSize(Type type)
        {
            if (type == typeof(string)) return 32;
            // sizeof gives the managed sizes, 2 for char and 1 for bool, instead of the marshaled
            // 1 and 4 that SizeOf would report.
            if (type == typeof(char)) return sizeof(char);
            if (type == typeof(bool)) return sizeof(bool);
            if (type == typeof(Guid)) return 16;
            // DateTimeOffset is sized as DateTime, matching its ConvertType target; the size goes
            // through SizeCalculator, which falls back to a proxy struct if Marshal.SizeOf rejects
            // the type.
            if (type == typeof(DateTime) || type == typeof(DateTimeOffset)) return SizeCalculator.SizeOf<DateTime>();
            if (type == typeof(TimeSpan)) return 8;
            if (type == typeof(byte[])) return 32;
            return SizeOf(type);
        }

        /// <summary>
        /// Picks one type able to hold the values of all given columns: the type with the highest
        /// typeWeight, widened to double when integer and floating-point columns are mixed.
        /// Example: int (3) and float (4) pick float first, then the mix turns it into double; long
        /// (5) and float (4) also end as double. An empty array returns null.
        /// </summary>
        public static Type GetMaxType(ColumnImpl[] columns)
        {
            Type maxType = null;
            int maxValue = -1;
            bool hasFloat = false;
            bool hasInteger = false;
            for (int i = 0; i < columns.Length; i++)
            {
                // decimal has the top weight, so the scan stops at the first decimal column
                // without looking further.
                if (columns[i].Type == typeof(decimal)) return columns[i].Type;
                if (IsFloat(columns[i].Type)) hasFloat = true;
                if (IsInteger(columns[i].Type)) hasInteger = true;
                // The indexer throws KeyNotFoundException for a column type outside the eight
                // weighted types, such as bool or string.
                int value = typeWeight[columns[i].Type];
                if (value > maxValue)
                {
                    maxValue = value;
                    maxType = columns[i].Type;
                }
            }
            // char is neither integer nor float for these flags, so char together with float stays
            // float.
            if (hasInteger && hasFloat) maxType = typeof(double);
            return maxType;
        }

        /// <summary>
        /// n + (n - 1) + (n - 2) + ... + 3 + 2 + 1 = n * (n + 1) / 2
        /// </summary>
        public static long SumN(long n)
        {
            // Example: SumN(4) = 4 * 5 / 2 = 10. The product n * (n + 1) is formed before the
            // division, so in the default unchecked context it wraps once n exceeds about 3.03e9.
            return n * (n + 1) / 2;
        }

        /// <summary>
        /// Always return positive mod
        /// </summary>
        public static int Mod(int a, int b)
        {
            // Adding b lifts a negative remainder into range before the final %: Mod(-7, 3) is (-1
            // + 3) % 3 = 2. For a positive b the result lies in 0 to b - 1; b = 0 throws
            // DivideByZeroException.
            return ((a % b) + b) % b;
        }

        /// <summary>
        /// In-place quicksort of arrayToSort over the inclusive range low to high, swapping ind in
        /// step so that ind[p] keeps naming the row whose key now sits at p. Callers pass a valid,
        /// non-empty range. Equal keys may change their relative order, so the sort is not stable.
        /// </summary>
        internal static unsafe void sort(long* arrayToSort, long* ind, int low, int high)
        {
            int i = low;
            int j = high;
            long t;
            // x holds the pivot's value rather than its position, so the pivot element itself can
            // move during the swaps without changing what the scans compare against.
            long x = arrayToSort[(i + j) / 2];
            do
            {
                while (arrayToSort[i] < x) i++;
                while (arrayToSort[j] > x) j--;
                // i has stopped at a key not below the pivot and j at a key not above it, so
                // swapping the two puts each on its correct side.
                if (i <= j)
                {
                    t = arrayToSort[i];
                    arrayToSort[i] = arrayToSort[j];
                    arrayToSort[j] = t;

                    t = ind[i];
                    ind[i] = ind[j];
                    ind[j] = t;
                    // Stepping past a swapped pair makes progress even when both keys equal the
                    // pivot, so a long run of duplicates still ends the loop.
                    i++;
                    j--;
                }
            } while (i <= j);
            // After the loop j is below i; keys in low to j are at most the pivot and keys in i to
            // high at least the pivot. Each side is recursed only when it spans two or more
            // elements.
            if (low < j) sort(arrayToSort, ind, low, j);
            if (i < high) sort(arrayToSort, ind, i, high);
        }
        /// <summary>
        /// Same partitioning as the long overload, with int keys and the long index array swapped
        /// alongside.
        /// </summary>
        internal unsafe static void sort(int* arrayToSort, long* ind, int low, int high)
        {
            int i = low;
            int j = high;
            int t;
            int x = arrayToSort[(i + j) / 2];
            do
            {
                while (arrayToSort[i] < x) i++;
                while (arrayToSort[j] > x) j--;
                if (i <= j)
                {
                    t = arrayToSort[i];
                    arrayToSort[i] = arrayToSort[j];
                    arrayToSort[j] = t;

                    long tmp = ind[i];
                    ind[i] = ind[j];
                    ind[j] = tmp;

                    i++;
                    j--;
                }
            } while (i <= j);
            if (low < j) sort(arrayToSort, ind, low, j);
            if (i < high) sort(arrayToSort, ind, i, high);
        }
        /// <summary>
        /// short keys compare as signed 16-bit values, so -1 sorts before 0.
        /// </summary>
        internal unsafe static void sort(short* arrayToSort, long* ind, int low, int high)
        {
            int i = low;
            int j = high;
            short t;
            short x = arrayToSort[(i + j) / 2];
            do
            {
                while (arrayToSort[i] < x) i++;
                while (arrayToSort[j] > x) j--;
                if (i <= j)
                {
                    t = arrayToSort[i];
                    arrayToSort[i] = arrayToSort[j];
                    arrayToSort[j] = t;

                    long tmp = ind[i];
                    ind[i] = ind[j];
                    ind[j] = tmp;

                    i++;
                    j--;
                }
            } while (i <= j);
            if (low < j) sort(arrayToSort, ind, low, j);
            if (i < high) sort(arrayToSort, ind, i, high);
        }
        /// <summary>
        /// Signed bytes sort from -128 up to 127.
        /// </summary>
        internal unsafe static void sort(sbyte* arrayToSort, long* ind, int low, int high)
        {
            int i = low;
            int j = high;
            sbyte t;
            sbyte x = arrayToSort[(i + j) / 2];
            do
            {
                while (arrayToSort[i] < x) i++;
                while (arrayToSort[j] > x) j--;
                if (i <= j)
                {
                    t = arrayToSort[i];
                    arrayToSort[i] = arrayToSort[j];
                    arrayToSort[j] = t;

                    long tmp = ind[i];
                    ind[i] = ind[j];
                    ind[j] = tmp;

                    i++;
                    j--;
                }
            } while (i <= j);
            if (low < j) sort(arrayToSort, ind, low, j);
            if (i < high) sort(arrayToSort, ind, i, high);
        }
        /// <summary>
        /// Unsigned bytes sort from 0 up to 255, so the byte 200 comes after 100, while in the
        /// sbyte overload the same bits read as -56 and come first.
        /// </summary>
        internal unsafe static void sort(byte* arrayToSort, long* ind, int low, int high)
        {
            int i = low;
            int j = high;
            byte t;
            byte x = arrayToSort[(i + j) / 2];
            do
            {
                while (arrayToSort[i] < x) i++;
                while (arrayToSort[j] > x) j--;
                if (i <= j)
                {
                    t = arrayToSort[i];
                    arrayToSort[i] = arrayToSort[j];
                    arrayToSort[j] = t;

                    long tmp = ind[i];
                    ind[i] = ind[j];
                    ind[j] = tmp;

                    i++;
                    j--;
                }
            } while (i <= j);
            if (low < j) sort(arrayToSort, ind, low, j);
            if (i < high) sort(arrayToSort, ind, i, high);
        }
        /// <summary>
        /// Characters are ordered by UTF-16 code unit, not by culture, so 'Z' (90) sorts before 'a'
        /// (97).
        /// </summary>
        internal unsafe static void sort(char* arrayToSort, long* ind, int low, int high)
        {
            int i = low;
            int j = high;
            char t;
            char x = arrayToSort[(i + j) / 2];
            do
            {
                while (arrayToSort[i] < x) i++;
                while (arrayToSort[j] > x) j--;
                if (i <= j)
                {
                    t = arrayToSort[i];
                    arrayToSort[i] = arrayToSort[j];
                    arrayToSort[j] = t;

                    long tmp = ind[i];
                    ind[i] = ind[j];
                    ind[j] = tmp;

                    i++;
                    j--;
                }
            } while (i <= j);
            if (low < j) sort(arrayToSort, ind, low, j);
            if (i < high) sort(arrayToSort, ind, i, high);
        }
        /// <summary>
        /// Ordered by the numeric &lt; and &gt; operators; every comparison involving NaN is false
        /// in both directions.
        /// </summary>
        internal unsafe static void sort(double* arrayToSort, long* ind, int low, int high)
        {
            int i = low;
            int j = high;
            double t;
            var x = arrayToSort[(i + j) / 2];
            do
            {
                while (arrayToSort[i] < x) i++;
                while (arrayToSort[j] > x) j--;
                if (i <= j)
                {
                    t = arrayToSort[i];
                    arrayToSort[i] = arrayToSort[j];
                    arrayToSort[j] = t;

                    long tmp = ind[i];
                    ind[i] = ind[j];
                    ind[j] = tmp;

                    i++;
                    j--;
                }
            } while (i <= j);
            if (low < j) sort(arrayToSort, ind, low, j);
            if (i < high) sort(arrayToSort, ind, i, high);
        }
        /// <summary>
        /// Same scheme as the double overload, for float keys.
        /// </summary>
        internal unsafe static void sort(float* arrayToSort, long* ind, int low, int high)
        {
            int i = low;
            int j = high;
            float t;
            var x = arrayToSort[(i + j) / 2];
            do
            {
                while (arrayToSort[i] < x) i++;
                while (arrayToSort[j] > x) j--;
                if (i <= j)
                {
                    t = arrayToSort[i];
                    arrayToSort[i] = arrayToSort[j];
                    arrayToSort[j] = t;

                    long tmp = ind[i];
                    ind[i] = ind[j];
                    ind[j] = tmp;

                    i++;
                    j--;
                }
            } while (i <= j);
            if (low < j) sort(arrayToSort, ind, low, j);
            if (i < high) sort(arrayToSort, ind, i, high);
        }
        /// <summary>
        /// decimal keys compare numerically, so 1.0 and 1.00 count as equal and may end in either
        /// order.
        /// </summary>
        internal unsafe static void sort(decimal* arrayToSort, long* ind, int low, int high)
        {
            int i = low;
            int j = high;
            decimal t;
            var x = arrayToSort[(i + j) / 2];
            do
            {
                while (arrayToSort[i] < x) i++;
                while (arrayToSort[j] > x) j--;
                if (i <= j)
                {
                    t = arrayToSort[i];
                    arrayToSort[i] = arrayToSort[j];
                    arrayToSort[j] = t;

                    long tmp = ind[i];
                    ind[i] = ind[j];
                    ind[j] = tmp;

                    i++;
                    j--;
                }
            } while (i <= j);
            if (low < j) sort(arrayToSort, ind, low, j);
            if (i < high) sort(arrayToSort, ind, i, high);
        }

        /// <summary>
        /// Indirect quicksort: a is left untouched and only ind is permuted, until a[ind[low]]
        /// through a[ind[high]] are in ascending order. Positions are long, so the range can exceed
        /// int.MaxValue slots.
        /// </summary>
        internal unsafe static void sort2(long* a, long* ind, long low, long high, StringIndexComparer comparer)
        {
            long i = low;
            long j = high;
            long t;
            // The pivot is the key of the row named in the middle slot, read once before ind is
            // reordered.
            var x = a[ind[(i + j) / 2]];
            do
            {
                // With a comparer the long values are ordered by comparer.Compare instead of
                // numerically; without one, plain numeric order applies.
                if (comparer != null)
                {
                    while (comparer.Compare(a[ind[i]], x) < 0) i++;
                    while (comparer.Compare(a[ind[j]], x) > 0) j--;
                }
                else
                {
                    while (a[ind[i]] < x) i++;
                    while (a[ind[j]] > x) j--;
                }
                if (i <= j)
                {
                    // Only row numbers move; the key arrays keep their layout, which lets the
                    // multi-key sort read several columns through the same ind.
                    t = ind[i];
                    ind[i] = ind[j];
                    ind[j] = t;

                    i++;
                    j--;
                }
            } while (i <= j);
            // Same recursion rule as sort: a side is sorted only while it still spans two or more
            // slots.
            if (low < j) sort2(a, ind, low, j, comparer);
            if (i < high) sort2(a, ind, i, high, comparer);
        }
        /// <summary>
        /// int keys read through ind, in numeric order.
        /// </summary>
        internal unsafe static void sort2(int* a, long* ind, long low, long high, StringIndexComparer comparer)
        {
            long i = low;
            long j = high;
            long t;
            int x = a[ind[(i + j) / 2]];
            do
            {
                while (a[ind[i]] < x) i++;
                while (a[ind[j]] > x) j--;
                if (i <= j)
                {
                    t = ind[i];
                    ind[i] = ind[j];
                    ind[j] = t;

                    i++;
                    j--;
                }
            } while (i <= j);
            if (low < j) sort2(a, ind, low, j, comparer);
            if (i < high) sort2(a, ind, i, high, comparer);
        }
        /// <summary>
        /// short keys read through ind, in signed numeric order.
        /// </summary>
        internal unsafe static void sort2(short* a, long* ind, long low, long high, StringIndexComparer comparer)
        {
            long i = low;
            long j = high;
            long t;
            var x = a[ind[(i + j) / 2]];
            do
            {
                while (a[ind[i]] < x) i++;
                while (a[ind[j]] > x) j--;
                if (i <= j)
                {
                    t = ind[i];
                    ind[i] = ind[j];
                    ind[j] = t;

                    i++;
                    j--;
                }
            } while (i <= j);
            if (low < j) sort2(a, ind, low, j, comparer);
            if (i < high) sort2(a, ind, i, high, comparer);
        }
        /// <summary>
        /// sbyte keys read through ind, from -128 to 127.
        /// </summary>
        internal unsafe static void sort2(sbyte* a, long* ind, long low, long high, StringIndexComparer comparer)
        {
            long i = low;
            long j = high;
            long t;
            var x = a[ind[(i + j) / 2]];
            do
            {
                while (a[ind[i]] < x) i++;
                while (a[ind[j]] > x) j--;
                if (i <= j)
                {
                    t = ind[i];
                    ind[i] = ind[j];
                    ind[j] = t;

                    i++;
                    j--;
                }
            } while (i <= j);
            if (low < j) sort2(a, ind, low, j, comparer);
            if (i < high) sort2(a, ind, i, high, comparer);
        }
        /// <summary>
        /// byte keys read through ind, from 0 to 255.
        /// </summary>
        internal unsafe static void sort2(byte* a, long* ind, long low, long high, StringIndexComparer comparer)
        {
            long i = low;
            long j = high;
            long t;
            var x = a[ind[(i + j) / 2]];
            do
            {
                while (a[ind[i]] < x) i++;
                while (a[ind[j]] > x) j--;
                if (i <= j)
                {
                    t = ind[i];
                    ind[i] = ind[j];
                    ind[j] = t;

                    i++;
                    j--;
                }
            } while (i <= j);
            if (low < j) sort2(a, ind, low, j, comparer);
            if (i < high) sort2(a, ind, i, high, comparer);
        }
        /// <summary>
        /// char keys read through ind, by UTF-16 code unit.
        /// </summary>
        internal unsafe static void sort2(char* a, long* ind, long low, long high, StringIndexComparer comparer)
        {
            long i = low;
            long j = high;
            long t;
            var x = a[ind[(i + j) / 2]];
            do
            {
                while (a[ind[i]] < x) i++;
                while (a[ind[j]] > x) j--;
                if (i <= j)
                {
                    t = ind[i];
                    ind[i] = ind[j];
                    ind[j] = t;

                    i++;
                    j--;
                }
            } while (i <= j);
            if (low < j) sort2(a, ind, low, j, comparer);
            if (i < high) sort2(a, ind, i, high, comparer);
        }
        /// <summary>
        /// double keys read through ind; comparisons involving NaN are false in both directions.
        /// </summary>
        internal unsafe static void sort2(double* a, long* ind, long low, long high, StringIndexComparer comparer)
        {
            long i = low;
            long j = high;
            long t;
            var x = a[ind[(i + j) / 2]];
            do
            {
                while (a[ind[i]] < x) i++;
                while (a[ind[j]] > x) j--;
                if (i <= j)
                {
                    t = ind[i];
                    ind[i] = ind[j];
                    ind[j] = t;

                    i++;
                    j--;
                }
            } while (i <= j);
            if (low < j) sort2(a, ind, low, j, comparer);
            if (i < high) sort2(a, ind, i, high, comparer);
        }
        /// <summary>
        /// float keys read through ind, in numeric order.
        /// </summary>
        internal unsafe static void sort2(float* a, long* ind, long low, long high, StringIndexComparer comparer)
        {
            long i = low;
            long j = high;
            long t;
            var x = a[ind[(i + j) / 2]];
            do
            {
                while (a[ind[i]] < x) i++;
                while (a[ind[j]] > x) j--;
                if (i <= j)
                {
                    t = ind[i];
                    ind[i] = ind[j];
                    ind[j] = t;

                    i++;
                    j--;
                }
            } while (i <= j);
            if (low < j) sort2(a, ind, low, j, comparer);
            if (i < high) sort2(a, ind, i, high, comparer);
        }
        /// <summary>
        /// decimal keys read through ind, compared numerically, so 2.0 and 2.00 are equal.
        /// </summary>
        internal unsafe static void sort2(decimal* a, long* ind, long low, long high, StringIndexComparer comparer)
        {
            long i = low;
            long j = high;
            long t;
            var x = a[ind[(i + j) / 2]];
            do
            {
                while (a[ind[i]] < x) i++;
                while (a[ind[j]] > x) j--;
                if (i <= j)
                {
                    t = ind[i];
                    ind[i] = ind[j];
                    ind[j] = t;

                    i++;
                    j--;
                }
            } while (i <= j);
            if (low < j) sort2(a, ind, low, j, comparer);
            if (i < high) sort2(a, ind, i, high, comparer);
        }

        /// <summary>
        /// Multi-key sort. The first key sorts the whole [low, high] range of ind. Each later key k
        /// then sorts only the runs in which all earlier keys are equal, giving lexicographic order by
        /// key 0, then key 1, and so on. All keys are read through ind, so no column data moves.
        /// </summary>
        internal unsafe static void sort(byte*[] arrayToSort, long* ind, long low, long high, Type[] types, StringIndexComparer[] comparers)
        {
            // h starts at high so that the first key, whose pass never calls RunEnd, sorts the
            // whole range in one call.
            long l = low;
            long h = high;
            // Example with keys A and B: rows with A = 1, 2, 1 and B = 9, 5, 3 are first sorted by
            // A, leaving slots 0 and 1 with A = 1; RunEnd finds that run and the B pass sorts
            // inside it, giving (1, 3), (1, 9), (2, 5).
            for (int k = 0; k < types.Length; k++)
            {
                // Each key restarts its scan from low; the h left by the previous key is replaced
                // by RunEnd before it is used.
                l = low;
                if (types[k] == typeof(long))
                {
                    // A run that starts at high has one row and needs no sorting, hence the strict
                    // l < high.
                    while (l < high)
                    {
                        // For a later key, the run is measured on the earlier key columns. This
                        // works only because they have already been sorted over this range.
                        if (k > 0) h = RunEnd(arrayToSort, ind, l, high, types, comparers, k);
                        // A run of one row, h equal to l, is left as it is.
                        if ((h - l) > 0) sort2((long*)arrayToSort[k], ind, l, h, comparers[k]);
                        // The next run starts right after this one; for the first key this ends
                        // the loop at once, since h is high.
                        l = h + 1;
                    }
                    // Each key matches one type branch; continue moves to the next key without
                    // testing the remaining types.
                    continue;
                }
                if (types[k] == typeof(int))
                {
                    while (l < high)
                    {
                        if (k > 0) h = RunEnd(arrayToSort, ind, l, high, types, comparers, k);
                        if ((h - l) > 0) sort2((int*)arrayToSort[k], ind, l, h, comparers[k]);
                        l = h + 1;
                    }
                    continue;
                }
                if (types[k] == typeof(short))
                {
                    while (l < high)
                    {
                        if (k > 0) h = RunEnd(arrayToSort, ind, l, high, types, comparers, k);
                        if ((h - l) > 0) sort2((short*)arrayToSort[k], ind, l, h, comparers[k]);
                        l = h + 1;
                    }
                    continue;
                }
                if (types[k] == typeof(sbyte))
                {
                    while (l < high)
                    {
                        if (k > 0) h = RunEnd(arrayToSort, ind, l, high, types, comparers, k);
                        if ((h - l) > 0) sort2((sbyte*)arrayToSort[k], ind, l, h, comparers[k]);
                        l = h + 1;
                    }
                    continue;
                }
                if (types[k] == typeof(byte))
                {
                    while (l < high)
                    {
                        if (k > 0) h = RunEnd(arrayToSort, ind, l, high, types, comparers, k);
                        // No cast is needed, as arrayToSort already holds byte pointers.
                        if ((h - l) > 0) sort2(arrayToSort[k], ind, l, h, comparers[k]);
                        l = h + 1;
                    }
                    continue;
                }
                if (types[k] == typeof(char))
                {
                    while (l < high)
                    {
                        if (k > 0) h = RunEnd(arrayToSort, ind, l, high, types, comparers, k);
                        if ((h - l) > 0) sort2((char*)arrayToSort[k], ind, l, h, comparers[k]);
                        l = h + 1;
                    }
                    continue;
                }
                if (types[k] == typeof(double))
                {
                    while (l < high)
                    {
                        if (k > 0) h = RunEnd(arrayToSort, ind, l, high, types, comparers, k);
                        if ((h - l) > 0) sort2((double*)arrayToSort[k], ind, l, h, comparers[k]);
                        l = h + 1;
                    }
                    continue;
                }
                if (types[k] == typeof(float))
                {
                    while (l < high)
                    {
                        if (k > 0) h = RunEnd(arrayToSort, ind, l, high, types, comparers, k);
                        if ((h - l) > 0) sort2((float*)arrayToSort[k], ind, l, h, comparers[k]);
                        l = h + 1;
                    }
                    continue;
                }
                // A key of any type outside these branches gets no sorting pass.
                if (types[k] == typeof(decimal))
                {
                    while (l < high)
                    {
                        if (k > 0) h = RunEnd(arrayToSort, ind, l, high, types, comparers, k);
                        if ((h - l) > 0) sort2((decimal*)arrayToSort[k], ind, l, h, comparers[k]);
                        l = h + 1;
                    }
                    continue;
                }
            }
        }

        /// <summary>
        /// Returns the last index of the run starting at l in which every key before k keeps the
        /// value at row ind[l]. The run is bounded by high.
        /// </summary>
        private static unsafe long RunEnd(byte*[] keys, long* ind, long l, long high, Type[] types, StringIndexComparer[] comparers, int k)
        {
            long h = l;
            // Scans linearly against the run's first row, so a run of m rows costs about m calls
            // to SameKeys; the result is l itself when the very next row already differs.
            while (h < high && SameKeys(keys, ind[l], ind[h + 1], k, types, comparers))
                h++;
            return h;
        }

        /// <summary>
        /// Marks col as nullable and stores nullValue in the longValue field of a fresh any.
        /// ConvertToDataType reads the same field back when it meets null or DBNull, so the field
        /// filled here has to match the overload later used to convert values for this column.
        /// </summary>
        public static void AllowNull(ColumnImpl col, long nullValue)
        {
            var any = new any();
            any.longValue = nullValue;
            col.AllowNull = true;
            col.NullValue = any;
        }
        /// <summary>
        /// Same as the long overload, storing the null in intValue.
        /// </summary>
        public static void AllowNull(ColumnImpl col, int nullValue)
        {
            var any = new any();
            any.intValue = nullValue;
            col.AllowNull = true;
            col.NullValue = any;
        }
        public static void AllowNull(ColumnImpl col, short nullValue)
        {
            var any = new any();
            any.shortValue = nullValue;
            col.AllowNull = true;
            col.NullValue = any;
        }
        /// <summary>
        /// Same as the long overload, storing the null in sbyteValue, the field the sbyte overload
        /// of ConvertToDataType reads for null input.
        /// </summary>
        public static void AllowNull(ColumnImpl col, sbyte nullValue)
        {
            var any = new any();
            any.sbyteValue = nullValue;
            col.AllowNull = true;
            col.NullValue = any;
        }
        public static void AllowNull(ColumnImpl col, byte nullValue)
        {
            var any = new any();
            any.byteValue = nullValue;
            col.AllowNull = true;
            col.NullValue = any;
        }
        /// <summary>
        /// Same as the long overload, storing the null in charValue.
        /// </summary>
        public static void AllowNull(ColumnImpl col, char nullValue)
        {
            var any = new any();
            any.charValue = nullValue;
            col.AllowNull = true;
            col.NullValue = any;
        }
        public static void AllowNull(ColumnImpl col, double nullValue)
        {
            var any = new any();
            any.doubleValue = nullValue;
            col.AllowNull = true;
            col.NullValue = any;
        }
        public static void AllowNull(ColumnImpl col, float nullValue)
        {
            var any = new any();
            any.floatValue = nullValue;
            col.AllowNull = true;
            col.NullValue = any;
        }
        public static void AllowNull(ColumnImpl col, decimal nullValue)
        {
            var any = new any();
            any.decimalValue = nullValue;
            col.AllowNull = true;
            col.NullValue = any;
        }
        /// <summary>
        /// Converts an incoming object to the column's stored long form. Other values are converted
        /// according to DisplayType, with DateTime stored as its Ticks, bool as an sbyte (true as
        /// 1) and Guid as a decimal. The Convert methods parse strings with the current culture and
        /// throw FormatException or OverflowException on unusable input.
        /// </summary>
        public static void ConvertToDataType(ColumnImpl col, object input, out long output)
        {
            // With AllowNull the null comes from NullValue.longValue, which AllowNull(col, long)
            // fills; without it long.MinValue from GetDefaultValue is used.
            if (input == null || input == DBNull.Value) input = col.AllowNull ? col.NullValue.longValue : GetDefaultValue(typeof(long)).longValue;
            else if (col.DisplayType == typeof(long)) input = Convert.ToInt64(input);
            else if (col.DisplayType == typeof(int)) input = Convert.ToInt32(input);
            else if (col.DisplayType == typeof(short)) input = Convert.ToInt16(input);
            else if (col.DisplayType == typeof(sbyte)) input = Convert.ToSByte(input);
            else if (col.DisplayType == typeof(byte)) input = Convert.ToByte(input);
            else if (col.DisplayType == typeof(char)) input = Convert.ToChar(input);
            else if (col.DisplayType == typeof(double)) input = Convert.ToDouble(input);
            else if (col.DisplayType == typeof(float)) input = Convert.ToSingle(input);
            else if (col.DisplayType == typeof(decimal)) input = Convert.ToDecimal(input);
            else if (col.DisplayType == typeof(string)) input = Convert.ToString(input);
            else if (col.DisplayType == typeof(bool)) input = Convert.ToSByte(input);
            else if (col.DisplayType == typeof(DateTime)) input = Convert.ToDateTime(input).Ticks;
            else if (col.DisplayType == typeof(Guid)) input = GuidToDecimal(Guid.Parse(Convert.ToString(input)));
            // Unboxing needs the exact type, so this overload fits DisplayType long, or DateTime
            // whose Ticks are a long. For another DisplayType the boxed value has another type and
            // this cast throws InvalidCastException.
            output = (long)input;
        }
        public static void ConvertToDataType(ColumnImpl col, object input, out int output)
        {
            if (input == null || input == DBNull.Value) input = col.AllowNull ? col.NullValue.intValue : GetDefaultValue(typeof(int)).intValue;
            else if (col.DisplayType == typeof(long)) input = Convert.ToInt64(input);
            else if (col.DisplayType == typeof(int)) input = Convert.ToInt32(input);
            else if (col.DisplayType == typeof(short)) input = Convert.ToInt16(input);
            else if (col.DisplayType == typeof(sbyte)) input = Convert.ToSByte(input);
            else if (col.DisplayType == typeof(byte)) input = Convert.ToByte(input);
            else if (col.DisplayType == typeof(char)) input = Convert.ToChar(input);
            else if (col.DisplayType == typeof(double)) input = Convert.ToDouble(input);
            else if (col.DisplayType == typeof(float)) input = Convert.ToSingle(input);
            else if (col.DisplayType == typeof(decimal)) input = Convert.ToDecimal(input);
            else if (col.DisplayType == typeof(string)) input = Convert.ToString(input);
            else if (col.DisplayType == typeof(bool)) input = Convert.ToSByte(input);
            else if (col.DisplayType == typeof(DateTime)) input = Convert.ToDateTime(input).Ticks;
            else if (col.DisplayType == typeof(Guid)) input = GuidToDecimal(Guid.Parse(Convert.ToString(input)));
            // Fits DisplayType int only; a boxed long or short is not unboxed to int.
            output = (int)input;
        }
        public static void ConvertToDataType(ColumnImpl col, object input, out short output)
        {
            if (input == null || input == DBNull.Value) input = col.AllowNull ? col.NullValue.shortValue : GetDefaultValue(typeof(short)).shortValue;
            else if (col.DisplayType == typeof(long)) input = Convert.ToInt64(input);
            else if (col.DisplayType == typeof(int)) input = Convert.ToInt32(input);
            else if (col.DisplayType == typeof(short)) input = Convert.ToInt16(input);
            else if (col.DisplayType == typeof(sbyte)) input = Convert.ToSByte(input);
            else if (col.DisplayType == typeof(byte)) input = Convert.ToByte(input);
            else if (col.DisplayType == typeof(char)) input = Convert.ToChar(input);
            else if (col.DisplayType == typeof(double)) input = Convert.ToDouble(input);
            else if (col.DisplayType == typeof(float)) input = Convert.ToSingle(input);
            else if (col.DisplayType == typeof(decimal)) input = Convert.ToDecimal(input);
            else if (col.DisplayType == typeof(string)) input = Convert.ToString(input);
            else if (col.DisplayType == typeof(bool)) input = Convert.ToSByte(input);
            else if (col.DisplayType == typeof(DateTime)) input = Convert.ToDateTime(input).Ticks;
            else if (col.DisplayType == typeof(Guid)) input = GuidToDecimal(Guid.Parse(Convert.ToString(input)));
            // Fits DisplayType short only.
            output = (short)input;
        }
        public static void ConvertToDataType(ColumnImpl col, object input, out sbyte output)
        {
            if (input == null || input == DBNull.Value) input = col.AllowNull ? col.NullValue.sbyteValue : GetDefaultValue(typeof(sbyte)).sbyteValue;
            else if (col.DisplayType == typeof(long)) input = Convert.ToInt64(input);
            else if (col.DisplayType == typeof(int)) input = Convert.ToInt32(input);
            else if (col.DisplayType == typeof(short)) input = Convert.ToInt16(input);
            else if (col.DisplayType == typeof(sbyte)) input = Convert.ToSByte(input);
            else if (col.DisplayType == typeof(byte)) input = Convert.ToByte(input);
            else if (col.DisplayType == typeof(char)) input = Convert.ToChar(input);
            else if (col.DisplayType == typeof(double)) input = Convert.ToDouble(input);
            else if (col.DisplayType == typeof(float)) input = Convert.ToSingle(input);
            else if (col.DisplayType == typeof(decimal)) input = Convert.ToDecimal(input);
            else if (col.DisplayType == typeof(string)) input = Convert.ToString(input);
            else if (col.DisplayType == typeof(bool)) input = Convert.ToSByte(input);
            else if (col.DisplayType == typeof(DateTime)) input = Convert.ToDateTime(input).Ticks;
            else if (col.DisplayType == typeof(Guid)) input = GuidToDecimal(Guid.Parse(Convert.ToString(input)));
            // Fits DisplayType sbyte, and also bool, since bool values are converted to sbyte
            // above.
            output = (sbyte)input;
        }
        public static void ConvertToDataType(ColumnImpl col, object input, out byte output)
        {
            // byte.MinValue is 0, so without AllowNull a null arrives as 0.
            if (input == null || input == DBNull.Value) input = col.AllowNull ? col.NullValue.byteValue : GetDefaultValue(typeof(byte)).byteValue;
            else if (col.DisplayType == typeof(long)) input = Convert.ToInt64(input);
            else if (col.DisplayType == typeof(int)) input = Convert.ToInt32(input);
            else if (col.DisplayType == typeof(short)) input = Convert.ToInt16(input);
            else if (col.DisplayType == typeof(sbyte)) input = Convert.ToSByte(input);
            else if (col.DisplayType == typeof(byte)) input = Convert.ToByte(input);
            else if (col.DisplayType == typeof(char)) input = Convert.ToChar(input);
            else if (col.DisplayType == typeof(double)) input = Convert.ToDouble(input);
            else if (col.DisplayType == typeof(float)) input = Convert.ToSingle(input);
            else if (col.DisplayType == typeof(decimal)) input = Convert.ToDecimal(input);
            else if (col.DisplayType == typeof(string)) input = Convert.ToString(input);
            else if (col.DisplayType == typeof(bool)) input = Convert.ToSByte(input);
            else if (col.DisplayType == typeof(DateTime)) input = Convert.ToDateTime(input).Ticks;
            else if (col.DisplayType == typeof(Guid)) input = GuidToDecimal(Guid.Parse(Convert.ToString(input)));
            // Fits DisplayType byte only.
            output = (byte)input;
        }
        public static void ConvertToDataType(ColumnImpl col, object input, out char output)
        {
            // The default null for char is char.MinValue, the character with code 0.
            if (input == null || input == DBNull.Value) input = col.AllowNull ? col.NullValue.charValue : GetDefaultValue(typeof(char)).charValue;
            else if (col.DisplayType == typeof(long)) input = Convert.ToInt64(input);
            else if (col.DisplayType == typeof(int)) input = Convert.ToInt32(input);
            else if (col.DisplayType == typeof(short)) input = Convert.ToInt16(input);
            else if (col.DisplayType == typeof(sbyte)) input = Convert.ToSByte(input);
            else if (col.DisplayType == typeof(byte)) input = Convert.ToByte(input);
            else if (col.DisplayType == typeof(char)) input = Convert.ToChar(input);
            else if (col.DisplayType == typeof(double)) input = Convert.ToDouble(input);
            else if (col.DisplayType == typeof(float)) input = Convert.ToSingle(input);
            else if (col.DisplayType == typeof(decimal)) input = Convert.ToDecimal(input);
            else if (col.DisplayType == typeof(string)) input = Convert.ToString(input);
            else if (col.DisplayType == typeof(bool)) input = Convert.ToSByte(input);
            else if (col.DisplayType == typeof(DateTime)) input = Convert.ToDateTime(input).Ticks;
            else if (col.DisplayType == typeof(Guid)) input = GuidToDecimal(Guid.Parse(Convert.ToString(input)));
            // Fits DisplayType char only.
            output = (char)input;
        }
        public static void ConvertToDataType(ColumnImpl col, object input, out double output)
        {
            // double.MinValue, about -1.8e308, is the most negative finite double, not NaN or
            // negative infinity.
            if (input == null || input == DBNull.Value) input = col.AllowNull ? col.NullValue.doubleValue : GetDefaultValue(typeof(double)).doubleValue;
            else if (col.DisplayType == typeof(long)) input = Convert.ToInt64(input);
            else if (col.DisplayType == typeof(int)) input = Convert.ToInt32(input);
            else if (col.DisplayType == typeof(short)) input = Convert.ToInt16(input);
            else if (col.DisplayType == typeof(sbyte)) input = Convert.ToSByte(input);
            else if (col.DisplayType == typeof(byte)) input = Convert.ToByte(input);
            else if (col.DisplayType == typeof(char)) input = Convert.ToChar(input);
            else if (col.DisplayType == typeof(double)) input = Convert.ToDouble(input);
            else if (col.DisplayType == typeof(float)) input = Convert.ToSingle(input);
            else if (col.DisplayType == typeof(decimal)) input = Convert.ToDecimal(input);
            else if (col.DisplayType == typeof(string)) input = Convert.ToString(input);
            else if (col.DisplayType == typeof(bool)) input = Convert.ToSByte(input);
            else if (col.DisplayType == typeof(DateTime)) input = Convert.ToDateTime(input).Ticks;
            else if (col.DisplayType == typeof(Guid)) input = GuidToDecimal(Guid.Parse(Convert.ToString(input)));
            // Fits DisplayType double only; a boxed float is not unboxed to double.
            output = (double)input;
        }
        public static void ConvertToDataType(ColumnImpl col, object input, out float output)
        {
            if (input == null || input == DBNull.Value) input = col.AllowNull ? col.NullValue.floatValue : GetDefaultValue(typeof(float)).floatValue;
            else if (col.DisplayType == typeof(long)) input = Convert.ToInt64(input);
            else if (col.DisplayType == typeof(int)) input = Convert.ToInt32(input);
            else if (col.DisplayType == typeof(short)) input = Convert.ToInt16(input);
            else if (col.DisplayType == typeof(sbyte)) input = Convert.ToSByte(input);
            else if (col.DisplayType == typeof(byte)) input = Convert.ToByte(input);
            else if (col.DisplayType == typeof(char)) input = Convert.ToChar(input);
            else if (col.DisplayType == typeof(double)) input = Convert.ToDouble(input);
            else if (col.DisplayType == typeof(float)) input = Convert.ToSingle(input);
            else if (col.DisplayType == typeof(decimal)) input = Convert.ToDecimal(input);
            else if (col.DisplayType == typeof(string)) input = Convert.ToString(input);
            else if (col.DisplayType == typeof(bool)) input = Convert.ToSByte(input);
            else if (col.DisplayType == typeof(DateTime)) input = Convert.ToDateTime(input).Ticks;
            else if (col.DisplayType == typeof(Guid)) input = GuidToDecimal(Guid.Parse(Convert.ToString(input)));
            // Fits DisplayType float only.
            output = (float)input;
        }
        public static void ConvertToDataType(ColumnImpl col, object input, out decimal output)
        {
            if (input == null || input == DBNull.Value) input = col.AllowNull ? col.NullValue.decimalValue : GetDefaultValue(typeof(decimal)).decimalValue;
            else if (col.DisplayType == typeof(long)) input = Convert.ToInt64(input);
            else if (col.DisplayType == typeof(int)) input = Convert.ToInt32(input);
            else if (col.DisplayType == typeof(short)) input = Convert.ToInt16(input);
            else if (col.DisplayType == typeof(sbyte)) input = Convert.ToSByte(input);
            else if (col.DisplayType == typeof(byte)) input = Convert.ToByte(input);
            else if (col.DisplayType == typeof(char)) input = Convert.ToChar(input);
            else if (col.DisplayType == typeof(double)) input = Convert.ToDouble(input);
            else if (col.DisplayType == typeof(float)) input = Convert.ToSingle(input);
            else if (col.DisplayType == typeof(decimal)) input = Convert.ToDecimal(input);
            else if (col.DisplayType == typeof(string)) input = Convert.ToString(input);
            else if (col.DisplayType == typeof(bool)) input = Convert.ToSByte(input);
            else if (col.DisplayType == typeof(DateTime)) input = Convert.ToDateTime(input).Ticks;
            else if (col.DisplayType == typeof(Guid)) input = GuidToDecimal(Guid.Parse(Convert.ToString(input)));
            // Fits DisplayType decimal, and also Guid, whose GuidToDecimal form is a decimal.
            output = (decimal)input;
        }
        /// <summary>
        /// For null or DBNull, output is set to null and input stays null, so the final cast also
        /// yields null. For other input the final cast succeeds only when the converted value is a
        /// string, which holds for DisplayType string or for a string input whose DisplayType
        /// matched no branch.
        /// </summary>
        public static void ConvertToDataType(ColumnImpl col, object input, out string output)
        {
            if (input == null || input == DBNull.Value) output = null;
            else if (col.DisplayType == typeof(long)) input = Convert.ToInt64(input);
            else if (col.DisplayType == typeof(int)) input = Convert.ToInt32(input);
            else if (col.DisplayType == typeof(short)) input = Convert.ToInt16(input);
            else if (col.DisplayType == typeof(sbyte)) input = Convert.ToSByte(input);
            else if (col.DisplayType == typeof(byte)) input = Convert.ToByte(input);
            else if (col.DisplayType == typeof(char)) input = Convert.ToChar(input);
            else if (col.DisplayType == typeof(double)) input = Convert.ToDouble(input);
            else if (col.DisplayType == typeof(float)) input = Convert.ToSingle(input);
            else if (col.DisplayType == typeof(decimal)) input = Convert.ToDecimal(input);
            else if (col.DisplayType == typeof(string)) input = Convert.ToString(input);
            else if (col.DisplayType == typeof(bool)) input = Convert.ToSByte(input);
            else if (col.DisplayType == typeof(DateTime)) input = Convert.ToDateTime(input).Ticks;
            else if (col.DisplayType == typeof(Guid)) input = GuidToDecimal(Guid.Parse(Convert.ToString(input)));
            output = (string)input;
        }

        /// <summary>
        /// Writes dec into the shared _converter and reads the same storage back as a Guid.
        /// GuidToDecimal does the reverse, which is how ConvertToDataType and FindFirst store and
        /// search Guid values as decimals.
        /// </summary>
        public static Guid DecimalToGuid(decimal dec)
        {
            _converter.Decimal = dec;
            return _converter.Guid;
        }
        public static decimal GuidToDecimal(Guid guid)
        {
            _converter.Guid = guid;
            return _converter.Decimal;
        }

        /// <summary>
        /// Copies count elements from ptrFrom to ptrTo front to back, one element per step; count
        /// is in elements, not bytes, and a zero or negative count copies nothing. Each Copy
        /// overload below runs this same loop and differs only in how one element is converted.
        /// </summary>
        public static unsafe void Copy(long* ptrFrom, long* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = *fromStart;
                fromStart++;
                toStart++;
            }
        }
        /// <summary>
        /// The narrowing cast runs unchecked by default and keeps the low 32 bits: 4294967297
        /// becomes 1 and 2147483648 becomes -2147483648.
        /// </summary>
        public static unsafe void Copy(long* ptrFrom, int* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = (int)*fromStart;
                fromStart++;
                toStart++;
            }
        }
        /// <summary>
        /// Keeps the low 16 bits: 65537 becomes 1 and 32768 becomes -32768.
        /// </summary>
        public static unsafe void Copy(long* ptrFrom, short* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = (short)*fromStart;
                fromStart++;
                toStart++;
            }
        }
        /// <summary>
        /// Keeps the low 8 bits as a signed value: 200 becomes -56 and 256 becomes 0.
        /// </summary>
        public static unsafe void Copy(long* ptrFrom, sbyte* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = (sbyte)*fromStart;
                fromStart++;
                toStart++;
            }
        }
        /// <summary>
        /// Keeps the low 8 bits as an unsigned value: -1 becomes 255 and 300 becomes 44.
        /// </summary>
        public static unsafe void Copy(long* ptrFrom, byte* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = (byte)*fromStart;
                fromStart++;
                toStart++;
            }
        }
        /// <summary>
        /// Keeps the low 16 bits as a UTF-16 code unit: 65 becomes 'A', and so does 65601.
        /// </summary>
        public static unsafe void Copy(long* ptrFrom, char* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = (char)*fromStart;
                fromStart++;
                toStart++;
            }
        }
        /// <summary>
        /// The implicit long to decimal conversion is exact for every long.
        /// </summary>
        public static unsafe void Copy(long* ptrFrom, decimal* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = *fromStart;
                fromStart++;
                toStart++;
            }
        }
        /// <summary>
        /// The implicit conversion is exact only up to 2^53 in magnitude; 9007199254740993 is
        /// stored as 9007199254740992.
        /// </summary>
        public static unsafe void Copy(long* ptrFrom, double* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = *fromStart;
                fromStart++;
                toStart++;
            }
        }
        /// <summary>
        /// float has a 24-bit significand, so larger longs may round: 16777217 becomes 16777216.
        /// </summary>
        public static unsafe void Copy(long* ptrFrom, float* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = *fromStart;
                fromStart++;
                toStart++;
            }
        }

        /// <summary>
        /// Widening to long keeps every int value exactly.
        /// </summary>
        public unsafe static void Copy(int* ptrFrom, long* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = *fromStart;
                fromStart++;
                toStart++;
            }
        }
        public unsafe static void Copy(int* ptrFrom, int* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = *fromStart;
                fromStart++;
                toStart++;
            }
        }
        /// <summary>
        /// Keeps the low 16 bits: 70000 becomes 4464.
        /// </summary>
        public unsafe static void Copy(int* ptrFrom, short* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = (short)*fromStart;
                fromStart++;
                toStart++;
            }
        }
        /// <summary>
        /// Keeps the low 8 bits as a signed value: -129 becomes 127.
        /// </summary>
        public unsafe static void Copy(int* ptrFrom, sbyte* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = (sbyte)*fromStart;
                fromStart++;
                toStart++;
            }
        }
        /// <summary>
        /// Keeps the low 8 bits as an unsigned value: 256 becomes 0 and -1 becomes 255.
        /// </summary>
        public unsafe static void Copy(int* ptrFrom, byte* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = (byte)*fromStart;
                fromStart++;
                toStart++;
            }
        }
        /// <summary>
        /// Keeps the low 16 bits: -1 becomes the code unit 65535.
        /// </summary>
        public unsafe static void Copy(int* ptrFrom, char* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = (char)*fromStart;
                fromStart++;
                toStart++;
            }
        }
        public unsafe static void Copy(int* ptrFrom, decimal* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = *fromStart;
                fromStart++;
                toStart++;
            }
        }
        /// <summary>
        /// Every int value is exact as a double.
        /// </summary>
        public unsafe static void Copy(int* ptrFrom, double* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = *fromStart;
                fromStart++;
                toStart++;
            }
        }
        /// <summary>
        /// Large ints may round to the nearest float: 16777217 becomes 16777216.
        /// </summary>
        public unsafe static void Copy(int* ptrFrom, float* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = *fromStart;
                fromStart++;
                toStart++;
            }
        }

        /// <summary>
        /// short widens exactly to long, int, decimal, double and float; only the sbyte, byte and
        /// char targets cast.
        /// </summary>
        public unsafe static void Copy(short* ptrFrom, long* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = *fromStart;
                fromStart++;
                toStart++;
            }
        }
        public unsafe static void Copy(short* ptrFrom, int* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = *fromStart;
                fromStart++;
                toStart++;
            }
        }
        public unsafe static void Copy(short* ptrFrom, short* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = *fromStart;
                fromStart++;
                toStart++;
            }
        }
        /// <summary>
        /// Keeps the low 8 bits: 300 becomes 44 and -200 becomes 56.
        /// </summary>
        public unsafe static void Copy(short* ptrFrom, sbyte* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = (sbyte)*fromStart;
                fromStart++;
                toStart++;
            }
        }
        /// <summary>
        /// Keeps the low 8 bits as an unsigned value: -1 becomes 255.
        /// </summary>
        public unsafe static void Copy(short* ptrFrom, byte* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = (byte)*fromStart;
                fromStart++;
                toStart++;
            }
        }
        /// <summary>
        /// Reinterprets the 16 bits as a code unit: -1 becomes 65535.
        /// </summary>
        public unsafe static void Copy(short* ptrFrom, char* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = (char)*fromStart;
                fromStart++;
                toStart++;
            }
        }
        public unsafe static void Copy(short* ptrFrom, decimal* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = *fromStart;
                fromStart++;
                toStart++;
            }
        }
        public unsafe static void Copy(short* ptrFrom, double* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = *fromStart;
                fromStart++;
                toStart++;
            }
        }
        public unsafe static void Copy(short* ptrFrom, float* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = *fromStart;
                fromStart++;
                toStart++;
            }
        }

        /// <summary>
        /// Widening to the signed and floating-point targets keeps the sign, so -5 stays -5.
        /// </summary>
        public unsafe static void Copy(sbyte* ptrFrom, long* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = *fromStart;
                fromStart++;
                toStart++;
            }
        }
        public unsafe static void Copy(sbyte* ptrFrom, int* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = *fromStart;
                fromStart++;
                toStart++;
            }
        }
        public unsafe static void Copy(sbyte* ptrFrom, short* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = *fromStart;
                fromStart++;
                toStart++;
            }
        }
        public unsafe static void Copy(sbyte* ptrFrom, sbyte* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = *fromStart;
                fromStart++;
                toStart++;
            }
        }
        /// <summary>
        /// Reinterprets the bits: -1 becomes 255 and -128 becomes 128.
        /// </summary>
        public unsafe static void Copy(sbyte* ptrFrom, byte* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = (byte)*fromStart;
                fromStart++;
                toStart++;
            }
        }
        /// <summary>
        /// The value is sign-extended to 16 bits: -1 becomes the code unit 65535, not 255.
        /// </summary>
        public unsafe static void Copy(sbyte* ptrFrom, char* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = (char)*fromStart;
                fromStart++;
                toStart++;
            }
        }
        public unsafe static void Copy(sbyte* ptrFrom, decimal* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = *fromStart;
                fromStart++;
                toStart++;
            }
        }
        public unsafe static void Copy(sbyte* ptrFrom, double* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = *fromStart;
                fromStart++;
                toStart++;
            }
        }
        public unsafe static void Copy(sbyte* ptrFrom, float* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = *fromStart;
                fromStart++;
                toStart++;
            }
        }

        /// <summary>
        /// byte values 0 to 255 convert exactly to every target except sbyte.
        /// </summary>
        public unsafe static void Copy(byte* ptrFrom, long* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = *fromStart;
                fromStart++;
                toStart++;
            }
        }
        public unsafe static void Copy(byte* ptrFrom, int* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = *fromStart;
                fromStart++;
                toStart++;
            }
        }
        public unsafe static void Copy(byte* ptrFrom, short* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = *fromStart;
                fromStart++;
                toStart++;
            }
        }
        /// <summary>
        /// Reinterprets the bits as signed: 200 becomes -56.
        /// </summary>
        public unsafe static void Copy(byte* ptrFrom, sbyte* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = (sbyte)*fromStart;
                fromStart++;
                toStart++;
            }
        }
        public unsafe static void Copy(byte* ptrFrom, byte* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = *fromStart;
                fromStart++;
                toStart++;
            }
        }
        /// <summary>
        /// Each value maps to the code unit of the same number, 65 to 'A'.
        /// </summary>
        public unsafe static void Copy(byte* ptrFrom, char* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = (char)*fromStart;
                fromStart++;
                toStart++;
            }
        }
        public unsafe static void Copy(byte* ptrFrom, decimal* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = *fromStart;
                fromStart++;
                toStart++;
            }
        }
        public unsafe static void Copy(byte* ptrFrom, double* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = *fromStart;
                fromStart++;
                toStart++;
            }
        }
        public unsafe static void Copy(byte* ptrFrom, float* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = *fromStart;
                fromStart++;
                toStart++;
            }
        }

        /// <summary>
        /// A char widens to its code-unit number, 'A' becoming 65, for the long, int, double, float
        /// and decimal targets.
        /// </summary>
        public unsafe static void Copy(char* ptrFrom, long* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = *fromStart;
                fromStart++;
                toStart++;
            }
        }
        public unsafe static void Copy(char* ptrFrom, int* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = *fromStart;
                fromStart++;
                toStart++;
            }
        }
        /// <summary>
        /// Reinterprets the 16 bits as signed: code unit 65535 becomes -1.
        /// </summary>
        public unsafe static void Copy(char* ptrFrom, short* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = (short)*fromStart;
                fromStart++;
                toStart++;
            }
        }
        /// <summary>
        /// Keeps the low 8 bits as signed: code unit 200 becomes -56.
        /// </summary>
        public unsafe static void Copy(char* ptrFrom, sbyte* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = (sbyte)*fromStart;
                fromStart++;
                toStart++;
            }
        }
        /// <summary>
        /// Keeps the low 8 bits: code unit 256 becomes 0.
        /// </summary>
        public unsafe static void Copy(char* ptrFrom, byte* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = (byte)*fromStart;
                fromStart++;
                toStart++;
            }
        }
        public unsafe static void Copy(char* ptrFrom, char* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = *fromStart;
                fromStart++;
                toStart++;
            }
        }
        public unsafe static void Copy(char* ptrFrom, double* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = *fromStart;
                fromStart++;
                toStart++;
            }
        }
        public unsafe static void Copy(char* ptrFrom, float* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = *fromStart;
                fromStart++;
                toStart++;
            }
        }
        public unsafe static void Copy(char* ptrFrom, decimal* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = *fromStart;
                fromStart++;
                toStart++;
            }
        }

        /// <summary>
        /// The cast truncates toward zero: 2.9 becomes 2 and -2.9 becomes -2. NaN and values
        /// outside the long range give an unspecified result in the default unchecked context.
        /// </summary>
        public unsafe static void Copy(double* ptrFrom, long* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = (long)*fromStart;
                fromStart++;
                toStart++;
            }
        }
        /// <summary>
        /// Truncates toward zero as the long overload does: 7.99 becomes 7.
        /// </summary>
        public unsafe static void Copy(double* ptrFrom, int* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = (int)*fromStart;
                fromStart++;
                toStart++;
            }
        }
        /// <summary>
        /// Truncates toward zero to a short: -3.5 becomes -3.
        /// </summary>
        public unsafe static void Copy(double* ptrFrom, short* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = (short)*fromStart;
                fromStart++;
                toStart++;
            }
        }
        public unsafe static void Copy(double* ptrFrom, sbyte* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = (sbyte)*fromStart;
                fromStart++;
                toStart++;
            }
        }
        public unsafe static void Copy(double* ptrFrom, byte* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = (byte)*fromStart;
                fromStart++;
                toStart++;
            }
        }
        /// <summary>
        /// Truncates to a code unit: 3.7 becomes 3.
        /// </summary>
        public unsafe static void Copy(double* ptrFrom, char* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = (char)*fromStart;
                fromStart++;
                toStart++;
            }
        }
        public unsafe static void Copy(double* ptrFrom, double* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = *fromStart;
                fromStart++;
                toStart++;
            }
        }
        /// <summary>
        /// Rounds to the nearest float; values beyond the float range become infinity.
        /// </summary>
        public unsafe static void Copy(double* ptrFrom, float* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = (float)*fromStart;
                fromStart++;
                toStart++;
            }
        }
        /// <summary>
        /// double to decimal keeps at most 15 significant digits and throws OverflowException for
        /// NaN, infinities and magnitudes above about 7.9e28, even in unchecked code.
        /// </summary>
        public unsafe static void Copy(double* ptrFrom, decimal* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = (decimal)*fromStart;
                fromStart++;
                toStart++;
            }
        }

        /// <summary>
        /// Truncates toward zero: 1.5f becomes 1.
        /// </summary>
        public unsafe static void Copy(float* ptrFrom, long* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = (long)*fromStart;
                fromStart++;
                toStart++;
            }
        }
        public unsafe static void Copy(float* ptrFrom, int* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = (int)*fromStart;
                fromStart++;
                toStart++;
            }
        }
        public unsafe static void Copy(float* ptrFrom, short* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = (short)*fromStart;
                fromStart++;
                toStart++;
            }
        }
        public unsafe static void Copy(float* ptrFrom, sbyte* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = (sbyte)*fromStart;
                fromStart++;
                toStart++;
            }
        }
        public unsafe static void Copy(float* ptrFrom, byte* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = (byte)*fromStart;
                fromStart++;
                toStart++;
            }
        }
        public unsafe static void Copy(float* ptrFrom, char* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = (char)*fromStart;
                fromStart++;
                toStart++;
            }
        }
        /// <summary>
        /// float widens exactly to double, though 0.1f then shows as 0.100000001490116 because the
        /// float already held that value.
        /// </summary>
        public unsafe static void Copy(float* ptrFrom, double* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = *fromStart;
                fromStart++;
                toStart++;
            }
        }
        public unsafe static void Copy(float* ptrFrom, float* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = *fromStart;
                fromStart++;
                toStart++;
            }
        }
        /// <summary>
        /// float to decimal keeps at most 7 significant digits and throws OverflowException for
        /// NaN, infinities and values beyond the decimal range.
        /// </summary>
        public unsafe static void Copy(float* ptrFrom, decimal* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = (decimal)*fromStart;
                fromStart++;
                toStart++;
            }
        }
        
        /// <summary>
        /// Casts from decimal to integer types truncate toward zero, 2.7m becoming 2, and throw
        /// OverflowException when the truncated value does not fit the target, even in unchecked
        /// code.
        /// </summary>
        public unsafe static void Copy(decimal* ptrFrom, long* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = (long)*fromStart;
                fromStart++;
                toStart++;
            }
        }
        public unsafe static void Copy(decimal* ptrFrom, int* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = (int)*fromStart;
                fromStart++;
                toStart++;
            }
        }
        public unsafe static void Copy(decimal* ptrFrom, short* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = (short)*fromStart;
                fromStart++;
                toStart++;
            }
        }
        public unsafe static void Copy(decimal* ptrFrom, sbyte* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = (sbyte)*fromStart;
                fromStart++;
                toStart++;
            }
        }
        /// <summary>
        /// 255.9m becomes 255, while -1m throws OverflowException.
        /// </summary>
        public unsafe static void Copy(decimal* ptrFrom, byte* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = (byte)*fromStart;
                fromStart++;
                toStart++;
            }
        }
        /// <summary>
        /// 65.5m becomes 'A'; negative values throw OverflowException.
        /// </summary>
        public unsafe static void Copy(decimal* ptrFrom, char* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = (char)*fromStart;
                fromStart++;
                toStart++;
            }
        }
        /// <summary>
        /// Digits beyond what a double holds, about 15 to 17 significant places, are rounded away.
        /// </summary>
        public unsafe static void Copy(decimal* ptrFrom, double* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = (double)*fromStart;
                fromStart++;
                toStart++;
            }
        }
        /// <summary>
        /// Keeps about 7 significant digits.
        /// </summary>
        public unsafe static void Copy(decimal* ptrFrom, float* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = (float)*fromStart;
                fromStart++;
                toStart++;
            }
        }
        public unsafe static void Copy(decimal* ptrFrom, decimal* ptrTo, long count)
        {
            var fromStart = ptrFrom;
            var fromEnd = ptrFrom + count;
            var toStart = ptrTo;
            while (fromStart < fromEnd)
            {
                *toStart = *fromStart;
                fromStart++;
                toStart++;
            }
        }

        /// <summary>
        /// Uses column.Type, not DisplayType, to choose the default.
        /// </summary>
        internal static any GetDefaultValue(ColumnImpl column)
        {
            return GetDefaultValue(column.Type);
        }
        /// <summary>
        /// Parses text into a boxed value of column.Type using the current culture. Null or empty
        /// text, and column types outside the nine numeric ones, give null; unparsable text gives
        /// zero of the column type, so "abc" in an int column yields 0 rather than an error.
        /// </summary>
        internal static object ParseValue(string value, ColumnImpl column)
        {
            if (string.IsNullOrEmpty(value))
                return null;
            if (column.Type == typeof(long))
            {
                long result;
                // Each branch boxes a value of exactly column.Type, so a failed parse in a short
                // column gives a boxed short 0 and later unboxing by that type works.
                return long.TryParse(value, out result) ? result : 0;
            }
            if (column.Type == typeof(int))
            {
                int result;
                return int.TryParse(value, out result) ? result : 0;
            }
            if (column.Type == typeof(short))
            {
                short result;
                return short.TryParse(value, out result) ? result : (short)0;
            }
            if (column.Type == typeof(sbyte))
            {
                sbyte result;
                return sbyte.TryParse(value, out result) ? result : (sbyte)0;
            }
            if (column.Type == typeof(byte))
            {
                byte result;
                return byte.TryParse(value, out result) ? result : (byte)0;
            }
            if (column.Type == typeof(char))
            {
                char result;
                // char.TryParse accepts exactly one character, so "ab" falls back to code 0.
                return char.TryParse(value, out result) ? result : (char)0;
            }
            if (column.Type == typeof(double))
            {
                double result;
                // double.TryParse reads the current culture's decimal and group separators, so the
                // same text can parse to different values under different cultures.
                return double.TryParse(value, out result) ? result : 0;
            }
            if (column.Type == typeof(float))
            {
                float result;
                return float.TryParse(value, out result) ? result : 0;
            }
            if (column.Type == typeof(decimal))
            {
                decimal result;
                return decimal.TryParse(value, out result) ? result : decimal.Zero;
            }
            return null;
        }

        /// <summary>
        /// Wraps a T in a struct so that SizeCalculator can pass an instance to Marshal.SizeOf when
        /// the type itself is rejected.
        /// </summary>
        struct TypeSizeProxy<T>
        {
            public T PublicField;
        }

        internal static class SizeCalculator
        {
            /// <summary>
            /// Tries the marshaled size of T first. The catch handles the ArgumentException that
            /// Marshal.SizeOf(Type) throws for generic types and measures a proxy instance instead,
            /// whose size includes any padding around its field.
            /// </summary>
            public static int SizeOf<T>()
            {
                try
                {
                    return Utils.SizeOf(typeof(T));
                }
                catch (ArgumentException) // generic type, so cannot use sizeof operator.
                {
                    var a = new TypeSizeProxy<T>();
                    return Marshal.SizeOf(a);
                }
            }
        }

        /// <summary>
        /// Finds the inclusive range of positions holding values from startValue to endValue in a
        /// column sorted ascending, searching only st to en; -1 for startIndex or endIndex means
        /// the column's first or last position. Example: values 1, 3, 3, 5 with range 2 to 4 give
        /// start 1 and end 2, and range 4 to 4 gives start 3 and end 2, so an empty range shows as
        /// end = start - 1.
        /// </summary>
        internal static void FindRange(long startValue, long endValue, ColumnImpl column, out long start, out long end, long startIndex = -1, long endIndex = -1)
        {
            long st = startIndex == -1 ? 0 : startIndex;
            long en = endIndex == -1 ? column.Count - 1 : endIndex;
            column.BeginRead();
            start = FindFirst(startValue, column, st, en);
            end = FindLast(endValue, column, st, en);
            column.EndRead();
        }
        /// <summary>
        /// Lower bound: returns the first position in low to high whose value is not below value,
        /// or high + 1 when all are smaller. For 1, 3, 3, 5 and value 3 the midpoints are 1 (3, go
        /// left) and 0 (1, go right), ending with low = 1.
        /// </summary>
        internal static long FindFirst(long value, ColumnImpl column, long low, long high)
        {
            while (low <= high)
            {
                long middle = (low + high) / 2;
                long element;
                element = column.Read(middle, out element);
                if (element < value) low = middle + 1;
                else high = middle - 1;
            }
            return low;
        }
        /// <summary>
        /// Returns the last position whose value is at most value, or low - 1 when every value is
        /// larger. For 1, 3, 3, 5 and value 3 the midpoints are 1, 2 and 3, ending with low = 3, so
        /// 2 is returned.
        /// </summary>
        internal static long FindLast(long value, ColumnImpl column, long low, long high)
        {
            while (low <= high)
            {
                long middle = (low + high) / 2;
                long element;
                element = column.Read(middle, out element);
                if (element <= value) low = middle + 1;
                else high = middle - 1;
            }
            return low - 1;
        }

        /// <summary>
        /// Same range search as the long overload, for an int column.
        /// </summary>
        internal static void FindRange(int startValue, int endValue, ColumnImpl column, out long start, out long end, long startIndex = -1, long endIndex = -1)
        {
            long st = startIndex == -1 ? 0 : startIndex;
            long en = endIndex == -1 ? column.Count - 1 : endIndex;
            column.BeginRead();
            start = FindFirst(startValue, column, st, en);
            end = FindLast(endValue, column, st, en);
            column.EndRead();
        }
        internal static long FindFirst(int value, ColumnImpl column, long low, long high)
        {
            while (low <= high)
            {
                long middle = (low + high) / 2;
                int element;
                element = column.Read(middle, out element);
                if (element < value) low = middle + 1;
                else high = middle - 1;
            }
            return low;
        }
        internal static long FindLast(int value, ColumnImpl column, long low, long high)
        {
            while (low <= high)
            {
                long middle = (low + high) / 2;
                int element;
                element = column.Read(middle, out element);
                if (element <= value) low = middle + 1;
                else high = middle - 1;
            }
            return low - 1;
        }

        /// <summary>
        /// Same range search for a short column, in signed order.
        /// </summary>
        internal static void FindRange(short startValue, short endValue, ColumnImpl column, out long start, out long end, long startIndex = -1, long endIndex = -1)
        {
            long st = startIndex == -1 ? 0 : startIndex;
            long en = endIndex == -1 ? column.Count - 1 : endIndex;
            column.BeginRead();
            start = FindFirst(startValue, column, st, en);
            end = FindLast(endValue, column, st, en);
            column.EndRead();
        }
        internal static long FindFirst(short value, ColumnImpl column, long low, long high)
        {
            while (low <= high)
            {
                long middle = (low + high) / 2;
                short element;
                element = column.Read(middle, out element);
                if (element < value) low = middle + 1;
                else high = middle - 1;
            }
            return low;
        }
        internal static long FindLast(short value, ColumnImpl column, long low, long high)
        {
            while (low <= high)
            {
                long middle = (low + high) / 2;
                short element;
                element = column.Read(middle, out element);
                if (element <= value) low = middle + 1;
                else high = middle - 1;
            }
            return low - 1;
        }

        /// <summary>
        /// Same range search for an sbyte column, where -1 lies below 0.
        /// </summary>
        internal static void FindRange(sbyte startValue, sbyte endValue, ColumnImpl column, out long start, out long end, long startIndex = -1, long endIndex = -1)
        {
            long st = startIndex == -1 ? 0 : startIndex;
            long en = endIndex == -1 ? column.Count - 1 : endIndex;
            column.BeginRead();
            start = FindFirst(startValue, column, st, en);
            end = FindLast(endValue, column, st, en);
            column.EndRead();
        }
        internal static long FindFirst(sbyte value, ColumnImpl column, long low, long high)
        {
            while (low <= high)
            {
                long middle = (low + high) / 2;
                sbyte element;
                element = column.Read(middle, out element);
                if (element < value) low = middle + 1;
                else high = middle - 1;
            }
            return low;
        }
        internal static long FindLast(sbyte value, ColumnImpl column, long low, long high)
        {
            while (low <= high)
            {
                long middle = (low + high) / 2;
                sbyte element;
                element = column.Read(middle, out element);
                if (element <= value) low = middle + 1;
                else high = middle - 1;
            }
            return low - 1;
        }

        /// <summary>
        /// Same range search for a byte column, in unsigned order from 0 to 255.
        /// </summary>
        internal static void FindRange(byte startValue, byte endValue, ColumnImpl column, out long start, out long end, long startIndex = -1, long endIndex = -1)
        {
            long st = startIndex == -1 ? 0 : startIndex;
            long en = endIndex == -1 ? column.Count - 1 : endIndex;
            column.BeginRead();
            start = FindFirst(startValue, column, st, en);
            end = FindLast(endValue, column, st, en);
            column.EndRead();
        }
        internal static long FindFirst(byte value, ColumnImpl column, long low, long high)
        {
            while (low <= high)
            {
                long middle = (low + high) / 2;
                byte element;
                element = column.Read(middle, out element);
                if (element < value) low = middle + 1;
                else high = middle - 1;
            }
            return low;
        }
        internal static long FindLast(byte value, ColumnImpl column, long low, long high)
        {
            while (low <= high)
            {
                long middle = (low + high) / 2;
                byte element;
                element = column.Read(middle, out element);
                if (element <= value) low = middle + 1;
                else high = middle - 1;
            }
            return low - 1;
        }

        /// <summary>
        /// Same range search for a char column, compared by code unit, not by culture.
        /// </summary>
        internal static void FindRange(char startValue, char endValue, ColumnImpl column, out long start, out long end, long startIndex = -1, long endIndex = -1)
        {
            long st = startIndex == -1 ? 0 : startIndex;
            long en = endIndex == -1 ? column.Count - 1 : endIndex;
            column.BeginRead();
            start = FindFirst(startValue, column, st, en);
            end = FindLast(endValue, column, st, en);
            column.EndRead();
        }
        internal static long FindFirst(char value, ColumnImpl column, long low, long high)
        {
            while (low <= high)
            {
                long middle = (low + high) / 2;
                char element;
                element = column.Read(middle, out element);
                if (element < value) low = middle + 1;
                else high = middle - 1;
            }
            return low;
        }
        internal static long FindLast(char value, ColumnImpl column, long low, long high)
        {
            while (low <= high)
            {
                long middle = (low + high) / 2;
                char element;
                element = column.Read(middle, out element);
                if (element <= value) low = middle + 1;
                else high = middle - 1;
            }
            return low - 1;
        }

        /// <summary>
        /// Same range search for a double column. A NaN bound compares false with every element, so
        /// FindFirst then returns the start of the searched range and FindLast the position just
        /// before it.
        /// </summary>
        internal static void FindRange(double startValue, double endValue, ColumnImpl column, out long start, out long end, long startIndex = -1, long endIndex = -1)
        {
            long st = startIndex == -1 ? 0 : startIndex;
            long en = endIndex == -1 ? column.Count - 1 : endIndex;
            column.BeginRead();
            start = FindFirst(startValue, column, st, en);
            end = FindLast(endValue, column, st, en);
            column.EndRead();
        }
        internal static long FindFirst(double value, ColumnImpl column, long low, long high)
        {
            while (low <= high)
            {
                long middle = (low + high) / 2;
                double element;
                element = column.Read(middle, out element);
                if (element < value) low = middle + 1;
                else high = middle - 1;
            }
            return low;
        }
        internal static long FindLast(double value, ColumnImpl column, long low, long high)
        {
            while (low <= high)
            {
                long middle = (low + high) / 2;
                double element;
                element = column.Read(middle, out element);
                if (element <= value) low = middle + 1;
                else high = middle - 1;
            }
            return low - 1;
        }

        /// <summary>
        /// Same range search for a float column.
        /// </summary>
        internal static void FindRange(float startValue, float endValue, ColumnImpl column, out long start, out long end, long startIndex = -1, long endIndex = -1)
        {
            long st = startIndex == -1 ? 0 : startIndex;
            long en = endIndex == -1 ? column.Count - 1 : endIndex;
            column.BeginRead();
            start = FindFirst(startValue, column, st, en);
            end = FindLast(endValue, column, st, en);
            column.EndRead();
        }
        internal static long FindFirst(float value, ColumnImpl column, long low, long high)
        {
            while (low <= high)
            {
                long middle = (low + high) / 2;
                float element;
                element = column.Read(middle, out element);
                if (element < value) low = middle + 1;
                else high = middle - 1;
            }
            return low;
        }
        internal static long FindLast(float value, ColumnImpl column, long low, long high)
        {
            while (low <= high)
            {
                long middle = (low + high) / 2;
                float element;
                element = column.Read(middle, out element);
                if (element <= value) low = middle + 1;
                else high = middle - 1;
            }
            return low - 1;
        }

        /// <summary>
        /// Same range search as the long overload, for a decimal column.
        /// </summary>
        internal static void FindRange(decimal startValue, decimal endValue, ColumnImpl column, out long start, out long end, long startIndex = -1, long endIndex = -1)
        {
            long st = startIndex == -1 ? 0 : startIndex;
            long en = endIndex == -1 ? column.Count - 1 : endIndex;
            column.BeginRead();
            start = FindFirst(startValue, column, st, en);
            end = FindLast(endValue, column, st, en);
            column.EndRead();
        }

        /// <summary>
        /// Both the column and its source StringColumn are opened for reading around the two
        /// searches. Comparisons use the StringColumn's culture and case setting, so the column has
        /// to be sorted under that same comparison for the bounds to be right.
        /// </summary>
        internal static void FindRange(string startValue, string endValue, ColumnImpl column, out long start, out long end, long startIndex = -1, long endIndex = -1)
        {
            long st = startIndex == -1 ? 0 : startIndex;
            long en = endIndex == -1 ? column.Count - 1 : endIndex;
            column.BeginRead();
            var strColumn = column.Source as StringColumn;
            strColumn.BeginRead();
            start = FindFirst(startValue, column, st, en);
            end = FindLast(endValue, column, st, en);
            column.EndRead();
            strColumn.EndRead();
        }
        internal static long FindFirst(string value, ColumnImpl column, long low, long high)
        {
            var strColumn = column.Source as StringColumn;
            while (low <= high)
            {
                var middle = (low + high) / 2;
                string element;
                element = column.Read(middle, out element);
                // IgnoreCase applies when the column is not case-sensitive, so "abc" and "ABC"
                // fall in the same range.
                var result = strColumn.Culture.CompareInfo.Compare(element, value, strColumn.CaseSensitive ? CompareOptions.None : CompareOptions.IgnoreCase);
                if (result < 0) low = middle + 1;
                else high = middle - 1;
            }
            return low;
        }
        internal static long FindLast(string value, ColumnImpl column, long low, long high)
        {
            var strColumn = column.Source as StringColumn;
            while (low <= high)
            {
                var middle = (low + high) / 2;
                string element;
                element = column.Read(middle, out element);
                var result = strColumn.Culture.CompareInfo.Compare(element, value, strColumn.CaseSensitive ? CompareOptions.None : CompareOptions.IgnoreCase);
                // Moving past equal strings with <= 0 makes this an upper bound, like the numeric
                // FindLast.
                if (result <= 0) low = middle + 1;
                else high = middle - 1;
            }
            return low - 1;
        }

        /// <summary>
        /// Refreshes idColumn after rows were added to column. StringToID recomputes ids over the
        /// whole index, the entries from oldCount on are copied straight across, and then each
        /// position k below indexOids.Count receives ids[indexOids[k]]. The recomputed ids column
        /// is returned.
        /// </summary>
        public static unsafe ColumnImpl StringToIDUpdate(ColumnImpl column, ColumnImpl idColumn, ColumnImpl indexOids)
        {
            // Read before StringToID re-executes the index.
            long oldCount = column.Index.Count;
            var ids = StringToID(column);
            // Resized to column's capacity before any write, so the copy and the remap below land
            // inside its buffer.
            idColumn.Resize(column.Capacity);
            ids.BeginRead();
            idColumn.BeginWrite();
            indexOids.BeginRead();

            // Positions oldCount to ids.Count - 1 are copied to the same positions in idColumn.
            ids.CopyTo(idColumn, oldCount, oldCount, ids.Count - oldCount);
            // The loop bound comes from indexOids.Count, and each entry of indexOids is used as a
            // position into ids.
            long* end = (long*)indexOids.PtrRead + indexOids.Count;
            long* st = (long*)idColumn.PtrRead;
            long* iditr = (long*)ids.PtrRead;
            var itr = (long*)indexOids.PtrRead;
            for (; itr < end; itr++, st++)
            {
                *st = *(iditr + *itr);
            }

            indexOids.EndRead();
            ids.EndRead();
            idColumn.EndWrite();
            return ids;
        }
        /// <summary>
        /// Numbers the groups of column's index and writes each group's number over its positions
        /// in index order. Groups holds the exclusive end position of each group, so group ends 2,
        /// 5, 6 give ids 0, 0, 1, 1, 1, 2 for six sorted positions. The result is a new long column
        /// of column's capacity.
        /// </summary>
        public static unsafe ColumnImpl StringToID(ColumnImpl column)
        {
            var idColumn = ColumnImpl.Get(column.Meta, (string)null, typeof(long), column.Capacity, null);
            // Exec and CreateGrouping run first so that Values and Groups are ready when read
            // below.
            column.Index.Exec();
            column.Index.CreateGrouping();
            var vals = column.Index.Values;
            var grps = column.Index.Groups;
            // Group ends are read in chunks of 100000, so the managed buffer stays the same size
            // however many groups there are.
            var grp = new long[100000];
            long pos = 0;
            long rang = 0;
            grps.BeginRead();
            vals.BeginRead();
            idColumn.BeginWrite();
            for (long j = 0; j < grps.Count; j += 100000)
            {
                // The last chunk may be shorter than 100000.
                int ctn = (int)Math.Min(100000, grps.Count - j);
                grps.ReadArray(j, grp, ctn);
                for (int k = 0; k < ctn; k++)
                {
                    // Length of the current group, from the previous end up to this one.
                    long range = grp[k] - pos;
                    // rang counts the groups written so far and becomes the id of this group.
                    WriteConstant(idColumn, pos, rang, range);
                    rang++;
                    pos = grp[k];
                }
            }
            vals.EndRead();
            grps.EndRead();
            idColumn.EndWrite();
            return idColumn;
        }

        /// <summary>
        /// Like StringToID, but writes through the index's oids, so each original row gets a value,
        /// and that value is the group's first stored index value read as a long rather than a
        /// group number. With oids 4, 0, 2, 1, 3, group ends 2, 5 and values 7, 7, 9, 9, 9, rows 4
        /// and 0 get 7 and rows 2, 1 and 3 get 9.
        /// </summary>
        public static unsafe ColumnImpl StringToID2(ColumnImpl column)
        {
            var idColumn = ColumnImpl.Get(column.Meta, (string)null, typeof(long), column.Capacity, null);
            column.Index.Exec();
            column.Index.CreateGrouping();
            var vals = column.Index.Values;
            var oids = column.Index.Oids;
            var grps = column.Index.Groups;
            var grp = new long[100000];
            long pos = 0;
            long value = 0;
            grps.BeginRead();
            oids.BeginRead();
            vals.BeginRead();
            idColumn.BeginWrite();
            for (long j = 0; j < grps.Count; j += 100000)
            {
                int ctn = (int)Math.Min(100000, grps.Count - j);
                grps.ReadArray(j, grp, ctn);
                for (int k = 0; k < ctn; k++)
                {
                    long range = grp[k] - pos;
                    // Only the value at the group's first position is read.
                    vals.Read(pos, out value);
                    WriteConstant(idColumn, oids, pos, value, range);
                    pos = grp[k];
                }
            }
            oids.EndRead();
            vals.EndRead();
            grps.EndRead();
            idColumn.EndWrite();
            return idColumn;
        }

        /// <summary>
        /// Scatter write: for i from offset to offset + count - 1, sets the row oids[i] of column
        /// to value. Count is raised to offset + count, a number of positions in oids, not the
        /// largest oid written.
        /// </summary>
        public static unsafe void WriteConstant(ColumnImpl column, ColumnImpl oids, long offset, long value, long count)
        {
            column.BeginWrite();
            oids.BeginRead();
            var ptrOid = (long*)oids.PtrRead + offset;
            long* ptr = (long*)column.PtrRead;
            column.Count = Math.Max(column.Count, offset + count);
            for (; count > 0; count--)
                ptr[*ptrOid++] = value;
            oids.EndRead();
            column.EndWrite();
        }

        /// <summary>
        /// Fills count consecutive longs from offset with value and raises Count to cover them;
        /// with count 0 nothing is written, but Count still grows to offset if it was smaller.
        /// </summary>
        public static unsafe void WriteConstant(ColumnImpl column, long offset, long value, long count)
        {
            column.BeginWrite();
            long* ptr = (long*)column.PtrRead + offset;
            column.Count = Math.Max(column.Count, offset + count);
            for (; count > 0; count--)
                *ptr++ = value;
            column.EndWrite();
        }

        /// <summary>
        /// Dispatches a boxed value to the typed lower-bound search for column.DisplayType. The
        /// numeric casts are unboxing casts, so value must already be of that exact type: a boxed
        /// int passed for a long column throws InvalidCastException.
        /// </summary>
        internal static long FindFirst(object value, ColumnImpl column, long low, long high)
        {
            if (column.DisplayType == typeof(long))
                return FindFirst((long)value, column, low, high);
            if (column.DisplayType == typeof(int))
                return FindFirst((int)value, column, low, high);
            if (column.DisplayType == typeof(short))
                return FindFirst((short)value, column, low, high);
            if (column.DisplayType == typeof(byte))
                return FindFirst((byte)value, column, low, high);
            if (column.DisplayType == typeof(char))
                return FindFirst((char)value, column, low, high);
            if (column.DisplayType == typeof(double))
                return FindFirst((double)value, column, low, high);
            if (column.DisplayType == typeof(float))
                return FindFirst((float)value, column, low, high);
            if (column.DisplayType == typeof(decimal))
                return FindFirst((decimal)value, column, low, high);
            // bool, DateTime and Guid are converted to their stored form, as ConvertToDataType
            // does.
            if (column.DisplayType == typeof(bool))
                return FindFirst(Convert.ToSByte(value), column, low, high);
            if (column.DisplayType == typeof(DateTime))
                return FindFirst(Convert.ToDateTime(value).Ticks, column, low, high);
            if (column.DisplayType == typeof(Guid))
                return FindFirst(GuidToDecimal(Guid.Parse(Convert.ToString(value))), column, low, high);
            if (column.DisplayType == typeof(string))
                return FindFirst((string)value, column, low, high);
            // An sbyte display type also reaches this throw.
            throw new Exception("Internal error: Unsupported type");
        }

        /// <summary>
        /// Gives the default null for a storage type: the type's minimum value placed in the
        /// matching field of a fresh any. For byte and char that minimum is 0. For any other type,
        /// such as string or bool, the any comes back with no field set.
        /// </summary>
        internal static any GetDefaultValue(Type type)
        {
            any a = new any();
            if (type == typeof(long)) a.longValue = long.MinValue;
            else if (type == typeof(int)) a.intValue = int.MinValue;
            else if (type == typeof(short)) a.shortValue = short.MinValue;
            else if (type == typeof(sbyte)) a.sbyteValue = sbyte.MinValue;
            else if (type == typeof(byte)) a.byteValue = byte.MinValue;
            else if (type == typeof(char)) a.charValue = char.MinValue;
            else if (type == typeof(double)) a.doubleValue = double.MinValue;
            else if (type == typeof(float)) a.floatValue = float.MinValue;
            else if (type == typeof(decimal)) a.decimalValue = decimal.MinValue;
            return a;
        }

        /// <summary>
        /// Builds a one-row long column holding length. Read the way StringToID reads Index.Groups,
        /// as exclusive group ends, this single entry describes one group covering positions 0 to
        /// length - 1.
        /// </summary>
        internal static ColumnImpl CreateOneGroup(Metadata meta, long length)
        {
            ColumnImpl _col;
            _col = ColumnImpl.Get(meta, "", typeof(long), (string)null, 8, null);
            _col.BeginWrite();
            _col.Write(0, length);
            _col.EndWrite();
            return _col;
        }
    }
}
