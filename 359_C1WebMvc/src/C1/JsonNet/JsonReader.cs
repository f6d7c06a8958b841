/*
 * Parses JSON text from a TextReader into plain objects, then maps them onto .NET types. Objects
 * become Hashtables, arrays become List<object>, quoted text becomes String or DateTime, and
 * numbers become int or double. Current holds the value being mapped, and _hasContent records
 * whether it holds one. ReadName(string) moves Current to a member of Parent, the Hashtable of the
 * object being filled; GetValue and ReadCustomizeObject recurse through members and list items,
 * swapping Parent and Current as they go. Converters and resolvers from the setting can take over
 * any member.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using C1.Web.Mvc.Serialization;
using System.Collections;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Globalization;
using C1.Web.Mvc.Localization;
using C1.Web.Mvc;

namespace C1.JsonNet
{
  public class JsonReader : BaseReader, IJsonOperation
  {
    /// <summary>
    /// Parses the whole input now; a parse error is swallowed and leaves _hasContent false, so the
    /// first ReadValue then throws the empty-text exception instead of the format error.
    /// </summary>
    public JsonReader(TextReader reader, JsonSetting setting)
      : base(new BaseContext(setting, null), new JsonAttributeHelper(), reader)
    {
      try
      {
        SetCurrent(ReadJsonValue());
      }
      catch (Exception)
      {
      }
    }

    public object Current { get; set; }

    /// <summary>
    /// Hashtable of the JSON object whose members are being read; ReadName(string) looks names up
    /// in it, and ReadCustomizeObject swaps it in and restores the previous one around each nested
    /// object.
    /// </summary>
    internal Hashtable Parent { get; set; }

    #region Property
    public JsonSetting JsonSetting
    {
      get { return Context == null ? null : Context.Setting as JsonSetting; }
    }
    #endregion

    #region Current Value
    /// <summary>
    /// Any failure, including a wrong cast to T, is rethrown as a FormatException that names T,
    /// without the original exception attached.
    /// </summary>
    public T ReadValue<T>()
    {
      try
      {
        return (T)ReadValue(typeof(T));
      }
      catch (Exception)
      {
        throw new FormatException(string.Format(Resources.C1JsonDeserializeToTypeError, typeof(T).FullName));
      }
    }

    /// <summary>
    /// With no type it returns the parsed value and keeps it; with a type it maps the value and
    /// then clears Current, so a second call on the same reader throws.
    /// </summary>
    public object ReadValue(Type type = null)
    {
      ValidateCurrent();
      if (type == null)
        return Current;

      var value = ReadMemberValue(type);
      ResetCurrent();
      return value;
    }

    /// <summary>
    /// Tries the name as given, then in camel case, then in Pascal case: a member named FooBar also
    /// finds the key fooBar. A key holding JSON null leaves Current empty and returns false, so the
    /// member keeps its existing value. Nested Hashtables are cloned, so filling them does not
    /// alter Parent.
    /// </summary>
    public bool ReadName(string name)
    {
      ResetCurrent();
      if (Parent != null)
      {
        object value = null;
        if (Parent.ContainsKey(name))
        {
          value = Parent[name];
        }
        else
        {
          name = name.ToCamelCase();
          if (Parent.ContainsKey(name))
          {
            value = Parent[name];
          }
          else
          {
            name = name.ToPascalCase();
            if (Parent.ContainsKey(name))
              value = Parent[name];
          }
        }
        if (value != null)
          SetCurrent(value is Hashtable ? ((Hashtable)value).Clone() : value);
      }
      return _hasContent;
    }

    #region ReadMember
    /// <summary>
    /// Reads one member of parent: the serialized name comes from the member and the setting, and
    /// the member is touched only when that name is present with a non-null value.
    /// </summary>
    internal static void ReadMember(JsonReader reader, object pd, string name, JsonConverter jctor, object parent)
    {
      Utility.ValidNullParameter(pd, "pd");
      Utility.ValidNullParameter(parent, "parent");
      var serializedName = JsonUtility.GetSerializedName(pd, name, reader == null ? null : reader.JsonSetting);
      if (reader.ReadName(serializedName))
        reader.ReadMemberValue(pd, parent, jctor);
    }

    /// <summary>
    /// Reads Current as type through the JsonConverter that GetConverter returns, if there is one,
    /// and otherwise through the built-in mapping in GetValue.
    /// </summary>
    object ReadMemberValue(Type type, JsonConverter jctor = null, object existedValue = null)
    {
      Utility.ValidNullParameter(type, "type");

      object value = null;

      ValidateCurrent();
      var converter = GetConverter(null, existedValue, jctor);
      var jsonConverter = converter as JsonConverter;
      if (jsonConverter != null)
      {
        value = jsonConverter.Read(this, type, existedValue);
      }
      else
      {
        value = GetValue(Current, type);
      }
      return value;
    }

    /// <summary>
    /// Member version: the member's current value goes to the converter as existedValue and the
    /// result is stored through SetValue; without a converter, GetValue both builds and stores the
    /// value.
    /// </summary>
    void ReadMemberValue(object pd, object parent, JsonConverter jctor)
    {
      Utility.ValidNullParameter(pd, "pd");
      Utility.ValidNullParameter(parent, "parent");

      // target value
      var existedValue = Utility.GetValue(pd, parent);
      var type = Utility.GetType(pd);

      ValidateCurrent();
      var converter = GetConverter(pd, existedValue, jctor);
      var jsonConverter = converter as JsonConverter;
      if (jsonConverter != null)
      {
        var value = jsonConverter.Read(this, type, existedValue);
        SetValue(pd, parent, value);
      }
      else
      {
        GetValue(Current, type, pd, parent);
      }
    }
    #endregion

    #region Current Value Private Method
    /// <summary>
    /// Maps the parsed currentValue onto type. When pd and parent are given, it reuses the member's
    /// current value and writes the result back to it at the end. For a nullable type, JSON null
    /// stores null at once; any other value is mapped as the underlying type.
    /// </summary>
    object GetValue(object currentValue, Type type, object pd = null, object parent = null)
    {
      if (Utility.IsNullableType(type))
      {
        if (currentValue == null)
        {
          if (pd != null && parent != null)
            JsonUtility.SetValue(pd, parent, null);
          return null;
        }
        type = Nullable.GetUnderlyingType(type);
      }

      object value = null;
      if (pd != null && parent != null)
        value = Utility.GetValue(pd, parent);

      // Dictionary
      if (typeof(IDictionary).IsAssignableFrom(type))
      {
        var target = value as IDictionary ?? Utility.GetInstance<IDictionary>(type);
        Utility.ValidNullParameter(target, "type", "Cannot create an instance of " + type.FullName);
        Utility.ValidNullParameter(currentValue as IDictionary, "currentValue", "Invalid type of currentValue.");
        IDictionary dic = currentValue as IDictionary;
        // Entries are copied as parsed, without converting keys or values to the dictionary's
        // types, and replace whatever the target held.
        target.Clear();
        foreach (DictionaryEntry de in dic)
        {
          target.Add(de.Key, de.Value);
        }
        if (value == null)
          value = target;
      }
      // List
      else if (JsonUtility.HasImplementIList(type, value))
      {
        Type itemType = null;
        var collectionitemattr = Utility.GetAttribute<CollectionItemTypeAttribute>(type);
        JsonConverter itemConverter = null;
        if (collectionitemattr != null)
        {
          itemType = collectionitemattr.CollectionItemType;
          var tcv = collectionitemattr.ItemConverterType;
          if (tcv != null)
            itemConverter = Utility.GetInstance<JsonConverter>(tcv, collectionitemattr.ItemConverterParameters);
        }
        // Item type comes from the attribute, then the array element type, then the first generic
        // argument, else string.
        if (itemType == null)
          itemType = type.GetElementType();
        if (itemType == null)
          itemType = type.GetGenericArguments().FirstOrDefault();
        if (itemType == null)
          itemType = typeof(string);

        Utility.ValidNullParameter(currentValue as List<object>, "currentValue", "Invalid type of currentValue.");
        var temp = (currentValue as List<object>).ToList(); // use converted instance, current reader object will be changed

        // Example: an int[] property with JSON [1, 2] gets item type int, a new List<int> is
        // filled with 1 and 2, and ToArray turns it into a new int[] that replaces the old array.
        var typeOfList = typeof(List<>).MakeGenericType(itemType);
        var existingList = value as IList;
        // Fixed-size lists such as arrays cannot be cleared or added to: a new list takes the items.
        var tarray = existingList != null && !existingList.IsFixedSize ? existingList : Utility.GetInstance<IList>(typeOfList);
        Utility.ValidNullParameter(tarray, "type", "Cannot create an instance of " + type.FullName);
        tarray.Clear();
        foreach (var i in temp)
        {
          SetCurrent(i);
          // Each item is mapped recursively, using the attribute's item converter if one was
          // given.
          var cvalue = ReadMemberValue(itemType, itemConverter);
          tarray.Add(cvalue);
        }

        // for array
        if (type.IsArray || existingList != null && existingList.IsFixedSize)
          value = typeOfList.GetMethod("ToArray").Invoke(tarray, null);
        else if (value == null)
          value = tarray;
      }
        // Enum
      else if (typeof(Enum).IsAssignableFrom(type))
      {
        value = JsonUtility.GetEnumValue(currentValue, type);
      }
        // Primitive, String, Decimal
      else if (Utility.IsPrimitive(type) || typeof(string).IsAssignableFrom(type) || type == typeof(decimal))
      {
        if (typeof(char) == type)
          value = currentValue.ToString().ToCharArray()[0];
        try
        {
          // Convert.ChangeType rounds and widens where it can: JSON 2.5 into an int becomes 2, and
          // JSON 3 into a long becomes 3L; a value that does not convert raises a FormatException
          // naming the type.
          value = Convert.ChangeType(currentValue, type);
        }
        catch (Exception)
        {
          throw new FormatException(string.Format(Resources.C1JsonDeserializeToTypeError, type.FullName));
        }
      }
      // TimeSpan
      else if (type == typeof(TimeSpan))
      {
        TimeSpan tvalue;
        // Only the constant format is accepted; for example "1.02:03:04" is 1 day, 2 h, 3 min and
        // 4 s. Text that does not match leaves the member's current value, or null.
        if (TimeSpan.TryParseExact((string)currentValue, "c", null, out tvalue))
          value = tvalue;
      }
      // Color, as HTML text
      else if (type == typeof(System.Drawing.Color))
      {
        // Color text goes to the shared HTML color converter, together with this reader and the
        // existing color.
        value = C1.JsonNet.Converters.HtmlColorConverter.Instance.Read(this, type, value);
      }
      // Object, ValueType
      else if (type == typeof(object) || Utility.IsValueType(type))
      {
        // These types take the parsed value unchanged; for example, an object member receives the
        // Hashtable itself.
        value = currentValue;
      }
        // Object, Class, Structure, Interface
      else
      {
        var target = ReadCustomizeObject(currentValue, type, value);
        if (value == null)
          value = target;
      }
      if (pd != null && parent != null)
      {
        JsonUtility.SetValue(pd, parent, value);
      }
      return value;
    }

    /// <summary>
    /// Fills the instance passed as the third argument, or a new one built with no arguments, from
    /// the JSON object's members. Fields and properties are visited in MemberComparer.CacheComparer
    /// order, and a resolver whose CanResolve accepts a member reads it instead of the default
    /// path. A missing or empty object returns the instance untouched.
    /// </summary>
    object ReadCustomizeObject(object jsonValue, Type type, object parent)
    {
      // Object, Class, Structure, Interface
      var target = parent ?? Utility.GetInstance<object>(type, Array.Empty<object>());
      var fds = new List<object>();
      fds.AddRange(target.GetType().GetFields());
      fds.AddRange(target.GetType().GetProperties());
      fds.Sort(MemberComparer.CacheComparer);
      var hashtable = jsonValue as Hashtable;
      if (hashtable == null || hashtable.Count == 0)
        return target;
      // Saves the enclosing object's table, because nested members call back into this method and
      // replace Parent; the table is restored before returning.
      var old = Parent != null ? Parent.Clone() as Hashtable : null;
      Parent = hashtable.Clone() as Hashtable;
      foreach (var fd in fds)
      {
        var ignoreAttribute = false;
        var value = Utility.GetValue(fd, target);
        var name = Utility.GetName(fd);
        if (JsonSetting != null && JsonSetting.Resolver != null && JsonSetting.Resolver.CanResolve(name, value, Utility.GetType(fd)))
        {
          JsonSetting.Resolver.Deserialize(fd, target, this);
          ignoreAttribute = true;
        }
        if (!ignoreAttribute)
          ReadMember(this, fd, name, null as JsonConverter, target);
      }
      Parent = old;
      return target;
    }

    void SetValue(object pd, object parent, object value)
    {
      Utility.ValidNullParameter(pd, "pd");
      Utility.ValidNullParameter(parent, "parent");

      Type type = Utility.GetType(pd);
      if (typeof(IDictionary).IsAssignableFrom(type))
      {
        SetIDictionaryValue(pd, parent, value);
      }
      else if (JsonUtility.HasImplementIList(type, Utility.GetValue(pd, parent)))
      {
        SetIListValue(pd, parent, value);
      }
      else
      {
        JsonUtility.SetValue(pd, parent, value);
      }
    }
    #region Current Value Utility
    static void SetIDictionaryValue(object pd, object parent, object value)
    {
      if (!(value is IDictionary))
        return;

      var dictionary = Utility.GetValue(pd, parent);
      var t = dictionary as IDictionary;
      Utility.ValidNullParameter(dictionary, "The value of the dictionary");
      t.Clear();
      foreach (DictionaryEntry de in value as IDictionary)
      {
        t.Add(de.Key, de.Value);
      }
    }

    static void SetIListValue(object pd, object parent, object value)
    {
      if (!(value is IList))
        return;

      JsonUtility.SetValue(pd, parent, value);
    }
    #endregion
    #endregion

    #region JSON Read
    #region Internal
    /// <summary>
    /// An unquoted name ends at the first character that is not a letter, digit or underscore, so
    /// {a b:1} yields the name "a" and then fails at the colon check. With allowQuotes false, a
    /// quote gives null, which the boolean and null readers treat as invalid.
    /// </summary>
    string ReadName(bool allowQuotes = true)
    {
      var nextSignificantCharacter = PeekNextSignificantCharacter();

      // No quotes are necessary
      if (!(nextSignificantCharacter == '"' || nextSignificantCharacter == '\''))
      {
        var builder = new StringBuilder();
        while (true)
        {
          var nextCharacter = (char)Reader.Peek();
          if (nextCharacter != '_' && !char.IsLetterOrDigit(nextCharacter)) 
            return builder.ToString();
          Reader.Read();
          builder.Append(nextCharacter);
        }
      }

      if(!allowQuotes)
        return null;
      return ReadString();
    }
    #endregion

    /// <summary>
    /// Picks the reader from the first non-whitespace character; only a JSON null may return null,
    /// and any other unknown start throws.
    /// </summary>
    object ReadJsonValue()
    {
      object currentValue = null;
      var isNull = false;
      var nextSignificantCharacter = PeekNextSignificantCharacter();
      switch (nextSignificantCharacter)
      {
        case '[':
          currentValue = ReadArray();
          break;
        case '{':
          currentValue = ReadHashtable();
          break;
        case '"':
        case '\'':
          var str = ReadString();
          if (str == "@")
            currentValue = str;
          try
          {
            // Quoted text matching DateTimeTextReg becomes a DateTime; with a trailing Z, the
            // local result of DateTime.Parse is converted back to UTC.
            var match = DateTimeTextReg.Match(str);
            if (match.Success)
            {
              var dateTime = DateTime.Parse(str);
              if (match.Groups[8].Value.ToLower() == "z")
                dateTime = dateTime.ToUniversalTime();
              currentValue = dateTime;
            }
          }
          catch (System.ArgumentException)
          { }

          // if str not datetime string
          if (currentValue == null)
            currentValue = str;
          break;
        default:
          if (char.IsDigit(nextSignificantCharacter) || nextSignificantCharacter == '-' || nextSignificantCharacter == '.')
            currentValue = ReadNumber();
          else if (nextSignificantCharacter == 't' || nextSignificantCharacter == 'f')
            currentValue = ReadBoolean();
          else if (nextSignificantCharacter == 'n')
          {
            ReadNull();
            isNull = true;
          }
          break;
      }

      if (currentValue == null && !isNull)
        throw new FormatException(Resources.C1JsonReadInvalidJsonText);
      return currentValue;
    }

    /// <summary>
    /// Groups 1 to 6 hold the date and the time with an optional fraction, and group 8 holds the
    /// zone: Z, an offset such as +02:00, or nothing.
    /// </summary>
    static Regex DateTimeTextReg = new Regex(@"^(\d{4})-(\d{2})-(\d{2})T(\d{2}):(\d{2}):(\d{2}(?:\.\d*)?)(:\d*)?(Z|[\+\-]\d{2}:\d{2}|)$");

    /// <summary>
    /// Reads from the opening brace to the closing one. A comma is required before every member but
    /// the first, and a repeated name keeps its last value.
    /// </summary>
    Hashtable ReadHashtable()
    {
      var hashtable = new Hashtable();
      Reader.Read();

      var exitLoop = true;
      while (exitLoop)
      {
        var nextChar = PeekNextSignificantCharacter();
        switch (nextChar)
        {
          case '\0':
            throw new FormatException(string.Format(Resources.C1JsonReadUnterminatedLiteral, "object"));
          case '}':
            Reader.Read();
            exitLoop = false;
            break;
          default:
            if (hashtable.Count > 0)
            {
              if (nextChar != ',')
                throw new FormatException(string.Format(Resources.C1JsonReadInvalidLiteral, "object"));
              Reader.Read();
            }
            var name = ReadName();
            
            // look for a colon
            nextChar = PeekNextSignificantCharacter();
            if (nextChar != ':')
              throw new FormatException(Resources.C1JsonReadUnexpectedLiteral);
            Reader.Read();

            // read value
            var value = ReadJsonValue();

            // add to hashtable
            hashtable[name] = value;
            break;
        }
      }
      return hashtable;
    }

    char PeekNextSignificantCharacter()
    {
      for (var character = (char)Reader.Peek(); 
           character != '\0' && char.IsWhiteSpace(character); 
           character = (char)Reader.Peek())
      {
        Reader.Read();
      }
      return (char)Reader.Peek();
    }

    /// <summary>
    /// Same shape as ReadHashtable: items are separated by commas, nested values recurse through
    /// ReadJsonValue, and the closing bracket ends the list.
    /// </summary>
    object ReadArray()
    {
      var array = new List<object>();
      Reader.Read();
      while (true)
      {
        var nextChar = PeekNextSignificantCharacter();
        switch (nextChar)
        {
          case '\0':
            throw new FormatException(string.Format(Resources.C1JsonReadUnterminatedLiteral, "array"));
          case ']':
            Reader.Read();
            return array;
          default:
            if (array.Count > 0)
            {
              if (nextChar != ',')
                throw new FormatException(string.Format(Resources.C1JsonReadInvalidLiteral, "array"));
              Reader.Read();
            }
            var o = ReadJsonValue();
            array.Add(o);
            break;
        }
      }
    }

    string ReadString()
    {
      var sb = new StringBuilder();
      var quote = (char)Reader.Read();

      var isEscape = false;
      while (true)
      {
        var next = Reader.Read();
        if (next < 0 || next == '\0')
          throw new FormatException(string.Format(Resources.C1JsonReadUnterminatedLiteral, "string"));
        var ch = (char)next;
        if (isEscape)
        {
          switch (ch)
          {
            case 'n':
              sb.Append('\n');
              break;
            case 'r':
              sb.Append('\r');
              break;
            case 't':
              sb.Append('\t');
              break;
            case 'b':
              sb.Append('\b');
              break;
            case 'f':
              sb.Append('\f');
              break;
            case 'u':
              var hex = new char[4];
              for (var k = 0; k < 4; k++)
              {
                var h = Reader.Read();
                if (h < 0)
                  throw new FormatException(string.Format(Resources.C1JsonReadUnterminatedLiteral, "string"));
                hex[k] = (char)h;
              }
              sb.Append((char)int.Parse(new string(hex), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture));
              break;
            default:
              sb.Append(ch);
              break;
          }
          isEscape = false;
        }
        else
        {
          if (ch == '\\')
          {
            isEscape = true;
          }
          else if (ch == quote)
          {
            return sb.ToString();
          }
          else
          {
            sb.Append(ch);
          }
        }
      }
    }

    /// <summary>
    /// Collects digits, signs, dots and exponent letters, skipping whitespace between them, so "1
    /// 2" reads as 12. Text without a dot is tried as an int first: "42" gives int 42, while "1e5"
    /// or a value beyond int range falls back to double, giving 100000 for "1e5".
    /// </summary>
    object ReadNumber()
    {
      var ch = (char)Reader.Read();
      var sb = new StringBuilder();
      var isFloat = ch == '.';

      sb.Append(ch);
      // read to ',' or '}' or ']'
      while (true)
      {
        ch = PeekNextSignificantCharacter();
        if (!char.IsDigit(ch) && ch != '.' && ch != 'e' && ch != 'E' && ch != '+' && ch != '-')
          break;
        if (!isFloat)
          isFloat = (ch == '.');
        Reader.Read();
        sb.Append(ch);
      }
      var str = sb.ToString();
      if (!isFloat)
      {
        if (int.TryParse(str, out int i))
          return i;
        isFloat = true;
      }
      if (isFloat)
      {
        if (double.TryParse(str, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out double d))
          return d;
        d = double.Parse(str, CultureInfo.InvariantCulture);
        return d;
      }
      throw new FormatException(string.Format(Resources.C1JsonReadInvalidLiteral, "numeric"));
    }

    /// <summary>
    /// The bare word is compared case-sensitively, so "True" throws.
    /// </summary>
    bool ReadBoolean()
    {
      var boolLiteralStr = this.ReadName(false);
      if (boolLiteralStr != null)
      {
        if (boolLiteralStr.Equals("true", StringComparison.Ordinal))
          return true;
        if (boolLiteralStr.Equals("false", StringComparison.Ordinal))
          return false;
      }
      throw new FormatException(string.Format(Resources.C1JsonReadInvalidLiteral, "boolean"));
    }

    void ReadNull()
    {
      var nullLiteralStr = this.ReadName(false);
      if (nullLiteralStr == null || !nullLiteralStr.Equals("null", StringComparison.Ordinal))
        throw new FormatException(string.Format(Resources.C1JsonReadInvalidLiteral, "null"));
    }
    #endregion

    void ResetCurrent()
    {
      Current = null;
      _hasContent = false;
    }

    /// <summary>
    /// Current and _hasContent change together, so a JSON null stored in Current still counts as
    /// content after SetCurrent.
    /// </summary>
    void SetCurrent(object content)
    {
      Current = content;
      _hasContent = true;
    }

    void ValidateCurrent()
    {
      if (!_hasContent)
        throw new Exception(Resources.C1JsonReadJsonTextIsEmpty);
    }
    private bool _hasContent;
    #endregion

    #region IDisposable Members
    /// <summary>
    /// Disposes the underlying TextReader as well, then clears the reader state before the base
    /// disposal.
    /// </summary>
    public override void Dispose()
    {
      Reader.Dispose();
      this.ResetCurrent();
      Parent = null;
      base.Dispose();
    }
    #endregion
  }
}
