/*
 * Binds a posted form into a new instance of T by copying matching values onto its public
 * properties. BindModelAsync gathers each form value, and each uploaded file whose content
 * disposition parses and has a file name, into one dictionary. Keys are the field names with their
 * first letter upper-cased, and a repeated key becomes a List<object>. CreateModel matches each
 * key to a property, ignoring case, and converts the value: arrays go through GetArray, FormFile
 * is assigned directly, and other types go through GetSerializedObj. A property with no matching
 * key, or whose value fails to convert, keeps its default.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

using Microsoft.AspNet.Http;
using Microsoft.AspNet.Mvc.ModelBinding;
using Microsoft.Extensions.Primitives;
using Microsoft.Net.Http.Headers;

namespace C1.Web.Api
{
  /// <summary>
  /// Provides a simple binder for request models posted as form data.
  /// </summary>
  /// <typeparam name="T">The type of the model.</typeparam>
  public class RequestModelBinder<T> : IModelBinder
  {
    /// <summary>
    /// Bind the model and return it.
    /// </summary>
    /// <param name="bindingContext">binding context</param>
    public async Task<ModelBindingResult> BindModelAsync(ModelBindingContext bindingContext)
    {
      // Shared by the value loop and the file loop, so a name used by both ends up as one list.
      Dictionary<string, object> values = new Dictionary<string, object>();

      //extract form values from request
      IFormCollection form = bindingContext.OperationBindingContext.HttpContext.Request.Form;
      foreach (string key in form.Keys)
      {
        StringValues curVal = form[key];
        if (curVal != StringValues.Empty)
        {
          // Each value of a multi-valued field is added separately, so "a=1&a=2" stores a list
          // holding "1" and "2".
          foreach (string val in curVal)
          {
            AddFormValue(values, key, val);
          }
        }
      }

      //extract files from request
      foreach (IFormFile curFile in form.Files)
      {
        ContentDispositionHeaderValue content;
        string validName;
        string extension;
        // Files are keyed by the disposition's name parameter. The file name only supplies the
        // extension, and a part without a file name is skipped.
        if (ContentDispositionHeaderValue.TryParse(curFile.ContentDisposition, out content) && GetContentDispositionInfo(content.FileName, content.Name, out validName, out extension))
        {
          // The upload is copied into memory so the model holds a stream positioned at 0. If the
          // copy fails, FormFile receives null.
          AddFormValue(values, validName, new FormFile(CloneStream(curFile.OpenReadStream()), extension));
        }
      }

      return await ModelBindingResult.SuccessAsync(bindingContext.ModelName, CreateModel(values));
    }

    /// <summary>
    /// Disposes origin in every case. On a copy error it also disposes the partial MemoryStream and
    /// returns null.
    /// </summary>
    static Stream CloneStream(Stream origin)
    {
      using (origin)
      {
        var clone = new MemoryStream();
        try
        {
          origin.CopyTo(clone);
          clone.Position = 0;
          return clone;
        }
        catch (Exception)
        {
          clone.Dispose();
          return null;
        }
      }
    }

    static bool GetContentDispositionInfo(string fileName, string name, out string validName, out string extension)
    {
      validName = null;
      extension = null;
      // Header parameters may arrive quoted: "\"photo.jpg\"" becomes photo.jpg, which gives the
      // extension ".jpg".
      fileName = (fileName ?? string.Empty).Trim(new char[] { '"' });
      if (string.IsNullOrEmpty(fileName))
      {
        return false;
      }

      validName = (name ?? string.Empty).Trim(new char[] { '"' });
      if (string.IsNullOrEmpty(fileName))
      {
        return false;
      }
      extension = Path.GetExtension(fileName);
      return true;
    }

    static bool GetSerializedObj(object value, Type type, out object obj)
    {
      obj = null;
      // Type.GetTypeCode reports an enum by its underlying numeric code, so enums reach the
      // default branch below rather than Object.
      TypeCode tc = Type.GetTypeCode(type);
      string valueString = value as string;
      switch (tc)
      {
        case TypeCode.Empty:
          return false;
        case TypeCode.Object:
          if (typeof(Stream) == type && value is Stream)
          {       //for file stream
            obj = value;
            return true;
          }
          if (!string.IsNullOrEmpty(valueString))
          {
            // An IEnumerable target is deserialized as object instead.
            if (type == typeof(System.Collections.IEnumerable))
            {
              type = typeof(object);
            }
            obj = C1JsonHelper.Deserialize(valueString, type);
            return true;
          }
          return false;
        default:
          if (type.IsEnum)
          {
            try
            {
              // Parsing ignores case, so "red" matches Red. A parse failure returns false and the
              // property is skipped instead of throwing.
              obj = Enum.Parse(type, valueString, true);
              return true;
            }
            catch (ArgumentNullException)
            {
            }
            catch (ArgumentException)
            {
            }
            catch (OverflowException)
            {
            }
            return false;
          }
          try
          {
            // Turns "42" into 42 for int. A List from a repeated key throws InvalidCastException
            // here, so such a property stays unset.
            obj = Convert.ChangeType(value, type);
            return true;
          }
          catch (InvalidCastException)
          {
          }
          catch (FormatException)
          {
          }
          catch (OverflowException)
          {
          }
          catch (ArgumentNullException)
          {
          }
          return false;
      }
    }

    /// <summary>
    /// create model
    /// </summary>
    /// <param name="values">values </param>
    /// <returns>The created model.</returns>
    static T CreateModel(IEnumerable<KeyValuePair<string, object>> values)
    {
      // Handle array binding of form data. Do not judge what user passed in, and not check if the param's type is array type.
      Type tType = typeof(T);
      // Needs T to have a public parameterless constructor, or to be a value type.
      T target = Activator.CreateInstance<T>();

      PropertyInfo[] properties = tType.GetProperties();
      foreach (var pair in values)
      {
        string name = pair.Key;
        object value = pair.Value;

        // Matching ignores case, so the upper-casing done in AddFormValue has no effect on which
        // property is found.
        PropertyInfo property = properties.FirstOrDefault(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
        if (property != null)
        {
          Type propertyType = property.PropertyType;
          if (propertyType.IsArray)
          {
            property.SetValue(target, GetArray(value, propertyType.GetElementType()));
          }
          else if (propertyType == typeof(FormFile))
          {
            // A value that is not a FormFile, such as a plain text field of that name, sets the
            // property to null.
            property.SetValue(target, value as FormFile);
          }
          else
          {
            object obj;
            if (GetSerializedObj(value, propertyType, out obj))
            {
              property.SetValue(target, obj);
            }
          }
        }
      }

      return target;
    }

    static string FirstLetterToUpper(string str)
    {
      if (str == null)
        return null;

      // "name" becomes "Name". A one-character string is upper-cased whole, and an empty string
      // stays empty.
      if (str.Length > 1)
        return char.ToUpper(str[0]) + str.Substring(1);

      return str.ToUpper();
    }

    static void AddFormValue(IDictionary<string, object> values, string key, object value)
    {
      key = FirstLetterToUpper(key);

      var v = default(object);
      // Trace: the first "x" is stored as a string, a second "y" wraps it into ["x","y"], and a
      // third value appends to that list.
      if (values.TryGetValue(key, out v))
      {
        var list = v as List<object>;
        if (list == null)
        {
          list = new List<object>();
          list.Add(v);
        }

        list.Add(value);
        value = list;
      }

      values[key] = value;
    }

    static Array GetArray(object value, Type elementType)
    {
      if (value == null)
        return null;

      var valueType = value.GetType();
      // An existing array is returned unchanged, without conversion to elementType.
      if (valueType.IsArray)
        return value as Array;

      // A list built by AddFormValue is converted element by element. A single value becomes a
      // one-element array.
      var list = value as IList<object>;
      if (list == null)
      {
        list = new List<object>();
        list.Add(value);
      }

      var count = list.Count;
      var ret = Array.CreateInstance(elementType, count);
      for (int i = 0; i < count; i++)
      {
        // Elements not already of elementType are converted; one that cannot be converted stays at
        // the default.
        object element = list[i];
        if (element == null || elementType.IsInstanceOfType(element) || GetSerializedObj(element, elementType, out element))
          ret.SetValue(element, i);
      }
      return ret;
    }
  }
}
