/*
 * Parses JSON text from a TextReader once, in the constructor, into a tree of plain values, and
 * then maps that tree onto .NET types on request. Objects become Hashtable, arrays List<object>,
 * strings string or DateTime, numbers int or double, and literals bool or null. The parsed tree is
 * held as Current; ReadValue turns it into a requested type through a converter from the base
 * class or through the built-in rules in GetValue. Complex types are filled by
 * ReadCustomizeObject, which makes the JSON object the Parent and, for each member, lets ReadName
 * pick that member's value as Current before ReadMemberValue converts it. Because Current,
 * _hasContent and Parent are shared, a member's name must be read before its value, and each typed
 * read clears Current afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using C1.JsonNet.Converters;
using C1.Web.Mvc.Localization;
using C1.Web.Mvc.Serialization;

namespace C1.JsonNet
{
    /// <summary>
    /// Represents a reader that provides fast, non-cached, forward-only access to serialized JSON output.
    /// </summary>
    public class JsonReader : BaseReader, IJsonOperation
    {
        /// <summary>
        /// Tells "no content" apart from "content that is null": a JSON null sets Current to null
        /// and this flag to true, while a missing member or a finished read leaves the flag false.
        /// </summary>
        private bool _hasContent = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="JsonReader" /> class
        /// with the stream and setting.
        /// </summary>
        /// <param name="reader">The stream.</param>
        /// <param name="setting">The setting.</param>
        public JsonReader(TextReader reader, JsonSetting setting)
            : base(new BaseContext(setting), new JsonAttributeHelper(), reader)
        {
            // The whole input is parsed here, before any typed read. If parsing throws, the
            // exception is discarded and the flag stays false, so the first typed read fails with
            // the empty-text exception rather than a parse error.
            try
            {
                SetCurrent(ReadJsonValue());
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Gets or sets the current JSON value.
        /// </summary>
        public object Current { get; set; }

        /// <summary>
        /// The JSON object whose members ReadName looks up; ReadCustomizeObject replaces it while
        /// it fills one object and puts the previous one back afterwards.
        /// </summary>
        internal Hashtable Parent { get; set; }

        /// <summary>
        /// Gets the JSON setting.
        /// </summary>
        public JsonSetting JsonSetting
        {
            get
            {
                // Returns null when there is no context, and also when the context's setting is
                // not a JsonSetting, because of the "as" cast.
                if (Context == null)
                {
                    return null;
                }

                return Context.Setting as JsonSetting;
            }
        }

        /// <summary>
        /// Deserializes JSON text to a Value of the specified type.
        /// </summary>
        /// <typeparam name="T">The type of <see cref="Object" /> to deserialize to.</typeparam>
        /// <returns>
        /// The deserialized Value.
        /// </returns>
        public T ReadValue<T>()
        {
            // Any failure, including the empty-content exception from ValidateCurrent and an
            // invalid cast of the result to T, comes back as a FormatException that names T.
            try
            {
                return (T)this.ReadValue(typeof(T));
            }
            catch (Exception)
            {
                throw new FormatException(string.Format(Resources.C1JsonDeserializeToTypeError, typeof(T).FullName));
            }
        }

        /// <summary>
        /// Deserializes JSON text to a value of specified type.
        /// </summary>
        /// <param name="type">The object <see cref="Type" />type to deserialize to.</param>
        /// <returns>
        /// The deserialized value.
        /// </returns>
        public object ReadValue(Type type = null)
        {
            ValidateCurrent();
            // Without a type the parsed value is returned as it is and Current stays set, so this
            // can be called again; with a type Current is cleared afterwards, so a second typed
            // call throws until ReadName selects a new value.
            if (type == null)
            {
                return Current;
            }

            // No member descriptor is passed, so GetValue only builds and returns the value and
            // writes nothing into an object.
            var value = ReadMemberValue(type, null);
            ResetCurrent();
            return value;
        }

        /// <summary>
        /// Read the member of Value according to specified name.
        /// </summary>
        /// <param name="name">The property name or member name.</param>
        /// <returns>
        /// A value indicates if the object contains the specified member.
        /// </returns>
        public bool ReadName(string name)
        {
            // Clearing first means the method returns false whenever the name is not found, even
            // if an earlier value was still current.
            ResetCurrent();
            if (this.Parent != null)
            {
                object value = null;
                // Lookup tries the name exactly as given, then its camel-cased form, then the
                // Pascal-cased form of that camel-cased name, and stops at the first key that
                // exists.
                if (this.Parent.ContainsKey(name))
                {
                    value = this.Parent[name];
                }
                else
                {
                    name = name.ToCamelCase();
                    if (this.Parent.ContainsKey(name))
                    {
                        value = this.Parent[name];
                    }
                    else
                    {
                        name = name.ToPascalCase();
                        if (this.Parent.ContainsKey(name))
                        {
                            value = this.Parent[name];
                        }
                    }
                }

                // A key whose JSON value is null is treated like a missing key: nothing becomes
                // current, false is returned, and the caller leaves the member unchanged. A
                // Hashtable value is cloned before it becomes Current.
                if (value != null)
                {
                    SetCurrent(value is Hashtable ? ((Hashtable)value).Clone() : value);
                }
            }

            return this._hasContent;
        }

        private void ResetCurrent()
        {
            this.Current = null;
            this._hasContent = false;
        }

        private void SetCurrent(object content)
        {
            this.Current = content;
            this._hasContent = true;
        }

        /// <summary>
        /// Guards every conversion path, so a reader with no selected value fails here instead of
        /// converting null.
        /// </summary>
        private void ValidateCurrent()
        {
            if (!this._hasContent)
            {
                throw new Exception(Resources.C1JsonReadJsonTextIsEmpty);
            }
        }

        /// <summary>
        /// Member-level entry point used by ReadCustomizeObject. It resolves the JSON name for the
        /// member through JsonUtility and the setting, and reads a value only when ReadName finds
        /// that name in Parent.
        /// </summary>
        internal static void ReadMember(JsonReader reader, object pd, string name, JsonConverter jctor, object parent)
        {
            Utility.ValidNullParameter(pd, "pd");
            Utility.ValidNullParameter(parent, "parent");

            var jname = JsonUtility.GetSerializedName(pd, name, reader == null ? null : reader.JsonSetting);
            if (reader.ReadName(jname))
            {
                reader.ReadMemberValue(pd, parent, jctor);
            }
        }

        private object ReadMemberValue(Type type, JsonConverter jctor, object existedValue = null)
        {
            Utility.ValidNullParameter(type, "type");
            object value = null;
            this.ValidateCurrent();

            // A converter found by the base class, whether given explicitly, attached to a type or
            // taken from the setting, reads from this reader itself (its Current) and takes over
            // completely. Otherwise the built-in rules in GetValue apply.
            var converter = this.GetConverter(null, existedValue, jctor) as JsonConverter;
            if (converter != null)
            {
                value = converter.Read(this, type, existedValue);
            }
            else
            {
                value = this.GetValue(this.Current, type);
            }

            return value;
        }

        private void ReadMemberValue(object pd, object parent, JsonConverter jctor)
        {
            Utility.ValidNullParameter(pd, "pd");
            Utility.ValidNullParameter(parent, "parent");

            // The member's current value is handed to the converter so that it can fill an
            // existing instance instead of replacing it.
            object existedValue = Utility.GetValue(pd, parent);
            Type type = Utility.GetType(pd);
            this.ValidateCurrent();

            // Unlike the type-only overload, the member is passed so that an attribute on it can
            // choose the converter; the converter's result is then stored through SetValue, which
            // handles dictionary and list members in its own way.
            var converter = this.GetConverter(pd, existedValue, jctor) as JsonConverter;
            if (converter != null)
            {
                object value = converter.Read(this, type, existedValue);
                this.SetValue(pd, parent, value);
                return;
            }

            this.GetValue(this.Current, type, pd, parent);
        }

        private object GetValue(object currentValue, Type type, object pd = null, object parent = null)
        {
            // For a Nullable target a JSON null short-circuits here; any other value is converted
            // as the underlying type, so an int? member given 5 is handled as int.
            if (Utility.IsNullableType(type))
            {
                // A JSON null is written to the member only when there is a member to write.
                // Either way, null is returned.
                if (currentValue == null)
                {
                    if (pd != null && parent != null)
                    {
                        JsonUtility.SetValue(pd, parent, null);
                    }

                    return null as object;
                }

                type = Nullable.GetUnderlyingType(type);
            }

            object value = null;

            // When a member is being filled, its existing value is loaded so that dictionaries,
            // lists and nested objects can be refilled in place instead of recreated.
            if (pd != null && parent != null)
            {
                value = Utility.GetValue(pd, parent);
            }

            // The existing dictionary is reused when there is one, otherwise a new instance of the
            // target type is created. It is cleared and then receives every entry of the parsed
            // Hashtable, so its old entries never survive a read. JSON that is not an object
            // throws.
            if (typeof(IDictionary).IsAssignableFrom(type))
            {
                var dic = value as IDictionary ?? Utility.GetInstance<IDictionary>(type);
                Utility.ValidNullParameter(dic, "type", "Cannot create an instance of " + type.FullName);

                Utility.ValidNullParameter(currentValue as IDictionary, "currentValue", "Invalid type of currentValue.");

                var htTmp = currentValue as IDictionary;
                dic.Clear();
                foreach (DictionaryEntry key in htTmp)
                {
                    dic.Add(key.Key, key.Value);
                }
                  
                if (value == null)
                {
                    value = dic;
                }
            }
            else if (JsonUtility.HasImplementIList(type, value))
            {
                // The item type comes first from CollectionItemTypeAttribute on the target type,
                // then from the array element type, then from the first generic argument, and
                // finally defaults to string. For example int[] gives int and List<Guid> gives
                // Guid.
                Type itemType = null;
                var itemTypeAttribute = Utility.GetAttribute<CollectionItemTypeAttribute>(type);
                JsonConverter itemConverter = null;
                if (itemTypeAttribute != null)
                {
                    itemType = itemTypeAttribute.CollectionItemType;
                    var converterType = itemTypeAttribute.ItemConverterType;
                    if (converterType != null)
                    {
                        itemConverter = Utility.GetInstance<JsonConverter>(converterType, itemTypeAttribute.ItemConverterParameters);
                    }
                }

                if (itemType == null)
                {
                    itemType = type.GetElementType();
                }

                if (itemType == null)
                {
                    itemType = type.GetGenericArguments().FirstOrDefault();
                }

                if (itemType == null)
                {
                    itemType = typeof(string);
                }

                // The parsed value must be a JSON array (a List<object>); a copy is iterated
                // because the loop below overwrites Current.
                Utility.ValidNullParameter(currentValue as List<object>, "currentValue", "Invalid type of currentValue.");
                var listValue = (currentValue as List<object>).ToList();
                var listType = typeof(List<>).MakeGenericType(itemType);
                // An existing non-array list is reused; an existing array cannot grow, so in that
                // case a new List of the item type is created instead.
                var list = (value is Array ? null : value as IList) ?? Utility.GetInstance<IList>(listType);
                Utility.ValidNullParameter(list, "type", "Cannot create an instance of " + type.FullName);

                // Fixed-size lists are not cleared, and adding to one will fail in the loop below.
                if (!list.IsFixedSize)
                {
                    list.Clear();
                }

                // Each element in turn becomes Current and goes through the full member pipeline,
                // so item converters, nested objects and nested lists all apply per element. After
                // the loop Current holds the last element.
                foreach (var item in listValue)
                {
                    this.SetCurrent(item);
                    object subItemValue = ReadMemberValue(itemType, itemConverter);
                    list.Add(subItemValue);
                }

                // Array targets, and members that held an array, get a new array built from the
                // List of itemType, replacing the existing array. Other lists are filled in place
                // and assigned only when none existed.
                if (type.IsArray || value is Array)
                {
                    // ToArray of the generic List gives an array typed by itemType, e.g. a JSON
                    // array of three numbers read as int[] gives an int[] of length 3.
                    value = listType.GetMethod("ToArray").Invoke(list, null);
                }
                else if (value == null)
                {
                    value = list;
                }
            }
            else if (typeof(Enum).IsAssignableFrom(type))
            {
                // Enum conversion is delegated to JsonUtility, which receives the raw parsed
                // value, either a number or a string.
                value = JsonUtility.GetEnumValue(currentValue, type);
            }
            else if (Utility.IsPrimitive(type) || typeof(string).IsAssignableFrom(type) || type == typeof(decimal))
            {
                if (typeof(char) == type)
                {
                    value = currentValue.ToString().ToCharArray()[0];
                }

                try
                {
                    // Convert.ChangeType handles widening and narrowing between the parsed int or
                    // double and the target. For example the parsed int 5 read as long gives 5L,
                    // and 2.0 read as int gives 2; a value that cannot be converted becomes a
                    // FormatException naming the type.
                    value = Convert.ChangeType(currentValue, type);
                }
                catch (Exception)
                {
                    throw new FormatException(string.Format(Resources.C1JsonDeserializeToTypeError, type.FullName));
                }
            }
            else if (type == typeof(Color))
            {
                // Color uses the HTML color converter, which reads from this reader's Current; the
                // member's existing value is passed in.
                value = HtmlColorConverter.Instance.Read(this, type, value);
            }
            else if (type == typeof(TimeSpan))
            {
                TimeSpan resultTime;
                // Only the invariant "c" format is accepted, e.g. "1.02:03:04" is 1 day, 2 hours,
                // 3 minutes and 4 seconds. If parsing fails, value keeps whatever the member held
                // before (or null) and that is written back. A parsed value that is not a string
                // makes the cast throw.
                if (TimeSpan.TryParseExact((string)currentValue, "c", null, out resultTime))
                {
                    value = resultTime;
                }
            }
            else if (type==typeof(object) ||Utility.IsValueType(type))
            {
                // Targets of type object, and value types not matched above, receive the parsed
                // value unchanged, e.g. a Hashtable or a List<object> for object, or the parsed
                // DateTime for a DateTime member.
                value = currentValue;
            }
            else
            {
                // Any other class is filled member by member; an existing instance is filled in
                // place and kept, so only a missing instance is replaced by the newly built one.
                var obj = ReadCustomizeObject(currentValue, type, value);
                if (value == null)
                {
                    value = obj;
                }
            }

            // Writing happens only when both the descriptor and the owner are given; the type-only
            // path just returns the value.
            if (pd != null && parent != null)
            {
                JsonUtility.SetValue(pd, parent, value);
            }

            return value;
        }

        private object ReadCustomizeObject(object jsonValue, Type type, object parent)
        {
            // Fills the existing object when there is one, otherwise creates an instance of the
            // type. Public fields and TypeDescriptor properties are gathered into one list and
            // sorted with the shared comparer, so every member is visited in that comparer's
            // order.
            object result = parent ?? Utility.GetInstance<object>(type);

            List<object> pds = new List<object>();
            pds.AddRange(result.GetType().GetFields());
            foreach (var pd in TypeDescriptor.GetProperties(result))
            {
                pds.Add(pd);
            }

            pds.Sort(MemberComparer.CacheComparer);

            Hashtable ht = jsonValue as Hashtable;
            // When the JSON is not an object, or is an empty one, the instance is returned without
            // any of its members being touched.
            if (ht == null || ht.Count == 0)
            {
                return result;
            }

            // The enclosing object's Parent is saved because the members below may hold nested
            // objects that replace Parent themselves; restoring it afterwards lets the outer
            // object's remaining members still be found.
            var oldParent = this.Parent != null ? this.Parent.Clone() as Hashtable : null;

            this.Parent = ht.Clone() as Hashtable;
           
            foreach (object pd in pds)
            {
                var isDone = false;
                var existedValue = Utility.GetValue(pd, result);
                var memName = Utility.GetName(pd);
                
                // A resolver from the setting that accepts the member's name, existing value and
                // type deserializes that member itself, and the default lookup through ReadMember
                // is skipped for it.
                if (JsonSetting!=null && JsonSetting.Resolver != null &&
                    JsonSetting.Resolver.CanResolve(memName, existedValue, Utility.GetType(pd)))
                {
                    JsonSetting.Resolver.Deserialize(pd, result, this);
                    isDone = true;
                }

                if (!isDone)
                {
                    ReadMember(this, pd, memName, null, result);
                }
            }

            this.Parent = oldParent;
            return result;
        }

        /// <summary>
        /// Stores a converter's result. Dictionary members are refilled in place, list members are
        /// replaced only by an IList value, and any other member is assigned directly.
        /// </summary>
        private void SetValue(object pd, object parent, object value)
        {
            Utility.ValidNullParameter(pd, "pd");
            Utility.ValidNullParameter(parent, "parent");


            Type type = Utility.GetType(pd);
            if (typeof(IDictionary).IsAssignableFrom(type))
            {
                SetIDictionaryValue(pd, parent, value);
                return;
            }
            else if (JsonUtility.HasImplementIList(type, Utility.GetValue(pd, parent)))
            {
                SetIListValue(pd, parent, value);
                return;
            }

            JsonUtility.SetValue(pd, parent, value);
        }

        /// <summary>
        /// The regular expression to match the <see cref="DateTime"/> type text.
        /// </summary>
        private static Regex DateTimeTextReg = new Regex(@"^(\d{4})-(\d{2})-(\d{2})T(\d{2}):(\d{2}):(\d{2}(?:\.\d*)?)(:\d*)?(Z|[\+\-]\d{2}:\d{2}|)$");

        /// <summary>
        /// Reads the specified member name.
        /// </summary>
        /// <param name="allowQuotes">if set to true allow quotes around member name.</param>
        /// <returns>Member name.</returns>
        private string ReadName(bool allowQuotes = true)
        {
            // Reads an object key or a bare literal. With quotes allowed a quoted key is read as a
            // string; with them disallowed a leading quote returns null, which ReadBoolean and
            // ReadNull reject.
            var c = this.PeekNextSignificantCharacter();

            // If quoted then read as string
            if (c == '\"' || c == '\'')
            {
                if (!allowQuotes)
                {
                    return null;
                }

                return this.ReadString();
            }

            var stringBuilder = new StringBuilder();

            // Unquoted text runs over letters, digits and underscores and stops at anything else
            // without consuming it, e.g. "true," yields "true" and leaves the comma. An empty
            // result is possible when the first character is none of these.
            while (true)
            {
                var d = (char)this.Reader.Peek();
                if (d != '_' && !char.IsLetterOrDigit(d))
                {
                    return stringBuilder.ToString();
                }

                this.Reader.Read();
                stringBuilder.Append(d);
            }
        }

        /// <summary>
        /// The member must already hold a dictionary, and that dictionary is cleared and refilled,
        /// so the reference the owner holds stays the same. A value that is not a dictionary is
        /// ignored.
        /// </summary>
        private static void SetIDictionaryValue(object pd, object parent, object value)
        {
            if (!(value is IDictionary))
            {
                return;
            }

            var pv = Utility.GetValue(pd, parent);
            var original = pv as IDictionary;
            Utility.ValidNullParameter(pv, "The value of the dictionary");
            original.Clear();
            foreach (DictionaryEntry item in value as IDictionary)
            {
                original.Add(item.Key, item.Value);
            }
        }

        /// <summary>
        /// A value that is not an IList is ignored, leaving the member as it was.
        /// </summary>
        private static void SetIListValue(object pd, object parent, object value)
        {
            if (!(value is IList))
            {
                return;
            }

            JsonUtility.SetValue(pd, parent, value);
        }

        /// <summary>
        /// Reads json value.
        /// </summary>
        /// <returns>Json value.</returns>
        private object ReadJsonValue()
        {
            object value = null;
            var nullreturn = false;
            // The first non-whitespace character chooses the kind of value, and its reader
            // consumes it. Nothing in this method checks for input left after the value, so
            // trailing text is not read.
            var c = this.PeekNextSignificantCharacter();
            switch (c)
            {
                case '[':
                    value = this.ReadArray();
                    break;
                case '{':
                    value = this.ReadHashtable();
                    break;
                case '\"':
                case '\'':
                    var text = this.ReadString();
                    if (text == "@")
                    {
                        value = text;
                    }

                    // try parse to datetime
                    try
                    {
                        // Quoted text in the round-trip layout, such as a date and time with
                        // optional fractional seconds and an optional zone, becomes a DateTime.
                        // All other text stays a string.
                        var match = DateTimeTextReg.Match(text);
                        if (match.Success)
                        {
                            var resultTime = DateTime.Parse(text);

                            // correct time
                            if (match.Groups[8].Value.ToLower() == "z")
                            {
                                resultTime = resultTime.ToUniversalTime();
                            }

                            value = resultTime;
                        }
                    }
                    catch (ArgumentException)
                    {
                    }

                    if (value == null)
                    {
                        value = text;
                    }

                    break;
                default:
                    // A number may start with a digit, a minus sign or a dot, e.g. ".5"; a leading
                    // plus sign is not accepted here.
                    if (char.IsDigit(c) || c == '-' || c == '.')
                    {
                        value = this.ReadNumber();
                    }
                    else if (c == 't' || c == 'f')
                    {
                        value = this.ReadBoolean();
                    }
                    else if (c == 'n')
                    {
                        this.ReadNull();
                        // The flag marks a genuine JSON null, so it is not mistaken below for an
                        // unrecognized character.
                        nullreturn = true;
                    }

                    break;
            }

            // A null value without the flag means no case matched, e.g. a stray "," or "}" where a
            // value was expected.
            if (value == null && !nullreturn)
            {
                throw new FormatException(Resources.C1JsonReadInvalidJsonText);
            }

            return value;
        }

        /// <summary>
        /// Reads a hashtable.
        /// </summary>
        /// <returns>The hashtable.</returns>
        private Hashtable ReadHashtable()
        {
            // Consumes the opening brace. Keys may be quoted with either quote mark or left bare;
            // a repeated key keeps its last value.
            var hashtable = new Hashtable();
            this.Reader.Read();

            var moveNext = true;
            while (moveNext)
            {
                char c = this.PeekNextSignificantCharacter();
                switch (c)
                {
                    case '\0':
                        throw new FormatException(string.Format(Resources.C1JsonReadUnterminatedLiteral, "object"));
                    case '}':
                        this.Reader.Read();
                        moveNext = false;
                        break;
                    default:
                        // After the first entry each key must be preceded by a comma, so "{a:1
                        // b:2}" throws. A trailing comma in "{a:1,}" reads an empty key and then
                        // throws because "}" is not ":".
                        if (hashtable.Count != 0)
                        {
                            if (c != ',')
                            {
                                throw new FormatException(string.Format(Resources.C1JsonReadInvalidLiteral, "object"));
                            }

                            this.Reader.Read();
                        }

                        string name = this.ReadName(true);
                        c = this.PeekNextSignificantCharacter();
                        if (c != ':')
                        {
                            throw new FormatException(Resources.C1JsonReadUnexpectedLiteral);
                        }

                        this.Reader.Read();
                        object value = this.ReadJsonValue();

                        hashtable[name] = value;
                        break;
                }
            }

            return hashtable;
        }

        /// <summary>
        /// Peeks the next significant character.
        /// </summary>
        /// <returns>The character.</returns>
        private char PeekNextSignificantCharacter()
        {
            // Skips whitespace by consuming it and returns the next character without consuming
            // it; a '\0' character stops the loop and is returned.
            var c = (char)this.Reader.Peek();
            while (c != '\0' && char.IsWhiteSpace(c))
            {
                this.Reader.Read();
                c = (char)this.Reader.Peek();
            }

            return c;
        }

        /// <summary>
        /// Reads an array.
        /// </summary>
        /// <returns>The array.</returns>
        private object ReadArray()
        {
            // Consumes the opening bracket and collects elements until the closing bracket. Each
            // element after the first must follow a comma, so "[1 2]" throws; an empty slot such
            // as "[1,,2]" fails in ReadJsonValue.
            var value = new List<object>();
            this.Reader.Read();

            while (true)
            {
                char c = this.PeekNextSignificantCharacter();
                switch (c)
                {
                    case '\0':
                        throw new FormatException(string.Format(Resources.C1JsonReadUnterminatedLiteral, "array"));
                    case ']':
                        this.Reader.Read();
                        return value;
                }

                if (value.Count != 0)
                {
                    if (c != ',')
                    {
                        throw new FormatException(string.Format(Resources.C1JsonReadInvalidLiteral, "array"));
                    }

                    this.Reader.Read();
                }

                var element = this.ReadJsonValue();
                value.Add(element);
            }
        }

        /// <summary>
        /// Reads a string.
        /// </summary>
        /// <returns>The string.</returns>
        private string ReadString()
        {
            // The opening quote, single or double, is consumed and remembered, and only that same
            // quote ends the string, so "it's" inside double quotes keeps its apostrophe.
            var c = (char)this.Reader.Read();
            var builder = new StringBuilder();
            var escochar = false;

            while (true)
            {
                var next = this.Reader.Read();
                // Running out of input, or meeting a '\0' character, before the closing quote
                // throws the unterminated-string error.
                if (next < 0 || next == '\0')
                {
                    throw new FormatException(string.Format(Resources.C1JsonReadUnterminatedLiteral, "string"));
                }

                var d = (char)next;

                if (escochar)
                {
                    switch (d)
                    {
                        case 'n':
                            builder.Append('\n');
                            break;
                        case 'r':
                            builder.Append('\r');
                            break;
                        case 't':
                            builder.Append('\t');
                            break;
                        case 'b':
                            builder.Append('\b');
                            break;
                        case 'f':
                            builder.Append('\f');
                            break;
                        case 'u':
                            var hex = new char[4];
                            if (this.Reader.ReadBlock(hex, 0, 4) != 4)
                            {
                                throw new FormatException(string.Format(Resources.C1JsonReadUnterminatedLiteral, "string"));
                            }

                            builder.Append((char)int.Parse(new string(hex), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
                            break;
                        default:
                            // Any other escaped character is kept as itself, so \" gives " and \\
                            // gives \.
                            builder.Append(d);
                            break;
                    }

                    escochar = false;
                }
                else
                {
                    if (d == '\\')
                        escochar = true;
                    else
                    {
                        if (d == c)
                        {
                            return builder.ToString();
                        }

                        builder.Append(d);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the number.
        /// </summary>
        /// <returns>Number.</returns>
        private object ReadNumber()
        {
            // The first character has already been checked by the caller. The loop accepts digits,
            // '.', 'e', 'E', '+' and '-' in any order, and the parse below decides whether the
            // text is valid.
            var c = (char)this.Reader.Read();
            var stringBuilder = new StringBuilder();
            var isdot = c == '.';
            stringBuilder.Append(c);

            while (true)
            {
                c = this.PeekNextSignificantCharacter();
                if (!char.IsDigit(c) && (c != '.' && c != 'e' && c != 'E' && c != '+' && c != '-'))
                {
                    break;
                }

                isdot = isdot || c == '.';
                this.Reader.Read();
                stringBuilder.Append(c);
            }

            var text = stringBuilder.ToString();
            // Text without a dot is tried as an int first. Exponents or values outside the int
            // range fall through to double: "1e3" gives 1000.0 and "3000000000" gives
            // 3000000000.0.
            if (!isdot)
            {
                int num = 0;
                if (int.TryParse(text, out num))
                {
                    return num;
                }

                isdot = true;
            }

            if (isdot)
            {
                double num2 = 0.0;
                // Parsing uses the invariant culture, so the dot is always the decimal separator
                // whatever the current culture. Text TryParse rejects goes to double.Parse, which
                // throws a FormatException for it.
                if (double.TryParse(text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out num2))
                {
                    return num2;
                }

                num2 = double.Parse(text, CultureInfo.InvariantCulture);
                return num2;
            }

            throw new FormatException(string.Format(Resources.C1JsonReadInvalidLiteral, "numeric"));
        }

        /// <summary>
        /// Reads the boolean.
        /// </summary>
        /// <returns>Boolean value.</returns>
        private bool ReadBoolean()
        {
            // Only the exact lowercase words are accepted; "True" or "fals" throws the invalid
            // boolean error.
            var name = this.ReadName(false);
            if (name != null)
            {
                if (name.Equals("true", StringComparison.Ordinal))
                {
                    return true;
                }

                if (name.Equals("false", StringComparison.Ordinal))
                {
                    return false;
                }
            }

            throw new FormatException(string.Format(Resources.C1JsonReadInvalidLiteral, "boolean"));
        }

        /// <summary>
        /// Reads the null.
        /// </summary>
        private void ReadNull()
        {
            // Only the exact lowercase word "null" is accepted, and nothing is returned;
            // ReadJsonValue supplies the null itself.
            var text = this.ReadName(false);
            if (text == null || !text.Equals("null", StringComparison.Ordinal))
            {
                throw new FormatException(string.Format(Resources.C1JsonReadInvalidLiteral, "null"));
            }
        }

        /// <summary>
        ///  Releases all resources used by the JsonReader.
        /// </summary>
        public override void Dispose()
        {
            // Disposes the TextReader passed to the constructor and clears the current value and
            // Parent, so any read after this fails the content check.
            this.Reader.Dispose();
            ResetCurrent();
            Parent = null;
            base.Dispose();
        }
    }
}
