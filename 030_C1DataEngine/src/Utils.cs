using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using MetaColumn = C1.DataEngine.Metadata.ColumnInfo;
using System.Reflection;
#if WFP
#else
using System.IO;
#endif

namespace C1.DataEngine
{
    static class Utils
    {
        private static Dictionary<Type, int> typeWeight = new Dictionary<Type, int>();

        static Utils()
        {
            Type[] types = new Type[] { 
                typeof (char), typeof (byte), typeof (short), typeof (int), 
                typeof (float), typeof (long), typeof (double), typeof (decimal) 
            };
            for (int i = 0; i < types.Length; i++) typeWeight[types[i]] = i;
        }

        // Return a relative path to file
        internal static string GetRelativePath(string path, string relativeTo)
        {
            try
            {
                // Handle removed relative path gracefully
                if (relativeTo == null || relativeTo.Length == 0 || path.Length == 0)
                    return path;
                Uri uri = new Uri(path);
                if (!uri.IsFile)
                    return String.Empty;

                string src = relativeTo[relativeTo.Length - 1] == Path.DirectorySeparatorChar
                    ? relativeTo : relativeTo + Path.DirectorySeparatorChar;
                Uri baseDirUri = new Uri(src);
                Uri relUri = baseDirUri.MakeRelativeUri(uri);
                if (relUri.IsAbsoluteUri)
                    return relUri.LocalPath;

                string unescape = Uri.UnescapeDataString(relUri.ToString());
                unescape = unescape.Replace('/', Path.DirectorySeparatorChar);
                return unescape;
            }
            catch
            {
                return path;
            }
        }

        internal static IOperation GetOperation(MetaColumn info, Type[] types, object[] args)
        {
            Type type = Type.GetType(info.OperationFullName);
            if (type == null)
                return null;
            ConstructorInfo ci = type.GetConstructor(types);
            if (ci == null)
                return null;
            IOperation op = ci.Invoke(args) as IOperation;
            return op;
        }

        internal static MethodInfo GetDeserializeMethod(string operationClassName)
        {
            Type t = Type.GetType(operationClassName);
            return GetDeserializeMethod(t);
        }

        internal static MethodInfo GetDeserializeMethod(Type type)
        {
            if (type == null)
                return null;
            MethodInfo mi = type.GetMethod("Deserialize");
            if (mi != null && mi.IsStatic)
                return mi;
            return GetDeserializeMethod(type.BaseType);
        }

        public static string[] GetColumnNames(MultiColumn column)
        {
            string[] names = new string[column.Columns.Length];
            for (int c = 0; c < column.Columns.Length; c++)
                names[c] = column.Columns[c].FullName;
            return names;
        }

        public static string[] GetColumnNames(IIndex index)
        {
            if (index is BaseIndex)
                return new string[] { index.Name };
            if (index is BaseIndex2)
                return GetColumnNames((index as BaseIndex2).Values);
            return null;
        }

        public static bool IsInteger(Type type)
        {
            switch (Type.GetTypeCode(type))
            {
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
            }
            return false;
        }

