/*
 * Binds a T from a form post. Every form value, and each uploaded file that carries a file name,
 * is gathered into a dictionary keyed by field name with its first letter uppercased; a repeated
 * key becomes a List<object>. CreateModel then builds T with its parameterless constructor and
 * sets each public property whose name matches a key case-insensitively. Each value is converted
 * according to the property type: arrays, FormFile, JSON-deserialized objects, enums, or
 * Convert.ChangeType. Keys without a matching property and values that fail to convert are
 * skipped. Binding itself is always reported as successful.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.Net.Http.Headers;
using System.Collections;
namespace C1.Web.Api
{
    public class RequestModelBinder<T> : IModelBinder
    {
        public Task BindModelAsync(ModelBindingContext bindingContext)
        {
            var values = new Dictionary<string, object>();
            var formParams = bindingContext.HttpContext.Request.Form;
            foreach (var key in (formParams.Keys))
            {
                var strValues = formParams[key];
                // A key whose values equal StringValues.Empty adds nothing, so no property is set
                // from it.
                if (strValues == Microsoft.Extensions.Primitives.StringValues.Empty)
                    continue;
                foreach (var strValue in strValues)
                    AddFormValue(values, key, strValue);
            }
            ContentDispositionHeaderValue contentDisposition;
            // A file is kept only when its content disposition parses and has a non-empty file
            // name; its data is copied into memory under the disposition's field name.
            foreach (var file in formParams.Files)
            {
                string validKey, @extension;
                if (ContentDispositionHeaderValue.TryParse(
                        file.ContentDisposition,
                        out contentDisposition) &&
                        GetContentDispositionInfo(
                            contentDisposition.FileName.Value, 
                            contentDisposition.Name.Value,
                            out validKey, 
                            out @extension))
                {
                    AddFormValue(values, validKey, new FormFile(CloneStream(file.OpenReadStream()), @extension));
                }
            }
            bindingContext.Result = ModelBindingResult.Success(CreateModel(values));
            return Task.FromResult(0);
        }

        /// <summary>
        /// Copies the source into a MemoryStream rewound to position 0 and disposes the source in
        /// every case; a failed copy returns null, and that null is stored in the FormFile.
        /// </summary>
        static Stream CloneStream(Stream origin)
        {
            using (origin)
            {
                var quantum = new MemoryStream();
                try
                {
                    origin.CopyTo(quantum);
                    quantum.Position = 0;
                    return quantum;
                }
                catch (Exception)
                {
                    quantum.Dispose();
                    return null;
                }
            }
        }

        /// <summary>
        /// Strips surrounding quotes and reports false for an empty file name; a file name of
        /// "\"report.xlsx\"" gives the extension ".xlsx".
        /// </summary>
        static bool GetContentDispositionInfo(string fileName, string name, out string validName, out string extension)
        {
            validName = null;
            extension = null;
            fileName = (fileName ?? string.Empty).Trim(new char[] { '"' });
            if (string.IsNullOrEmpty(fileName))
                return false;
            validName = (name ?? string.Empty).Trim(new char[] { '"' });
            if (string.IsNullOrEmpty(fileName))
                return false;
            extension = Path.GetExtension(fileName);
            return true;
        }


        /// <summary>
        /// For object types, a Stream is passed through unchanged and a non-empty string is
        /// deserialized as JSON, with IEnumerable deserialized as object; other values such as a
        /// List yield false. Enums are parsed case-insensitively, and every other type goes through
        /// Convert.ChangeType, so "42" becomes 42 for int, while "abc" returns false and leaves the
        /// property untouched.
        /// </summary>
        static bool GetSerializedObj(object value, Type type, out object obj)
        {
            obj = null;
            var typeCode = Type.GetTypeCode(type);
            var str = value as string;
            switch (typeCode)
            {
                case TypeCode.Object:
                    if (typeof(Stream) == type && value is Stream)
                    {
                        obj = value;
                        return true;
                    }
                    if (!string.IsNullOrEmpty(str))
                    {
                        if (type == typeof(IEnumerable))
                            type = typeof(object);
                        obj = C1JsonHelper.Deserialize(str, type);
                        return true;
                    }
                    return false;
                case TypeCode.Empty:
                    return false;
            }
            if (type.IsEnum)
            {
                try
                {
                    obj = Enum.Parse(type, str, true);
                    return true;
                }
                catch (ArgumentNullException) { }
                catch (ArgumentException) { }
                catch (OverflowException) { }
                return false;
            }
            try
            {
                obj = Convert.ChangeType(value, type);
                return true;
            }
            catch (InvalidCastException) { }
            catch (FormatException) { }
            catch (OverflowException) { }
            catch (ArgumentNullException) { }
            return false;
        }
        /// <summary>
        /// Properties are looked up by case-insensitive name, so the uppercased key "Name" still
        /// finds a property named NAME.
        /// </summary>
        static T CreateModel(IEnumerable<KeyValuePair<string, object>> values)
        {
            var type = typeof(T);
            var obj = Activator.CreateInstance<T>();
            var props = type.GetProperties();
            foreach (var keyValue in values)
            {
                string key = keyValue.Key;
                object formValue = keyValue.Value;
                var property = props.FirstOrDefault(
                    f => string.Equals(f.Name, key, StringComparison.OrdinalIgnoreCase));
                if (property == null)
                    continue;
                var propType = property.PropertyType;
                if (propType.IsArray)
                {
                    property.SetValue(obj, GetArray(formValue, propType.GetElementType()));
                }
                else if (propType == typeof(FormFile))
                {
                    property.SetValue(obj, formValue as FormFile);
                }
                else
                {
                    object serializedVal;
                    if (GetSerializedObj(formValue, propType, out serializedVal))
                        property.SetValue(obj, serializedVal);
                }
            }
            return obj;
        }
        /// <summary>
        /// "name" becomes "Name", a one-character key is fully uppercased, and an empty key stays
        /// empty.
        /// </summary>
        static string FirstLetterToUpper(string str)
        {
            if (str == null)
            {
                return null;
            }
            if (str.Length > 1)
                return char.ToUpper(str[0]) + str.Substring(1);
            return str.ToUpper();
        }

        /// <summary>
        /// The first value is stored as it is; a second value under the same key turns the entry
        /// into a list, so fields tags=a and tags=b give Tags = [a, b].
        /// </summary>
        static void AddFormValue(IDictionary<string, object> values, string key, object value)
        {
            key = FirstLetterToUpper(key);
            object oldValue;
            if (values.TryGetValue(key, out oldValue))
            {
                var multiValue = oldValue as List<object>;
                if (multiValue == null)
                {
                    multiValue = new List<object>();
                    multiValue.Add(oldValue);
                }
                multiValue.Add(value);
                value = multiValue;
            }
            values[key] = value;
        }

        /// <summary>
        /// A single value becomes a one-element array. Elements not assignable to elementType are
        /// converted, and one that cannot be converted stays at the default.
        /// </summary>
        static Array GetArray(object value, Type elementType)
        {
            if (value == null)
                return null;

            // An existing array is returned as it is, without converting its elements.
            if (value.GetType().IsArray)
                return value as Array;

            // A list built by AddFormValue is used as the element list, and any other value is
            // wrapped; for an int[] property, a single "7" becomes [7] and "x" becomes [0].
            IList<object> tempList = value as IList<object> ?? new List<object>() { value };
            var valueList = tempList;
            var count = valueList.Count;
            var array = Array.CreateInstance(elementType, count);
            for (var i = 0; i < count; i++)
            {
                object element = valueList[i];
                if (element == null || elementType.IsInstanceOfType(element) || GetSerializedObj(element, elementType, out element))
                    array.SetValue(element, i);
            }
            return array;
        }
    }
}
