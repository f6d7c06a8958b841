/*
 * Provides shared static helpers for a column store. It cleans up column folders, builds relative
 * paths, finds operation types by reflection, collects column names, classifies and widens numeric
 * types, copies between typed numeric buffers through pointers, binary-searches sorted columns for
 * value ranges, quicksorts buffers with a row index array carried along, and analyses .NET number
 * format strings. Most column helpers bracket raw pointer access (PtrRead) between
 * BeginRead/BeginWrite and EndRead/EndWrite, and the pointer loops leave buffer sizes to the
 * caller. StringToID and StringToID2 first build the column's index with Exec and CreateGrouping,
 * then walk its Groups column and expand each group into a run through WriteConstant. FindRange
 * pairs FindFirst with FindLast, the multi-key sort combines SameKeys with the indirect sort2
 * variants, and GetMaxType reads the typeWeight table that the static constructor fills once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Globalization;
using System.Text.RegularExpressions;

namespace C1.DataEngine
{
    /// <summary>
    /// Utilities.
    /// </summary>
    internal static partial class Utils
    {
        #region Static Fields

        /// <summary>
        /// Ranks numeric types by how wide a value they hold, for GetMaxType. Only the static
        /// constructor writes it, so every lookup sees the full table. A type that is not in it
        /// makes the indexer throw KeyNotFoundException.
        /// </summary>
        static Dictionary<Type, int> typeWeight = new Dictionary<Type, int>();

        #endregion

        #region Static Constructor

        static Utils()
        {
            // The position in this list becomes the rank: char 0, byte 1, short 2, int 3, float 4,
            // long 5, double 6, decimal 7. Reordering it changes which type GetMaxType picks.
            Type[] types = new Type[]
            {
                typeof(char),
                typeof(byte),
                typeof(short),
                typeof(int),
                typeof(float),
                typeof(long),
                typeof(double),
                typeof(decimal),
            };

            for (int i = 0; i < types.Length; i++)
            {
                // Each type's weight is its array index, so the weights follow the list order
                // above.
                typeWeight[types[i]] = i;
            }
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Removes the *.data files of a column folder and then the folder itself, and never
        /// reports failure. Any other file stays behind, and Directory.Delete without the recursive
        /// flag then fails on the non-empty folder, so the folder remains.
        /// </summary>
        internal static void DeleteColumns(string folder, bool recursive = false)
        {
            // A folder that does not exist is not an error; the call just returns.
            if (!Directory.Exists(folder))
                return;

            if (recursive)
            {
                // Subfolders are cleaned depth first, so that when this folder's own
                // Directory.Delete runs, its emptied subfolders are already gone.
                foreach (string subdir in Directory.GetDirectories(folder))
                {
                    DeleteColumns(subdir, recursive);
                }
            }

            // Only files that match *.data are deleted; anything else in the folder is left alone.
            foreach (string file in Directory.GetFiles(folder, "*.data"))
            {
                // A file that cannot be deleted, for example because it is locked or read-only, is
                // skipped, and the loop goes on with the rest.
                try { File.Delete(file); }
                catch { }
            }
            // This throws and the exception is swallowed when anything is left in the folder, so
            // the folder quietly stays.
            try { Directory.Delete(folder); }
            catch { }
        }

        /// <summary>
        /// Builds a path relative to a folder by going through file URIs. Example: path
        /// C:\a\b\c.txt with relativeTo C:\a gives b\c.txt. A path on another drive comes back
        /// absolute. Any exception, such as a relative input that Uri cannot parse, returns path
        /// unchanged.
        /// </summary>
        internal static string GetRelativePath(string path, string relativeTo)
        {
            try
            {
                // An empty relativeTo or an empty path skips the conversion. A null path with a
                // non-empty relativeTo throws here, and the catch hands back that same null.
                if (relativeTo == null || relativeTo.Length == 0 || path.Length == 0) { return path; }
                Uri pathUri = new Uri(path);
                // URIs that are not file URIs, such as http ones, give an empty string rather than
                // the input.
                if (!pathUri.IsFile) { return string.Empty; }
                // The trailing separator matters: without it MakeRelativeUri treats the last
                // folder segment as a file. C:\a would then give a\b\c.txt instead of b\c.txt. The
                // index is safe because the length was checked above.
                string folder = relativeTo[relativeTo.Length - 1] == Path.DirectorySeparatorChar ? relativeTo : relativeTo + Path.DirectorySeparatorChar;
                Uri folderUri = new Uri(folder);
                // MakeRelativeUri returns an absolute URI when the two have no common root, for
                // example different drives.
                Uri relativeUri = folderUri.MakeRelativeUri(pathUri);
                // LocalPath turns that absolute file URI back into a plain operating-system path.
                if (relativeUri.IsAbsoluteUri) { return relativeUri.LocalPath; }
                // The relative URI is percent-escaped (a space becomes %20) and uses forward
                // slashes; both are undone here, so b/my%20file becomes b\my file on Windows.
                string relativePath = Uri.UnescapeDataString(relativeUri.ToString());
                relativePath = relativePath.Replace('/', Path.DirectorySeparatorChar);
                return relativePath;
            }
            catch { return path; }
        }
 
        /// <summary>
        /// Creates the operation named in the column metadata by reflection. It returns null when
        /// the type name does not resolve, when no public constructor takes exactly the given
        /// parameter types, or when the new object does not implement IOperation. An exception
        /// thrown inside the constructor comes out wrapped in TargetInvocationException.
        /// </summary>
        internal static IOperation GetOperation(Metadata.ColumnInfo info, Type[] types, object[] args)
        {
            // Type.GetType with a name that is not assembly-qualified searches only the calling
            // assembly and the core library. OperationFullName therefore needs the assembly part
            // for types defined elsewhere.
            Type type = Type.GetType(info.OperationFullName);
            if (type == null) return null;
            // GetConstructor(Type[]) finds only public instance constructors whose parameter types
            // match the array exactly and in order.
            System.Reflection.ConstructorInfo ctor = type.GetConstructor(types);
            if (ctor == null) return null;

            // args must line up with types by position and count. The 'as' cast turns an object of
            // the wrong kind into null instead of throwing.
            IOperation op = ctor.Invoke(args) as IOperation;
            return op;
        }

        /// <summary>
        /// Resolves the class by name and delegates. A name that does not resolve gives a null
        /// Type, which the overload below turns into a null result.
        /// </summary>
        internal static System.Reflection.MethodInfo GetDeserializeMethod(string operationClassName)
        {
            Type type = Type.GetType(operationClassName);
            return GetDeserializeMethod(type);
        }

        /// <summary>
        /// Walks up the inheritance chain until it finds a public static method named Deserialize.
        /// The walk is needed because Type.GetMethod(string) does not return public static methods
        /// declared on a base class. It returns null once the chain passes System.Object.
        /// </summary>
        internal static System.Reflection.MethodInfo GetDeserializeMethod(Type type)
        {
            // Reached when the name did not resolve or the walk ran past the root of the
            // hierarchy.
            if (type == null) return null;
            // If one type declares several public Deserialize overloads, GetMethod throws
            // AmbiguousMatchException instead of choosing one.
            System.Reflection.MethodInfo method = type.GetMethod("Deserialize");
            // An instance method with this name is ignored, and the search moves on to the base
            // class.
            if (method != null && method.IsStatic) return  method;
            return GetDeserializeMethod(type.BaseType);
        }


        /// <summary>
        /// Gets the full original names of the columns.
        /// </summary>
        /// <param name="columns">The array of column to get full names.</param>
        /// <returns>The array of full column names.</returns>
        public static string[] GetColumnNames(Column[] columns)
        {
            // The output is aligned with columns by position and uses FullOriginalName. The
            // MultiColumn overload uses FullName instead. An empty array gives an empty array.
            string[] res = new string[columns.Length];
            for (int i = 0; i < columns.Length; i++)
                res[i] = columns[i].FullOriginalName;
            return res;
        }

        /// <summary>
        /// Gets the array of columns from the MultiColumn object.
        /// </summary>
        /// <param name="column">
        /// The multicolumn to parse columns from.
        /// </param>
        /// <returns>The array of column full names.</returns>
        public static string[] GetColumnNames(MultiColumn column)
        {
            // Reads FullName of each member column, unlike the Column[] overload, which reads
            // FullOriginalName.
            string[] res = new string[column.Columns.Length];
            for (int i = 0; i < column.Columns.Length; i++)
                res[i] = column.Columns[i].FullName;
            return res;
        }

        /// <summary>
        /// Retrieves the value columns of the specified index.
        /// </summary>
        /// <param name="index">The index to retrieve the value columns.</param>
        /// <returns>The value columns of the index.</returns>
        public static string[] GetColumnNames(IIndex index)
        {
            // The branches are tested in this order. A BaseIndex gives a one-element array with
            // the index's own name, and a BaseIndex2 gives the full names of its Values columns.
            // Any other IIndex, and a null index, gives null, which callers must handle.
            if (index is BaseIndex)
            {
                return new string[] { index.Name };
            }
            else if (index is BaseIndex2)
            {
                return GetColumnNames((index as BaseIndex2).Values);
            }
            return null;
        }

        /// <summary>
        /// Looks up each name in meta. The result is aligned with columnNames by position, and
        /// whatever FindByFullname returns for an unknown name is stored as it is.
        /// </summary>
        internal static ColumnImpl[] GetColumns(Metadata meta, string[] columnNames)
        {
            ColumnImpl[] columns = new ColumnImpl[columnNames.Length];
            for (int i = 0; i < columnNames.Length; i++)
            {
                columns[i] = meta.FindByFullname(columnNames[i]);
            }
            return columns;
        }

        /// <summary>
        /// Determines whether the type is an integer type.
        /// </summary>
        /// <param name="type">The .NET Type.</param>
        /// <returns>The boolean value.</returns>
        public static bool IsInteger(Type type)
        {
            // Classification goes by TypeCode. An enum reports its underlying code, so an
            // int-based enum counts as an integer. A null type maps to TypeCode.Empty and gives
            // false.
            switch (Type.GetTypeCode(type))
            {
                // Boolean is grouped with the integral codes, so bool counts as an integer for
                // GetMaxType and for FormatToRound.NeedRound. Char is not in the list and counts
                // as non-integer.
                case TypeCode.Boolean:
                case TypeCode.SByte:
                case TypeCode.Byte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                    return true;
                default: return false;
            }
        }

        /// <summary>
        /// Determines whether the type is an floating point type.
        /// </summary>
        /// <param name="type">The .NET Type.</param>
        /// <returns>The boolean value.</returns>
        public static bool IsFloat(Type type)
        {
            // Decimal is not treated as floating point here; GetMaxType handles decimal by
            // returning early instead.
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Single:
                case TypeCode.Double:
                    return true;
                default: return false;
            }
        }

        /// <summary>
        /// Determines whether the type is natively supported.
        /// </summary>
        /// <param name="type">The .NET Type.</param>
        /// <returns>The boolean value.</returns>
        public static bool IsSupportedType(Type type)
        {
            // Besides the signed numeric types, sbyte, bool, string, DateTime and Guid are
            // accepted directly. ushort, uint and ulong return false and are handled by
            // IsConvertableType and ConvertType.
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
        /// Determines whether the type is convertable type which is not natively supported, i.e. ushort, uint and ulong.
        /// </summary>
        /// <param name="type">The .NET Type.</param>
        /// <returns>The boolean value.</returns>
        public static bool IsConvertableType(Type type)
        {
            // These are exactly the three types that ConvertType maps to a wider signed type.
            if (type == typeof(ushort)) return true;
            if (type == typeof(uint)) return true;
            if (type == typeof(ulong)) return true;
            return false;
        }

        /// <summary>
        /// Converts types which are not natively supported, i.e. ushort, uint and ulong.
        /// </summary>
        /// <param name="type">The .NET Type.</param>
        /// <returns>The converted .NET Type.</returns>
        public static Type ConvertType(Type type)
        {
            // Each unsigned type is widened so that its whole range fits. ushort's maximum of
            // 65535 fits in int, uint's maximum of 4294967295 fits in long, and ulong's maximum
            // needs decimal. Any other type, supported or not, is returned unchanged.
            if (type == typeof(ushort)) return typeof(int);
            if (type == typeof(uint)) return typeof(long);
            if (type == typeof(ulong)) return typeof(decimal);
            return type;
        }

        /// <summary>
        /// Returns the size in bytes that is required by the specified type according to .NET documentation.
        /// </summary>
        /// <param name="type">The .NET Type.</param>
        /// <returns>The size in bytes.</returns>
        public static int GetTypeSize(Type type)
        {
            // Strings get a fixed estimate of 32 bytes, because their real size depends on their
            // length.
            if (type == typeof(string)) return 32;
            // Marshal.SizeOf would report the unmanaged sizes, 1 for char and 4 for bool. The
            // managed sizes of 2 and 1 are therefore given explicitly.
            if (type == typeof(char)) return 2;
            if (type == typeof(bool)) return 1;
            if (type == typeof(Guid)) return 16;
            // Marshal.SizeOf(typeof(DateTime)) throws ArgumentException, so DateTime goes through
            // SizeCalculator's fallback path.
            if (type == typeof(DateTime)) return SizeCalculator.SizeOf<DateTime>();
            // For the remaining numeric types this gives, for example, 8 for long and double and
            // 16 for decimal. A type that Marshal cannot size throws ArgumentException to the
            // caller.
            return Marshal.SizeOf(type);
        }

        /// <summary>
        /// Returns the generic .NET type that can be used to represent the max value of any type from the given array, 
        /// such as 'double' is max for an array, containing 'double' and 'short' types.
        /// </summary>
        /// <param name="columns">The array of 'ColumnImpl' objects to retreive type from.</param>
        /// <returns>The generic .NET type.</returns>
        public static Type GetMaxType(ColumnImpl[] columns)
        {
            // Rules, applied in order: any decimal column wins at once; otherwise the highest
            // typeWeight wins; if at least one integer and one float type appear, the result
            // becomes double. Example: short and float give double, because float ranks higher and
            // then the mix rule applies. Char and float give float, because IsInteger does not
            // count char. An empty array gives null.
            Type maxType = null;
            int maxWeight = -1;
            bool hasFloats = false;
            bool hasInteger = false;
            for (int i = 0; i < columns.Length; i++)
            {
                // Decimal returns before any weight lookup, so the integer-and-float rule can
                // never turn it into double.
                if (columns[i].Type == typeof(decimal))
                    return columns[i].Type;

                // The two flags are set independently per column and only decide whether the
                // result becomes double at the end.
                if (IsFloat(columns[i].Type))
                    hasFloats = true;

                if (IsInteger(columns[i].Type))
                    hasInteger = true;

                // bool, sbyte, string, DateTime and Guid are absent from typeWeight, so a column
                // of one of these types makes this lookup throw KeyNotFoundException.
                int weight = typeWeight[columns[i].Type];
                if (weight > maxWeight)
                {
                    maxWeight = weight;
                    maxType = columns[i].Type;
                }
            }
            // Mixing integers with floats always yields double, even when long ranks highest: long
            // with float gives double, not long. A column set of only float and double stays
            // double through the weights.
            if (hasInteger)
            {
                if (hasFloats)
                {
                    maxType = typeof(double);
                }
            }
            return maxType;
        }

        /// <summary>
        /// Calculates the sum of [0..n].
        /// </summary>
        /// <param name="n">The n</param>
        /// <returns>The sum of [0..n]</returns>
        public static long SumN(long n)
        {
            // Returns 0+1+…+n, so SumN(4) is 10. The product n*(n+1) is formed in long before
            // halving and is always even, so the division is exact. The product must fit in long,
            // which holds for n up to about 3.03e9.
            return n * (n + 1) / 2;
        }

        /// <summary>
        /// Represents decimal as GUID value.
        /// </summary>
        /// <param name="dec">The decimal value</param>
        /// <returns>The GUID value</returns>
        public static Guid DecimalToGuid(Decimal dec)
        {
            // Stores the value in the shared static _converter and reads it back as a Guid. The
            // write has to come before the read, and every caller goes through the same static
            // field.
            _converter.Decimal = dec;
            return _converter.Guid;
        }

        /// <summary>
        /// Represents GUID as decimal value.
        /// </summary>
        /// <param name="guid">GUID value</param>
        /// <returns>Decimal value</returns>
        public static Decimal GuidToDecimal(Guid guid)
        {
            // The same round trip in the other direction: the Guid is written to _converter first
            // and read back as a decimal.
            _converter.Guid = guid;
            return _converter.Decimal;
        }

        /// <summary>
        /// Converts unique strings to the array of unique ids.
        /// </summary>
        /// <param name="column">The column with unique strings.</param>
        /// <returns>The ids column.</returns>
        public static unsafe ColumnImpl StringToIDUpdate(ColumnImpl column, ColumnImpl idColumn, ColumnImpl indexOids)
        {
            // remember old unique count
            //
            var oldIndexCount = column.Index.Count;

            // unique
            //
            var unique = Utils.StringToID(column);

            // get old ids untouched
            //
            idColumn.Resize(column.Capacity);
            
            // The three columns stay open until after the pointer loop, unique and indexOids for
            // reading and idColumn for writing, because the PtrRead pointers below are valid only
            // inside these brackets.
            unique.BeginRead();
            idColumn.BeginWrite();
            indexOids.BeginRead();

            // copy tail
            //
            unique.CopyTo(idColumn, oldIndexCount, oldIndexCount, unique.Count - oldIndexCount);
            
            // expand new unique ids
            //
            long* pidx = (long*)idColumn.PtrRead;
            // All three buffers are read as 64-bit values, so unique, idColumn and indexOids must
            // be long columns. StringToID creates unique with type long.
            long* newUnique = (long*)unique.PtrRead;
            long* newidx = (long*)indexOids.PtrRead;
            // indexOids.Count sets how many positions are written, starting at position 0 of
            // idColumn. idColumn was resized to column.Capacity, which must be at least that
            // count.
            long* end = newidx + indexOids.Count;

            // Each step writes idColumn[k] = unique[indexOids[k]]. Example: indexOids [2,0,1] with
            // unique [7,8,9] makes idColumn begin 9, 7, 8.
            while (newidx < end)
            {
                *pidx = (long)newUnique[*newidx];
                newidx++;
                pidx++;
            }
            
            // The read brackets close first, and idColumn's write bracket closes last, after every
            // pointer write is done.
            indexOids.EndRead();
            unique.EndRead();
            idColumn.EndWrite();

            // The caller gets the new id column built by StringToID, not idColumn, which the
            // caller passed in and already holds.
            return unique;
        }

        /// <summary>
        /// Converts unique strings to the array of unique ids.
        /// </summary>
        /// <param name="column">The column with unique strings.</param>
        /// <returns>The ids column.</returns>
        public static ColumnImpl StringToID(ColumnImpl column)
        {
            // Gives each position of the column's sorted index the number of its group. The code
            // treats each Groups entry as the exclusive end of a run in sorted order and fills
            // positions [previous end, end) with the group's ordinal. Example: Groups [2,5,6]
            // gives unique [0,0,1,1,1,2]. The new column is a long column with the source's
            // capacity and metadata.
            var unique = ColumnImpl.Get(column.Meta, null, typeof(long), column.Capacity, null);

            // Exec has to run before CreateGrouping, and both before Values and Groups are read,
            // since those columns come from the built index.
            column.Index.Exec();
            column.Index.CreateGrouping();

            // add indicies
            //
            var indexValue = column.Index.Values;
            var indexGroup = column.Index.Groups;

            // Groups are read in blocks of 100000 longs, so the buffer stays near 800 KB no matter
            // how many groups exist.
            var buff = new long[100000];
            long prev = 0;
            long id = 0;

            indexGroup.BeginRead();
            indexValue.BeginRead();
            unique.BeginWrite();
            for (long i = 0; i < indexGroup.Count; i += 100000)
            {
                // The last block is shorter: 250000 groups are read as 100000, 100000 and 50000.
                int cnt = (int)Math.Min(100000L, indexGroup.Count - i);

                indexGroup.ReadArray(i, buff, cnt);
                for (int j = 0; j < cnt; j++)
                {
                    // prev carries the previous group's end across block boundaries, so each run
                    // starts exactly where the last one stopped. The first run starts at 0.
                    long togroup = buff[j] - prev;
                    // Writes the ordinal to positions prev through buff[j]-1. WriteConstant opens
                    // its own write bracket, which nests inside the one opened above, and raises
                    // unique.Count to the furthest end written.
                    WriteConstant(unique, prev, id, togroup);
                    // Ids are dense and start at 0, one per group, so the last id is the group
                    // count minus one.
                    id++;
                    prev = buff[j];
                }
            }

            indexValue.EndRead();
            indexGroup.EndRead();
            // unique keeps its data after EndWrite; StringToIDUpdate opens it again for reading.
            unique.EndWrite();
            return unique;
        }

        /// <summary>
        /// Converts unique strings to the array of unique ids.
        /// </summary>
        /// <param name="column">The column with unique strings.</param>
        /// <returns>The ids column.</returns>
        public static ColumnImpl StringToID2(ColumnImpl column)
        {
            // Like StringToID, but it writes per row and stores a value rather than an ordinal.
            // For each group, the Values entry at the group's first sorted position is written to
            // every row that Oids lists for that group. Example: Groups [2,5], Oids [4,1,0,3,2]
            // and Values 10 at position 0 and 20 at position 2 give rows 4 and 1 the value 10 and
            // rows 0, 3 and 2 the value 20.
            var unique = ColumnImpl.Get(column.Meta, null, typeof(long), column.Capacity, null);

            column.Index.Exec();
            column.Index.CreateGrouping();

            // add indicies
            //
            var indexValue = column.Index.Values;
            // The code reads Oids as a map from sorted position to row number, which WriteConstant
            // uses to scatter each group's value.
            var indexOids = column.Index.Oids;
            var indexGroup = column.Index.Groups;

            var buff = new long[100000];
            long prev = 0;
            // Receives one Values entry per group, read as a long.
            long value = 0;

            indexGroup.BeginRead();
            indexOids.BeginRead();
            indexValue.BeginRead();
            unique.BeginWrite();
            for (long i = 0; i < indexGroup.Count; i += 100000)
            {
                int cnt = (int)Math.Min(100000L, indexGroup.Count - i);

                indexGroup.ReadArray(i, buff, cnt);
                for (int j = 0; j < cnt; j++)
                {
                    long togroup = buff[j] - prev;
                    // Reads the value at the group's first sorted position, so every row in that
                    // group gets this one representative value.
                    indexValue.Read(prev, out value);
                    // WriteConstant opens unique and indexOids again inside the brackets opened
                    // above, so these begin/end pairs nest.
                    WriteConstant(unique, indexOids, prev, value, togroup);
                    prev = buff[j];
                }
            }

            indexOids.EndRead();
            indexValue.EndRead();
            indexGroup.EndRead();
            unique.EndWrite();
            return unique;
        }

        /// <summary>
        /// Scatter form: writes value into the rows oids[offset] through oids[offset+count-1]. The
        /// oids column must hold longs, and each row number it lists must lie inside the column's
        /// allocated buffer.
        /// </summary>
        public static unsafe void WriteConstant(ColumnImpl column, ColumnImpl oids, long offset, long value, long count)
        {
            column.BeginWrite();
            oids.BeginRead();

            // The oids pointer starts at offset, while the data pointer starts at row 0, because
            // the oids entries are absolute row numbers.
            long* outOs = (long*)oids.PtrRead + offset;
            long* outDat = (long*)column.PtrRead;

            // Count rises to offset+count whatever row numbers were actually written. A zero or
            // negative count writes nothing but can still raise Count to offset.
            column.Count = Math.Max(column.Count, offset + count);

            for (; count > 0; count--)
            {
                // Each step writes one row and moves one entry along oids. Row numbers may come in
                // any order, and a repeated row is simply overwritten with the same value.
                outDat[*outOs++] = value;
            }

            oids.EndRead();
            column.EndWrite();
        }

        /// <summary>
        /// Contiguous form: writes value into positions offset through offset+count-1. Example:
        /// offset 2, count 3 and value 7 set positions 2, 3 and 4 to 7, and Count becomes at least
        /// 5.
        /// </summary>
        public static unsafe void WriteConstant(ColumnImpl column, long offset, long value, long count)
        {
            column.BeginWrite();

            // Unlike the scatter form, the pointer itself is moved to offset, so the loop writes
            // consecutive positions.
            long* outDat = (long*)column.PtrRead + offset;

            // The buffer must already have room for offset+count longs. Count is only raised here,
            // never lowered.
            column.Count = Math.Max(column.Count, offset + count);

            for (; count > 0; count--)
            {
                *outDat++ = value;
            }

            column.EndWrite();
        }

        #endregion

        #region Type Casting

        /// <summary>
        /// Dispatches on DisplayType to the typed search. Unboxing needs the exact boxed type, so a
        /// boxed int passed for a long column throws InvalidCastException, and a null value for a
        /// value-type column throws NullReferenceException.
        /// </summary>
        internal static long FindFirst(object value, ColumnImpl column, long low, long high)
        {
            if (column.DisplayType == typeof(long))
                return FindFirst((long)value, column, low, high);
            else if (column.DisplayType == typeof(int))
                return FindFirst((int)value, column, low, high);
            else if (column.DisplayType == typeof(short))
                return FindFirst((short)value, column, low, high);
            else if (column.DisplayType == typeof(byte))
                return FindFirst((byte)value, column, low, high);
            else if (column.DisplayType == typeof(char))
                return FindFirst((char)value, column, low, high);
            else if (column.DisplayType == typeof(double))
                return FindFirst((double)value, column, low, high);
            else if (column.DisplayType == typeof(float))
                return FindFirst((float)value, column, low, high);
            else if (column.DisplayType == typeof(bool))
                return FindFirst((bool)value, column, low, high);
            else if (column.DisplayType == typeof(DateTime))
                return FindFirst((DateTime)value, column, low, high);
            else if (column.DisplayType == typeof(Guid))
                return FindFirst((Guid)value, column, low, high);
            else if (column.DisplayType == typeof(string))
                return FindFirst((string)value, column, low, high);

            // Reached for any DisplayType without a branch above, such as sbyte, decimal or the
            // unsigned types.
            throw new Exception("Internal error: Unsupported type");
        }

        /// <summary>
        /// Uses column.Type, the stored type, not DisplayType as FindFirst does.
        /// </summary>
        internal static any GetDefaultValue(ColumnImpl column)
        {
            return GetDefaultValue(column.Type);
        }

        /// <summary>
        /// Fills the member that matches the type with that type's minimum. double.MinValue is the
        /// most negative finite double, not negative infinity, and byte and char get 0. For bool,
        /// string, DateTime, Guid and any other type no branch matches, so a default any is
        /// returned.
        /// </summary>
        internal static any GetDefaultValue(Type type)
        {
            any result = new any();

            if (type == typeof(long))
                result.longValue = long.MinValue;
            else if (type == typeof(int))
                result.intValue = int.MinValue;
            else if (type == typeof(short))
                result.shortValue = short.MinValue;
            else if (type == typeof(sbyte))
                result.sbyteValue = sbyte.MinValue;
            else if (type == typeof(byte))
                result.byteValue = byte.MinValue;
            else if (type == typeof(char))
                result.charValue = char.MinValue;
            else if (type == typeof(double))
                result.doubleValue = double.MinValue;
            else if (type == typeof(float))
                result.floatValue = float.MinValue;
            else if (type == typeof(decimal))
                result.decimalValue = decimal.MinValue;

            return result;
        }

        /// <summary>
        /// The Copy overloads cover every source/target pair over nine numeric types. Each copies
        /// count elements front to back using C#'s conversion between the two types. Same-type
        /// pairs copy values unchanged; widening pairs keep the value; narrowing integer pairs keep
        /// only the low bits in an unchecked context; float and double to integer truncate toward
        /// zero; decimal to integer throws OverflowException when the value does not fit. A count
        /// of zero or less copies nothing.
        /// </summary>
        public static unsafe void Copy(long* ptrFrom, long* ptrTo, long count)
        {
            // end comes from the source pointer, so count is a number of source elements, not
            // bytes. The target must have room for count elements of its own type.
            long* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = *ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        /// <summary>
        /// In an unchecked context the high 32 bits are dropped: 4294967297 becomes 1, and
        /// 2147483648 becomes -2147483648.
        /// </summary>
        public static unsafe void Copy(long* ptrFrom, int* ptrTo, long count)
        {
            long* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = (int)*ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        /// <summary>
        /// Keeps the low 16 bits: 70000 becomes 4464 (70000 - 65536).
        /// </summary>
        public static unsafe void Copy(long* ptrFrom, short* ptrTo, long count)
        {
            long* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = (short)*ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        /// <summary>
        /// Keeps the low 8 bits as signed: 200 becomes -56, and 128 becomes -128.
        /// </summary>
        public static unsafe void Copy(long* ptrFrom, sbyte* ptrTo, long count)
        {
            long* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = (sbyte)*ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        /// <summary>
        /// Keeps the low 8 bits as unsigned: 300 becomes 44, and -1 becomes 255.
        /// </summary>
        public static unsafe void Copy(long* ptrFrom, byte* ptrTo, long count)
        {
            long* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = (byte)*ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        /// <summary>
        /// Keeps the low 16 bits as a UTF-16 code unit: 65 becomes 'A', and 65601 also becomes 'A'.
        /// </summary>
        public static unsafe void Copy(long* ptrFrom, char* ptrTo, long count)
        {
            long* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = (char)*ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        /// <summary>
        /// The conversion is implicit but can round for magnitudes above 2^53: 9007199254740993
        /// becomes 9007199254740992.
        /// </summary>
        public static unsafe void Copy(long* ptrFrom, double* ptrTo, long count)
        {
            long* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = *ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        /// <summary>
        /// A float holds 24 significant bits, so 16777217 becomes 16777216, and large values keep
        /// only about seven significant digits.
        /// </summary>
        public static unsafe void Copy(long* ptrFrom, float* ptrTo, long count)
        {
            long* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = *ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        /// <summary>
        /// Every long converts to decimal exactly, so this copy never loses or throws.
        /// </summary>
        public static unsafe void Copy(long* ptrFrom, decimal* ptrTo, long count)
        {
            long* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = *ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        /// <summary>
        /// Sign-extends, so -1 stays -1 in the 64-bit target.
        /// </summary>
        public static unsafe void Copy(int* ptrFrom, long* ptrTo, long count)
        {
            int* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = *ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        /// <summary>
        /// Same-type copy, element by element.
        /// </summary>
        public static unsafe void Copy(int* ptrFrom, int* ptrTo, long count)
        {
            int* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = *ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        /// <summary>
        /// Keeps the low 16 bits: 40000 becomes -25536.
        /// </summary>
        public static unsafe void Copy(int* ptrFrom, short* ptrTo, long count)
        {
            int* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = (short)*ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        /// <summary>
        /// Keeps the low 8 bits: 130 becomes -126.
        /// </summary>
        public static unsafe void Copy(int* ptrFrom, sbyte* ptrTo, long count)
        {
            int* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = (sbyte)*ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        /// <summary>
        /// Keeps the low 8 bits: -1 becomes 255, and 256 becomes 0.
        /// </summary>
        public static unsafe void Copy(int* ptrFrom, byte* ptrTo, long count)
        {
            int* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = (byte)*ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        public static unsafe void Copy(int* ptrFrom, char* ptrTo, long count)
        {
            int* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = (char)*ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        /// <summary>
        /// Every int is exactly representable as a double.
        /// </summary>
        public static unsafe void Copy(int* ptrFrom, double* ptrTo, long count)
        {
            int* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = *ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        /// <summary>
        /// Values above 2^24 in magnitude may round, so 16777217 becomes 16777216.
        /// </summary>
        public static unsafe void Copy(int* ptrFrom, float* ptrTo, long count)
        {
            int* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = *ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        /// <summary>
        /// Every int converts to decimal exactly.
        /// </summary>
        public static unsafe void Copy(int* ptrFrom, decimal* ptrTo, long count)
        {
            int* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = *ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        /// <summary>
        /// Sign-extends: -5 stays -5.
        /// </summary>
        public static unsafe void Copy(short* ptrFrom, long* ptrTo, long count)
        {
            short* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = *ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        public static unsafe void Copy(short* ptrFrom, int* ptrTo, long count)
        {
            short* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = *ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        /// <summary>
        /// Same-type copy, element by element.
        /// </summary>
        public static unsafe void Copy(short* ptrFrom, short* ptrTo, long count)
        {
            short* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = *ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        /// <summary>
        /// Keeps the low 8 bits: 300 becomes 44, and -129 becomes 127.
        /// </summary>
        public static unsafe void Copy(short* ptrFrom, sbyte* ptrTo, long count)
        {
            short* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = (sbyte)*ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        /// <summary>
        /// Keeps the low 8 bits as unsigned: -2 becomes 254.
        /// </summary>
        public static unsafe void Copy(short* ptrFrom, byte* ptrTo, long count)
        {
            short* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = (byte)*ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        public static unsafe void Copy(short* ptrFrom, char* ptrTo, long count)
        {
            short* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = (char)*ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        /// <summary>
        /// short to double, float and decimal (this and the next two overloads) are all exact.
        /// </summary>
        public static unsafe void Copy(short* ptrFrom, double* ptrTo, long count)
        {
            short* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = *ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        public static unsafe void Copy(short* ptrFrom, float* ptrTo, long count)
        {
            short* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = *ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        public static unsafe void Copy(short* ptrFrom, decimal* ptrTo, long count)
        {
            short* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = *ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        /// <summary>
        /// Sign-extends into the wider target: -5 stays -5.
        /// </summary>
        public static unsafe void Copy(sbyte* ptrFrom, long* ptrTo, long count)
        {
            sbyte* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = *ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        public static unsafe void Copy(sbyte* ptrFrom, int* ptrTo, long count)
        {
            sbyte* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = *ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        public static unsafe void Copy(sbyte* ptrFrom, short* ptrTo, long count)
        {
            sbyte* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = *ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        public static unsafe void Copy(sbyte* ptrFrom, sbyte* ptrTo, long count)
        {
            sbyte* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = *ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        /// <summary>
        /// Reinterprets the sign bit: -1 becomes 255, and -128 becomes 128.
        /// </summary>
        public static unsafe void Copy(sbyte* ptrFrom, byte* ptrTo, long count)
        {
            sbyte* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = (byte)*ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        public static unsafe void Copy(sbyte* ptrFrom, char* ptrTo, long count)
        {
            sbyte* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = (char)*ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        public static unsafe void Copy(sbyte* ptrFrom, double* ptrTo, long count)
        {
            sbyte* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = *ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        public static unsafe void Copy(sbyte* ptrFrom, float* ptrTo, long count)
        {
            sbyte* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = *ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        public static unsafe void Copy(sbyte* ptrFrom, decimal* ptrTo, long count)
        {
            sbyte* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = *ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        /// <summary>
        /// Zero-extends: 255 stays 255 in every wider signed target.
        /// </summary>
        public static unsafe void Copy(byte* ptrFrom, long* ptrTo, long count)
        {
            byte* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = *ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        public static unsafe void Copy(byte* ptrFrom, int* ptrTo, long count)
        {
            byte* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = *ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        public static unsafe void Copy(byte* ptrFrom, short* ptrTo, long count)
        {
            byte* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = *ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        /// <summary>
        /// Values above 127 wrap negative: 200 becomes -56.
        /// </summary>
        public static unsafe void Copy(byte* ptrFrom, sbyte* ptrTo, long count)
        {
            byte* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = (sbyte)*ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        public static unsafe void Copy(byte* ptrFrom, byte* ptrTo, long count)
        {
            byte* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = *ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        public static unsafe void Copy(byte* ptrFrom, char* ptrTo, long count)
        {
            byte* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = (char)*ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        public static unsafe void Copy(byte* ptrFrom, double* ptrTo, long count)
        {
            byte* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = *ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        public static unsafe void Copy(byte* ptrFrom, float* ptrTo, long count)
        {
            byte* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = *ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        public static unsafe void Copy(byte* ptrFrom, decimal* ptrTo, long count)
        {
            byte* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = *ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        public static unsafe void Copy(char* ptrFrom, long* ptrTo, long count)
        {
            char* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = *ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        public static unsafe void Copy(char* ptrFrom, int* ptrTo, long count)
        {
            char* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = *ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        public static unsafe void Copy(char* ptrFrom, short* ptrTo, long count)
        {
            char* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = (short)*ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        public static unsafe void Copy(char* ptrFrom, sbyte* ptrTo, long count)
        {
            char* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = (sbyte)*ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        public static unsafe void Copy(char* ptrFrom, byte* ptrTo, long count)
        {
            char* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = (byte)*ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        public static unsafe void Copy(char* ptrFrom, char* ptrTo, long count)
        {
            char* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = *ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        public static unsafe void Copy(char* ptrFrom, double* ptrTo, long count)
        {
            char* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = *ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        public static unsafe void Copy(char* ptrFrom, float* ptrTo, long count)
        {
            char* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = *ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        public static unsafe void Copy(char* ptrFrom, decimal* ptrTo, long count)
        {
            char* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = *ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        /// <summary>
        /// Truncates toward zero, so 2.9 becomes 2 and -2.9 becomes -2. In an unchecked context,
        /// NaN, infinity or an out-of-range value gives an unspecified result instead of an
        /// exception.
        /// </summary>
        public static unsafe void Copy(double* ptrFrom, long* ptrTo, long count)
        {
            double* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = (long)*ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        /// <summary>
        /// Truncates toward zero, as the long target does; out-of-range or NaN input gives an
        /// unspecified int.
        /// </summary>
        public static unsafe void Copy(double* ptrFrom, int* ptrTo, long count)
        {
            double* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = (int)*ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        public static unsafe void Copy(double* ptrFrom, short* ptrTo, long count)
        {
            double* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = (short)*ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        public static unsafe void Copy(double* ptrFrom, sbyte* ptrTo, long count)
        {
            double* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = (sbyte)*ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        public static unsafe void Copy(double* ptrFrom, byte* ptrTo, long count)
        {
            double* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = (byte)*ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        public static unsafe void Copy(double* ptrFrom, char* ptrTo, long count)
        {
            double* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = (char)*ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        /// <summary>
        /// Same-type copy; NaN and infinity pass through unchanged.
        /// </summary>
        public static unsafe void Copy(double* ptrFrom, double* ptrTo, long count)
        {
            double* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = *ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        /// <summary>
        /// Rounds to the nearest float. Magnitudes beyond float's range become positive or negative
        /// infinity.
        /// </summary>
        public static unsafe void Copy(double* ptrFrom, float* ptrTo, long count)
        {
            double* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = (float)*ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        /// <summary>
        /// Throws OverflowException for NaN, infinity or a magnitude above about 7.9e28. Values too
        /// small for decimal become 0.
        /// </summary>
        public static unsafe void Copy(double* ptrFrom, decimal* ptrTo, long count)
        {
            double* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = (decimal)*ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        /// <summary>
        /// Truncates toward zero, as the double overloads do; out-of-range or NaN input gives an
        /// unspecified result.
        /// </summary>
        public static unsafe void Copy(float* ptrFrom, long* ptrTo, long count)
        {
            float* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = (long)*ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        public static unsafe void Copy(float* ptrFrom, int* ptrTo, long count)
        {
            float* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = (int)*ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        public static unsafe void Copy(float* ptrFrom, short* ptrTo, long count)
        {
            float* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = (short)*ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        public static unsafe void Copy(float* ptrFrom, sbyte* ptrTo, long count)
        {
            float* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = (sbyte)*ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        public static unsafe void Copy(float* ptrFrom, byte* ptrTo, long count)
        {
            float* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = (byte)*ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        public static unsafe void Copy(float* ptrFrom, char* ptrTo, long count)
        {
            float* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = (char)*ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        /// <summary>
        /// Every float is exactly representable as a double.
        /// </summary>
        public static unsafe void Copy(float* ptrFrom, double* ptrTo, long count)
        {
            float* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = *ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        public static unsafe void Copy(float* ptrFrom, float* ptrTo, long count)
        {
            float* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = *ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        /// <summary>
        /// Throws OverflowException for NaN, infinity or a value outside decimal's range, as double
        /// to decimal does.
        /// </summary>
        public static unsafe void Copy(float* ptrFrom, decimal* ptrTo, long count)
        {
            float* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = (decimal)*ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        /// <summary>
        /// Truncates toward zero and throws OverflowException when the result does not fit, even in
        /// an unchecked context. One bad element stops the copy part way through.
        /// </summary>
        public static unsafe void Copy(decimal* ptrFrom, long* ptrTo, long count)
        {
            decimal* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = (long)*ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        /// <summary>
        /// Same rule: 2.9m becomes 2, and 3000000000m throws OverflowException.
        /// </summary>
        public static unsafe void Copy(decimal* ptrFrom, int* ptrTo, long count)
        {
            decimal* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = (int)*ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        public static unsafe void Copy(decimal* ptrFrom, short* ptrTo, long count)
        {
            decimal* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = (short)*ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        public static unsafe void Copy(decimal* ptrFrom, sbyte* ptrTo, long count)
        {
            decimal* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = (sbyte)*ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        public static unsafe void Copy(decimal* ptrFrom, byte* ptrTo, long count)
        {
            decimal* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = (byte)*ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        /// <summary>
        /// Throws OverflowException outside 0 through 65535; a fraction is truncated first.
        /// </summary>
        public static unsafe void Copy(decimal* ptrFrom, char* ptrTo, long count)
        {
            decimal* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = (char)*ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        /// <summary>
        /// Rounds to the nearest double, keeping about 15 to 17 significant digits of the up to 28
        /// that decimal holds.
        /// </summary>
        public static unsafe void Copy(decimal* ptrFrom, double* ptrTo, long count)
        {
            decimal* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = (double)*ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        /// <summary>
        /// Rounds to the nearest float, keeping about 7 significant digits.
        /// </summary>
        public static unsafe void Copy(decimal* ptrFrom, float* ptrTo, long count)
        {
            decimal* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = (float)*ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }
        /// <summary>
        /// Same-type copy of 16-byte values.
        /// </summary>
        public static unsafe void Copy(decimal* ptrFrom, decimal* ptrTo, long count)
        {
            decimal* end = ptrFrom + count;

            while (ptrFrom < end)
            {
                *ptrTo = *ptrFrom;
                ptrFrom++;
                ptrTo++;
            }
        }

        #endregion

        #region Type Conversions

        /// <summary>
        /// Parses text into a boxed value of column.Type using the current culture. Text that does
        /// not parse becomes zero of that type rather than an error; null or empty text, and any
        /// type without a branch below, give null. Example: "12" for an int column gives a boxed
        /// int 12, "abc" gives a boxed int 0, and "" gives null.
        /// </summary>
        internal static object ParseValue(string value, ColumnImpl column)
        {
            if (String.IsNullOrEmpty(value))
                return null;

            if (column.Type == typeof(long))
            {
                long result;
                // Both results are long, so the box always holds a long.
                return long.TryParse(value, out result) ? result : 0;
            }
            else if (column.Type == typeof(int))
            {
                int result;
                return int.TryParse(value, out result) ? result : 0;
            }
            else if (column.Type == typeof(short))
            {
                short result;
                // The cast keeps the zero a short, so the box holds the same type as a parsed
                // value.
                return short.TryParse(value, out result) ? result : (short)0;
            }
            else if (column.Type == typeof(sbyte))
            {
                sbyte result;
                return sbyte.TryParse(value, out result) ? result : (sbyte)0;
            }
            else if (column.Type == typeof(byte))
            {
                byte result;
                return byte.TryParse(value, out result) ? result : (byte)0;
            }
            else if (column.Type == typeof(char))
            {
                char result;
                // char.TryParse accepts only a string of exactly one character, so "ab" falls back
                // to '\0'.
                return char.TryParse(value, out result) ? result : (char)0;
            }
            else if (column.Type == typeof(double))
            {
                double result;
                // The current culture decides the decimal and group separators, so the same text
                // can parse differently on machines with different cultures.
                return double.TryParse(value, out result) ? result : 0;
            }
            else if (column.Type == typeof(float))
            {
                float result;
                return float.TryParse(value, out result) ? result : 0;
            }
            else if (column.Type == typeof(decimal))
            {
                decimal result;
                // A failed parse yields decimal zero.
                return decimal.TryParse(value, out result) ? result : new decimal(0);
            }

            // bool, string, DateTime, Guid and the unsigned types reach this line, and null is
            // returned even for non-empty text.
            return null;
        }

        /// <summary>
        /// start is the first index whose value is at least startValue, and end is the last index
        /// whose value is at most endValue; the range is empty when end &lt; start. Example on
        /// [1,3,3,5,7]: 3..5 gives start 1 and end 3, and 4..4 gives start 3 and end 2.
        /// </summary>
        internal static void FindRange(long startValue, long endValue, ColumnImpl column, out long start, out long end, long startIndex = -1, long endIndex = -1)
        {
            // -1 means no limit on that side, so the defaults search the whole column, 0 through
            // Count-1. An empty column gives start 0 and end -1.
            long firstIndex = startIndex == -1 ? 0 : startIndex;
            long lastIndex = endIndex == -1 ? column.Count - 1 : endIndex;
            
            // Both searches run inside one read bracket and assume the column is sorted ascending
            // within [firstIndex, lastIndex].
            column.BeginRead();

            start = FindFirst(startValue, column, firstIndex, lastIndex);
            end = FindLast(endValue, column, firstIndex, lastIndex);

            column.EndRead();
        }

        /// <summary>
        /// Lower-bound binary search over the inclusive range [low, high]. It returns the first
        /// index whose value is not less than value, or high+1 when every value is smaller.
        /// </summary>
        internal static long FindFirst(long value, ColumnImpl column, long low, long high)
        {
            while (low <= high)
            {
                // low+high stays far below long.MaxValue for any real column size, so the midpoint
                // cannot overflow.
                long mid = (low + high) / 2;
                long x;
                // Read both fills x and returns it; the assignment keeps that same value.
                x = column.Read(mid, out x);
                if (x < value)
                {
                    low = mid + 1;
                }
                else
                {
                    high = mid - 1;
                }
            }
            // Trace for [1,3,3,5,7] with value 3: mid 2 sees 3 and moves high to 1; mid 0 sees 1
            // and moves low to 1; mid 1 sees 3 and moves high to 0; the result is 1.
            return low;
        }

        /// <summary>
        /// Upper-bound binary search: it returns the last index whose value is not greater than
        /// value, or low-1 when every value is greater.
        /// </summary>
        internal static long FindLast(long value, ColumnImpl column, long low, long high)
        {
            while (low <= high)
            {
                long mid = (low + high) / 2;
                long x;
                x = column.Read(mid, out x);
                if (x <= value)
                {
                    low = mid + 1;
                }
                else
                {
                    high = mid - 1;
                }
            }
            // low stops at the first value greater than the target, so low-1 is the last value not
            // greater. For [1,3,3,5,7] with 5, low ends at 4 and 3 is returned.
            return low - 1;
        }

        /// <summary>
        /// Same pattern as the long overload. The overload is chosen by the static type of
        /// startValue, and the searches read entries through Read with that same type.
        /// </summary>
        internal static void FindRange(int startValue, int endValue, ColumnImpl column, out long start, out long end, long startIndex = -1, long endIndex = -1)
        {
            long firstIndex = startIndex == -1 ? 0 : startIndex;
            long lastIndex = endIndex == -1 ? column.Count - 1 : endIndex;
            
            column.BeginRead();

            start = FindFirst(startValue, column, firstIndex, lastIndex);
            end = FindLast(endValue, column, firstIndex, lastIndex);

            column.EndRead();
        }

        /// <summary>
        /// Same lower-bound search as the long version, comparing int entries.
        /// </summary>
        internal static long FindFirst(int value, ColumnImpl column, long low, long high)
        {
            while (low <= high)
            {
                long mid = (low + high) / 2;
                int x;
                x = column.Read(mid, out x);
                if (x < value)
                {
                    low = mid + 1;
                }
                else
                {
                    high = mid - 1;
                }
            }
            return low;
        }

        /// <summary>
        /// Same upper-bound search as the long version, comparing int entries.
        /// </summary>
        internal static long FindLast(int value, ColumnImpl column, long low, long high)
        {
            while (low <= high)
            {
                long mid = (low + high) / 2;
                int x;
                x = column.Read(mid, out x);
                if (x <= value)
                {
                    low = mid + 1;
                }
                else
                {
                    high = mid - 1;
                }
            }
            return low - 1;
        }

        /// <summary>
        /// short bounds; the searches below read entries as short.
        /// </summary>
        internal static void FindRange(short startValue, short endValue, ColumnImpl column, out long start, out long end, long startIndex = -1, long endIndex = -1)
        {
            long firstIndex = startIndex == -1 ? 0 : startIndex;
            long lastIndex = endIndex == -1 ? column.Count - 1 : endIndex;
            
            column.BeginRead();

            start = FindFirst(startValue, column, firstIndex, lastIndex);
            end = FindLast(endValue, column, firstIndex, lastIndex);

            column.EndRead();
        }

        internal static long FindFirst(short value, ColumnImpl column, long low, long high)
        {
            while (low <= high)
            {
                long mid = (low + high) / 2;
                short x;
                x = column.Read(mid, out x);
                if (x < value)
                {
                    low = mid + 1;
                }
                else
                {
                    high = mid - 1;
                }
            }
            return low;
        }

        internal static long FindLast(short value, ColumnImpl column, long low, long high)
        {
            while (low <= high)
            {
                long mid = (low + high) / 2;
                short x;
                x = column.Read(mid, out x);
                if (x <= value)
                {
                    low = mid + 1;
                }
                else
                {
                    high = mid - 1;
                }
            }
            return low - 1;
        }

        /// <summary>
        /// sbyte bounds; entries are read and compared as signed bytes, so -1 sorts before 0.
        /// </summary>
        internal static void FindRange(sbyte startValue, sbyte endValue, ColumnImpl column, out long start, out long end, long startIndex = -1, long endIndex = -1)
        {
            long firstIndex = startIndex == -1 ? 0 : startIndex;
            long lastIndex = endIndex == -1 ? column.Count - 1 : endIndex;
            
            column.BeginRead();

            start = FindFirst(startValue, column, firstIndex, lastIndex);
            end = FindLast(endValue, column, firstIndex, lastIndex);

            column.EndRead();
        }

        internal static long FindFirst(sbyte value, ColumnImpl column, long low, long high)
        {
            while (low <= high)
            {
                long mid = (low + high) / 2;
                sbyte x;
                x = column.Read(mid, out x);
                if (x < value)
                {
                    low = mid + 1;
                }
                else
                {
                    high = mid - 1;
                }
            }
            return low;
        }

        internal static long FindLast(sbyte value, ColumnImpl column, long low, long high)
        {
            while (low <= high)
            {
                long mid = (low + high) / 2;
                sbyte x;
                x = column.Read(mid, out x);
                if (x <= value)
                {
                    low = mid + 1;
                }
                else
                {
                    high = mid - 1;
                }
            }
            return low - 1;
        }

        /// <summary>
        /// byte bounds; entries are compared as unsigned, so 255 sorts after 0.
        /// </summary>
        internal static void FindRange(byte startValue, byte endValue, ColumnImpl column, out long start, out long end, long startIndex = -1, long endIndex = -1)
        {
            long firstIndex = startIndex == -1 ? 0 : startIndex;
            long lastIndex = endIndex == -1 ? column.Count - 1 : endIndex;
            
            column.BeginRead();

            start = FindFirst(startValue, column, firstIndex, lastIndex);
            end = FindLast(endValue, column, firstIndex, lastIndex);

            column.EndRead();
        }

        internal static long FindFirst(byte value, ColumnImpl column, long low, long high)
        {
            while (low <= high)
            {
                long mid = (low + high) / 2;
                byte x;
                x = column.Read(mid, out x);
                if (x < value)
                {
                    low = mid + 1;
                }
                else
                {
                    high = mid - 1;
                }
            }
            return low;
        }

        internal static long FindLast(byte value, ColumnImpl column, long low, long high)
        {
            while (low <= high)
            {
                long mid = (low + high) / 2;
                byte x;
                x = column.Read(mid, out x);
                if (x <= value)
                {
                    low = mid + 1;
                }
                else
                {
                    high = mid - 1;
                }
            }
            return low - 1;
        }

        /// <summary>
        /// char bounds; comparison is by code unit number, so 'Z' (90) sorts before 'a' (97).
        /// </summary>
        internal static void FindRange(char startValue, char endValue, ColumnImpl column, out long start, out long end, long startIndex = -1, long endIndex = -1)
        {
            long firstIndex = startIndex == -1 ? 0 : startIndex;
            long lastIndex = endIndex == -1 ? column.Count - 1 : endIndex;
            
            column.BeginRead();

            start = FindFirst(startValue, column, firstIndex, lastIndex);
            end = FindLast(endValue, column, firstIndex, lastIndex);

            column.EndRead();
        }

        /// <summary>
        /// Lower bound over char entries, using ordinal code unit order, not culture order.
        /// </summary>
        internal static long FindFirst(char value, ColumnImpl column, long low, long high)
        {
            while (low <= high)
            {
                long mid = (low + high) / 2;
                char x;
                x = column.Read(mid, out x);
                if (x < value)
                {
                    low = mid + 1;
                }
                else
                {
                    high = mid - 1;
                }
            }
            return low;
        }

        internal static long FindLast(char value, ColumnImpl column, long low, long high)
        {
            while (low <= high)
            {
                long mid = (low + high) / 2;
                char x;
                x = column.Read(mid, out x);
                if (x <= value)
                {
                    low = mid + 1;
                }
                else
                {
                    high = mid - 1;
                }
            }
            return low - 1;
        }

        /// <summary>
        /// double bounds. NaN compares false both ways, so FindFirst treats a NaN entry as not less
        /// than the target and FindLast treats it as greater.
        /// </summary>
        internal static void FindRange(double startValue, double endValue, ColumnImpl column, out long start, out long end, long startIndex = -1, long endIndex = -1)
        {
            long firstIndex = startIndex == -1 ? 0 : startIndex;
            long lastIndex = endIndex == -1 ? column.Count - 1 : endIndex;
            
            column.BeginRead();

            start = FindFirst(startValue, column, firstIndex, lastIndex);
            end = FindLast(endValue, column, firstIndex, lastIndex);

            column.EndRead();
        }

        /// <summary>
        /// Lower bound over double entries with plain '&lt;', so -0.0 and 0.0 count as equal.
        /// </summary>
        internal static long FindFirst(double value, ColumnImpl column, long low, long high)
        {
            while (low <= high)
            {
                long mid = (low + high) / 2;
                double x;
                x = column.Read(mid, out x);
                if (x < value)
                {
                    low = mid + 1;
                }
                else
                {
                    high = mid - 1;
                }
            }
            return low;
        }

        internal static long FindLast(double value, ColumnImpl column, long low, long high)
        {
            while (low <= high)
            {
                long mid = (low + high) / 2;
                double x;
                x = column.Read(mid, out x);
                if (x <= value)
                {
                    low = mid + 1;
                }
                else
                {
                    high = mid - 1;
                }
            }
            return low - 1;
        }

        /// <summary>
        /// float bounds, with the same NaN behaviour as the double overload.
        /// </summary>
        internal static void FindRange(float startValue, float endValue, ColumnImpl column, out long start, out long end, long startIndex = -1, long endIndex = -1)
        {
            long firstIndex = startIndex == -1 ? 0 : startIndex;
            long lastIndex = endIndex == -1 ? column.Count - 1 : endIndex;
            
            column.BeginRead();

            start = FindFirst(startValue, column, firstIndex, lastIndex);
            end = FindLast(endValue, column, firstIndex, lastIndex);

            column.EndRead();
        }

        internal static long FindFirst(float value, ColumnImpl column, long low, long high)
        {
            while (low <= high)
            {
                long mid = (low + high) / 2;
                float x;
                x = column.Read(mid, out x);
                if (x < value)
                {
                    low = mid + 1;
                }
                else
                {
                    high = mid - 1;
                }
            }
            return low;
        }

        internal static long FindLast(float value, ColumnImpl column, long low, long high)
        {
            while (low <= high)
            {
                long mid = (low + high) / 2;
                float x;
                x = column.Read(mid, out x);
                if (x <= value)
                {
                    low = mid + 1;
                }
                else
                {
                    high = mid - 1;
                }
            }
            return low - 1;
        }

        /// <summary>
        /// Same pattern with decimal bounds, so the column must be read through the decimal
        /// overloads.
        /// </summary>
        internal static void FindRange(decimal startValue, decimal endValue, ColumnImpl column, out long start, out long end, long startIndex = -1, long endIndex = -1)
        {
            long firstIndex = startIndex == -1 ? 0 : startIndex;
            long lastIndex = endIndex == -1 ? column.Count - 1 : endIndex;
            
            column.BeginRead();

            start = FindFirst(startValue, column, firstIndex, lastIndex);
            end = FindLast(endValue, column, firstIndex, lastIndex);

            column.EndRead();
        }

        /// <summary>
        /// The string search also needs the source StringColumn open, because the comparisons read
        /// its CaseSensitive and Culture settings. Source must be a StringColumn; otherwise
        /// strColumn is null and BeginRead throws NullReferenceException.
        /// </summary>
        internal static void FindRange(string startValue, string endValue, ColumnImpl column, out long start, out long end, long startIndex = -1, long endIndex = -1)
        {
            long firstIndex = startIndex == -1 ? 0 : startIndex;
            long lastIndex = endIndex == -1 ? column.Count - 1 : endIndex;
            
            column.BeginRead();
            // The source column is opened after the column itself and closed after it.
            var strColumn = column.Source as StringColumn;
            strColumn.BeginRead();

            start = FindFirst(startValue, column, firstIndex, lastIndex);
            end = FindLast(endValue, column, firstIndex, lastIndex);

            column.EndRead();
            strColumn.EndRead();
        }

        /// <summary>
        /// Lower bound over strings in the source column's collation. The column must be sorted
        /// with that same case rule and culture for the search to be meaningful.
        /// </summary>
        internal static long FindFirst(string value, ColumnImpl column, long low, long high)
        {
            var strColumn = column.Source as StringColumn;

            while (low <= high)
            {
                long mid = (low + high) / 2;
                string x;
                x = column.Read(mid, out x);

                // ignoreCase is the inverse of CaseSensitive. In case-insensitive mode "apple" and
                // "APPLE" compare equal, so the search lands on the first of either spelling.
                if (string.Compare(x, value, !strColumn.CaseSensitive, strColumn.Culture) < 0)
                {
                    low = mid + 1;
                }
                else
                {
                    high = mid - 1;
                }
            }
            return low;
        }

        /// <summary>
        /// Upper bound with the same culture and case rule as FindFirst.
        /// </summary>
        internal static long FindLast(string value, ColumnImpl column, long low, long high)
        {
            var strColumn = column.Source as StringColumn;

            while (low <= high)
            {
                long mid = (low + high) / 2;
                string x;
                x = column.Read(mid, out x);

                // '<= 0' moves past entries equal to the target, so low finishes one past the last
                // match.
                if (string.Compare(x, value, !strColumn.CaseSensitive, strColumn.Culture) <= 0)
                {
                    low = mid + 1;
                }
                else
                {
                    high = mid - 1;
                }
            }
            // For ["a","b","b","c"] and "b", low ends at 3 and 2 is returned.
            return low - 1;
        }

        #endregion

        #region QuickSort

        /// <summary>
        /// Hoare-style quicksort of ar[low..high], inclusive and ascending. ind is moved in step,
        /// so ind[k] keeps naming the original row of ar[k]. It is not stable, and recursion depth
        /// grows on unbalanced partitions. Example: ar [3,1,2] with ind [0,1,2] becomes ar [1,2,3]
        /// with ind [1,2,0].
        /// </summary>
        internal unsafe static void sort(long* ar, long* ind, int low, int high)
        {
            int i = low, j = high;
            // The pivot value is copied out at the start, so later swaps that move it do not
            // change x.
            long x = ar[(i + j) / 2], aui, auj;

            do
            {
                while (ar[i] < x) ++i;
                while (ar[j] > x) --j;
                // The check includes i == j. Swapping an element with itself still moves both
                // indices past it, which guarantees the loop ends.
                if (i <= j)
                {
                    aui = ar[i];
                    auj = ar[j];
                    ar[i] = auj;
                    ar[j] = aui;
                    // ind is swapped at the same two positions, so every row id stays paired with
                    // its value.
                    aui = ind[i];
                    auj = ind[j];
                    ind[i] = auj;
                    ind[j] = aui;
                    ++i; --j;
                }
            } while (i <= j);
            // After partitioning j < i, everything in [low, j] is at most x and everything in [i,
            // high] is at least x, so each side is sorted on its own.
            if (low < j) sort(ar, ind, low, j);
            if (i < high) sort(ar, ind, i, high);
        }

        /// <summary>
        /// Indirect sort: a is never moved; only ind is reordered, so that a[ind[low]] through
        /// a[ind[high]] ascend. a is indexed by row id, not by position. Example: a [30,10,20] with
        /// ind [0,1,2] becomes ind [1,2,0].
        /// </summary>
        internal unsafe static void sort2(long* a, long* ind, long low, long high, StringIndexComparer comparer)
        {
            long i = low;
            long j = high;
            // The pivot is the value of the row at the middle position of the current order,
            // reached through ind, not a[mid].
            long x = a[ind[(i + j) / 2]];
            long aui;

            do
            {
                // With a comparer, long values are ordered by comparer.Compare, as string ids are
                // in the multi-key sort; with null, numeric order applies.
                if (comparer != null)
                {
                    // Both scans stop at the pivot row, so i and j cannot leave [low, high] as
                    // long as Compare orders values consistently.
                    for (; comparer.Compare(a[ind[i]], x) < 0; i++) ;
                    for (; comparer.Compare(a[ind[j]], x) > 0; j--) ;
                }
                else
                {
                    while (a[ind[i]] < x) ++i;
                    while (a[ind[j]] > x) --j;
                }
                // As in the direct sort, only the ind entries change places; a stays as it is.
                if (i <= j)
                {
                    aui = ind[i];
                    ind[i] = ind[j];
                    ind[j] = aui;
                    ++i; --j;
                }
            } while (i <= j);
            if (low < j) sort2(a, ind, low, j, comparer);
            if (i < high) sort2(a, ind, i, high, comparer);
        }
        
        /// <summary>
        /// int version of the direct sort; ind stays paired with ar as in the long version.
        /// </summary>
        internal unsafe static void sort(int* ar, long* ind, int low, int high)
        {
            int i = low, j = high;
            int x = ar[(i + j) / 2];
            int aui;
            long auj;

            do
            {
                while (ar[i] < x) ++i;
                while (ar[j] > x) --j;
                if (i <= j)
                {
                    aui = ar[i];
                    // auj briefly carries ar[j] widened to long and is cast back to int, which is
                    // lossless. It is then reused for the ind swap.
                    auj = ar[j];
                    ar[i] = (int)auj;
                    ar[j] = aui;
                    auj = ind[i];
                    ind[i] = ind[j];
                    ind[j] = auj;
                    ++i; --j;
                }
            } while (i <= j);
            if (low < j) sort(ar, ind, low, j);
            if (i < high) sort(ar, ind, i, high);
        }

        /// <summary>
        /// Indirect sort of int values. comparer is only passed on to the recursive calls and never
        /// consulted; only the long overload uses it.
        /// </summary>
        internal unsafe static void sort2(int* a, long* ind, long low, long high, StringIndexComparer comparer)
        {
            long i = low;
            long j = high;
            int x = a[ind[(i + j) / 2]];
            do
            {
                for (; a[ind[i]] < x; i++) ;
                for (; a[ind[j]] > x; j--) ;
                if (i <= j)
                {
                    long aui = ind[i];
                    ind[i] = ind[j];
                    ind[j] = aui;
                    ++i; --j;
                }
            } while (i <= j);
            if (low < j) sort2(a, ind, low, j, comparer);
            if (i < high) sort2(a, ind, i, high, comparer);
        }
        
        /// <summary>
        /// short version of the direct sort; the ar swap goes through the long temporary and back
        /// without loss.
        /// </summary>
        internal unsafe static void sort(short* ar, long* ind, int low, int high)
        {
            int i = low, j = high;
            short x = ar[(i + j) / 2];
            short aui;
            long auj;

            do
            {
                while (ar[i] < x) ++i;
                while (ar[j] > x) --j;
                if (i <= j)
                {
                    aui = ar[i];
                    auj = ar[j];
                    ar[i] = (short)auj;
                    ar[j] = aui;
                    auj = ind[i];
                    ind[i] = ind[j];
                    ind[j] = auj;
                    ++i; --j;
                }
            } while (i <= j);
            if (low < j) sort(ar, ind, low, j);
            if (i < high) sort(ar, ind, i, high);
        }

        /// <summary>
        /// Indirect sort of short values; comparer is passed along unused.
        /// </summary>
        internal unsafe static void sort2(short* a, long* ind, long low, long high, StringIndexComparer comparer)
        {
            long i = low;
            long j = high;
            short x = a[ind[(i + j) / 2]];
            do
            {
                for (; a[ind[i]] < x; i++) ;
                for (; a[ind[j]] > x; j--) ;
                if (i <= j)
                {
                    long aui = ind[i];
                    ind[i] = ind[j];
                    ind[j] = aui;
                    ++i; --j;
                }
            } while (i <= j);
            if (low < j) sort2(a, ind, low, j, comparer);
            if (i < high) sort2(a, ind, i, high, comparer);
        }
        
        /// <summary>
        /// sbyte version of the direct sort, ordering by signed value, so -128 comes first.
        /// </summary>
        internal unsafe static void sort(sbyte* ar, long* ind, int low, int high)
        {
            int i = low, j = high;
            sbyte x = ar[(i + j) / 2];
            sbyte aui;
            long auj;

            do
            {
                while (ar[i] < x) ++i;
                while (ar[j] > x) --j;
                if (i <= j)
                {
                    aui = ar[i];
                    auj = ar[j];
                    ar[i] = (sbyte)auj;
                    ar[j] = aui;
                    auj = ind[i];
                    ind[i] = ind[j];
                    ind[j] = auj;
                    ++i; --j;
                }
            } while (i <= j);
            if (low < j) sort(ar, ind, low, j);
            if (i < high) sort(ar, ind, i, high);
        }

        /// <summary>
        /// Indirect sort of sbyte values; comparer is passed along unused.
        /// </summary>
        internal unsafe static void sort2(sbyte* a, long* ind, long low, long high, StringIndexComparer comparer)
        {
            long i = low;
            long j = high;
            sbyte x = a[ind[(i + j) / 2]];
            do
            {
                for (; a[ind[i]] < x; i++) ;
                for (; a[ind[j]] > x; j--) ;
                if (i <= j)
                {
                    long aui = ind[i];
                    ind[i] = ind[j];
                    ind[j] = aui;
                    ++i; --j;
                }
            } while (i <= j);
            if (low < j) sort2(a, ind, low, j, comparer);
            if (i < high) sort2(a, ind, i, high, comparer);
        }
        
        /// <summary>
        /// byte version of the direct sort, ordering by unsigned value.
        /// </summary>
        internal unsafe static void sort(byte* ar, long* ind, int low, int high)
        {
            int i = low, j = high;
            byte x = ar[(i + j) / 2];
            byte aui;
            long auj;

            do
            {
                while (ar[i] < x) ++i;
                while (ar[j] > x) --j;
                if (i <= j)
                {
                    aui = ar[i];
                    auj = ar[j];
                    ar[i] = (byte)auj;
                    ar[j] = aui;
                    auj = ind[i];
                    ind[i] = ind[j];
                    ind[j] = auj;
                    ++i; --j;
                }
            } while (i <= j);
            if (low < j) sort(ar, ind, low, j);
            if (i < high) sort(ar, ind, i, high);
        }


        /// <summary>
        /// Indirect sort of byte values; comparer is passed along unused.
        /// </summary>
        internal unsafe static void sort2(byte* a, long* ind, long low, long high, StringIndexComparer comparer)
        {
            long i = low;
            long j = high;
            byte x = a[ind[(i + j) / 2]];
            do
            {
                for (; a[ind[i]] < x; i++) ;
                for (; a[ind[j]] > x; j--) ;
                if (i <= j)
                {
                    long aui = ind[i];
                    ind[i] = ind[j];
                    ind[j] = aui;
                    ++i; --j;
                }
            } while (i <= j);
            if (low < j) sort2(a, ind, low, j, comparer);
            if (i < high) sort2(a, ind, i, high, comparer);
        }

        /// <summary>
        /// char version of the direct sort, ordering by code unit number.
        /// </summary>
        internal unsafe static void sort(char* ar, long* ind, int low, int high)
        {
            int i = low, j = high;
            char x = ar[(i + j) / 2];
            char aui;
            long auj;

            do
            {
                while (ar[i] < x) ++i;
                while (ar[j] > x) --j;
                if (i <= j)
                {
                    aui = ar[i];
                    auj = ar[j];
                    ar[i] = (char)auj;
                    ar[j] = aui;
                    auj = ind[i];
                    ind[i] = ind[j];
                    ind[j] = auj;
                    ++i; --j;
                }
            } while (i <= j);
            if (low < j) sort(ar, ind, low, j);
            if (i < high) sort(ar, ind, i, high);
        }


        /// <summary>
        /// Indirect sort of char values by code unit; comparer is passed along unused.
        /// </summary>
        internal unsafe static void sort2(char* a, long* ind, long low, long high, StringIndexComparer comparer)
        {
            long i = low;
            long j = high;
            char x = a[ind[(i + j) / 2]];
            do
            {
                for (; a[ind[i]] < x; i++) ;
                for (; a[ind[j]] > x; j--) ;
                if (i <= j)
                {
                    long aui = ind[i];
                    ind[i] = ind[j];
                    ind[j] = aui;
                    ++i; --j;
                }
            } while (i <= j);
            if (low < j) sort2(a, ind, low, j, comparer);
            if (i < high) sort2(a, ind, i, high, comparer);
        }
        
        /// <summary>
        /// double version of the direct sort, swapping the values directly without a long
        /// temporary.
        /// </summary>
        internal unsafe static void sort(double* ar, long* ind, int low, int high)
        {
            int i = low, j = high;
            double x = ar[(i + j) / 2];
            double aui;
            long auj;

            do
            {
                while (ar[i] < x) ++i;
                while (ar[j] > x) --j;
                if (i <= j)
                {
                    aui = ar[i];
                    ar[i] = ar[j];
                    ar[j] = aui;
                    auj = ind[i];
                    ind[i] = ind[j];
                    ind[j] = auj;
                    ++i; --j;
                }
            } while (i <= j);
            if (low < j) sort(ar, ind, low, j);
            if (i < high) sort(ar, ind, i, high);
        }


        /// <summary>
        /// Indirect sort of double values; comparer is passed along unused.
        /// </summary>
        internal unsafe static void sort2(double* a, long* ind, long low, long high, StringIndexComparer comparer)
        {
            long i = low;
            long j = high;
            double x = a[ind[(i + j) / 2]];
            do
            {
                for (; a[ind[i]] < x; i++) ;
                for (; a[ind[j]] > x; j--) ;
                if (i <= j)
                {
                    long aui = ind[i];
                    ind[i] = ind[j];
                    ind[j] = aui;
                    ++i; --j;
                }
            } while (i <= j);
            if (low < j) sort2(a, ind, low, j, comparer);
            if (i < high) sort2(a, ind, i, high, comparer);
        }
        
        /// <summary>
        /// float version of the direct sort.
        /// </summary>
        internal unsafe static void sort(float* ar, long* ind, int low, int high)
        {
            int i = low, j = high;
            float x = ar[(i + j) / 2];
            float aui;
            long auj;

            do
            {
                while (ar[i] < x) ++i;
                while (ar[j] > x) --j;
                if (i <= j)
                {
                    aui = ar[i];
                    ar[i] = ar[j];
                    ar[j] = aui;
                    auj = ind[i];
                    ind[i] = ind[j];
                    ind[j] = auj;
                    ++i; --j;
                }
            } while (i <= j);
            if (low < j) sort(ar, ind, low, j);
            if (i < high) sort(ar, ind, i, high);
        }


        /// <summary>
        /// Indirect sort of float values; comparer is passed along unused.
        /// </summary>
        internal unsafe static void sort2(float* a, long* ind, long low, long high, StringIndexComparer comparer)
        {
            long i = low;
            long j = high;
            float x = a[ind[(i + j) / 2]];
            do
            {
                for (; a[ind[i]] < x; i++) ;
                for (; a[ind[j]] > x; j--) ;
                if (i <= j)
                {
                    long aui = ind[i];
                    ind[i] = ind[j];
                    ind[j] = aui;
                    ++i; --j;
                }
            } while (i <= j);
            if (low < j) sort2(a, ind, low, j, comparer);
            if (i < high) sort2(a, ind, i, high, comparer);
        }
        
        /// <summary>
        /// decimal version of the direct sort; both temporaries are declared inside the swap block.
        /// </summary>
        internal unsafe static void sort(decimal* ar, long* ind, int low, int high)
        {
            int i = low, j = high;
            decimal x = ar[(i + j) / 2];
            do
            {
                while (ar[i] < x) ++i;
                while (ar[j] > x) --j;
                if (i <= j)
                {
                    decimal aui = ar[i];
                    ar[i] = ar[j];
                    ar[j] = aui;
                    long auj = ind[i];
                    ind[i] = ind[j];
                    ind[j] = auj;
                    ++i; --j;
                }
            } while (i <= j);
            if (low < j) sort(ar, ind, low, j);
            if (i < high) sort(ar, ind, i, high);
        }

        /// <summary>
        /// Indirect sort of decimal values; comparer is passed along unused.
        /// </summary>
        internal unsafe static void sort2(decimal* a, long* ind, long low, long high, StringIndexComparer comparer)
        {
            long i = low;
            long j = high;
            decimal x = a[ind[(i + j) / 2]];
            do
            {
                for (; a[ind[i]] < x; i++) ;
                for (; a[ind[j]] > x; j--) ;
                if (i <= j)
                {
                    long aui = ind[i];
                    ind[i] = ind[j];
                    ind[j] = aui;
                    ++i; --j;
                }
            } while (i <= j);
            if (low < j) sort2(a, ind, low, j, comparer);
            if (i < high) sort2(a, ind, i, high, comparer);
        }

        /// <summary>
        /// Multi-key sort over the shared row index array ind, with inclusive bounds. Key 0 sorts
        /// the whole range [low, high]. Each later key k only reorders runs of rows that are equal
        /// on keys 0 through k-1, so the order from earlier keys is kept. Example: keys (A,2),(B,1),(A,1)
        /// become (A,1),(A,2),(B,1). ar[k] and types[k] must describe the same column, and
        /// comparers must have at least types.Length entries.
        /// </summary>
        internal unsafe static void sort(byte*[] ar, long* ind, long low, long high, Type[] types, StringIndexComparer[] comparers)
        {
            // j starts at high so that key 0, which skips the run search, sorts the whole range in
            // a single sort2 call.
            long i = low, j = high;

            // Keys are applied in order. A key whose type matches none of the branches leaves the
            // order unchanged for that key.
            for (int k = 0; k < types.Length; k++)
            {
                // Each key starts again at low and walks its runs from left to right.
                i = low;
                if (types[k] == typeof(long))
                {
                    // A run that would start at high holds one row and needs no sort. The loop
                    // also ends once i passes high.
                    while (i < high)
                    {
                        if (k > 0)
                        {
                            // For k > 0, j moves forward from i while the row at j matches row i
                            // on all earlier keys. Example: if earlier keys read A,A,B at
                            // positions 0 to 2, the run starting at 0 ends at 1.
                            j = i;
                            // String keys are stored as ids, so SameKeys compares them through the
                            // comparer and not through the raw id value.
                            while (++j <= high && SameKeys(ar, ind[i], ind[j], k, types, comparers)) ;
                            // ++j stops one past the run, or at high+1, so stepping back leaves j
                            // on the run's last row.
                            j--;
                        }
                        // A run of one row (j == i) is already in order and is skipped.
                        if (j - i > 0) sort2((long*)ar[k], ind, i, j, comparers[k]);
                        // The next run starts right after this one. For key 0, j equals high, so
                        // this ends the walk.
                        i = j + 1;
                    }
                }
                else if (types[k] == typeof(int))
                {
                    while (i < high)
                    {
                        if (k > 0)
                        {
                            // This form starts testing at j = i and stops one past the last
                            // matching row, which the j-- below corrects, ending where the long
                            // branch ends.
                            j = i;
                            while (j <= high && SameKeys(ar, ind[i], ind[j], k, types, comparers)) j++;
                            j--;
                        }
                        // comparers[k] is handed on, though the int sort2 does not consult it.
                        if (j - i > 0) sort2((int*)ar[k], ind, i, j, comparers[k]);
                        i = j + 1;
                    }
                }
                else if (types[k] == typeof(short))
                {
                    while (i < high)
                    {
                        if (k > 0)
                        {
                            j = i;
                            while (j <= high && SameKeys(ar, ind[i], ind[j], k, types, comparers)) j++;
                            j--;
                        }
                        if (j - i > 0) sort2((short*)ar[k], ind, i, j, comparers[k]);
                        i = j + 1;
                    }
                }
                else if (types[k] == typeof(sbyte))
                {
                    while (i < high)
                    {
                        if (k > 0)
                        {
                            j = i;
                            while (j <= high && SameKeys(ar, ind[i], ind[j], k, types, comparers)) j++;
                            j--;
                        }
                        if (j - i > 0) sort2((sbyte*)ar[k], ind, i, j, comparers[k]);
                        i = j + 1;
                    }
                }
                else if (types[k] == typeof(byte))
                {
                    while (i < high)
                    {
                        if (k > 0)
                        {
                            j = i;
                            while (j <= high && SameKeys(ar, ind[i], ind[j], k, types, comparers)) j++;
                            j--;
                        }
                        // ar[k] is already a byte*, so the byte branch needs no cast.
                        if (j - i > 0) sort2(ar[k], ind, i, j, comparers[k]);
                        i = j + 1;
                    }
                }
                else if (types[k] == typeof(char))
                {
                    while (i < high)
                    {
                        if (k > 0)
                        {
                            j = i;
                            while (j <= high && SameKeys(ar, ind[i], ind[j], k, types, comparers)) j++;
                            j--;
                        }
                        if (j - i > 0) sort2((char*)ar[k], ind, i, j, comparers[k]);
                        i = j + 1;
                    }
                }
                else if (types[k] == typeof(double))
                {
                    while (i < high)
                    {
                        if (k > 0)
                        {
                            j = i;
                            while (j <= high && SameKeys(ar, ind[i], ind[j], k, types, comparers)) j++;
                            j--;
                        }
                        if (j - i > 0) sort2((double*)ar[k], ind, i, j, comparers[k]);
                        i = j + 1;
                    }
                }
                else if (types[k] == typeof(float))
                {
                    while (i < high)
                    {
                        if (k > 0)
                        {
                            j = i;
                            while (j <= high && SameKeys(ar, ind[i], ind[j], k, types, comparers)) j++;
                            j--;
                        }
                        if (j - i > 0) sort2((float*)ar[k], ind, i, j, comparers[k]);
                        i = j + 1;
                    }
                }
                else if (types[k] == typeof(decimal))
                {
                    while (i < high)
                    {
                        if (k > 0)
                        {
                            j = i;
                            while (j <= high && SameKeys(ar, ind[i], ind[j], k, types, comparers)) j++;
                            j--;
                        }
                        if (j - i > 0) sort2((decimal*)ar[k], ind, i, j, comparers[k]);
                        i = j + 1;
                    }
                }
            }
        }

        /// <summary>
        /// True when rows a and b are equal on every key before k, each read with its own type.
        /// String keys are stored as ids, so their equality goes through the comparer.
        /// </summary>
        private unsafe static bool SameKeys(byte*[] ar, long a, long b, int k, Type[] types, StringIndexComparer[] comparers)
        {
            // Compares the two rows key by key and stops at the first difference. a and b are row
            // ids used directly as indexes into each key array, not positions in ind.
            for (int p = 0; p < k; p++)
            {
                if (types[p] == typeof(long))
                {
                    long* v = (long*)ar[p];
                    // A long key with a comparer counts as equal when Compare returns 0, which
                    // matches the order sort2 used for that key. Equal ids therefore always form
                    // one run.
                    if (comparers[p] != null ? comparers[p].Compare(v[a], v[b]) != 0 : v[a] != v[b]) return false;
                }
                else if (types[p] == typeof(int)) { if (((int*)ar[p])[a] != ((int*)ar[p])[b]) return false; }
                else if (types[p] == typeof(short)) { if (((short*)ar[p])[a] != ((short*)ar[p])[b]) return false; }
                else if (types[p] == typeof(sbyte)) { if (((sbyte*)ar[p])[a] != ((sbyte*)ar[p])[b]) return false; }
                else if (types[p] == typeof(byte)) { if (ar[p][a] != ar[p][b]) return false; }
                else if (types[p] == typeof(char)) { if (((char*)ar[p])[a] != ((char*)ar[p])[b]) return false; }
                else if (types[p] == typeof(double)) { if (((double*)ar[p])[a] != ((double*)ar[p])[b]) return false; }
                else if (types[p] == typeof(float)) { if (((float*)ar[p])[a] != ((float*)ar[p])[b]) return false; }
                else if (types[p] == typeof(decimal)) { if (((decimal*)ar[p])[a] != ((decimal*)ar[p])[b]) return false; }
            }
            // With k = 0 the loop does not run, so every pair counts as equal. A key type with no
            // branch never breaks a run.
            return true;
        }
        #endregion

        /// <summary>
        /// Allows null value for long.
        /// </summary>
        /// <param name="col">The column to allow null.</param>
        /// <param name="nullValue">The null value to use.</param>
        public static void AllowNull(ColumnImpl col, long nullValue)
        {
            // Only the longValue member of a fresh any is set before the column is flagged, so
            // this overload fits long columns. Overloads are chosen by the argument's static type:
            // AllowNull(col, 0) picks the int overload, and a long column needs 0L.
            any any = new any();
            any.longValue = nullValue;
            col.AllowNull = true;
            col.NullValue = any;
        }

        /// <summary>
        /// Allows null value for int.
        /// </summary>
        /// <param name="col">The column to allow null.</param>
        /// <param name="nullValue">The null value to use.</param>
        public static void AllowNull(ColumnImpl col, int nullValue)
        {
            // Stores the marker in intValue, so this overload fits int columns.
            any any = new any();
            any.intValue = nullValue;
            col.AllowNull = true;
            col.NullValue = any;
        }

        /// <summary>
        /// Allows null value for short.
        /// </summary>
        /// <param name="col">The column to allow null.</param>
        /// <param name="nullValue">The null value to use.</param>
        public static void AllowNull(ColumnImpl col, short nullValue)
        {
            // Stores the marker in shortValue; a short variable or a cast selects this overload,
            // since a bare literal picks the int one.
            any any = new any();
            any.shortValue = nullValue;
            col.AllowNull = true;
            col.NullValue = any;
        }

        /// <summary>
        /// Allows null value for sbyte.
        /// </summary>
        /// <param name="col">The column to allow null.</param>
        /// <param name="nullValue">The null value to use.</param>
        public static void AllowNull(ColumnImpl col, sbyte nullValue)
        {
            // Stores the marker in sbyteValue; a cast such as (sbyte)-1 selects this overload.
            any any = new any();
            any.sbyteValue = nullValue;
            col.AllowNull = true;
            col.NullValue = any;
        }

        /// <summary>
        /// Allows null value for byte.
        /// </summary>
        /// <param name="col">The column to allow null.</param>
        /// <param name="nullValue">The null value to use.</param>
        public static void AllowNull(ColumnImpl col, byte nullValue)
        {
            // Stores the marker in byteValue; a cast such as (byte)255 selects this overload.
            any any = new any();
            any.byteValue = nullValue;
            col.AllowNull = true;
            col.NullValue = any;
        }

        /// <summary>
        /// Allows null value for char.
        /// </summary>
        /// <param name="col">The column to allow null.</param>
        /// <param name="nullValue">The null value to use.</param>
        public static void AllowNull(ColumnImpl col, char nullValue)
        {
            // Stores the marker in charValue; a char literal such as '\0' selects this overload.
            any any = new any();
            any.charValue = nullValue;
            col.AllowNull = true;
            col.NullValue = any;
        }

        /// <summary>
        /// Allows null value for double.
        /// </summary>
        /// <param name="col">The column to allow null.</param>
        /// <param name="nullValue">The null value to use.</param>
        public static void AllowNull(ColumnImpl col, double nullValue)
        {
            // Stores the marker in doubleValue; a literal like 0.0 selects this overload.
            any any = new any();
            any.doubleValue = nullValue;
            col.AllowNull = true;
            col.NullValue = any;
        }

        /// <summary>
        /// Allows null value for float.
        /// </summary>
        /// <param name="col">The column to allow null.</param>
        /// <param name="nullValue">The null value to use.</param>
        public static void AllowNull(ColumnImpl col, float nullValue)
        {
            // Stores the marker in floatValue; a literal needs the f suffix, as in 0f.
            any any = new any();
            any.floatValue = nullValue;
            col.AllowNull = true;
            col.NullValue = any;
        }

        /// <summary>
        /// Allows null value for decimal.
        /// </summary>
        /// <param name="col">The column to allow null.</param>
        /// <param name="nullValue">The null value to use.</param>
        public static void AllowNull(ColumnImpl col, decimal nullValue)
        {
            // Stores the marker in decimalValue; a literal needs the m suffix, as in 0m.
            any any = new any();
            any.decimalValue = nullValue;
            col.AllowNull = true;
            col.NullValue = any;
        }

        #region FormatToRound

        /// <summary>
        /// Works out how many decimal places a .NET numeric format string rounds to. It formats
        /// numbers made of ones and counts how many ones survive. A positive result counts digits
        /// after the separator, 0 means whole numbers, and a negative result means rounding left of
        /// the separator, such as -3 for thousands. int.MinValue means no rounding was found, and
        /// int.MaxValue means scientific output.
        /// </summary>
        internal static class FormatToRound
        {
            /// <summary>
            /// The patterns are built once by the static constructor and shared by every call.
            /// </summary>
            static Regex regexQuotesDouble;
            static Regex regexQuotesSingle;
            static Regex regexSlash;
            static Regex regexSpecifiers;
            static Regex regexDigits;
            static Regex regexOnlyDigits;
            static Regex regexWhitespaces;

            static FormatToRound()
            {
                // Matches double-quoted literal text, such as "USD".
                regexQuotesDouble = new Regex("\"[^\"]*\"");
                // Matches single-quoted literal text.
                regexQuotesSingle = new Regex(@"'[^']*'");
                // Matches a backslash and the one character it escapes, such as \#.
                regexSlash = new Regex(@"\\.");
                regexSpecifiers = new Regex("[^cdefgnprx0#.,%‰;]", RegexOptions.IgnoreCase);
                // Matches one character that is neither a specifier letter nor a digit, followed
                // by a run of digits 1 to 9. The digit 0 is left out because 0 is a digit
                // placeholder in custom formats.
                regexDigits = new Regex("[^cdefgnprx\\d]([1-9]+)", RegexOptions.IgnoreCase);
                // Matches every character that is not a decimal digit, so that replacing the
                // matches with "" keeps only digits.
                regexOnlyDigits = new Regex("[^\\d]", RegexOptions.IgnoreCase);
                // Matches runs of whitespace, including the single spaces that regexDigits leaves
                // behind.
                regexWhitespaces = new Regex("\\s+");
            }

            /// <summary>
            /// Strips the parts of a format that cannot change rounding. Example: 0.00 "USD"
            /// becomes 0.00, and #.00m2 becomes #.00, while N2 is left as is because N is a
            /// specifier letter.
            /// </summary>
            private static string CleanFormatString(string format)
            {
                // Quoted text goes first, so backslashes or digits inside quotes cannot affect the
                // later steps.
                format = regexQuotesDouble.Replace(format, "");
                format = regexQuotesSingle.Replace(format, "");
                format = regexSlash.Replace(format, "");
                // Each match becomes a space rather than nothing; the whitespace step below then
                // removes those spaces.
                format = regexDigits.Replace(format, " ");
                format = regexSlash.Replace(format, "");
                format = regexSlash.Replace(format, "");
                // Removes the spaces left by regexDigits together with any literal spaces, giving
                // the compact format that is actually applied to the test numbers.
                format = regexWhitespaces.Replace(format, "");
                return format;
            }

            /// <summary>
            /// True when s contains at least one decimal digit. "$" gives false, and "1.0" gives
            /// true.
            /// </summary>
            private static bool HasDigits(string s)
            {
                s = regexOnlyDigits.Replace(s, "");
                for (int i = 0; i < s.Length; i++)
                {
                    if (char.IsDigit(s[i]))
                    {
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// Counts the '1' characters in s, ignoring everything else: "1,111.10" gives 5.
            /// </summary>
            private static int CountOnes(string s)
            {
                s = regexOnlyDigits.Replace(s, "");
                int res = 0;
                for (int i = 0; i < s.Length; i++)
                {
                    if (s[i] == '1')
                    {
                        res++;
                    }
                }
                return res;
            }

            /// <summary>
            /// Recognises the hexadecimal standard format: "X", "x8" and "X16" give true; "X123"
            /// gives false because it is longer than three characters, and "Xa" gives false because
            /// "a" is not a number.
            /// </summary>
            internal static bool IsHexadecimal(string format)
            {
                if (string.IsNullOrEmpty(format) || format.Length > 3)
                    return false;

                if (char.ToLower(format[0]) == 'x')
                {
                    int n;
                    // A bare "x" has no precision part; otherwise the rest must parse as an int.
                    if (format.Length == 1 || int.TryParse(format.Substring(1), out n))
                        return true;
                }

                return false;
            }

            /// <summary>
            /// Same test as IsHexadecimal, but for the exponent specifier 'e' or 'E'.
            /// </summary>
            private static bool IsExponent(string format)
            {
                if (string.IsNullOrEmpty(format) || format.Length > 3)
                    return false;

                if (char.ToLower(format[0]) == 'e')
                {
                    int n;
                    if (format.Length == 1 || int.TryParse(format.Substring(1), out n))
                        return true;
                }

                return false;
            }

            /// <summary>
            /// Decides whether values shown with format must be rounded. Example: double with N2
            /// gives true; int with N2 gives false; int with #,##0, gives true because of precision
            /// -3; any format that gives E-style output, or a hex format, gives false.
            /// </summary>
            internal static bool NeedRound(Type type, string format)
            {
                int precision = GetPrecision(format);
                // Integral types (bool included) have no fraction, so a precision of 0 or more
                // never needs rounding. Negative precisions still do.
                if (IsInteger(type) && precision >= 0)
                    return false;

                return precision != int.MinValue && precision != int.MaxValue;
            }

            /// <summary>
            /// Scientific formats cannot be expressed as a rounding precision, so values shown with
            /// them must be converted to text instead.
            /// </summary>
            internal static bool NeedConversionToString(string format)
            {
                int precision = GetPrecision(format);
                return precision == int.MaxValue;
            }

            /// <summary>
            /// Tries test values with the separator in different places, because a format can treat
            /// magnitudes differently. G5 prints 11.1111111111111 as 11.111 but 1111111111111.11 as
            /// 1.1111E+12. The second result makes the whole call return int.MaxValue.
            /// </summary>
            internal static int GetPrecision(string format)
            {
                // Each value is built from ones alone, so any digit the format drops shows up as a
                // lower count of '1' characters.
                double[] tests =
                {
                    11.1111111111111,
                    1111111111111.11,
                    111111111.111111,
                    111111.111111111,
                };

                // int.MinValue stands for no rounding seen until some test yields a concrete
                // precision.
                int res = int.MinValue;
                for (int i = 0; i < tests.Length; i++)
                {
                    int p = GetPrecision(tests[i], format);
                    // A single scientific result decides the whole format, so the remaining tests
                    // are skipped.
                    if (p == int.MaxValue)
                        return int.MaxValue;
                    if (p != int.MinValue)
                    {
                        // A concrete p replaces res when res is still unset, when p is negative
                        // and lower, or when p is positive and higher. A later 0 never replaces a
                        // set value. Examples: 2 from every test gives 2; 0 then -3 gives -3.
                        if ((p < 0 && p < res) || (p > 0 && p > res) || res == int.MinValue)
                            res = p;
                    }
                }
                return res;
            }

            /// <summary>
            /// Formats max twice, with n99 as the unrounded reference and with the cleaned format,
            /// splits both at the invariant '.', and counts the ones. Precision = ones after the
            /// separator in the rounded text + (ones before it in the rounded text - ones before it
            /// in the reference). Example: 11.1111111111111 with N2 gives 11.11, so 2 + (2 - 2) =
            /// 2; 1111111111111.11 with #,##0, gives 1,111,111,111, so 0 + (10 - 13) = -3.
            /// </summary>
            internal static int GetPrecision(double max, string format)
            {
                // Hexadecimal output has no decimal rounding, so it is reported as no rounding
                // before any formatting is attempted.
                if (IsHexadecimal(format))
                    return int.MinValue;

                // The invariant culture fixes '.' as the separator and ',' as the group mark, so
                // the split below works whatever the thread's culture is.
                var culture = CultureInfo.InvariantCulture;
                string cleanFormat = CleanFormatString(format);

                // n99 asks for 99 fraction digits, so the reference keeps the value's whole
                // fraction for the ones count.
                string origNum = max.ToString("n99", culture);
                string round = "";
                try
                {
                    // Some formats, such as D, are invalid for double and throw FormatException,
                    // which switches to the long path.
                    round = max.ToString(cleanFormat, culture);
                }
                catch (Exception)
                {
                    // Retries with a long made of 19 ones. D5 then prints all 19 ones, the same as
                    // the reference, and the equal-count check below reports no rounding.
                    long l = 1111111111111111111L;
                    origNum = l.ToString("n99", culture);
                    round = l.ToString(cleanFormat, culture);
                }

                // The separator comes from the invariant culture, so it matches the one used in
                // both formatted strings.
                NumberFormatInfo info = culture.NumberFormat;
                string[] separator = { info.NumberDecimalSeparator };
                string[] origNum_ = origNum.Split(separator, StringSplitOptions.None);
                string[] round_ = round.Split(separator, StringSplitOptions.None);

                string origWholePart = origNum_.Length > 0 ? origNum_[0] : "";
                string origFracPart = origNum_.Length > 1 ? origNum_[1] : "";
                string roundWholePart = round_.Length > 0 ? round_[0] : "";
                string roundFracPart = round_.Length > 1 ? round_[1] : "";

                // The total counts include ones from both parts; they are compared below to tell
                // whether the format dropped anything at all.
                int origOnes = CountOnes(origNum);
                int origWholeOnes = CountOnes(origWholePart);
                int roundOnes = CountOnes(round);
                int roundWholeOnes = CountOnes(roundWholePart);
                int roundFracOnes = CountOnes(roundFracPart);

                // An 'e' in the output means scientific notation. E0 gives 1E+001, which has no
                // separator, so there is only one part; E3 gives 1.111E+001, which puts the e in
                // the fraction part.
                if ((round_.Length == 1 && roundWholePart.ToLower().Contains("e")) || roundFracPart.ToLower().Contains("e"))
                {
                    return int.MaxValue;
                }

                // Output with no digits at all, such as a format made only of literal text, says
                // nothing about rounding.
                if (!HasDigits(round))
                    return int.MinValue;

                // If every one survived, the format kept all the digits, so no rounding is
                // reported.
                if (origOnes == roundOnes)
                    return int.MinValue;

                // Ones lost from the whole part through scaling make the second term negative;
                // ones kept after the separator count the decimal places.
                int precision = roundFracOnes + (roundWholeOnes - origWholeOnes);
                return precision;
            }
        }

        #endregion
        
        /// <summary>
        /// Returns the unmanaged byte size of T, falling back to measuring a wrapper object when T
        /// itself cannot be sized. GetTypeSize uses it for DateTime.
        /// </summary>
        internal static class SizeCalculator
        {
            public static Int32 SizeOf<T>()
            {
                try
                {
                    // Works directly for types that Marshal can lay out, such as int or double.
                    return Marshal.SizeOf(typeof(T));
                }
                catch (ArgumentException) // Argument Exception occurs when a non-blittable type is passed into the Marshal.SizeOf method.
                {
                    // Wraps a default T in a TypeSizeProxy<T> and returns that object's marshaled
                    // size instead of T's own.
                    var proxy = new TypeSizeProxy<T>();
                    proxy.PublicField = default(T);
                    return Marshal.SizeOf(proxy);
                }
            }
        }
    }
}
