/*
 * Builds, from one sample item, the columns that the template writing uses to read each record,
 * each with a name, a type and a value getter. GetColumnInfos picks the sample's shape: a simple
 * value, a type descriptor, a string-keyed dictionary, or a plain object read by reflection. Each
 * getter then goes through ResolveGetter, which maps DBNull to null and, for object-typed members,
 * picks a column type from the sample's value and converts later values to it. ConvertibleConvert
 * and ResolvedConvertibleConvert do those conversions, and ToType turns a type code back into a
 * type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace C1.DataBoundExcel.DataContext
{
    internal static class DataHelper
    {
        /// <summary>
        /// Only this item is inspected, so every later record is assumed to have its shape; a null
        /// item gives no columns.
        /// </summary>
        public static IEnumerable<DataColumnInfo> GetColumnInfos(object item)
        {
            if (item == null)
            {
                return new List<DataColumnInfo>();
            }
            var type = item.GetType();
            // Values whose type code isn't Object, such as int, string, DateTime, decimal or an
            // enum, become one column named "Item" that returns the record itself, with no DBNull
            // mapping.
            if (Type.GetTypeCode(type) != TypeCode.Object)
            {
                return new List<DataColumnInfo>()
                    {
                        new DataColumnInfo("Item", type, o => o)
                    };
            }

            var customTypeDescriptor = item as ICustomTypeDescriptor;
            if (customTypeDescriptor != null)
            {
                // Deferred, like the reflection branch below: each enumeration of the result
                // builds the columns again and samples the item again. A descriptor with an empty
                // name yields a null entry.
                return customTypeDescriptor.GetProperties().Cast<PropertyDescriptor>()
                    .Select(pd => GetColumnInfo(pd, item));
            }

            // Dictionary-like items give one column per key of the sample. Each getter reads by
            // that key from the item, so it needs an IDictionary and gives null for a missing key.
            var enumerableKeyValuePair = item as IEnumerable<KeyValuePair<string, object>>;
            if (enumerableKeyValuePair != null)
            {
                var dataColumnInfos = new List<DataColumnInfo>();
                foreach (var keyValuePair in enumerableKeyValuePair)
                {
                    var key = keyValuePair.Key;
                    var value = keyValuePair.Value;
                    var getter = new Func<object, object>(o =>
                        {
                            var dictionary = o as IDictionary<string, object>;
                            object entry;
                            return dictionary != null && dictionary.TryGetValue(key, out entry) ? entry : null;
                        });
                    // A key whose sample value is 5 gives an Int32 column; a null sample value
                    // gives an object column.
                    var fieldType = value == null ? typeof (object) : value.GetType();
                    Type resolvedValueType;
                    var resolvedGetter = ResolveGetter(getter, fieldType, value, out resolvedValueType);
                    dataColumnInfos.Add(new DataColumnInfo(key, resolvedValueType, resolvedGetter));
                }
                return dataColumnInfos;
            }
            // GetProperties and GetFields with no flags return public members, static ones
            // included, with properties first and then fields.
            return type.GetProperties().Concat<MemberInfo>(type.GetFields())
                .Select(i => GetColumnInfo(i, item));
        }

        /// <summary>
        /// Takes the member as object so that one method serves both branches above; anything that
        /// is not a PropertyDescriptor, PropertyInfo or FieldInfo, or that has an empty name, gives
        /// null.
        /// </summary>
        private static DataColumnInfo GetColumnInfo(object descriptor, object owner)
        {
            string fieldName = null;
            Type fieldType = null;
            Func<object, object> getter = null;

            var pd = descriptor as PropertyDescriptor;
            if (pd != null)
            {
                fieldName = pd.Name;
                fieldType = pd.PropertyType;
                getter = pd.GetValue;
            }
            else
            {
                var propertyInfo = descriptor as PropertyInfo;
                if (propertyInfo != null)
                {
                    fieldName = propertyInfo.Name;
                    fieldType = propertyInfo.PropertyType;
                    getter = propertyInfo.GetValue;
                }
                else
                {
                    var fieldInfo = descriptor as FieldInfo;
                    if (fieldInfo != null)
                    {
                        fieldName = fieldInfo.Name;
                        fieldType = fieldInfo.FieldType;
                        getter = fieldInfo.GetValue;
                    }
                }
            }
            if (string.IsNullOrEmpty(fieldName))
            {
                return null;
            }

            Type resolvedValueType;
            var resolvedGetter = ResolveGetter(getter, fieldType, owner, out resolvedValueType);
            return new DataColumnInfo(fieldName, resolvedValueType, resolvedGetter);
        }

        /// <summary>
        /// Returns the getter the column will use and, through resolvedValueType, the column type.
        /// The declared type is kept unless its type code is Object, as for object,
        /// Nullable&lt;T&gt; or a class; in that case the owner's current value is read once as a
        /// sample.
        /// </summary>
        private static Func<object, object> ResolveGetter(Func<object, object> getter, Type valueType, object owner, out Type resolvedValueType)
        {
            // Every getter returned below reads through this wrapper, so a DBNull from a data row
            // comes out as null.
            var resolvedDBNullGetter = new Func<object, object>(o =>
            {
                var value = getter(o);
                return value is DBNull ? null : value;
            });

            resolvedValueType = valueType;

            var valueTypeCode = Type.GetTypeCode(valueType);
            if (valueTypeCode != TypeCode.Object)
            {
                return resolvedDBNullGetter;
            }

            var propertyValue = resolvedDBNullGetter(owner) as IConvertible;
            // A null sample, or one that is not IConvertible such as a custom class, keeps the
            // declared type and the plain wrapper.
            if (propertyValue == null)
            {
                return resolvedDBNullGetter; 
            }

            valueTypeCode = propertyValue.GetTypeCode();
            // An int? property whose sample is 5 yields Int32; an object property holding "abc"
            // yields String.
            resolvedValueType = valueTypeCode.ToType();
            // When the sample reports Empty or DBNull, every value is converted by its own type
            // code from the start.
            var useResolvedConvert = valueTypeCode == TypeCode.Empty || valueTypeCode == TypeCode.DBNull;

            return new Func<object, object>(o =>
                {
                    var value = resolvedDBNullGetter(o);
                    if (useResolvedConvert)
                    {
                        return ResolvedConvertibleConvert(value);
                    }

                    // The first failed conversion switches this getter for good to per-value
                    // conversion, and this state is shared by every later call. For example,
                    // sample 5 makes the type Int32, and a later "x" then falls back. A conversion
                    // that loses the value, such as 2.7 to Int32, fails the same way.
                    try
                    {
                        var converted = ConvertibleConvert(value, valueTypeCode);
                        // A null value under a value-type code such as Int32 makes ChangeType
                        // throw, which also switches to per-value conversion. A string is accepted
                        // whenever it converts, so "12" under Int32 is written as 12.
                        if (value == null || value is string || Equals(ConvertibleConvert(converted, Type.GetTypeCode(value.GetType())), value))
                        {
                            return converted;
                        }
                        useResolvedConvert = true;
                    }
                    catch (Exception)
                    {
                        useResolvedConvert = true;
                    }
                    return ResolvedConvertibleConvert(value);
                });
        }

        /// <summary>
        /// Throws InvalidCastException, FormatException or OverflowException when the value can't
        /// be converted; both callers catch these.
        /// </summary>
        private static object ConvertibleConvert(object value, TypeCode typeCode)
        {
            return Convert.ChangeType(value, typeCode);
        }

        /// <summary>
        /// Converts a value to its own type code, so its kind is kept. Values that are not
        /// IConvertible, such as custom objects, become null, as do values that report Empty or
        /// DBNull or that fail to convert.
        /// </summary>
        private static object ResolvedConvertibleConvert(object value)
        {
            var convertible = value as IConvertible;
            if (convertible == null)
            {
                return null;
            }

            var code = convertible.GetTypeCode();
            if (code == TypeCode.Empty || code == TypeCode.DBNull)
            {
                return null;
            }

            try
            {
                return ConvertibleConvert(value, code);
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Used above to turn the sample's type code into the column type; TypeCode.Empty and any
        /// code not listed map to object.
        /// </summary>
        public static Type ToType(this TypeCode code)
        {
            switch (code)
            {
                case TypeCode.Boolean:
                    return typeof (Boolean);
                case TypeCode.Byte:
                    return typeof(Byte);
                case TypeCode.Char:
                    return typeof(Char);
                case TypeCode.DateTime:
                    return typeof(DateTime);
                case TypeCode.DBNull:
                    return typeof(DBNull);
                case TypeCode.Decimal:
                    return typeof(Decimal);
                case TypeCode.Double:
                    return typeof(Double);
                case TypeCode.Int16:
                    return typeof(Int16);
                case TypeCode.Int32:
                    return typeof(Int32);
                case TypeCode.Int64:
                    return typeof(Int64);
                case TypeCode.Object:
                    return typeof(Object);
                case TypeCode.SByte:
                    return typeof(SByte);
                case TypeCode.Single:
                    return typeof(Single);
                case TypeCode.String:
                    return typeof(String);
                case TypeCode.UInt16:
                    return typeof(UInt16);
                case TypeCode.UInt32:
                    return typeof (UInt32);
                case TypeCode.UInt64:
                    return typeof (UInt64);
                default:
                    return typeof (Object);
            }
        }
    }
}
