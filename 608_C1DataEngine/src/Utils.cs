using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace C1.DataEngine
{
	internal static partial class Utils
	{
		/// <summary>
		/// Widening rank used by GetMaxType. A higher weight wins. The order is this table's own
		/// choice, for example float ranks below long.
		/// </summary>
		static readonly Dictionary<Type, int> typeWeight = new Dictionary<Type, int>
		{
			{ typeof(char), 0 },
			{ typeof(byte), 1 },
			{ typeof(short), 2 },
			{ typeof(int), 3 },
			{ typeof(float), 4 },
			{ typeof(long), 5 },
			{ typeof(double), 6 },
			{ typeof(decimal), 7 }
		};

		#region Internal

		/// <summary>
		/// Deletes only *.data files, then the folder. Errors are swallowed, so a folder holding
		/// other files is left behind without any error.
		/// </summary>
#if REPEATED_MEMBER
		internal static void DeleteColumns(string folder, bool recursive = false)
		{
			if (!Directory.Exists(folder))
			{
				return;
			}
			if (recursive)
			{
				foreach (var subfolder in Directory.GetDirectories(folder))
				{
					DeleteColumns(subfolder, recursive);
				}
			}
			foreach (var file in Directory.GetFiles(folder, "*.data"))
			{
				try
				{
					File.Delete(file);
				}
				catch
				{
				}
			}
			try
			{
				Directory.Delete(folder);
			}
			catch
			{
			}
		}
#endif

		/// <summary>
		/// Returns path unchanged when relativeTo is empty or on any error, and an empty string for
		/// a URI that is not a file.
		/// </summary>
#if REPEATED_MEMBER
		internal static string GetRelativePath(string path, string relativeTo)
		{
			try
			{
				if (relativeTo == null || relativeTo.Length == 0 || path.Length == 0)
				{
					return path;
				}

				var target = new Uri(path);
				if (!target.IsFile)
				{
					return string.Empty;
				}

				// Add trailing separator if needed
				Uri baseUri = new Uri(relativeTo[relativeTo.Length - 1] == Path.DirectorySeparatorChar ? relativeTo : relativeTo + Path.DirectorySeparatorChar);
				// relativeTo needs a trailing separator, or MakeRelativeUri treats its last
				// segment as a file and the result is one level off.
				Uri relativeUri = baseUri.MakeRelativeUri(target);
				return relativeUri.IsAbsoluteUri ?
					relativeUri.LocalPath :
					Uri.UnescapeDataString(relativeUri.ToString()).Replace('/', Path.DirectorySeparatorChar);
			}
			catch
			{
				return path;
			}
		}
#endif

#if REPEATED_MEMBER
		internal static IOperation GetOperation(Metadata.ColumnInfo info, Type[] types, object[] args)
		{
			var type = Type.GetType(info.OperationFullName);
			if (type == null)
			{
				return null;
			}
			var ctor = type.GetConstructor(types);
			if (ctor == null)
			{
				return null;
			}
			return ctor.Invoke(args) as IOperation;
		}
#endif

#if REPEATED_MEMBER
		internal static MethodInfo GetDeserializeMethod(string operationClassName)
		{
			return GetDeserializeMethod(Type.GetType(operationClassName));
		}
#endif

		/// <summary>
		/// Walks up the base types until it finds a static Deserialize. It returns null at the
		/// root.
		/// </summary>
#if REPEATED_MEMBER
		internal static MethodInfo GetDeserializeMethod(Type type)
		{
			if (type == null)
			{
				return null;
			}
			var method = type.GetMethod("Deserialize");
			if (method != null && method.IsStatic)
			{
				return method;
			}
			return GetDeserializeMethod(type.BaseType);
		}
#endif

#if REPEATED_MEMBER
		internal static string[] GetColumnNames(Column[] columns)
		{
			var n = new string[columns.Length];
			for (int i = 0; i < columns.Length; i++)
			{
				n[i] = columns[i].FullName;
			}
			return n;
		}
#endif
		/// <summary>
		/// Method to get Column names from MultiColumn
		/// </summary>
		/// <param name="column">MultiColumn</param>
#if REPEATED_MEMBER
		public static string[] GetColumnNames(MultiColumn column)
		{
			var n = new string[column.Columns.Length];
			for (int i = 0; i < column.Columns.Length; i++)
			{
				n[i] = column.Columns[i].FullName;
			}
			return n;
		}
#endif

		/// <summary>
		/// Method to get Column names from IIndex
		/// </summary>
		/// <param name="index">IIndex</param>
#if REPEATED_MEMBER
		public static string[] GetColumnNames(IIndex index)
		{
			if (index is BaseIndex)
			{
				return new string[] { index.Name };
			}
			if (index is BaseIndex2)
			{
				return GetColumnNames((index as BaseIndex2).Values);
			}
			// Indexes of other kinds give null.
			return null;
		}
#endif

#if REPEATED_MEMBER
		internal static ColumnImpl[] GetColumns(Metadata meta, string[] columnNames)
		{
			var n = new ColumnImpl[columnNames.Length];
			for (int i = 0; i < columnNames.Length; i++)
			{
				n[i] = meta.FindByFullname(columnNames[i]);
			}
			return n;
		}
#endif

		/// <summary>
		/// check type for integer
		/// </summary>
#if REPEATED_MEMBER
		public static bool IsInteger(Type type)
		{
			var code = Type.GetTypeCode(type);
			switch (code)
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
#endif

		/// <summary>
		/// check type for floating point
		/// </summary>
#if REPEATED_MEMBER
		public static bool IsFloat(Type type)
		{
			var code = Type.GetTypeCode(type);
			switch (code)
			{
				case TypeCode.Single:
				case TypeCode.Double:
					return true;
			}
			return false;
		}
#endif

		/// <summary>
		/// Get type size in bytes
		/// </summary>
#if REPEATED_MEMBER
		public static int SizeOf(Type type)
		{
			return Marshal.SizeOf(type);
		}
#endif

		/// <summary>
		/// Check if engine supports specified type
		/// </summary>
#if REPEATED_MEMBER
		public static bool IsSupportedType(Type type)
		{
			return type == typeof(Int64)
				|| type == typeof(Int32)
				|| type == typeof(Int16)
				|| type == typeof(byte)
				|| type == typeof(char)
				|| type == typeof(float)
				|| type == typeof(double)
				|| type == typeof(decimal)
				|| type == typeof(bool)
				|| type == typeof(String)
				|| type == typeof(DateTime)
				|| type == typeof(Guid)
				|| type == typeof(SByte);
		}
#endif

		/// <summary>
		/// Check if type can be converted to compatible type
		/// </summary>
#if REPEATED_MEMBER
		public static bool IsConvertableType(Type type)
		{
			return type == typeof(UInt16)
				|| type == typeof(UInt32)
				|| type == typeof(UInt64)
				|| type == typeof(TimeSpan)
				|| type == typeof(DateTimeOffset)
				|| type == typeof(byte[])
				;
		}
#endif

		/// <summary>
		/// Convert unsupported type to compatible type
		/// </summary>
#if REPEATED_MEMBER
		public static Type ConvertType(Type type)
		{
			if (type == typeof(UInt16))
				return typeof(Int32);
			if (type == typeof(UInt32))
				return typeof(Int64);
			if (type == typeof(UInt64))
				return typeof(decimal);
			if (type == typeof(TimeSpan))
				return typeof(Int64);
			if (type == typeof(DateTimeOffset))
				return typeof(DateTime);
			if (type == typeof(byte[]))
				return typeof(string);

			return type;
		}
#endif

		/// <summary>
		/// Get type size in bytes
		/// </summary>
#if REPEATED_MEMBER
		public static int GetTypeSize(Type type)
		{
			// An estimate for strings and byte arrays rather than an exact size.
			if (type == typeof(string))
				return 32;
			if (type == typeof(char))
				return 2;
			if (type == typeof(bool))
				return 1;
			if (type == typeof(Guid))
				return 16;

			if (type == typeof(DateTime) || type == typeof(DateTimeOffset))
				return SizeCalculator.SizeOf<DateTime>();
			if (type == typeof(TimeSpan))
				return 8;

			if (type == typeof(byte[]))
				return 32;

			return SizeOf(type);
		}
#endif

		/// <summary>
		/// Find biggest type of specified columns
		/// </summary>
#if REPEATED_MEMBER
		public static Type GetMaxType(ColumnImpl[] columns)
		{
			// With no columns the result is null.
			Type t = null;
			int w = -1;
			var hasFloat = false;
			var hasInt = false;

			for (int i = 0; i < columns.Length; i++)
			{
				if (columns[i].Type == typeof(decimal))
				{
					return columns[i].Type;
				}
				if (IsFloat(columns[i].Type))
					hasFloat = true;
				if (IsInteger(columns[i].Type))
					hasInt = true;

				// Every column type must appear in typeWeight, or the lookup throws. A decimal
				// returns earlier, before this line is reached.
				var tw = typeWeight[columns[i].Type];
				if (tw > w)
				{
					w = tw;
					t = columns[i].Type;
				}
			}

			// Mixing integer and floating types gives double even when the heaviest type is float
			// or long. For example, int plus float gives double.
			if (hasInt && hasFloat)
			{
				t = typeof(double);
			}

			return t;
		}
#endif

#if REPEATED_MEMBER
		public static long SumN(long n)
		{
			// Sum 1..n. It overflows once n exceeds about 4.29e9.
			return n * (n + 1) / 2;
		}
#endif

#if REPEATED_MEMBER
		public static int Mod(int a, int b)
		{
			// A modulo that is never negative for b > 0. For example, Mod(-1, 3) = (−1 + 3) % 3 =
			// 2.
			return (a % b + b) % b;
		}
#endif

		/// <summary>
		/// Convert decimal to GUID
		/// </summary>
#if REPEATED_MEMBER
		public static Guid DecimalToGuid(decimal dec)
		{
			// The shared _converter overlays the decimal and Guid bits. Because it is static and
			// shared, concurrent calls interfere with each other.
			_converter.Decimal = dec;
			return _converter.Guid;
		}
#endif

		/// <summary>
		/// Convert GUID to decimal
		/// </summary>
#if REPEATED_MEMBER
		public static decimal GuidToDecimal(Guid guid)
		{
			_converter.Guid = guid;
			return _converter.Decimal;
		}
#endif

		/// <summary>
		/// Builds ids for all rows, then copies the id of each already-indexed position into
		/// idColumn by oid. Positions from indexed up to the end are copied directly.
		/// </summary>
#if REPEATED_MEMBER
		public static unsafe ColumnImpl StringToIDUpdate(ColumnImpl column, ColumnImpl idColumn, ColumnImpl indexOids)
		{
			// The index count is read before StringToID runs Exec, so it counts the rows indexed
			// earlier.
			long indexed = column.Index.Count;
			ColumnImpl ids = StringToID(column);
			idColumn.Resize(column.Capacity);
			ids.BeginRead();
			idColumn.BeginWrite();
			indexOids.BeginRead();
			ids.CopyTo(idColumn, indexed, indexed, ids.Count - indexed);
			long* end = (long*)indexOids.PtrRead + indexOids.Count;
			long* to = (long*)idColumn.PtrRead;
			long* from = (long*)ids.PtrRead;
			long* oid = (long*)indexOids.PtrRead;
			while (oid < end)
			{
				*to = from[*oid];
				oid++;
				to++;
			}
			indexOids.EndRead();
			ids.EndRead();
			idColumn.EndWrite();
			return ids;
		}
#endif

		/// <summary>
		/// Assigns consecutive ids 0, 1, 2, ... to the groups of the sorted index. groups holds
		/// each group's cumulative end offset. For example, ends 2,5 give the positions 0–1 id 0
		/// and the positions 2–4 id 1. The ids are by sorted position, not by row.
		/// </summary>
#if REPEATED_MEMBER
		public static ColumnImpl StringToID(ColumnImpl column)
		{
			ColumnImpl ids = ColumnImpl.Get(column.Meta, null, typeof(long), column.Capacity, null);
			column.Index.Exec();
			column.Index.CreateGrouping();
			ColumnImpl values = column.Index.Values;
			ColumnImpl groups = column.Index.Groups;
			long[] buffer = new long[100000];
			long offset = 0;
			long id = 0;
			groups.BeginRead();
			values.BeginRead();
			ids.BeginWrite();
			// The group ends are read in chunks of 100000 into one reused buffer, to bound memory.
			for (long start = 0; start < groups.Count; start += 100000)
			{
				int size = (int)Math.Min(100000L, groups.Count - start);
				groups.ReadArray(start, buffer, size);
				for (int i = 0; i < size; i++)
				{
					long count = buffer[i] - offset;
					WriteConstant(ids, offset, id, count);
					id++;
					offset = buffer[i];
				}
			}
			values.EndRead();
			groups.EndRead();
			ids.EndWrite();
			return ids;
		}
#endif

		/// <summary>
		/// Like StringToID, but each group's id is read from values at the group's first sorted
		/// position. It is written to the original rows through oids, so the result is indexed by
		/// row.
		/// </summary>
#if REPEATED_MEMBER
		public static ColumnImpl StringToID2(ColumnImpl column)
		{
			ColumnImpl ids = ColumnImpl.Get(column.Meta, null, typeof(long), column.Capacity, null);
			column.Index.Exec();
			column.Index.CreateGrouping();
			ColumnImpl values = column.Index.Values;
			ColumnImpl oids = column.Index.Oids;
			ColumnImpl groups = column.Index.Groups;
			long[] buffer = new long[100000];
			long offset = 0;
			long id = 0;
			groups.BeginRead();
			oids.BeginRead();
			values.BeginRead();
			ids.BeginWrite();
			for (long start = 0; start < groups.Count; start += 100000)
			{
				int size = (int)Math.Min(100000L, groups.Count - start);
				groups.ReadArray(start, buffer, size);
				for (int i = 0; i < size; i++)
				{
					long count = buffer[i] - offset;
					values.Read(offset, out id);
					WriteConstant(ids, oids, offset, id, count);
					offset = buffer[i];
				}
			}
			oids.EndRead();
			values.EndRead();
			groups.EndRead();
			ids.EndWrite();
			return ids;
		}
#endif

		/// <summary>
		/// Scatters value to the rows oids[offset .. offset+count). Count is raised to offset +
		/// count only, so the column's capacity must already cover the largest oid.
		/// </summary>
#if REPEATED_MEMBER
		public static unsafe void WriteConstant(ColumnImpl column, ColumnImpl oids, long offset, long value, long count)
		{
			column.BeginWrite();
			oids.BeginRead();
			long* oid = (long*)oids.PtrRead + offset;
			long* data = (long*)column.PtrRead;
			column.Count = Math.Max(column.Count, offset + count);
			for (; count > 0; count--)
			{
				data[*oid++] = value;
			}
			oids.EndRead();
			column.EndWrite();
		}
#endif

		/// <summary>
		/// Fills count consecutive slots from offset. Count only ever grows, so a write inside the
		/// used range keeps it.
		/// </summary>
#if REPEATED_MEMBER
		public static unsafe void WriteConstant(ColumnImpl column, long offset, long value, long count)
		{
			column.BeginWrite();
			long* data = (long*)column.PtrRead + offset;
			column.Count = Math.Max(column.Count, offset + count);
			for (; count > 0; count--)
			{
				*data++ = value;
			}
			column.EndWrite();
		}
#endif

		#endregion

		#region Public methods

		/// <summary>
		/// Specify null value for column
		/// </summary>
#if REPEATED_MEMBER
		public static void AllowNull(ColumnImpl col, Int64 nullValue)
		{
			any nv = default(any);
			nv.Int64 = nullValue;
			col.AllowNull = true;
			col.NullValue = nv;
		}
#endif
		/// <summary>
		/// Overload of method AllowNull
		/// </summary>
#if REPEATED_MEMBER
		public static void AllowNull(ColumnImpl col, Int32 nullValue)
		{
			any nv = default(any);
			nv.Int32 = nullValue;
			col.AllowNull = true;
			col.NullValue = nv;
		}
#endif
		/// <summary>
		/// Overload of method AllowNull
		/// </summary>
#if REPEATED_MEMBER
		public static void AllowNull(ColumnImpl col, Int16 nullValue)
		{
			any nv = default(any);
			nv.Int16 = nullValue;
			col.AllowNull = true;
			col.NullValue = nv;
		}
#endif
		/// <summary>
		/// Overload of method AllowNull
		/// </summary>
#if REPEATED_MEMBER
		public static void AllowNull(ColumnImpl col, SByte nullValue)
		{
			any nv = default(any);
			nv.SByte = nullValue;
			col.AllowNull = true;
			col.NullValue = nv;
		}
#endif
		/// <summary>
		/// Overload of method AllowNull
		/// </summary>
#if REPEATED_MEMBER
		public static void AllowNull(ColumnImpl col, Byte nullValue)
		{
			any nv = default(any);
			nv.UInt8 = nullValue;
			col.AllowNull = true;
			col.NullValue = nv;
		}
#endif
		/// <summary>
		/// Overload of method AllowNull
		/// </summary>
#if REPEATED_MEMBER
		public static void AllowNull(ColumnImpl col, Char nullValue)
		{
			any nv = default(any);
			nv.Char = nullValue;
			col.AllowNull = true;
			col.NullValue = nv;
		}
#endif
		/// <summary>
		/// Overload of method AllowNull
		/// </summary>
#if REPEATED_MEMBER
		public static void AllowNull(ColumnImpl col, Double nullValue)
		{
			any nv = default(any);
			nv.Double = nullValue;
			col.AllowNull = true;
			col.NullValue = nv;
		}
#endif
		/// <summary>
		/// Overload of method AllowNull
		/// </summary>
#if REPEATED_MEMBER
		public static void AllowNull(ColumnImpl col, Single nullValue)
		{
			any nv = default(any);
			nv.Single = nullValue;
			col.AllowNull = true;
			col.NullValue = nv;
		}
#endif
		/// <summary>
		/// Overload of method AllowNull
		/// </summary>
#if REPEATED_MEMBER
		public static void AllowNull(ColumnImpl col, decimal nullValue)
		{
			any nv = default(any);
			nv.Decimal = nullValue;
			col.AllowNull = true;
			col.NullValue = nv;
		}
#endif

		/// <summary>
		/// Convert input to corresponding data type 
		/// </summary>
#if REPEATED_MEMBER
		public static void ConvertToDataType(ColumnImpl col, object input, out long output)
		{
			// Null and DBNull map to the column's null value, or to the type's minimum when nulls
			// are off. Otherwise the input is converted to DisplayType. The final cast unboxes, so
			// DisplayType must match the out type exactly, or an InvalidCastException is thrown.
			if (input == null || input == DBNull.Value)
			{
				input = col.AllowNull ? col.NullValue.Int64 : GetDefaultValue(typeof(Int64)).Int64;
			}
			else if (col.DisplayType == typeof(Int64))
			{
				input = Convert.ToInt64(input);
			}
			else if (col.DisplayType == typeof(Int32))
			{
				input = Convert.ToInt32(input);
			}
			else if (col.DisplayType == typeof(Int16))
			{
				input = Convert.ToInt16(input);
			}
			else if (col.DisplayType == typeof(SByte))
			{
				input = Convert.ToSByte(input);
			}
			else if (col.DisplayType == typeof(Byte))
			{
				input = Convert.ToByte(input);
			}
			else if (col.DisplayType == typeof(Char))
			{
				input = Convert.ToChar(input);
			}
			else if (col.DisplayType == typeof(Double))
			{
				input = Convert.ToDouble(input);
			}
			else if (col.DisplayType == typeof(Single))
			{
				input = Convert.ToSingle(input);
			}
			else if (col.DisplayType == typeof(Decimal))
			{
				input = Convert.ToDecimal(input);
			}
			else if (col.DisplayType == typeof(String))
			{
				input = Convert.ToString(input);
			}
			else if (col.DisplayType == typeof(Boolean))
			{
				// Booleans are stored as sbyte, 0 or 1.
				input = Convert.ToSByte(input);
			}
			else if (col.DisplayType == typeof(DateTime))
			{
				// DateTime is stored as ticks.
				input = Convert.ToDateTime(input).Ticks;
			}
			else if (col.DisplayType == typeof(Guid))
			{
				// A Guid is parsed from the input's string form, then packed into a decimal.
				input = GuidToDecimal(Guid.Parse(Convert.ToString(input)));
			}
			output = (Int64)input;
		}
#endif
		/// <summary>
		/// Overload of method ConvertToDataType
		/// </summary>
#if REPEATED_MEMBER
		public static void ConvertToDataType(ColumnImpl col, object input, out int output)
		{
			if (input == null || input == DBNull.Value)
			{
				input = col.AllowNull ? col.NullValue.Int32 : GetDefaultValue(typeof(Int32)).Int32;
			}
			else if (col.DisplayType == typeof(Int64))
			{
				input = Convert.ToInt64(input);
			}
			else if (col.DisplayType == typeof(Int32))
			{
				input = Convert.ToInt32(input);
			}
			else if (col.DisplayType == typeof(Int16))
			{
				input = Convert.ToInt16(input);
			}
			else if (col.DisplayType == typeof(SByte))
			{
				input = Convert.ToSByte(input);
			}
			else if (col.DisplayType == typeof(Byte))
			{
				input = Convert.ToByte(input);
			}
			else if (col.DisplayType == typeof(Char))
			{
				input = Convert.ToChar(input);
			}
			else if (col.DisplayType == typeof(Double))
			{
				input = Convert.ToDouble(input);
			}
			else if (col.DisplayType == typeof(Single))
			{
				input = Convert.ToSingle(input);
			}
			else if (col.DisplayType == typeof(Decimal))
			{
				input = Convert.ToDecimal(input);
			}
			else if (col.DisplayType == typeof(String))
			{
				input = Convert.ToString(input);
			}
			else if (col.DisplayType == typeof(Boolean))
			{
				input = Convert.ToSByte(input);
			}
			else if (col.DisplayType == typeof(DateTime))
			{
				input = Convert.ToDateTime(input).Ticks;
			}
			else if (col.DisplayType == typeof(Guid))
			{
				input = GuidToDecimal(Guid.Parse(Convert.ToString(input)));
			}
			output = (Int32)input;
		}
#endif
		/// <summary>
		/// Overload of method ConvertToDataType
		/// </summary>
#if REPEATED_MEMBER
		public static void ConvertToDataType(ColumnImpl col, object input, out Int16 output)
		{
			if (input == null || input == DBNull.Value)
			{
				input = col.AllowNull ? col.NullValue.Int16 : GetDefaultValue(typeof(Int16)).Int16;
			}
			else if (col.DisplayType == typeof(Int64))
			{
				input = Convert.ToInt64(input);
			}
			else if (col.DisplayType == typeof(Int32))
			{
				input = Convert.ToInt32(input);
			}
			else if (col.DisplayType == typeof(Int16))
			{
				input = Convert.ToInt16(input);
			}
			else if (col.DisplayType == typeof(SByte))
			{
				input = Convert.ToSByte(input);
			}
			else if (col.DisplayType == typeof(Byte))
			{
				input = Convert.ToByte(input);
			}
			else if (col.DisplayType == typeof(Char))
			{
				input = Convert.ToChar(input);
			}
			else if (col.DisplayType == typeof(Double))
			{
				input = Convert.ToDouble(input);
			}
			else if (col.DisplayType == typeof(Single))
			{
				input = Convert.ToSingle(input);
			}
			else if (col.DisplayType == typeof(Decimal))
			{
				input = Convert.ToDecimal(input);
			}
			else if (col.DisplayType == typeof(String))
			{
				input = Convert.ToString(input);
			}
			else if (col.DisplayType == typeof(Boolean))
			{
				input = Convert.ToSByte(input);
			}
			else if (col.DisplayType == typeof(DateTime))
			{
				input = Convert.ToDateTime(input).Ticks;
			}
			else if (col.DisplayType == typeof(Guid))
			{
				input = GuidToDecimal(Guid.Parse(Convert.ToString(input)));
			}
			output = (Int16)input;
		}
#endif
		/// <summary>
		/// Overload of method ConvertToDataType
		/// </summary>
#if REPEATED_MEMBER
		public static void ConvertToDataType(ColumnImpl col, object input, out SByte output)
		{
			if (input == null || input == DBNull.Value)
			{
				input = col.AllowNull ? col.NullValue.SByte : GetDefaultValue(typeof(SByte)).SByte;
			}
			else if (col.DisplayType == typeof(Int64))
			{
				input = Convert.ToInt64(input);
			}
			else if (col.DisplayType == typeof(Int32))
			{
				input = Convert.ToInt32(input);
			}
			else if (col.DisplayType == typeof(Int16))
			{
				input = Convert.ToInt16(input);
			}
			else if (col.DisplayType == typeof(SByte))
			{
				input = Convert.ToSByte(input);
			}
			else if (col.DisplayType == typeof(Byte))
			{
				input = Convert.ToByte(input);
			}
			else if (col.DisplayType == typeof(Char))
			{
				input = Convert.ToChar(input);
			}
			else if (col.DisplayType == typeof(Double))
			{
				input = Convert.ToDouble(input);
			}
			else if (col.DisplayType == typeof(Single))
			{
				input = Convert.ToSingle(input);
			}
			else if (col.DisplayType == typeof(Decimal))
			{
				input = Convert.ToDecimal(input);
			}
			else if (col.DisplayType == typeof(String))
			{
				input = Convert.ToString(input);
			}
			else if (col.DisplayType == typeof(Boolean))
			{
				input = Convert.ToSByte(input);
			}
			else if (col.DisplayType == typeof(DateTime))
			{
				input = Convert.ToDateTime(input).Ticks;
			}
			else if (col.DisplayType == typeof(Guid))
			{
				input = GuidToDecimal(Guid.Parse(Convert.ToString(input)));
			}
			output = (SByte)input;
		}
#endif
		/// <summary>
		/// Overload of method ConvertToDataType
		/// </summary>
#if REPEATED_MEMBER
		public static void ConvertToDataType(ColumnImpl col, object input, out byte output)
		{
			if (input == null || input == DBNull.Value)
			{
				input = col.AllowNull ? col.NullValue.UInt8 : GetDefaultValue(typeof(Byte)).UInt8;
			}
			else if (col.DisplayType == typeof(Int64))
			{
				input = Convert.ToInt64(input);
			}
			else if (col.DisplayType == typeof(Int32))
			{
				input = Convert.ToInt32(input);
			}
			else if (col.DisplayType == typeof(Int16))
			{
				input = Convert.ToInt16(input);
			}
			else if (col.DisplayType == typeof(SByte))
			{
				input = Convert.ToSByte(input);
			}
			else if (col.DisplayType == typeof(Byte))
			{
				input = Convert.ToByte(input);
			}
			else if (col.DisplayType == typeof(Char))
			{
				input = Convert.ToChar(input);
			}
			else if (col.DisplayType == typeof(Double))
			{
				input = Convert.ToDouble(input);
			}
			else if (col.DisplayType == typeof(Single))
			{
				input = Convert.ToSingle(input);
			}
			else if (col.DisplayType == typeof(Decimal))
			{
				input = Convert.ToDecimal(input);
			}
			else if (col.DisplayType == typeof(String))
			{
				input = Convert.ToString(input);
			}
			else if (col.DisplayType == typeof(Boolean))
			{
				input = Convert.ToSByte(input);
			}
			else if (col.DisplayType == typeof(DateTime))
			{
				input = Convert.ToDateTime(input).Ticks;
			}
			else if (col.DisplayType == typeof(Guid))
			{
				input = GuidToDecimal(Guid.Parse(Convert.ToString(input)));
			}
			output = (Byte)input;
		}
#endif
		/// <summary>
		/// Overload of method ConvertToDataType
		/// </summary>
#if REPEATED_MEMBER
		public static void ConvertToDataType(ColumnImpl col, object input, out char output)
		{
			if (input == null || input == DBNull.Value)
			{
				input = col.AllowNull ? col.NullValue.Char : GetDefaultValue(typeof(Char)).Char;
			}
			else if (col.DisplayType == typeof(Int64))
			{
				input = Convert.ToInt64(input);
			}
			else if (col.DisplayType == typeof(Int32))
			{
				input = Convert.ToInt32(input);
			}
			else if (col.DisplayType == typeof(Int16))
			{
				input = Convert.ToInt16(input);
			}
			else if (col.DisplayType == typeof(SByte))
			{
				input = Convert.ToSByte(input);
			}
			else if (col.DisplayType == typeof(Byte))
			{
				input = Convert.ToByte(input);
			}
			else if (col.DisplayType == typeof(Char))
			{
				input = Convert.ToChar(input);
			}
			else if (col.DisplayType == typeof(Double))
			{
				input = Convert.ToDouble(input);
			}
			else if (col.DisplayType == typeof(Single))
			{
				input = Convert.ToSingle(input);
			}
			else if (col.DisplayType == typeof(Decimal))
			{
				input = Convert.ToDecimal(input);
			}
			else if (col.DisplayType == typeof(String))
			{
				input = Convert.ToString(input);
			}
			else if (col.DisplayType == typeof(Boolean))
			{
				input = Convert.ToSByte(input);
			}
			else if (col.DisplayType == typeof(DateTime))
			{
				input = Convert.ToDateTime(input).Ticks;
			}
			else if (col.DisplayType == typeof(Guid))
			{
				input = GuidToDecimal(Guid.Parse(Convert.ToString(input)));
			}
			output = (char)input;
		}
#endif
		/// <summary>
		/// Overload of method ConvertToDataType
		/// </summary>
#if REPEATED_MEMBER
		public static void ConvertToDataType(ColumnImpl col, object input, out double output)
		{
			if (input == null || input == DBNull.Value)
			{
				input = col.AllowNull ? col.NullValue.Double : GetDefaultValue(typeof(Double)).Double;
			}
			else if (col.DisplayType == typeof(Int64))
			{
				input = Convert.ToInt64(input);
			}
			else if (col.DisplayType == typeof(Int32))
			{
				input = Convert.ToInt32(input);
			}
			else if (col.DisplayType == typeof(Int16))
			{
				input = Convert.ToInt16(input);
			}
			else if (col.DisplayType == typeof(SByte))
			{
				input = Convert.ToSByte(input);
			}
			else if (col.DisplayType == typeof(Byte))
			{
				input = Convert.ToByte(input);
			}
			else if (col.DisplayType == typeof(Char))
			{
				input = Convert.ToChar(input);
			}
			else if (col.DisplayType == typeof(Double))
			{
				input = Convert.ToDouble(input);
			}
			else if (col.DisplayType == typeof(Single))
			{
				input = Convert.ToSingle(input);
			}
			else if (col.DisplayType == typeof(Decimal))
			{
				input = Convert.ToDecimal(input);
			}
			else if (col.DisplayType == typeof(String))
			{
				input = Convert.ToString(input);
			}
			else if (col.DisplayType == typeof(Boolean))
			{
				input = Convert.ToSByte(input);
			}
			else if (col.DisplayType == typeof(DateTime))
			{
				input = Convert.ToDateTime(input).Ticks;
			}
			else if (col.DisplayType == typeof(Guid))
			{
				input = GuidToDecimal(Guid.Parse(Convert.ToString(input)));
			}
			output = (double)input;
		}
#endif
		/// <summary>
		/// Overload of method ConvertToDataType
		/// </summary>
#if REPEATED_MEMBER
		public static void ConvertToDataType(ColumnImpl col, object input, out float output)
		{
			if (input == null || input == DBNull.Value)
			{
				input = col.AllowNull ? col.NullValue.Single : GetDefaultValue(typeof(float)).Single;
			}
			else if (col.DisplayType == typeof(Int64))
			{
				input = Convert.ToInt64(input);
			}
			else if (col.DisplayType == typeof(Int32))
			{
				input = Convert.ToInt32(input);
			}
			else if (col.DisplayType == typeof(Int16))
			{
				input = Convert.ToInt16(input);
			}
			else if (col.DisplayType == typeof(SByte))
			{
				input = Convert.ToSByte(input);
			}
			else if (col.DisplayType == typeof(Byte))
			{
				input = Convert.ToByte(input);
			}
			else if (col.DisplayType == typeof(Char))
			{
				input = Convert.ToChar(input);
			}
			else if (col.DisplayType == typeof(Double))
			{
				input = Convert.ToDouble(input);
			}
			else if (col.DisplayType == typeof(Single))
			{
				input = Convert.ToSingle(input);
			}
			else if (col.DisplayType == typeof(Decimal))
			{
				input = Convert.ToDecimal(input);
			}
			else if (col.DisplayType == typeof(String))
			{
				input = Convert.ToString(input);
			}
			else if (col.DisplayType == typeof(Boolean))
			{
				input = Convert.ToSByte(input);
			}
			else if (col.DisplayType == typeof(DateTime))
			{
				input = Convert.ToDateTime(input).Ticks;
			}
			else if (col.DisplayType == typeof(Guid))
			{
				input = GuidToDecimal(Guid.Parse(Convert.ToString(input)));
			}
			output = (float)input;
		}
#endif
		/// <summary>
		/// Overload of method ConvertToDataType
		/// </summary>
#if REPEATED_MEMBER
		public static void ConvertToDataType(ColumnImpl col, object input, out decimal output)
		{
			if (input == null || input == DBNull.Value)
			{
				input = col.AllowNull ? col.NullValue.Decimal : GetDefaultValue(typeof(decimal)).Decimal;
			}
			else if (col.DisplayType == typeof(Int64))
			{
				input = Convert.ToInt64(input);
			}
			else if (col.DisplayType == typeof(Int32))
			{
				input = Convert.ToInt32(input);
			}
			else if (col.DisplayType == typeof(Int16))
			{
				input = Convert.ToInt16(input);
			}
			else if (col.DisplayType == typeof(SByte))
			{
				input = Convert.ToSByte(input);
			}
			else if (col.DisplayType == typeof(Byte))
			{
				input = Convert.ToByte(input);
			}
			else if (col.DisplayType == typeof(Char))
			{
				input = Convert.ToChar(input);
			}
			else if (col.DisplayType == typeof(Double))
			{
				input = Convert.ToDouble(input);
			}
			else if (col.DisplayType == typeof(Single))
			{
				input = Convert.ToSingle(input);
			}
			else if (col.DisplayType == typeof(Decimal))
			{
				input = Convert.ToDecimal(input);
			}
			else if (col.DisplayType == typeof(String))
			{
				input = Convert.ToString(input);
			}
			else if (col.DisplayType == typeof(Boolean))
			{
				input = Convert.ToSByte(input);
			}
			else if (col.DisplayType == typeof(DateTime))
			{
				input = Convert.ToDateTime(input).Ticks;
			}
			else if (col.DisplayType == typeof(Guid))
			{
				input = GuidToDecimal(Guid.Parse(Convert.ToString(input)));
			}
			output = (decimal)input;
		}
#endif
		/// <summary>
		/// Convert input to corresponding data type 
		/// </summary>
#if REPEATED_MEMBER
		public static void ConvertToDataType(ColumnImpl col, object input, out string output)
		{
			// Null input gives a null string.
			if (input == null || input == DBNull.Value)
			{
				output = null;
			}
			else if (col.DisplayType == typeof(Int64))
			{
				input = Convert.ToInt64(input);
			}
			else if (col.DisplayType == typeof(Int32))
			{
				input = Convert.ToInt32(input);
			}
			else if (col.DisplayType == typeof(Int16))
			{
				input = Convert.ToInt16(input);
			}
			else if (col.DisplayType == typeof(SByte))
			{
				input = Convert.ToSByte(input);
			}
			else if (col.DisplayType == typeof(Byte))
			{
				input = Convert.ToByte(input);
			}
			else if (col.DisplayType == typeof(Char))
			{
				input = Convert.ToChar(input);
			}
			else if (col.DisplayType == typeof(Double))
			{
				input = Convert.ToDouble(input);
			}
			else if (col.DisplayType == typeof(Single))
			{
				input = Convert.ToSingle(input);
			}
			else if (col.DisplayType == typeof(Decimal))
			{
				input = Convert.ToDecimal(input);
			}
			else if (col.DisplayType == typeof(String))
			{
				input = Convert.ToString(input);
			}
			else if (col.DisplayType == typeof(Boolean))
			{
				input = Convert.ToSByte(input);
			}
			else if (col.DisplayType == typeof(DateTime))
			{
				input = Convert.ToDateTime(input).Ticks;
			}
			else if (col.DisplayType == typeof(Guid))
			{
				input = GuidToDecimal(Guid.Parse(Convert.ToString(input)));
			}
			output = (string)input;
		}
#endif
		#endregion

		#region SortMethods
		/// <summary>
		/// Dispatches on DisplayType. The boxed value must already have exactly that type, or the
		/// unboxing cast throws. Decimal has no branch here and reaches the exception.
		/// </summary>
#if REPEATED_MEMBER
		internal static long FindFirst(object value, ColumnImpl column, long low, long high)
		{
			if (column.DisplayType == typeof(long))
			{
				return FindFirst((long)value, column, low, high);
			}
			else if (column.DisplayType == typeof(int))
			{
				return FindFirst((int)value, column, low, high);
			}
			else if (column.DisplayType == typeof(short))
			{
				return FindFirst((short)value, column, low, high);
			}
			else if (column.DisplayType == typeof(byte))
			{
				return FindFirst((byte)value, column, low, high);
			}
			else if (column.DisplayType == typeof(char))
			{
				return FindFirst((char)value, column, low, high);
			}
			else if (column.DisplayType == typeof(double))
			{
				return FindFirst((double)value, column, low, high);
			}
			else if (column.DisplayType == typeof(float))
			{
				return FindFirst((float)value, column, low, high);
			}
			else if (column.DisplayType == typeof(bool))
			{
				return FindFirst((bool)value, column, low, high);
			}
			else if (column.DisplayType == typeof(DateTime))
			{
				return FindFirst((DateTime)value, column, low, high);
			}
			else if (column.DisplayType == typeof(Guid))
			{
				return FindFirst((Guid)value, column, low, high);
			}
			else if (column.DisplayType == typeof(string))
			{
				return FindFirst((string)value, column, low, high);
			}
			throw new Exception("Internal error: Unsupported type");
		}
#endif
		#endregion

#if REPEATED_MEMBER
		internal static any GetDefaultValue(ColumnImpl column)
		{
			return GetDefaultValue(column.Type);
		}
#endif
		/// <summary>
		/// A single group covering all length rows: one cumulative end equal to length.
		/// </summary>
#if REPEATED_MEMBER
		internal static ColumnImpl CreateOneGroup(Metadata meta,long length)
		{
			ColumnImpl groups = ColumnImpl.Get(meta, "", typeof(long), null, 8, null);
			groups.BeginWrite();
			groups.Write(0, length);
			groups.EndWrite();
			return groups;
		}
#endif

		/// <summary>
		/// The type's minimum value is the default null sentinel. Any other type returns an empty
		/// any.
		/// </summary>
#if REPEATED_MEMBER
		internal static any GetDefaultValue(Type type)
		{
			any nullValue = new any();
			if (type == typeof(Int64))
			{
				nullValue.Int64 = Int64.MinValue;
			}
			else if (type == typeof(Int32))
			{
				nullValue.Int32 = Int32.MinValue;
			}
			else if (type == typeof(Int16))
			{
				nullValue.Int16 = Int16.MinValue;
			}
			else if (type == typeof(SByte))
			{
				nullValue.SByte = SByte.MinValue;
			}
			else if (type == typeof(Byte))
			{
				nullValue.UInt8 = Byte.MinValue;
			}
			else if (type == typeof(Char))
			{
				nullValue.Char = Char.MinValue;
			}
			else if (type == typeof(Double))
			{
				nullValue.Double = Double.MinValue;
			}
			else if (type == typeof(Single))
			{
				nullValue.Single = Single.MinValue;
			}
			else if (type == typeof(Decimal))
			{
				nullValue.Decimal = Decimal.MinValue;
			}
			return nullValue;
		}
#endif

		#region Convert arrays functions

		#region Copy
		/// <summary>
		/// Copy data
		/// </summary>
#if REPEATED_MEMBER
		public static unsafe void Copy(long* ptrFrom, long* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = *from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(long* ptrFrom, int* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (int)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(long* ptrFrom, short* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (short)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(long* ptrFrom, sbyte* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (sbyte)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(long* ptrFrom, byte* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (byte)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(long* ptrFrom, char* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (char)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(long* ptrFrom, double* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (double)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(long* ptrFrom, float* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (float)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(long* ptrFrom, decimal* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (decimal)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(int* ptrFrom, long* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (long)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(int* ptrFrom, int* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = *from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(int* ptrFrom, short* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (short)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(int* ptrFrom, sbyte* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (sbyte)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(int* ptrFrom, byte* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (byte)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(int* ptrFrom, char* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (char)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(int* ptrFrom, double* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (double)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(int* ptrFrom, float* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (float)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(int* ptrFrom, decimal* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (decimal)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(short* ptrFrom, long* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (long)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(short* ptrFrom, int* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (int)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(short* ptrFrom, short* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = *from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(short* ptrFrom, sbyte* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (sbyte)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(short* ptrFrom, byte* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (byte)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(short* ptrFrom, char* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (char)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(short* ptrFrom, double* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (double)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(short* ptrFrom, float* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (float)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(short* ptrFrom, decimal* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (decimal)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(sbyte* ptrFrom, long* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (long)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(sbyte* ptrFrom, int* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (int)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(sbyte* ptrFrom, short* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (short)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(sbyte* ptrFrom, sbyte* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = *from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(sbyte* ptrFrom, byte* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (byte)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(sbyte* ptrFrom, char* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (char)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(sbyte* ptrFrom, double* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (double)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(sbyte* ptrFrom, float* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (float)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(sbyte* ptrFrom, decimal* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (decimal)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(byte* ptrFrom, long* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (long)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(byte* ptrFrom, int* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (int)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(byte* ptrFrom, short* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (short)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(byte* ptrFrom, sbyte* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (sbyte)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(byte* ptrFrom, byte* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = *from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(byte* ptrFrom, char* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (char)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(byte* ptrFrom, double* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (double)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(byte* ptrFrom, float* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (float)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(byte* ptrFrom, decimal* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (decimal)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(char* ptrFrom, long* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (long)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(char* ptrFrom, int* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (int)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(char* ptrFrom, short* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (short)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(char* ptrFrom, sbyte* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (sbyte)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(char* ptrFrom, byte* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (byte)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(char* ptrFrom, char* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = *from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(char* ptrFrom, double* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (double)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(char* ptrFrom, float* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (float)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(char* ptrFrom, decimal* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (decimal)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(double* ptrFrom, long* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (long)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(double* ptrFrom, int* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (int)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(double* ptrFrom, short* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (short)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(double* ptrFrom, sbyte* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (sbyte)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(double* ptrFrom, byte* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (byte)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(double* ptrFrom, char* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (char)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(double* ptrFrom, double* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = *from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(double* ptrFrom, float* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (float)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(double* ptrFrom, decimal* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (decimal)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(float* ptrFrom, long* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (long)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(float* ptrFrom, int* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (int)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(float* ptrFrom, short* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (short)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(float* ptrFrom, sbyte* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (sbyte)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(float* ptrFrom, byte* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (byte)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(float* ptrFrom, char* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (char)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(float* ptrFrom, double* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (double)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(float* ptrFrom, float* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = *from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(float* ptrFrom, decimal* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (decimal)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(decimal* ptrFrom, long* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (long)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(decimal* ptrFrom, int* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (int)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(decimal* ptrFrom, short* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (short)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(decimal* ptrFrom, sbyte* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (sbyte)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(decimal* ptrFrom, byte* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (byte)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(decimal* ptrFrom, char* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (char)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(decimal* ptrFrom, double* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (double)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(decimal* ptrFrom, float* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = (float)*from;
				from++; to++;
			}
		}
#endif
#if REPEATED_MEMBER
		public static unsafe void Copy(decimal* ptrFrom, decimal* ptrTo, long count)
		{
			var from = ptrFrom;
			var end = from + count;
			var to = ptrTo;
			while (from < end)
			{
				*to = *from;
				from++; to++;
			}
		}
#endif
		#endregion

		#region ParseValue
		/// <summary>
		/// Empty text gives null. Text that does not parse gives zero, not an error. Types without
		/// a branch give null.
		/// </summary>
#if REPEATED_MEMBER
		internal static object ParseValue(string value, ColumnImpl column)
		{
			if (string.IsNullOrEmpty(value))
			{
				return null;
			}
			if (column.Type == typeof(Int64))
			{
				Int64 ret;
				return Int64.TryParse(value, out ret) ? ret : (Int64)0;
			}
			if (column.Type == typeof(Int32))
			{
				Int32 ret;
				return Int32.TryParse(value, out ret) ? ret : (Int32)0;
			}
			if (column.Type == typeof(Int16))
			{
				Int16 ret;
				return Int16.TryParse(value, out ret) ? ret : (Int16)0;
			}
			if (column.Type == typeof(SByte))
			{
				SByte ret;
				return SByte.TryParse(value, out ret) ? ret : (SByte)0;
			}
			if (column.Type == typeof(Byte))
			{
				byte ret;
				return Byte.TryParse(value, out ret) ? ret : (Byte)0;
			}
			if (column.Type == typeof(Char))
			{
				char ret;
				return Char.TryParse(value, out ret) ? ret : (Char)'\0';
			}
			if (column.Type == typeof(Double))
			{
				Double ret;
				return Double.TryParse(value, out ret) ? ret : (Double)0;
			}
			if (column.Type == typeof(Single))
			{
				Single ret;
				return Single.TryParse(value, out ret) ? ret : (Single)0;
			}
			if (column.Type == typeof(decimal))
			{
				decimal ret;
				return decimal.TryParse(value, out ret) ? ret : decimal.Zero;
			}
			return null;
		}
#endif
		#endregion ParseValue

		#region FindRange
		/// <summary>
		/// An index of -1 means the column's own start or end. The caller must bracket the searches
		/// with BeginRead and EndRead. If start &gt; end, no value falls in the range.
		/// </summary>
#if REPEATED_MEMBER
		internal static void FindRange(Int64 startValue, Int64 endValue, ColumnImpl column, out long start, out long end, long startIndex = -1, long endIndex = -1)
		{
			var low = startIndex == -1 ? 0 : startIndex;
			var high = endIndex == -1 ? (column.Count - 1) : endIndex;
			column.BeginRead();
			start = FindFirst(startValue, column, low, high);
			end = FindLast(endValue, column, low, high);
			column.EndRead();
		}
#endif
		/// <summary>
		/// Lower bound over a column sorted ascending. Returns the first index in [low, high] whose
		/// value is &gt;= value, or high + 1 if there is none. For example, with 1,3,3,5 and value
		/// 3 it returns 1.
		/// </summary>
#if REPEATED_MEMBER
		internal static long FindFirst(long value, ColumnImpl column, long low, long high)
		{
			while (low <= high)
			{
				var index = (low + high) / 2;
				Int64 current;
				current = column.Read(index, out current);
				if (current < value)
					low = index + 1;
				else
					high = index - 1;
			}
			return low;
		}
#endif
		/// <summary>
		/// Upper bound. Returns the last index whose value is &lt;= value, or low - 1 if there is
		/// none. For example, with 1,3,3,5 and value 3 it returns 2.
		/// </summary>
#if REPEATED_MEMBER
		internal static long FindLast(long value, ColumnImpl column, long low, long high)
		{
			while (low <= high)
			{
				var index = (low + high) / 2;
				Int64 current;
				current = column.Read(index, out current);
				if (current <= value)
					low = index + 1;
				else
					high = index - 1;
			}
			return low - 1;
		}
#endif

#if REPEATED_MEMBER
		internal static void FindRange(Int32 startValue, Int32 endValue, ColumnImpl column, out long start, out long end, long startIndex = -1, long endIndex = -1)
		{
			var low = startIndex == -1 ? 0 : startIndex;
			var high = endIndex == -1 ? (column.Count - 1) : endIndex;
			column.BeginRead();
			start = FindFirst(startValue, column, low, high);
			end = FindLast(endValue, column, low, high);
			column.EndRead();
		}
#endif
#if REPEATED_MEMBER
		internal static long FindFirst(Int32 value, ColumnImpl column, long low, long high)
		{
			while (low <= high)
			{
				var index = (low + high) / 2;
				Int32 current;
				current = column.Read(index, out current);
				if (current < value)
					low = index + 1;
				else
					high = index - 1;
			}
			return low;
		}
#endif
#if REPEATED_MEMBER
		internal static long FindLast(Int32 value, ColumnImpl column, long low, long high)
		{
			while (low <= high)
			{
				var index = (low + high) / 2;
				Int32 current;
				current = column.Read(index, out current);
				if (current <= value)
					low = index + 1;
				else
					high = index - 1;
			}
			return low - 1;
		}
#endif

#if REPEATED_MEMBER
		internal static void FindRange(Int16 startValue, Int16 endValue, ColumnImpl column, out long start, out long end, long startIndex = -1, long endIndex = -1)
		{
			var low = startIndex == -1 ? 0 : startIndex;
			var high = endIndex == -1 ? (column.Count - 1) : endIndex;
			column.BeginRead();
			start = FindFirst(startValue, column, low, high);
			end = FindLast(endValue, column, low, high);
			column.EndRead();
		}
#endif
#if REPEATED_MEMBER
		internal static long FindFirst(Int16 value, ColumnImpl column, long low, long high)
		{
			while (low <= high)
			{
				var index = (low + high) / 2;
				Int16 current;
				current = column.Read(index, out current);
				if (current < value)
					low = index + 1;
				else
					high = index - 1;
			}
			return low;
		}
#endif
#if REPEATED_MEMBER
		internal static long FindLast(Int16 value, ColumnImpl column, long low, long high)
		{
			while (low <= high)
			{
				var index = (low + high) / 2;
				Int16 current;
				current = column.Read(index, out current);
				if (current <= value)
					low = index + 1;
				else
					high = index - 1;
			}
			return low - 1;
		}
#endif

#if REPEATED_MEMBER
		internal static void FindRange(SByte startValue, SByte endValue, ColumnImpl column, out long start, out long end, long startIndex = -1, long endIndex = -1)
		{
			var low = startIndex == -1 ? 0 : startIndex;
			var high = endIndex == -1 ? (column.Count - 1) : endIndex;
			column.BeginRead();
			start = FindFirst(startValue, column, low, high);
			end = FindLast(endValue, column, low, high);
			column.EndRead();
		}
#endif
#if REPEATED_MEMBER
		internal static long FindFirst(SByte value, ColumnImpl column, long low, long high)
		{
			while (low <= high)
			{
				var index = (low + high) / 2;
				SByte current;
				current = column.Read(index, out current);
				if (current < value)
					low = index + 1;
				else
					high = index - 1;
			}
			return low;
		}
#endif
#if REPEATED_MEMBER
		internal static long FindLast(SByte value, ColumnImpl column, long low, long high)
		{
			while (low <= high)
			{
				var index = (low + high) / 2;
				SByte current;
				current = column.Read(index, out current);
				if (current <= value)
					low = index + 1;
				else
					high = index - 1;
			}
			return low - 1;
		}
#endif

#if REPEATED_MEMBER
		internal static void FindRange(Byte startValue, Byte endValue, ColumnImpl column, out long start, out long end, long startIndex = -1, long endIndex = -1)
		{
			var low = startIndex == -1 ? 0 : startIndex;
			var high = endIndex == -1 ? (column.Count - 1) : endIndex;
			column.BeginRead();
			start = FindFirst(startValue, column, low, high);
			end = FindLast(endValue, column, low, high);
			column.EndRead();
		}
#endif
#if REPEATED_MEMBER
		internal static long FindFirst(Byte value, ColumnImpl column, long low, long high)
		{
			while (low <= high)
			{
				var index = (low + high) / 2;
				Byte current;
				current = column.Read(index, out current);
				if (current < value)
					low = index + 1;
				else
					high = index - 1;
			}
			return low;
		}
#endif
#if REPEATED_MEMBER
		internal static long FindLast(Byte value, ColumnImpl column, long low, long high)
		{
			while (low <= high)
			{
				var index = (low + high) / 2;
				Byte current;
				current = column.Read(index, out current);
				if (current <= value)
					low = index + 1;
				else
					high = index - 1;
			}
			return low - 1;
		}
#endif

#if REPEATED_MEMBER
		internal static void FindRange(Char startValue, Char endValue, ColumnImpl column, out long start, out long end, long startIndex = -1, long endIndex = -1)
		{
			var low = startIndex == -1 ? 0 : startIndex;
			var high = endIndex == -1 ? (column.Count - 1) : endIndex;
			column.BeginRead();
			start = FindFirst(startValue, column, low, high);
			end = FindLast(endValue, column, low, high);
			column.EndRead();
		}
#endif
#if REPEATED_MEMBER
		internal static long FindFirst(Char value, ColumnImpl column, long low, long high)
		{
			while (low <= high)
			{
				var index = (low + high) / 2;
				Char current;
				current = column.Read(index, out current);
				if (current < value)
					low = index + 1;
				else
					high = index - 1;
			}
			return low;
		}
#endif
#if REPEATED_MEMBER
		internal static long FindLast(Char value, ColumnImpl column, long low, long high)
		{
			while (low <= high)
			{
				var index = (low + high) / 2;
				Char current;
				current = column.Read(index, out current);
				if (current <= value)
					low = index + 1;
				else
					high = index - 1;
			}
			return low - 1;
		}
#endif

#if REPEATED_MEMBER
		internal static void FindRange(Double startValue, Double endValue, ColumnImpl column, out long start, out long end, long startIndex = -1, long endIndex = -1)
		{
			var low = startIndex == -1 ? 0 : startIndex;
			var high = endIndex == -1 ? (column.Count - 1) : endIndex;
			column.BeginRead();
			start = FindFirst(startValue, column, low, high);
			end = FindLast(endValue, column, low, high);
			column.EndRead();
		}
#endif
#if REPEATED_MEMBER
		internal static long FindFirst(Double value, ColumnImpl column, long low, long high)
		{
			while (low <= high)
			{
				var index = (low + high) / 2;
				Double current;
				current = column.Read(index, out current);
				if (current < value)
					low = index + 1;
				else
					high = index - 1;
			}
			return low;
		}
#endif
#if REPEATED_MEMBER
		internal static long FindLast(Double value, ColumnImpl column, long low, long high)
		{
			while (low <= high)
			{
				var index = (low + high) / 2;
				Double current;
				current = column.Read(index, out current);
				if (current <= value)
					low = index + 1;
				else
					high = index - 1;
			}
			return low - 1;
		}
#endif
#if REPEATED_MEMBER
		internal static void FindRange(Single startValue, Single endValue, ColumnImpl column, out long start, out long end, long startIndex = -1, long endIndex = -1)
		{
			var low = startIndex == -1 ? 0 : startIndex;
			var high = endIndex == -1 ? (column.Count - 1) : endIndex;
			column.BeginRead();
			start = FindFirst(startValue, column, low, high);
			end = FindLast(endValue, column, low, high);
			column.EndRead();
		}
#endif
#if REPEATED_MEMBER
		internal static long FindFirst(Single value, ColumnImpl column, long low, long high)
		{
			while (low <= high)
			{
				var index = (low + high) / 2;
				Single current;
				current = column.Read(index, out current);
				if (current < value)
					low = index + 1;
				else
					high = index - 1;
			}
			return low;
		}
#endif
#if REPEATED_MEMBER
		internal static long FindLast(Single value, ColumnImpl column, long low, long high)
		{
			while (low <= high)
			{
				var index = (low + high) / 2;
				Single current;
				current = column.Read(index, out current);
				if (current <= value)
					low = index + 1;
				else
					high = index - 1;
			}
			return low - 1;
		}
#endif
#if REPEATED_MEMBER
		internal static void FindRange(Decimal startValue, Decimal endValue, ColumnImpl column, out long start, out long end, long startIndex = -1, long endIndex = -1)
		{
			var low = startIndex == -1 ? 0 : startIndex;
			var high = endIndex == -1 ? (column.Count - 1) : endIndex;
			column.BeginRead();
			start = FindFirst(startValue, column, low, high);
			end = FindLast(endValue, column, low, high);
			column.EndRead();
		}
#endif
		/// <summary>
		/// The string source column is opened for reading as well, because the column's Read goes
		/// through it.
		/// </summary>
#if REPEATED_MEMBER
		internal static void FindRange(string startValue, string endValue, ColumnImpl column, out long start, out long end, long startIndex = -1, long endIndex = -1)
		{
			var low = startIndex == -1 ? 0 : startIndex;
			var high = endIndex == -1 ? (column.Count - 1) : endIndex;
			column.BeginRead();
			var source = column.Source as StringColumn;
			source.BeginRead();
			start = FindFirst(startValue, column, low, high);
			end = FindLast(endValue, column, low, high);
			column.EndRead();
			source.EndRead();
		}
#endif
		#endregion

		#region FindFirst
		/// <summary>
		/// String comparison follows the source column's case sensitivity and culture, so it
		/// matches the order the column was sorted in.
		/// </summary>
#if REPEATED_MEMBER
		internal static long FindFirst(string value, ColumnImpl column, long low, long high)
		{
			var source = column.Source as StringColumn;
			while (low <= high)
			{
				var index = (low + high) / 2;
				string current;
				current = column.Read(index, out current);
				if (string.Compare(current, value, !source.CaseSensitive, source.Culture) < 0)
					low = index + 1;
				else
					high = index - 1;
			}
			return low;
		}
#endif
		#endregion

		#region FindLast
#if REPEATED_MEMBER
		internal static long FindLast(string value, ColumnImpl column, long low, long high)
		{
			var source = column.Source as StringColumn;
			while (low <= high)
			{
				var index = (low + high) / 2;
				string current;
				current = column.Read(index, out current);
				if (string.Compare(current, value, !source.CaseSensitive, source.Culture) <= 0)
					low = index + 1;
				else
					high = index - 1;
			}
			return low - 1;
		}
#endif
		#endregion

		#region QuickSort
		/// <summary>
		/// Hoare-style quicksort over an inclusive range [low, high]. Values in ar and their row
		/// ids in ind are swapped together, so ind[k] keeps naming the row whose value now sits at
		/// ar[k].
		/// </summary>
		internal static unsafe void SortIndexed(long* ar, long* ind, int low, int high)
		{
			int i = low;
			int j = high;
			// The pivot is the middle element's value. It stays in range even when the bounds are
			// equal.
			var x = ar[(i + j) / 2];
			do
			{
				while (ar[i] < x)
				{
					i++;
				}
				while (ar[j] > x)
				{
					j--;
				}
				// Swapping on i == j as well moves i and j past each other, which guarantees the
				// do-while loop ends.
				if (i <= j)
				{
					var tmp = ar[i];
					ar[i] = ar[j];
					ar[j] = tmp;

					var tmps = ind[i];
					ind[i] = ind[j];
					ind[j] = tmps;

					i++;
					j--;
				}
			} while (i <= j);
			// Recurses into both parts. Depth depends on how the pivots fall, so a badly split
			// input recurses deeply.
			if (low < j) SortIndexed(ar, ind, low, j);
			if (i < high) SortIndexed(ar, ind, i, high);
		}

		/// <summary>
		/// Quicksort of the index array only, by the values each index points at. The data in a
		/// stays in place. Bounds are inclusive. With a non-null comparer the ordering comes from
		/// comparer, otherwise from plain numeric comparison.
		/// </summary>
		internal static unsafe void sort2(long* a, long* ind, long low, long high, TableValueComparer comparer)
		{
			long tmp;
			long i = low;
			long j = high;
			// The pivot value is copied before partitioning, because swaps in ind would otherwise
			// move the element it refers to.
			var x = a[ind[(i + j) / 2]];
			do
			{
				if (comparer != null)
				{
					while (comparer.Compare(a[ind[i]], x) < 0)
					{
						i++;
					}
					while (comparer.Compare(a[ind[j]], x) > 0)
					{
						j--;
					}
				}
				else
				{
					while (a[ind[i]] < x)
					{
						i++;
					}
					while (a[ind[j]] > x)
					{
						j--;
					}
				}
				if (i <= j)
				{
					tmp = ind[i];
					ind[i] = ind[j];
					ind[j] = tmp;

					i++;
					j--;
				}
			} while (i <= j);
			if (low < j) sort2(a, ind, low, j, comparer);
			if (i < high) sort2(a, ind, i, high, comparer);
		}

		internal static unsafe void SortIndexed(int* ar, long* ind, int low, int high)
		{
			int i = low;
			int j = high;
			var x = ar[(i + j) / 2];
			do
			{
				while (ar[i] < x)
				{
					i++;
				}
				while (ar[j] > x)
				{
					j--;
				}
				if (i <= j)
				{
					var tmp = ar[i];
					ar[i] = ar[j];
					ar[j] = tmp;

					var tmps = ind[i];
					ind[i] = ind[j];
					ind[j] = tmps;

					i++;
					j--;
				}
			} while (i <= j);
			if (low < j) SortIndexed(ar, ind, low, j);
			if (i < high) SortIndexed(ar, ind, i, high);
		}

		/// <summary>
		/// No comparer is applied for this element type. The comparer parameter is only passed
		/// along in the recursion.
		/// </summary>
		internal static unsafe void sort2(int* a, long* ind, long low, long high, TableValueComparer comparer)
		{
			long tmp;
			long i = low;
			long j = high;
			var x = a[ind[(i + j) / 2]];
			do
			{
				while (a[ind[i]] < x)
				{
					i++;
				}
				while (a[ind[j]] > x)
				{
					j--;
				}
				if (i <= j)
				{
					tmp = ind[i];
					ind[i] = ind[j];
					ind[j] = tmp;

					i++;
					j--;
				}
			} while (i <= j);
			if (low < j) sort2(a, ind, low, j, comparer);
			if (i < high) sort2(a, ind, i, high, comparer);
		}

		internal static unsafe void SortIndexed(short* ar, long* ind, int low, int high)
		{
			int i = low;
			int j = high;
			var x = ar[(i + j) / 2];
			do
			{
				while (ar[i] < x)
				{
					i++;
				}
				while (ar[j] > x)
				{
					j--;
				}
				if (i <= j)
				{
					var tmp = ar[i];
					ar[i] = ar[j];
					ar[j] = tmp;

					var tmps = ind[i];
					ind[i] = ind[j];
					ind[j] = tmps;

					i++;
					j--;
				}
			} while (i <= j);
			if (low < j) SortIndexed(ar, ind, low, j);
			if (i < high) SortIndexed(ar, ind, i, high);
		}

		internal static unsafe void sort2(short* a, long* ind, long low, long high, TableValueComparer comparer)
		{
			long tmp;
			long i = low;
			long j = high;
			var x = a[ind[(i + j) / 2]];
			do
			{
				while (a[ind[i]] < x)
				{
					i++;
				}
				while (a[ind[j]] > x)
				{
					j--;
				}
				if (i <= j)
				{
					tmp = ind[i];
					ind[i] = ind[j];
					ind[j] = tmp;

					i++;
					j--;
				}
			} while (i <= j);
			if (low < j) sort2(a, ind, low, j, comparer);
			if (i < high) sort2(a, ind, i, high, comparer);
		}

		internal static unsafe void SortIndexed(sbyte* ar, long* ind, int low, int high)
		{
			int i = low;
			int j = high;
			var x = ar[(i + j) / 2];
			do
			{
				while (ar[i] < x)
				{
					i++;
				}
				while (ar[j] > x)
				{
					j--;
				}
				if (i <= j)
				{
					var tmp = ar[i];
					ar[i] = ar[j];
					ar[j] = tmp;

					var tmps = ind[i];
					ind[i] = ind[j];
					ind[j] = tmps;

					i++;
					j--;
				}
			} while (i <= j);
			if (low < j) SortIndexed(ar, ind, low, j);
			if (i < high) SortIndexed(ar, ind, i, high);
		}

		internal static unsafe void sort2(sbyte* a, long* ind, long low, long high, TableValueComparer comparer)
		{
			long tmp;
			long i = low;
			long j = high;
			var x = a[ind[(i + j) / 2]];
			do
			{
				while (a[ind[i]] < x)
				{
					i++;
				}
				while (a[ind[j]] > x)
				{
					j--;
				}
				if (i <= j)
				{
					tmp = ind[i];
					ind[i] = ind[j];
					ind[j] = tmp;

					i++;
					j--;
				}
			} while (i <= j);
			if (low < j) sort2(a, ind, low, j, comparer);
			if (i < high) sort2(a, ind, i, high, comparer);
		}

		internal static unsafe void SortIndexed(byte* ar, long* ind, int low, int high)
		{
			int i = low;
			int j = high;
			var x = ar[(i + j) / 2];
			do
			{
				while (ar[i] < x)
				{
					i++;
				}
				while (ar[j] > x)
				{
					j--;
				}
				if (i <= j)
				{
					var tmp = ar[i];
					ar[i] = ar[j];
					ar[j] = tmp;

					var tmps = ind[i];
					ind[i] = ind[j];
					ind[j] = tmps;

					i++;
					j--;
				}
			} while (i <= j);
			if (low < j) SortIndexed(ar, ind, low, j);
			if (i < high) SortIndexed(ar, ind, i, high);
		}

		internal static unsafe void sort2(byte* a, long* ind, long low, long high, TableValueComparer comparer)
		{
			long tmp;
			long i = low;
			long j = high;
			var x = a[ind[(i + j) / 2]];
			do
			{
				while (a[ind[i]] < x)
				{
					i++;
				}
				while (a[ind[j]] > x)
				{
					j--;
				}
				if (i <= j)
				{
					tmp = ind[i];
					ind[i] = ind[j];
					ind[j] = tmp;

					i++;
					j--;
				}
			} while (i <= j);
			if (low < j) sort2(a, ind, low, j, comparer);
			if (i < high) sort2(a, ind, i, high, comparer);
		}

		internal static unsafe void SortIndexed(char* ar, long* ind, int low, int high)
		{
			int i = low;
			int j = high;
			var x = ar[(i + j) / 2];
			do
			{
				while (ar[i] < x)
				{
					i++;
				}
				while (ar[j] > x)
				{
					j--;
				}
				if (i <= j)
				{
					var tmp = ar[i];
					ar[i] = ar[j];
					ar[j] = tmp;

					var tmps = ind[i];
					ind[i] = ind[j];
					ind[j] = tmps;

					i++;
					j--;
				}
			} while (i <= j);
			if (low < j) SortIndexed(ar, ind, low, j);
			if (i < high) SortIndexed(ar, ind, i, high);
		}

		internal static unsafe void sort2(char* a, long* ind, long low, long high, TableValueComparer comparer)
		{
			long tmp;
			long i = low;
			long j = high;
			var x = a[ind[(i + j) / 2]];
			do
			{
				while (a[ind[i]] < x)
				{
					i++;
				}
				while (a[ind[j]] > x)
				{
					j--;
				}
				if (i <= j)
				{
					tmp = ind[i];
					ind[i] = ind[j];
					ind[j] = tmp;

					i++;
					j--;
				}
			} while (i <= j);
			if (low < j) sort2(a, ind, low, j, comparer);
			if (i < high) sort2(a, ind, i, high, comparer);
		}

		internal static unsafe void SortIndexed(double* ar, long* ind, int low, int high)
		{
			int i = low;
			int j = high;
			var x = ar[(i + j) / 2];
			do
			{
				while (ar[i] < x)
				{
					i++;
				}
				while (ar[j] > x)
				{
					j--;
				}
				if (i <= j)
				{
					var tmp = ar[i];
					ar[i] = ar[j];
					ar[j] = tmp;

					var tmps = ind[i];
					ind[i] = ind[j];
					ind[j] = tmps;

					i++;
					j--;
				}
			} while (i <= j);
			if (low < j) SortIndexed(ar, ind, low, j);
			if (i < high) SortIndexed(ar, ind, i, high);
		}

		internal static unsafe void sort2(double* a, long* ind, long low, long high, TableValueComparer comparer)
		{
			long tmp;
			long i = low;
			long j = high;
			var x = a[ind[(i + j) / 2]];
			do
			{
				while (a[ind[i]] < x)
				{
					i++;
				}
				while (a[ind[j]] > x)
				{
					j--;
				}
				if (i <= j)
				{
					tmp = ind[i];
					ind[i] = ind[j];
					ind[j] = tmp;

					i++;
					j--;
				}
			} while (i <= j);
			if (low < j) sort2(a, ind, low, j, comparer);
			if (i < high) sort2(a, ind, i, high, comparer);
		}

		internal static unsafe void SortIndexed(float* ar, long* ind, int low, int high)
		{
			int i = low;
			int j = high;
			var x = ar[(i + j) / 2];
			do
			{
				while (ar[i] < x)
				{
					i++;
				}
				while (ar[j] > x)
				{
					j--;
				}
				if (i <= j)
				{
					var tmp = ar[i];
					ar[i] = ar[j];
					ar[j] = tmp;

					var tmps = ind[i];
					ind[i] = ind[j];
					ind[j] = tmps;

					i++;
					j--;
				}
			} while (i <= j);
			if (low < j) SortIndexed(ar, ind, low, j);
			if (i < high) SortIndexed(ar, ind, i, high);
		}

		internal static unsafe void sort2(float* a, long* ind, long low, long high, TableValueComparer comparer)
		{
			long tmp;
			long i = low;
			long j = high;
			var x = a[ind[(i + j) / 2]];
			do
			{
				while (a[ind[i]] < x)
				{
					i++;
				}
				while (a[ind[j]] > x)
				{
					j--;
				}
				if (i <= j)
				{
					tmp = ind[i];
					ind[i] = ind[j];
					ind[j] = tmp;

					i++;
					j--;
				}
			} while (i <= j);
			if (low < j) sort2(a, ind, low, j, comparer);
			if (i < high) sort2(a, ind, i, high, comparer);
		}

		internal static unsafe void SortIndexed(decimal* ar, long* ind, int low, int high)
		{
			int i = low;
			int j = high;
			var x = ar[(i + j) / 2];
			do
			{
				while (ar[i] < x)
				{
					i++;
				}
				while (ar[j] > x)
				{
					j--;
				}
				if (i <= j)
				{
					var tmp = ar[i];
					ar[i] = ar[j];
					ar[j] = tmp;

					var tmps = ind[i];
					ind[i] = ind[j];
					ind[j] = tmps;

					i++;
					j--;
				}
			} while (i <= j);
			if (low < j) SortIndexed(ar, ind, low, j);
			if (i < high) SortIndexed(ar, ind, i, high);
		}

		internal static unsafe void sort2(decimal* a, long* ind, long low, long high, TableValueComparer comparer)
		{
			long tmp;
			long i = low;
			long j = high;
			var x = a[ind[(i + j) / 2]];
			do
			{
				while (a[ind[i]] < x)
				{
					i++;
				}
				while (a[ind[j]] > x)
				{
					j--;
				}
				if (i <= j)
				{
					tmp = ind[i];
					ind[i] = ind[j];
					ind[j] = tmp;

					i++;
					j--;
				}
			} while (i <= j);
			if (low < j) sort2(a, ind, low, j, comparer);
			if (i < high) sort2(a, ind, i, high, comparer);
		}

		/// <summary>
		/// Sorts ind by several keys in turn. Pass 0 sorts the whole range on the first key. Each
		/// later pass walks runs of ind whose earlier keys are all equal and sorts each run on key i, so
		/// the keys end up ordered lexicographically. ar[k] must point to the data of key k, typed
		/// as types[k].
		/// </summary>
		internal static unsafe void SortMultiColumn(byte*[] ar, long* ind, long low, long high, Type[] types, TableValueComparer[] comparers)
		{
			var il = low;
			var ih = high;
			for (int i = 0; i < types.Length; i++)
			{
				// il restarts at low on every key, and each pass rescans the full range.
				il = low;
				if (types[i] == typeof(Int64))
				{
					while (il < high)
					{
						// On the first key ih stays at high, so the whole range [low, high] is one
						// run.
						if (i > 0)
						{
							ih = il;
							// prev is fixed to the first row of the run. The scan extends ih while
							// rows still match it, which works only because the earlier pass left
							// equal values next to each other.
							var prev = (long*)ar[i - 1] + ind[ih];
							if (comparers[i - 1] == null)
							{
								while (ih <= high && *prev == ((long*)ar[i - 1])[ind[ih]] && SameKeys(ar, ind[il], ind[ih], i - 1, types, comparers))
									ih++;
							}
							else
							{
								while (ih <= high && comparers[i - 1].Compare(*prev, ((long*)ar[i - 1])[ind[ih]]) == 0 && SameKeys(ar, ind[il], ind[ih], i - 1, types, comparers))
									ih++;
							}
							// ih stopped one past the run, or at high + 1, so step back to the
							// run's last position.
							ih--;
						}

						// A run of one row needs no sorting.
						if (ih - il > 0)
						{
							sort2((long*)ar[i], ind, il, ih, comparers[i]);
						}
						// Move to the next run. The loop condition il < high skips a final run of
						// one row.
						il = ih + 1;
					}
				}
				else if (types[i] == typeof(Int32))
				{
					while (il < high)
					{
						if (i > 0)
						{
							ih = il;
							var prev = (int*)ar[i - 1];
							var val = ((int*)ar[i - 1]) + ind[ih];
							while (ih <= high && *val == prev[ind[ih]] && SameKeys(ar, ind[il], ind[ih], i - 1, types, comparers))
								ih++;
							ih--;
						}

						if (ih - il > 0)
						{
							sort2((int*)ar[i], ind, il, ih, comparers[i]);
						}
						il = ih + 1;
					}
				}
				else if (types[i] == typeof(Int16))
				{
					while (il < high)
					{
						if (i > 0)
						{
							ih = il;
							var prev = (short*)ar[i - 1];
							var val = ((short*)ar[i - 1]) + ind[ih];
							while (ih <= high && *val == prev[ind[ih]] && SameKeys(ar, ind[il], ind[ih], i - 1, types, comparers))
								ih++;
							ih--;
						}

						if (ih - il > 0)
						{
							sort2((short*)ar[i], ind, il, ih, comparers[i]);
						}
						il = ih + 1;
					}
				}
				else if (types[i] == typeof(SByte))
				{
					while (il < high)
					{
						if (i > 0)
						{
							ih = il;
							var prev = (sbyte*)ar[i - 1];
							var val = ((sbyte*)ar[i - 1]) + ind[ih];
							while (ih <= high && *val == prev[ind[ih]] && SameKeys(ar, ind[il], ind[ih], i - 1, types, comparers))
								ih++;
							ih--;
						}

						if (ih - il > 0)
						{
							sort2((sbyte*)ar[i], ind, il, ih, comparers[i]);
						}
						il = ih + 1;
					}
				}
				else if (types[i] == typeof(Byte))
				{
					while (il < high)
					{
						if (i > 0)
						{
							ih = il;
							var prev = ar[i - 1];
							var val = ar[i - 1] + ind[ih];
							while (ih <= high && *val == prev[ind[ih]] && SameKeys(ar, ind[il], ind[ih], i - 1, types, comparers))
								ih++;
							ih--;
						}

						if (ih - il > 0)
						{
							sort2(ar[i], ind, il, ih, comparers[i]);
						}
						il = ih + 1;
					}
				}
				else if (types[i] == typeof(Char))
				{
					while (il < high)
					{
						if (i > 0)
						{
							ih = il;
							var prev = (char*)ar[i - 1];
							var val = (char*)ar[i - 1] + ind[ih];
							while (ih <= high && *val == prev[ind[ih]] && SameKeys(ar, ind[il], ind[ih], i - 1, types, comparers))
								ih++;
							ih--;
						}

						if (ih - il > 0)
						{
							sort2((char*)ar[i], ind, il, ih, comparers[i]);
						}
						il = ih + 1;
					}
				}
				else if (types[i] == typeof(Double))
				{
					while (il < high)
					{
						if (i > 0)
						{
							ih = il;
							var prev = ((double*)ar[i - 1]) + ind[ih];
							while (ih <= high && *prev == ((double*)ar[i - 1])[ind[ih]] && SameKeys(ar, ind[il], ind[ih], i - 1, types, comparers))
								ih++;
							ih--;
						}

						if (ih - il > 0)
						{
							sort2((double*)ar[i], ind, il, ih, comparers[i]);
						}
						il = ih + 1;
					}
				}
				else if (types[i] == typeof(Single))
				{
					while (il < high)
					{
						if (i > 0)
						{
							ih = il;
							var prev = (float*)ar[i - 1];
							var val = ((float*)ar[i - 1]) + ind[ih];
							while (ih <= high && *val == prev[ind[ih]] && SameKeys(ar, ind[il], ind[ih], i - 1, types, comparers))
								ih++;
							ih--;
						}

						if (ih - il > 0)
						{
							sort2((float*)ar[i], ind, il, ih, comparers[i]);
						}
						il = ih + 1;
					}
				}
				else if (types[i] == typeof(Decimal))
				{
					while (il < high)
					{
						if (i > 0)
						{
							ih = il;
							var prev = (decimal*)ar[i - 1];
							var val = ((decimal*)ar[i - 1]) + ind[ih];
							while (ih <= high && *val == prev[ind[ih]] && SameKeys(ar, ind[il], ind[ih], i - 1, types, comparers))
								ih++;
							ih--;
						}

						if (ih - il > 0)
						{
							sort2((decimal*)ar[i], ind, il, ih, comparers[i]);
						}
						il = ih + 1;
					}
				}
			}
		}

		/// <summary>
		/// True when rows a and b hold equal values on keys 0 .. count-1; a long key with a comparer
		/// is compared through it.
		/// </summary>
		private static unsafe bool SameKeys(byte*[] ar, long a, long b, int count, Type[] types, Comparer<long>[] comparers)
		{
			for (int k = 0; k < count; k++)
			{
				bool same = true;
				if (types[k] == typeof(Int64))
					same = comparers[k] == null ? ((long*)ar[k])[a] == ((long*)ar[k])[b] : comparers[k].Compare(((long*)ar[k])[a], ((long*)ar[k])[b]) == 0;
				else if (types[k] == typeof(Int32))
					same = ((int*)ar[k])[a] == ((int*)ar[k])[b];
				else if (types[k] == typeof(Int16))
					same = ((short*)ar[k])[a] == ((short*)ar[k])[b];
				else if (types[k] == typeof(SByte))
					same = ((sbyte*)ar[k])[a] == ((sbyte*)ar[k])[b];
				else if (types[k] == typeof(Byte))
					same = ar[k][a] == ar[k][b];
				else if (types[k] == typeof(Char))
					same = ((char*)ar[k])[a] == ((char*)ar[k])[b];
				else if (types[k] == typeof(Double))
					same = ((double*)ar[k])[a] == ((double*)ar[k])[b];
				else if (types[k] == typeof(Single))
					same = ((float*)ar[k])[a] == ((float*)ar[k])[b];
				else if (types[k] == typeof(Decimal))
					same = ((decimal*)ar[k])[a] == ((decimal*)ar[k])[b];
				if (!same)
					return false;
			}
			return true;
		}
		#endregion
		#endregion
	}
}