        public static bool IsFloat(Type type)
        {
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Single:
                case TypeCode.Double:
                    return true;
            }
            return false;
        }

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
            return false;
        }

        public static int GetTypeSize(Type type)
        {
            if (type == typeof(string))
                return 32;
            if (type == typeof(char))
                return 2;
            if (type == typeof(bool))
                return 1;
            if (type == typeof(Guid))
                return 16;
            if (type == typeof(DateTime))
                return SizeCalculator.SizeOf<DateTime>();
            return Marshal.SizeOf(type);
        }

        public static Type GetMaxType(Column[] columns)
        {
            Type type = null;
            int weight = -1;
            bool isFloat = false;
            bool isInteger = false;
            for (int i = 0; i < columns.Length; i++)
            {
                if (columns[i].Type == typeof(decimal))
                    return columns[i].Type;
                if (IsFloat(columns[i].Type))
                    isFloat = true;
                if (IsInteger(columns[i].Type))
                    isInteger = true;                
                int w = typeWeight[columns[i].Type];
                if (w > weight)
                {
                    weight = w;
                    type = columns[i].Type;
                }
            }

            if (isInteger && isFloat)
                type = typeof(double);
            return type;
        }

        public static long SumN(long n)
        {
            return (n * (n + 1)) / 2;
        }

        #region System.Guid wrapper
        [StructLayout(LayoutKind.Explicit)]
        private struct DecimalGuidConverter
        {
            [FieldOffset(0)]
            public decimal Decimal;
            [FieldOffset(0)]
            public Guid Guid;
        }

        private static DecimalGuidConverter _converter;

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
        #endregion

        public static unsafe Column StringToIDUpdate(Column column, Column idColumn, Column indexOids)
        {
            long count = column.Index.Count;
            Column c = StringToID(column);
            idColumn.Resize(column.Capacity);
            c.BeginRead(true);
            idColumn.BeginWrite(true);
            indexOids.BeginRead(true);
            c.CopyTo(idColumn, count, count, c.Count - count);
            long* q = (long*)(indexOids.PtrRead + indexOids.Count * 8);
            long* p = (long*)(idColumn.PtrRead);
            long* r = (long*)c.PtrRead;
            long* iq = (long*)indexOids.PtrRead;
            while (iq < q)
            {
                *p = *(r + *iq);
                iq++; p++;
            }
            indexOids.EndRead(true);
            c.EndRead(true);
            idColumn.EndWrite(true);
            return c;
        }

        public static Column StringToID(Column column)
        {
            Column cid = Column.Get(null, typeof(long), column.Capacity);
            column.Index.Exec();
            column.Index.CreateGrouping();
            Column cv = column.Index.Values;
            Column cg = column.Index.Groups;
            long[] groups = new long[100000];
            long prev = 0;
            long id = 0;
            cg.BeginRead(true);
            cv.BeginRead(true);
            cid.BeginWrite(true);

            for (long offset = 0; offset < cg.Count; offset += 100000)
            {
                int count = (int)Math.Min(100000, cg.Count - offset);
                cg.ReadArray(offset, groups, count);
                for (int i = 0; i < count; i++)
                {
                    var groupCount = groups[i] - prev;
                    WriteConstant(cid, prev, id,groupCount);
                    id++;
                    prev = groups[i];
                }
            }
            cv.EndRead(true);
            cg.EndRead(true);
            cid.EndWrite(true);
            return cid;
        }

        public static Column StringToID2(Column column)
        {
            Column cid = Column.Get(null, typeof(long), column.Capacity);
            column.Index.Exec();
            column.Index.CreateGrouping();
            Column cv = column.Index.Values;
            Column co = column.Index.Oids;
            Column cg = column.Index.Groups;
            long[] groups = new long[100000];
            long prev = 0;
            long id = 0;
            long value = 0;
            cg.BeginRead(true);
            co.BeginRead(true);
            cv.BeginRead(true);
            cid.BeginWrite(true);

            for (long offset = 0; offset < cg.Count; offset += 100000)
            {
                int count = (int)Math.Min(100000, cg.Count - offset);
                cg.ReadArray(offset, groups, count);
                for (int i = 0; i < count; i++)
                {
                    var groupCount = groups[i] - prev;
                    cv.Read(prev, out value);
                    WriteConstant(cid, co, prev, value, groupCount);
                    prev = groups[i];
                }
            }
            co.EndRead(true);
            cv.EndRead(true);
            cg.EndRead(true);
            cid.EndWrite(true);
            return cid;
        }

        public static unsafe void WriteConstant(Column column, Column oids, long offset, long value, long count)
        {
            column.BeginWrite(false);
            oids.BeginRead(false);

            long* iq = (long*)(oids.PtrRead + offset * 8);
            long* p = (long*)column.PtrRead;
            column.Count = Math.Max(column.Count, offset + count);
            for (; count > 0; count--)
                *(p + *iq++) = value;

            oids.EndRead(false);
            column.EndWrite(false);
        }
        public static unsafe void WriteConstant(Column column, long offset, long value, long count)
        {
            column.BeginWrite(false);

            long* p = (long*)(column.PtrRead + offset * 8);
            column.Count = Math.Max(column.Count, offset + count);
            for (; count > 0; count--)
                *p++ = value;
            column.EndWrite(false);
        }
        #region Fine search
        internal static long FindFirst(object value, Column column, long low, long high)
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
            if (column.DisplayType == typeof(bool))
                return FindFirst((bool)value, column, low, high);
            if (column.DisplayType == typeof(DateTime))
                return FindFirst((DateTime)value, column, low, high);
            if (column.DisplayType == typeof(Guid))
                return FindFirst((Guid)value, column, low, high);
            if (column.DisplayType == typeof(string))
                return FindFirst((string)value, column, low, high);
            throw new Exception("Internal error: Unsupported type");
        }
        #endregion

        // Converts one array of type &* to another type &*
        #region Conversions
        public static unsafe void Copy(long* ptrFrom, long* ptrTo, long count)
        {
            long* q = (long*)((byte*)ptrFrom + count * 8);
            long* p = (long*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = *ptrFrom;
                ptrFrom++; p++;
            }
        }
        public static unsafe void Copy(long* ptrFrom, int* ptrTo, long count)
        {
            long* q = (long*)((byte*)ptrFrom + count * 8);
            int* p = (int*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = (int)*ptrFrom;
                ptrFrom++; p++;
            }
        }
        public static unsafe void Copy(long* ptrFrom, short* ptrTo, long count)
        {
            long* q = (long*)((byte*)ptrFrom + count * 8);
            short* p = (short*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = (short)*ptrFrom;
                ptrFrom++; p++;
            }
        }
        public static unsafe void Copy(long* ptrFrom, byte* ptrTo, long count)
        {
            long* q = (long*)((byte*)ptrFrom + count * 8);
            byte* p = (byte*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = (byte)*ptrFrom;
                ptrFrom++; p++;
            }
        }
        public static unsafe void Copy(long* ptrFrom, char* ptrTo, long count)
        {
            long* q = (long*)((byte*)ptrFrom + count * 8);
            char* p = (char*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = (char)*ptrFrom;
                ptrFrom++; p++;
            }
        }
        public static unsafe void Copy(long* ptrFrom, double* ptrTo, long count)
        {
            long* q = (long*)((byte*)ptrFrom + count * 8);
            double* p = (double*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = *ptrFrom;
                ptrFrom++; p++;
            }
        }
        public static unsafe void Copy(long* ptrFrom, float* ptrTo, long count)
        {
            long* q = (long*)((byte*)ptrFrom + count * 8);
            float* p = (float*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = *ptrFrom;
                ptrFrom++; p++;
            }
        }
        public static unsafe void Copy(long* ptrFrom, decimal* ptrTo, long count)
        {
            long* q = (long*)((byte*)ptrFrom + count * 8);
            decimal* p = (decimal*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = (decimal)*ptrFrom;
                ptrFrom++; p++;
            }
        }

        public static unsafe void Copy(int* ptrFrom, long* ptrTo, long count)
        {
            int* q = (int*)((byte*)ptrFrom + count * 4);
            long* p = (long*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = *ptrFrom;
                ptrFrom++; p++;
            }
        }
        public static unsafe void Copy(int* ptrFrom, int* ptrTo, long count)
        {
            int* q = (int*)((byte*)ptrFrom + count * 4);
            int* p = (int*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = *ptrFrom;
                ptrFrom++; p++;
            }
        }
        public static unsafe void Copy(int* ptrFrom, short* ptrTo, long count)
        {
            int* q = (int*)((byte*)ptrFrom + count * 4);
            short* p = (short*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = (short)*ptrFrom;
                ptrFrom++; p++;
            }
        }
        public static unsafe void Copy(int* ptrFrom, byte* ptrTo, long count)
        {
            int* q = (int*)((byte*)ptrFrom + count * 4);
            byte* p = (byte*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = (byte)*ptrFrom;
                ptrFrom++; p++;
            }
        }
        public static unsafe void Copy(int* ptrFrom, char* ptrTo, long count)
        {
            int* q = (int*)((byte*)ptrFrom + count * 4);
            char* p = (char*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = (char)*ptrFrom;
                ptrFrom++; p++;
            }
        }
        public static unsafe void Copy(int* ptrFrom, double* ptrTo, long count)
        {
            int* q = (int*)((byte*)ptrFrom + count * 4);
            double* p = (double*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = *ptrFrom;
                ptrFrom++; p++;
            }
        }
        public static unsafe void Copy(int* ptrFrom, float* ptrTo, long count)
        {
            int* q = (int*)((byte*)ptrFrom + count * 4);
            float* p = (float*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = *ptrFrom;
                ptrFrom++; p++;
            }
        }
        public static unsafe void Copy(int* ptrFrom, decimal* ptrTo, long count)
        {
            int* q = (int*)((byte*)ptrFrom + count * 4);
            decimal* p = (decimal*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = (decimal)*ptrFrom;
                ptrFrom++; p++;
            }
        }

        public static unsafe void Copy(short* ptrFrom, long* ptrTo, long count)
        {
            short* q = (short*)((byte*)ptrFrom + count * 2);
            long* p = (long*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = *ptrFrom;
                ptrFrom++; p++;
            }
        }
        public static unsafe void Copy(short* ptrFrom, int* ptrTo, long count)
        {
            short* q = (short*)((byte*)ptrFrom + count * 2);
            int* p = (int*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = *ptrFrom;
                ptrFrom++; p++;
            }
        }
        public static unsafe void Copy(short* ptrFrom, short* ptrTo, long count)
        {
            short* q = (short*)((byte*)ptrFrom + count * 2);
            short* p = (short*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = *ptrFrom;
                ptrFrom++; p++;
            }
        }
        public static unsafe void Copy(short* ptrFrom, byte* ptrTo, long count)
        {
            short* q = (short*)((byte*)ptrFrom + count * 2);
            byte* p = (byte*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = (byte)*ptrFrom;
                ptrFrom++; p++;
            }
        }
        public static unsafe void Copy(short* ptrFrom, char* ptrTo, long count)
        {
            short* q = (short*)((byte*)ptrFrom + count * 2);
            char* p = (char*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = (char)*ptrFrom;
                ptrFrom++; p++;
            }
        }
        public static unsafe void Copy(short* ptrFrom, double* ptrTo, long count)
        {
            short* q = (short*)((byte*)ptrFrom + count * 2);
            double* p = (double*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = *ptrFrom;
                ptrFrom++; p++;
            }
        }
        public static unsafe void Copy(short* ptrFrom, float* ptrTo, long count)
        {
            short* q = (short*)((byte*)ptrFrom + count * 2);
            float* p = (float*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = *ptrFrom;
                ptrFrom++; p++;
            }
        }
        public static unsafe void Copy(short* ptrFrom, decimal* ptrTo, long count)
        {
            short* q = (short*)((byte*)ptrFrom + count * 2);
            decimal* p = (decimal*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = (decimal)*ptrFrom;
                ptrFrom++; p++;
            }
        }

        public static unsafe void Copy(byte* ptrFrom, long* ptrTo, long count)
        {
            byte* q = (byte*)((byte*)ptrFrom + count);
            long* p = (long*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = *ptrFrom;
                ptrFrom++; p++;
            }
        }
        public static unsafe void Copy(byte* ptrFrom, int* ptrTo, long count)
        {
            byte* q = (byte*)((byte*)ptrFrom + count);
            int* p = (int*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = *ptrFrom;
                ptrFrom++; p++;
            }
        }
        public static unsafe void Copy(byte* ptrFrom, short* ptrTo, long count)
        {
            byte* q = (byte*)((byte*)ptrFrom + count);
            short* p = (short*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = *ptrFrom;
                ptrFrom++; p++;
            }
        }
        public static unsafe void Copy(byte* ptrFrom, byte* ptrTo, long count)
        {
            byte* q = (byte*)((byte*)ptrFrom + count);
            byte* p = (byte*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = *ptrFrom;
                ptrFrom++; p++;
            }
        }
        public static unsafe void Copy(byte* ptrFrom, char* ptrTo, long count)
        {
            byte* q = (byte*)((byte*)ptrFrom + count);
            char* p = (char*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = (char)*ptrFrom;
                ptrFrom++; p++;
            }
        }
        public static unsafe void Copy(byte* ptrFrom, double* ptrTo, long count)
        {
            byte* q = (byte*)((byte*)ptrFrom + count);
            double* p = (double*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = *ptrFrom;
                ptrFrom++; p++;
            }
        }
        public static unsafe void Copy(byte* ptrFrom, float* ptrTo, long count)
        {
            byte* q = (byte*)((byte*)ptrFrom + count);
            float* p = (float*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = *ptrFrom;
                ptrFrom++; p++;
            }
        }
        public static unsafe void Copy(byte* ptrFrom, decimal* ptrTo, long count)
        {
            byte* q = (byte*)((byte*)ptrFrom + count);
            decimal* p = (decimal*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = (decimal)*ptrFrom;
                ptrFrom++; p++;
            }
        }

        public static unsafe void Copy(char* ptrFrom, long* ptrTo, long count)
        {
            char* q = (char*)((byte*)ptrFrom + count * 2);
            long* p = (long*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = *ptrFrom;
                ptrFrom++; p++;
            }
        }
        public static unsafe void Copy(char* ptrFrom, int* ptrTo, long count)
        {
            char* q = (char*)((byte*)ptrFrom + count * 2);
            int* p = (int*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = *ptrFrom;
                ptrFrom++; p++;
            }
        }
        public static unsafe void Copy(char* ptrFrom, short* ptrTo, long count)
        {
            char* q = (char*)((byte*)ptrFrom + count * 2);
            short* p = (short*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = (short)*ptrFrom;
                ptrFrom++; p++;
            }
        }
        public static unsafe void Copy(char* ptrFrom, byte* ptrTo, long count)
        {
            char* q = (char*)((byte*)ptrFrom + count * 2);
            byte* p = (byte*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = (byte)*ptrFrom;
                ptrFrom++; p++;
            }
        }
        public static unsafe void Copy(char* ptrFrom, char* ptrTo, long count)
        {
            char* q = (char*)((byte*)ptrFrom + count * 2);
            char* p = (char*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = *ptrFrom;
                ptrFrom++; p++;
            }
        }
        public static unsafe void Copy(char* ptrFrom, double* ptrTo, long count)
        {
            char* q = (char*)((byte*)ptrFrom + count * 2);
            double* p = (double*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = *ptrFrom;
                ptrFrom++; p++;
            }
        }
        public static unsafe void Copy(char* ptrFrom, float* ptrTo, long count)
        {
            char* q = (char*)((byte*)ptrFrom + count * 2);
            float* p = (float*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = *ptrFrom;
                ptrFrom++; p++;
            }
        }
        public static unsafe void Copy(char* ptrFrom, decimal* ptrTo, long count)
        {
            char* q = (char*)((byte*)ptrFrom + count * 2);
            decimal* p = (decimal*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = (decimal)*ptrFrom;
                ptrFrom++; p++;
            }
        }

        public static unsafe void Copy(double* ptrFrom, long* ptrTo, long count)
        {
            double* q = (double*)((byte*)ptrFrom + count * 8);
            long* p = (long*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = (long)*ptrFrom;
                ptrFrom++; p++;
            }
        }
        public static unsafe void Copy(double* ptrFrom, int* ptrTo, long count)
        {
            double* q = (double*)((byte*)ptrFrom + count * 8);
            int* p = (int*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = (int)*ptrFrom;
                ptrFrom++; p++;
            }
        }
        public static unsafe void Copy(double* ptrFrom, short* ptrTo, long count)
        {
            double* q = (double*)((byte*)ptrFrom + count * 8);
            short* p = (short*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = (short)*ptrFrom;
                ptrFrom++; p++;
            }
        }
        public static unsafe void Copy(double* ptrFrom, byte* ptrTo, long count)
        {
            double* q = (double*)((byte*)ptrFrom + count * 8);
            byte* p = (byte*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = (byte)*ptrFrom;
                ptrFrom++; p++;
            }
        }
        public static unsafe void Copy(double* ptrFrom, char* ptrTo, long count)
        {
            double* q = (double*)((byte*)ptrFrom + count * 8);
            char* p = (char*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = (char)*ptrFrom;
                ptrFrom++; p++;
            }
        }
        public static unsafe void Copy(double* ptrFrom, double* ptrTo, long count)
        {
            double* q = (double*)((byte*)ptrFrom + count * 8);
            double* p = (double*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = *ptrFrom;
                ptrFrom++; p++;
            }
        }
        public static unsafe void Copy(double* ptrFrom, float* ptrTo, long count)
        {
            double* q = (double*)((byte*)ptrFrom + count * 8);
            float* p = (float*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = (float)*ptrFrom;
                ptrFrom++; p++;
            }
        }
        public static unsafe void Copy(double* ptrFrom, decimal* ptrTo, long count)
        {
            double* q = (double*)((byte*)ptrFrom + count * 8);
            decimal* p = (decimal*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = (decimal)*ptrFrom;
                ptrFrom++; p++;
            }
        }

        public static unsafe void Copy(float* ptrFrom, long* ptrTo, long count)
        {
            float* q = (float*)((byte*)ptrFrom + count * 4);
            long* p = (long*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = (long)*ptrFrom;
                ptrFrom++; p++;
            }
        }
        public static unsafe void Copy(float* ptrFrom, int* ptrTo, long count)
        {
            float* q = (float*)((byte*)ptrFrom + count * 4);
            int* p = (int*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = (int)*ptrFrom;
                ptrFrom++; p++;
            }
        }
        public static unsafe void Copy(float* ptrFrom, short* ptrTo, long count)
        {
            float* q = (float*)((byte*)ptrFrom + count * 4);
            short* p = (short*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = (short)*ptrFrom;
                ptrFrom++; p++;
            }
        }
        public static unsafe void Copy(float* ptrFrom, byte* ptrTo, long count)
        {
            float* q = (float*)((byte*)ptrFrom + count * 4);
            byte* p = (byte*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = (byte)*ptrFrom;
                ptrFrom++; p++;
            }
        }
        public static unsafe void Copy(float* ptrFrom, char* ptrTo, long count)
        {
            float* q = (float*)((byte*)ptrFrom + count * 4);
            char* p = (char*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = (char)*ptrFrom;
                ptrFrom++; p++;
            }
        }
        public static unsafe void Copy(float* ptrFrom, double* ptrTo, long count)
        {
            float* q = (float*)((byte*)ptrFrom + count * 4);
            double* p = (double*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = *ptrFrom;
                ptrFrom++; p++;
            }
        }
        public static unsafe void Copy(float* ptrFrom, float* ptrTo, long count)
        {
            float* q = (float*)((byte*)ptrFrom + count * 4);
            float* p = (float*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = *ptrFrom;
                ptrFrom++; p++;
            }
        }
        public static unsafe void Copy(float* ptrFrom, decimal* ptrTo, long count)
        {
            float* q = (float*)((byte*)ptrFrom + count * 4);
            decimal* p = (decimal*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = (decimal)*ptrFrom;
                ptrFrom++; p++;
            }
        }

        public static unsafe void Copy(decimal* ptrFrom, long* ptrTo, long count)
        {
            decimal* q = (decimal*)((byte*)ptrFrom + count * 16);
            long* p = (long*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = (long)*ptrFrom;
                ptrFrom++; p++;
            }
        }
        public static unsafe void Copy(decimal* ptrFrom, int* ptrTo, long count)
        {
            decimal* q = (decimal*)((byte*)ptrFrom + count * 16);
            int* p = (int*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = (int)*ptrFrom;
                ptrFrom++; p++;
            }
        }
        public static unsafe void Copy(decimal* ptrFrom, short* ptrTo, long count)
        {
            decimal* q = (decimal*)((byte*)ptrFrom + count * 16);
            short* p = (short*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = (short)*ptrFrom;
                ptrFrom++; p++;
            }
        }
        public static unsafe void Copy(decimal* ptrFrom, byte* ptrTo, long count)
        {
            decimal* q = (decimal*)((byte*)ptrFrom + count * 16);
            byte* p = (byte*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = (byte)*ptrFrom;
                ptrFrom++; p++;
            }
        }
        public static unsafe void Copy(decimal* ptrFrom, char* ptrTo, long count)
        {
            decimal* q = (decimal*)((byte*)ptrFrom + count * 16);
            char* p = (char*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = (char)*ptrFrom;
                ptrFrom++; p++;
            }
        }
        public static unsafe void Copy(decimal* ptrFrom, double* ptrTo, long count)
        {
            decimal* q = (decimal*)((byte*)ptrFrom + count * 16);
            double* p = (double*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = (double)*ptrFrom;
                ptrFrom++; p++;
            }
        }
        public static unsafe void Copy(decimal* ptrFrom, float* ptrTo, long count)
        {
            decimal* q = (decimal*)((byte*)ptrFrom + count * 16);
            float* p = (float*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = (float)*ptrFrom;
                ptrFrom++; p++;
            }
        }
        public static unsafe void Copy(decimal* ptrFrom, decimal* ptrTo, long count)
        {
            decimal* q = (decimal*)((byte*)ptrFrom + count * 16);
            decimal* p = (decimal*)ptrTo;            

            while (ptrFrom < q)
            {
                *p = *ptrFrom;
                ptrFrom++; p++;
            }
        }
        #endregion

        internal static object ParseValue(string value, Column column)
        {
            if (string.IsNullOrEmpty(value))
                return null;
            if (column.Type == typeof(long))
            {
                long l;
                return long.TryParse(value, out l) ? l : 0L;
            }
            else if (column.Type == typeof(int))
            {
                int l;
                return int.TryParse(value, out l) ? l : 0;
            }
            else if (column.Type == typeof(short))
            {
                short l;
                return short.TryParse(value, out l) ? l : (short)0;
            }
            else if (column.Type == typeof(byte))
            {
                byte l;
                return byte.TryParse(value, out l) ? l : (byte)0;
            }
            else if (column.Type == typeof(char))
            {
                char l;
                return char.TryParse(value, out l) ? l : '\0';
            }
            else if (column.Type == typeof(double))
            {
                double l;
                return double.TryParse(value, out l) ? l : 0.0;
            }
            else if (column.Type == typeof(float))
            {
                float l;
                return float.TryParse(value, out l) ? l : 0.0f;
            }
            else if (column.Type == typeof(decimal))
            {
                decimal l;
                return decimal.TryParse(value, out l) ? l : new decimal(0);
            }
            return null;
        }
        #region FindFirst
        #region FindRange
        internal static void FindRange(long startValue, long endValue, Column column, out long start, out long end,
            long startIndex = -1, long endIndex = -1)
        {
            long s = startIndex == -1 ? 0 : startIndex;
            long e = endIndex == -1 ? column.Count - 1 : endIndex;
            column.BeginRead(true);
            start = FindFirst(startValue, column, s, e);
            end = FindLast(endValue, column, s, e);
            column.EndRead(true);
        }

        internal static long FindFirst(long value, Column column, long low, long high)
        {
            while (low <= high)
            {
                var m = (low + high) / 2;
                long mv;
                column.Read(m, out mv);
                if (mv < value)
                    low = m + 1;
                else high = m - 1;
            }
            return low;
        }

        internal static long FindLast(long value, Column column, long low, long high)
        {
            while (low <= high)
            {
                var m = (low + high) / 2;
                long mv;
                column.Read(m, out mv);
                if (mv <= value)
                    low = m + 1;
                else high = m - 1;
            }
            return low - 1;
        }

        internal static void FindRange(int startValue, int endValue, Column column, out long start, out long end,
            long startIndex = -1, long endIndex = -1)
        {
            long s = startIndex == -1 ? 0 : startIndex;
            long e = endIndex == -1 ? column.Count - 1 : endIndex;
            column.BeginRead(true);
            start = FindFirst(startValue, column, s, e);
            end = FindLast(endValue, column, s, e);
            column.EndRead(true);
        }

        internal static long FindFirst(int value, Column column, long low, long high)
        {
            while (low <= high)
            {
                var m = (low + high) / 2;
                int mv;
                column.Read(m, out mv);
                if (mv < value)
                    low = m + 1;
                else high = m - 1;
            }
            return low;
        }

        internal static long FindLast(int value, Column column, long low, long high)
        {
            while (low <= high)
            {
                var m = (low + high) / 2;
                int mv;
                column.Read(m, out mv);
                if (mv <= value)
                    low = m + 1;
                else high = m - 1;
            }
            return low - 1;
        }
        
        internal static void FindRange(short startValue, short endValue, Column column, out long start, out long end,
            long startIndex = -1, long endIndex = -1)
        {
            long s = startIndex == -1 ? 0 : startIndex;
            long e = endIndex == -1 ? column.Count - 1 : endIndex;
            column.BeginRead(true);
            start = FindFirst(startValue, column, s, e);
            end = FindLast(endValue, column, s, e);
            column.EndRead(true);
        }

        internal static long FindFirst(short value, Column column, long low, long high)
        {
            while (low <= high)
            {
                var m = (low + high) / 2;
                short mv;
                column.Read(m, out mv);
                if (mv < value)
                    low = m + 1;
                else high = m - 1;
            }
            return low;
        }

        internal static long FindLast(short value, Column column, long low, long high)
        {
            while (low <= high)
            {
                var m = (low + high) / 2;
                short mv;
                column.Read(m, out mv);
                if (mv <= value)
                    low = m + 1;
                else high = m - 1;
            }
            return low - 1;
        }
        
        internal static void FindRange(byte startValue, byte endValue, Column column, out long start, out long end,
            long startIndex = -1, long endIndex = -1)
        {
            long s = startIndex == -1 ? 0 : startIndex;
            long e = endIndex == -1 ? column.Count - 1 : endIndex;
            column.BeginRead(true);
            start = FindFirst(startValue, column, s, e);
            end = FindLast(endValue, column, s, e);
            column.EndRead(true);
        }

        internal static long FindFirst(byte value, Column column, long low, long high)
        {
            while (low <= high)
            {
                var m = (low + high) / 2;
                byte mv;
                column.Read(m, out mv);
                if (mv < value)
                    low = m + 1;
                else high = m - 1;
            }
            return low;
        }

        internal static long FindLast(byte value, Column column, long low, long high)
        {
            while (low <= high)
            {
                var m = (low + high) / 2;
                byte mv;
                column.Read(m, out mv);
                if (mv <= value)
                    low = m + 1;
                else high = m - 1;
            }
            return low - 1;
        }
        
        internal static void FindRange(char startValue, char endValue, Column column, out long start, out long end,
            long startIndex = -1, long endIndex = -1)
        {
            long s = startIndex == -1 ? 0 : startIndex;
            long e = endIndex == -1 ? column.Count - 1 : endIndex;
            column.BeginRead(true);
            start = FindFirst(startValue, column, s, e);
            end = FindLast(endValue, column, s, e);
            column.EndRead(true);
        }

        internal static long FindFirst(char value, Column column, long low, long high)
        {
            while (low <= high)
            {
                var m = (low + high) / 2;
                char mv;
                column.Read(m, out mv);
                if (mv < value)
                    low = m + 1;
                else high = m - 1;
            }
            return low;
        }

        internal static long FindLast(char value, Column column, long low, long high)
        {
            while (low <= high)
            {
                var m = (low + high) / 2;
                char mv;
                column.Read(m, out mv);
                if (mv <= value)
                    low = m + 1;
                else high = m - 1;
            }
            return low - 1;
        }
        
        internal static void FindRange(double startValue, double endValue, Column column, out long start, out long end,
            long startIndex = -1, long endIndex = -1)
        {
            long s = startIndex == -1 ? 0 : startIndex;
            long e = endIndex == -1 ? column.Count - 1 : endIndex;
            column.BeginRead(true);
            start = FindFirst(startValue, column, s, e);
            end = FindLast(endValue, column, s, e);
            column.EndRead(true);
        }

        internal static long FindFirst(double value, Column column, long low, long high)
        {
            while (low <= high)
            {
                var m = (low + high) / 2;
                double mv;
                column.Read(m, out mv);
                if (mv < value)
                    low = m + 1;
                else high = m - 1;
            }
            return low;
        }

        internal static long FindLast(double value, Column column, long low, long high)
        {
            while (low <= high)
            {
                var m = (low + high) / 2;
                double mv;
                column.Read(m, out mv);
                if (mv <= value)
                    low = m + 1;
                else high = m - 1;
            }
            return low - 1;
        }

        internal static void FindRange(float startValue, float endValue, Column column, out long start, out long end,
            long startIndex = -1, long endIndex = -1)
        {
            long s = startIndex == -1 ? 0 : startIndex;
            long e = endIndex == -1 ? column.Count - 1 : endIndex;
            column.BeginRead(true);
            start = FindFirst(startValue, column, s, e);
            end = FindLast(endValue, column, s, e);
            column.EndRead(true);
        }

        internal static long FindFirst(float value, Column column, long low, long high)
        {
            while (low <= high)
            {
                var m = (low + high) / 2;
                float mv;
                column.Read(m, out mv);
                if (mv < value)
                    low = m + 1;
                else high = m - 1;
            }
            return low;
        }

        internal static long FindLast(float value, Column column, long low, long high)
        {
            while (low <= high)
            {
                var m = (low + high) / 2;
                float mv;
                column.Read(m, out mv);
                if (mv <= value)
                    low = m + 1;
                else high = m - 1;
            }
            return low - 1;
        }

        internal static void FindRange(decimal startValue, decimal endValue, Column column, out long start, out long end,
            long startIndex = -1, long endIndex = -1)
        {
            long s = startIndex == -1 ? 0 : startIndex;
            long e = endIndex == -1 ? column.Count - 1 : endIndex;
            column.BeginRead(true);
            start = FindFirst(startValue, column, s, e);
            end = FindLast(endValue, column, s, e);
            column.EndRead(true);
        }

        private static long FindFirst(decimal value, Column column, long low, long high)
        {
            while (low <= high)
            {
                var m = (low + high) / 2;
                decimal mv;
                column.Read(m, out mv);
                if (mv < value)
                    low = m + 1;
                else high = m - 1;
            }
            return low;
        }

        internal static void FindRange(string startValue, string endValue, Column column, out long start, out long end,
            long startIndex = -1, long endIndex = -1)
        {
            long s = startIndex == -1 ? 0 : startIndex;
            long e = endIndex == -1 ? column.Count - 1 : endIndex;
            column.BeginRead(true);
            StringColumn strings = column.Source as StringColumn;
            strings.BeginRead(true);
            start = FindFirst(startValue, column, s, e);
            end = FindLast(endValue, column, s, e);
            column.EndRead(true);
            strings.EndRead(true);
        }
        #endregion
        #region Find...
        internal static long FindFirst(string value, Column column, long low, long high)
        {
            StringColumn strings = column.Source as StringColumn;
            while (low <= high)
            {
                var m = (low + high) / 2;
                string mv;
                column.Read(m, out mv);
                var c = string.Compare(mv, value, !strings.CaseSensitive, strings.Culture);
                if (c < 0)
                    low = m + 1;
                else high = m - 1;
            }
            return low;
        }

        internal static long FindLast(string value, Column column, long low, long high)
        {
            StringColumn strings = column.Source as StringColumn;
            while (low <= high)
            {
                var m = (low + high) / 2;
                string mv;
                column.Read(m, out mv);
                var c = string.Compare(mv, value, !strings.CaseSensitive, strings.Culture);
                if (c <= 0)
                    low = m + 1;
                else high = m - 1;
            }
            return low - 1;
        }
        #endregion
        #endregion
        #region Sorting
        #region sort

        internal static unsafe void sort(long* ar, long* ind, int low, int high)
        {
            int i = low, j = high;
            long x = ar[(i + j) / 2];
            do
            {
                while (ar[i] < x) i++;
                while (ar[j] > x) j--;
                if (i <= j)
                {
                    long temp = ar[i];
                    ar[i] = ar[j];
                    ar[j] = temp;
                    long tempi = ind[i];
                    ind[i] = ind[j];
                    ind[j] = tempi;
                    i++;
                    j--;
                }
            } while (i <= j);

            if (low < j)
                sort(ar, ind, low, j);
            if (i < high)
                sort(ar, ind, i, high);
        }
        internal static unsafe void sort2(long* a, long* ind, long low, long high, StringIndexComparer comparer)
        {
            long i = low, j = high;
            long x = a[ind[(i + j) / 2]];
            do
            {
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
                    long t = ind[i];
                    ind[i] = ind[j];
                    ind[j] = t;
                    i++;
                    j--;
                }
            } while (i <= j);

            if (low < j)
                sort2(a, ind, low, j, comparer);
            if (i < high)
                sort2(a, ind, i, high, comparer);
        }
        internal static unsafe void sort(int* ar, long* ind, int low, int high)
        {
            int i = low, j = high;
            int x = ar[(i + j) / 2];
            do
            {
                while (ar[i] < x) i++;
                while (ar[j] > x) j--;
                if (i <= j)
                {
                    int temp = ar[i];
                    ar[i] = ar[j];
                    ar[j] = temp;
                    long tempi = ind[i];
                    ind[i] = ind[j];
                    ind[j] = tempi;
                    i++;
                    j--;
                }
            } while (i <= j);

            if (low < j)
                sort(ar, ind, low, j);
            if (i < high)
                sort(ar, ind, i, high);
        }
        internal static unsafe void sort2(int* a, long* ind, long low, long high, StringIndexComparer comparer)
        {
            long i = low, j = high;
            int x = a[ind[(i + j) / 2]];
            do
            {
                while (a[ind[i]] < x) i++;
                while (a[ind[j]] > x) j--;
                if (i <= j)
                {
                    long t = ind[i];
                    ind[i] = ind[j];
                    ind[j] = t;
                    i++;
                    j--;
                }
            } while (i <= j);

            if (low < j)
                sort2(a, ind, low, j, comparer);
            if (i < high)
                sort2(a, ind, i, high, comparer);
        }
        internal static unsafe void sort(short* ar, long* ind, int low, int high)
        {
            int i = low, j = high;
            short x = ar[(i + j) / 2];
            do
            {
                while (ar[i] < x) i++;
                while (ar[j] > x) j--;
                if (i <= j)
                {
                    short temp = ar[i];
                    ar[i] = ar[j];
                    ar[j] = temp;
                    long tempi = ind[i];
                    ind[i] = ind[j];
                    ind[j] = tempi;
                    i++;
                    j--;
                }
            } while (i <= j);

            if (low < j)
                sort(ar, ind, low, j);
            if (i < high)
                sort(ar, ind, i, high);
        }
        internal static unsafe void sort2(short* a, long* ind, long low, long high, StringIndexComparer comparer)
        {
            long i = low, j = high;
            short x = a[ind[(i + j) / 2]];
            do
            {
                while (a[ind[i]] < x) i++;
                while (a[ind[j]] > x) j--;
                if (i <= j)
                {
                    long t = ind[i];
                    ind[i] = ind[j];
                    ind[j] = t;
                    i++;
                    j--;
                }
            } while (i <= j);

            if (low < j)
                sort2(a, ind, low, j, comparer);
            if (i < high)
                sort2(a, ind, i, high, comparer);
        }
        internal static unsafe void sort(byte* ar, long* ind, int low, int high)
        {
            int i = low, j = high;
            byte x = ar[(i + j) / 2];
            do
            {
                while (ar[i] < x) i++;
                while (ar[j] > x) j--;
                if (i <= j)
                {
                    byte temp = ar[i];
                    ar[i] = ar[j];
                    ar[j] = temp;
                    long tempi = ind[i];
                    ind[i] = ind[j];
                    ind[j] = tempi;
                    i++;
                    j--;
                }
            } while (i <= j);

            if (low < j)
                sort(ar, ind, low, j);
            if (i < high)
                sort(ar, ind, i, high);
        }
        internal static unsafe void sort2(byte* a, long* ind, long low, long high, StringIndexComparer comparer)
        {
            long i = low, j = high;
            byte x = a[ind[(i + j) / 2]];
            do
            {
                while (a[ind[i]] < x) i++;
                while (a[ind[j]] > x) j--;
                if (i <= j)
                {
                    long t = ind[i];
                    ind[i] = ind[j];
                    ind[j] = t;
                    i++;
                    j--;
                }
            } while (i <= j);

            if (low < j)
                sort2(a, ind, low, j, comparer);
            if (i < high)
                sort2(a, ind, i, high, comparer);
        }
        internal static unsafe void sort(char* ar, long* ind, int low, int high)
        {
            int i = low, j = high;
            char x = ar[(i + j) / 2];
            do
            {
                while (ar[i] < x) i++;
                while (ar[j] > x) j--;
                if (i <= j)
                {
                    char temp = ar[i];
                    ar[i] = ar[j];
                    ar[j] = temp;
                    long tempi = ind[i];
                    ind[i] = ind[j];
                    ind[j] = tempi;
                    i++;
                    j--;
                }
            } while (i <= j);

            if (low < j)
                sort(ar, ind, low, j);
            if (i < high)
                sort(ar, ind, i, high);
        }
        internal static unsafe void sort2(char* a, long* ind, long low, long high, StringIndexComparer comparer)
        {
            long i = low, j = high;
            char x = a[ind[(i + j) / 2]];
            do
            {
                while (a[ind[i]] < x) i++;
                while (a[ind[j]] > x) j--;
                if (i <= j)
                {
                    long t = ind[i];
                    ind[i] = ind[j];
                    ind[j] = t;
                    i++;
                    j--;
                }
            } while (i <= j);

            if (low < j)
                sort2(a, ind, low, j, comparer);
            if (i < high)
                sort2(a, ind, i, high, comparer);
        }
        internal static unsafe void sort(double* ar, long* ind, int low, int high)
        {
            int i = low, j = high;
            double x = ar[(i + j) / 2];
            do
            {
                while (ar[i] < x) i++;
                while (ar[j] > x) j--;
                if (i <= j)
                {
                    double temp = ar[i];
                    ar[i] = ar[j];
                    ar[j] = temp;
                    long tempi = ind[i];
                    ind[i] = ind[j];
                    ind[j] = tempi;
                    i++;
                    j--;
                }
            } while (i <= j);

            if (low < j)
                sort(ar, ind, low, j);
            if (i < high)
                sort(ar, ind, i, high);
        }
        internal static unsafe void sort2(double* a, long* ind, long low, long high, StringIndexComparer comparer)
        {
            long i = low, j = high;
            double x = a[ind[(i + j) / 2]];
            do
            {
                while (a[ind[i]] < x) i++;
                while (a[ind[j]] > x) j--;
                if (i <= j)
                {
                    long t = ind[i];
                    ind[i] = ind[j];
                    ind[j] = t;
                    i++;
                    j--;
                }
            } while (i <= j);

            if (low < j)
                sort2(a, ind, low, j, comparer);
            if (i < high)
                sort2(a, ind, i, high, comparer);
        }
        internal static unsafe void sort(float* ar, long* ind, int low, int high)
        {
            int i = low, j = high;
            float x = ar[(i + j) / 2];
            do
            {
                while (ar[i] < x) i++;
                while (ar[j] > x) j--;
                if (i <= j)
                {
                    float temp = ar[i];
                    ar[i] = ar[j];
                    ar[j] = temp;
                    long tempi = ind[i];
                    ind[i] = ind[j];
                    ind[j] = tempi;
                    i++;
                    j--;
                }
            } while (i <= j);

            if (low < j)
                sort(ar, ind, low, j);
            if (i < high)
                sort(ar, ind, i, high);
        }
        internal static unsafe void sort2(float* a, long* ind, long low, long high, StringIndexComparer comparer)
        {
            long i = low, j = high;
            float x = a[ind[(i + j) / 2]];
            do
            {
                while (a[ind[i]] < x) i++;
                while (a[ind[j]] > x) j--;
                if (i <= j)
                {
                    long t = ind[i];
                    ind[i] = ind[j];
                    ind[j] = t;
                    i++;
                    j--;
                }
            } while (i <= j);

            if (low < j)
                sort2(a, ind, low, j, comparer);
            if (i < high)
                sort2(a, ind, i, high, comparer);
        }
        internal static unsafe void sort(decimal* ar, long* ind, int low, int high)
        {
            int i = low, j = high;
            decimal x = ar[(i + j) / 2];
            do
            {
                while (ar[i] < x) i++;
                while (ar[j] > x) j--;
                if (i <= j)
                {
                    decimal temp = ar[i];
                    ar[i] = ar[j];
                    ar[j] = temp;
                    long tempi = ind[i];
                    ind[i] = ind[j];
                    ind[j] = tempi;
                    i++;
                    j--;
                }
            } while (i <= j);

            if (low < j)
                sort(ar, ind, low, j);
            if (i < high)
                sort(ar, ind, i, high);
        }
        internal static unsafe void sort2(decimal* a, long* ind, long low, long high, StringIndexComparer comparer)
        {
            long i = low, j = high;
            decimal x = a[ind[(i + j) / 2]];
            do
            {
                while (a[ind[i]] < x) i++;
                while (a[ind[j]] > x) j--;
                if (i <= j)
                {
                    long t = ind[i];
                    ind[i] = ind[j];
                    ind[j] = t;
                    i++;
                    j--;
                }
            } while (i <= j);

            if (low < j)
                sort2(a, ind, low, j, comparer);
            if (i < high)
                sort2(a, ind, i, high, comparer);
        }
        #endregion
        internal static unsafe void sort(byte*[] ar, long* ind, long low, long high, Type[] types, StringIndexComparer[] comparers)
        {
            long i = low, j = high;
            
            for (int p = 0; p < types.Length; p++)
            {
                i = low;
                if (types[p] == typeof(long))
                {
                    while (i < high)
                    {
                        if (p > 0)
                        {
                            j = i;
                            long* px = (long*)(ar[p - 1]);
                            long* x = px + ind[j];
                            if (comparers[p - 1] != null)
                            {
                                while (true)
                                {
                                    j++;
                                    if (j > high)
                                        break;
                                    if (comparers[p - 1].Compare(*x, *(px + ind[j])) != 0)
                                        break;
                                }
                            }
                            else
                                while (j <= high && *x == *(px + ind[j]))
                                    j++;
                            j--;
                        }
                        if (j - i > 0)
                            sort2((long*)ar[p], ind, i, j, comparers[p]);
                        i = j + 1;
                    }
                }

                else if (types[p] == typeof(int))
                {
                    while (i < high)
                    {
                        if (p > 0)
                        {
                            j = i;
                            int* px = (int*)(ar[p - 1]);
                            for (int* x = px + ind[j]; j <= high && *x == *(px + ind[j]); j++) ;
                            j--;
                        }
                        if (j - i > 0)
                            sort2((int*)ar[p], ind, i, j, comparers[p]);
                        i = j + 1;
                    }
                }
                else if (types[p] == typeof(short))
                {
                    while (i < high)
                    {
                        if (p > 0)
                        {
                            j = i;
                            short* px = (short*)(ar[p - 1]);
                            for (short* x = px + ind[j]; j <= high && *x == *(px + ind[j]); j++) ;
                            j--;
                        }
                        if (j - i > 0)
                            sort2((short*)ar[p], ind, i, j, comparers[p]);
                        i = j + 1;
                    }
                }
                else if (types[p] == typeof(byte))
                {
                    while (i < high)
                    {
                        if (p > 0)
                        {
                            j = i;
                            byte* px = ar[p - 1];
                            for (byte* x = px + ind[j]; j <= high && *x == *(px + ind[j]); j++) ;
                            j--;
                        }
                        if (j - i > 0)
                            sort2(ar[p], ind, i, j, comparers[p]);
                        i = j + 1;
                    }
                }
                else if (types[p] == typeof(char))
                {
                    while (i < high)
                    {
                        if (p > 0)
                        {
                            j = i;
                            char* px = (char*)(ar[p - 1]);
                            for (char* x = px + ind[j]; j <= high && *x == *(px + ind[j]); j++) ;
                            j--;
                        }
                        if (j - i > 0)
                            sort2((char*)ar[p], ind, i, j, comparers[p]);
                        i = j + 1;
                    }
                }
                else if (types[p] == typeof(double))
                {
                    while (i < high)
                    {
                        if (p > 0)
                        {
                            j = i;
                            double* px = (double*)(ar[p - 1]);
                            for (double* x = px + ind[j]; j <= high && *x == *(px + ind[j]); j++) ;
                            j--;
                        }
                        if (j - i > 0)
                            sort2((double*)ar[p], ind, i, j, comparers[p]);
                        i = j + 1;
                    }
                }
                else if (types[p] == typeof(float))
                {
                    while (i < high)
                    {
                        if (p > 0)
                        {
                            j = i;
                            float* px = (float*)(ar[p - 1]);
                            for (float* x = px + ind[j]; j <= high && *x == *(px + ind[j]); j++) ;
                            j--;
                        }
                        if (j - i > 0)
                            sort2((float*)ar[p], ind, i, j, comparers[p]);
                        i = j + 1;
                    }
                }
                else if (types[p] == typeof(decimal))
                {
                    while (i < high)
                    {
                        if (p > 0)
                        {
                            j = i;
                            decimal* px = (decimal*)(ar[p - 1]);
                            for (decimal* x = px + ind[j]; j <= high && *x == *(px + ind[j]); j++) ;
                            j--;
                        }
                        if (j - i > 0)
                            sort2((decimal*)ar[p], ind, i, j, comparers[p]);
                        i = j + 1;
                    }
                }
            }
        }
        #endregion

        internal static class SizeCalculator
        {
            public static int SizeOf<T>()
            {
                try
                {
                    return Marshal.SizeOf(typeof(T));
                }
                catch (ArgumentException)
                {
                    TypeSizeProxy<T> proxy = new TypeSizeProxy<T>();
                    proxy.PublicField = default(T);
                    return Marshal.SizeOf((object)proxy);
                }
            }
        }

        public struct TypeSizeProxy<T>
        {
            public T PublicField;
        }
    }
}
