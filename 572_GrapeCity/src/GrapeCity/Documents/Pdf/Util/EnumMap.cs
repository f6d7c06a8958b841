/*
 * Maps enum values to objects and back through two dictionaries kept in step. A designated unknown
 * value is returned for unmapped objects and refused when converting to objects.
 */
using System;
using System.Collections.Generic;

namespace GrapeCity.Documents.Pdf.Util
{
    /// <summary>
    /// 枚举和对应的Object值之间的映射关系，在类型转换的时候使用和维护，两个值之间必须要有一一对应的关系。
    /// </summary>
    internal class EnumMap<TEnum>
        where TEnum : struct
    {
        /// <summary>
        /// 表示未知的枚举值，不能作为索引值使用。
        /// </summary>
        public readonly TEnum UnknownValue;
        public readonly Dictionary<TEnum, object?> EnumToObj = new Dictionary<TEnum, object?>();
        public readonly Dictionary<object, TEnum> ObjToEnum = new Dictionary<object, TEnum>();

        public EnumMap(TEnum unknownValue)
        {
            UnknownValue = unknownValue;
            // Each enum member maps to its own name string; Dictionary.Add throws on a duplicate,
            // so two members sharing a value make construction fail.
            var values = (TEnum[])Enum.GetValues(typeof(TEnum));
            for (int i = 0; i < values.Length; i++)
            {
                EnumToObj.Add(values[i], values[i].ToString());
                ObjToEnum.Add(values[i].ToString(), values[i]);
            }
        }

        public EnumMap(TEnum unknownValue, params Tuple<TEnum, object?>[] items)
        {
            UnknownValue = unknownValue;
            foreach (var pair in items)
            {
                EnumToObj.Add(pair.Item1, pair.Item2);
                // Item2 becomes a key, so a null object or an object paired twice throws.
                ObjToEnum.Add(pair.Item2!, pair.Item1);
            }
        }

        public TEnum FromObj(object? obj)
        {
            // A null obj makes TryGetValue throw, and unmapped objects give UnknownValue.
            if (ObjToEnum.TryGetValue(obj!, out var r))
                return r;
            return UnknownValue;
        }

        public object? ToObj(TEnum enumValue)
        {
            // UnknownValue cannot be converted; other values missing from the map give null.
            if (enumValue.Equals(UnknownValue))
                throw new ArgumentException();
            if (EnumToObj.TryGetValue(enumValue, out var r))
                return r;
            return null;
        }
    }
}
