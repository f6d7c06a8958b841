/*
 * Writes JSON text to a TextWriter: callers open object and array scopes, write names and values
 * into them, and close each scope in reverse order. A stack of Scope records tracks the open
 * containers and how many members each has received, so that commas and closing brackets come out
 * right. WriteValue(object) dispatches on the runtime type. Arbitrary objects are serialized
 * through their type-descriptor properties that carry a JsonAttribute. URL-like properties are
 * resolved through the optional IUrlResolutionService before they are written. String content
 * passes through QuoteJScriptString before it is wrapped in double quotes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using C1.Web.UI.Interfaces;

namespace C1.Web.UI.Utils.Json
{
    /// <summary>
    /// A caller must pair every StartArrayScope or StartObjectScope with one EndScope. Inside an
    /// object scope, each value must be preceded by WriteName.
    /// </summary>
    internal sealed class JsonWriter
    {
        /// <summary>
        /// Innermost open container on top; its ObjectCount decides whether the next member needs a
        /// leading comma.
        /// </summary>
        private Stack<Scope> _scopes;
        private IndentedTextWriter _writer;
        private IUrlResolutionService _urlResolutionService;

        internal static readonly DateTime MinDate = DateTime.MinValue;

        public JsonWriter(TextWriter writer, IUrlResolutionService urlResolutionService)
        {
            _writer = new IndentedTextWriter(writer, true);
            _scopes = new Stack<Scope>();
            _urlResolutionService = urlResolutionService;
        }

        /// <summary>
        /// Closes the innermost scope. It throws InvalidOperationException when none is open, so an
        /// extra EndScope fails instead of writing a stray bracket.
        /// </summary>
        public void EndScope()
        {
            if (_scopes.Count == 0)
            {
                throw new InvalidOperationException("No active scope to end.");
            }
            
            // The newline is written before the indent drops. The closing bracket therefore sits
            // on its own line, one level shallower than the members.
            _writer.WriteLine();
            _writer.Indent--;

            Scope scope = _scopes.Pop();
            switch (scope.Type)
            {
                case ScopeType.Array:
                    _writer.Write("]");
                    break;
                case ScopeType.Object:
                    _writer.Write("}");
                    break;
                default:
                    Debug.Assert(false, "Unknown scope type.");
                    break;
            }
        }

        /// <summary>
        /// Escapes a string for use between double quotes. Null or empty input yields an empty
        /// string. A string with nothing to escape is returned as the same instance, without
        /// copying.
        /// </summary>
        private static string QuoteJScriptString(string s)
        {
            if (String.IsNullOrEmpty(s))
            {
                return String.Empty;
            }

            // The builder is created only at the first character that needs escaping. lastEmit
            // marks the start of the current run of plain characters, and unprocessedCount is that
            // run's length, so plain text is copied in runs rather than one character at a time.
            StringBuilder builder = null;
            int lastEmit = 0;
            int unprocessedCount = 0;
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                // When a special character is met, the plain run before it is flushed to the
                // builder first. After that, the run restarts just past this character.
                if (c == '\'' || c == '\\' || c == '\n' || c == '\r' || c == '\t' || c == '\"' || c < ' ' || c > 127)
                {
                    if (builder == null)
                    {
                        builder = new StringBuilder(s.Length + 6);
                    }
                    if (unprocessedCount > 0)
                    {
                        builder.Append(s, lastEmit, unprocessedCount);
                    }
                    lastEmit = i + 1;
                    unprocessedCount = 0;
                }
                // Each switch case other than the plain-character default runs only after the
                // check above has created the builder. Example: for a"b, 'a' makes the count 1;
                // the quote flushes "a" and appends \"; 'b' starts a new run that is flushed after
                // the loop, giving a\"b.
                switch (c)
                {
                    case '\'':
                        builder.Append("'");
                        break;
                    case '\\':
                        builder.Append(@"\\");
                        break;
                    case '\t':
                        builder.Append(@"\t");
                        break;
                    case '\n':
                        builder.Append(@"\n");
                        break;
                    case '\r':
                        builder.Append(@"\r");
                        break;
                    case '\"':
                        builder.Append("\\\"");
                        break;
                    default:
                        if ((c < ' ') || (c > 127))
                        {
                            builder.AppendFormat(CultureInfo.InvariantCulture, "\\u{0:x4}", (int)c);
                        }
                        else
                        {
                            unprocessedCount++;
                        }
                        break;
                }
            }
            string str = s;
            // A null builder means no character needed escaping.
            if (builder == null)
            {
                return str;
            }
            // Flushes the trailing plain run that follows the last escaped character.
            if (unprocessedCount > 0)
            {
                builder.Append(s, lastEmit, unprocessedCount);
            }
            return builder.ToString();
        }

        public void StartArrayScope()
        {
            StartScope(ScopeType.Array);
        }

        public void StartObjectScope()
        {
            StartScope(ScopeType.Object);
        }

        /// <summary>
        /// Opens a nested container. In an array parent, a comma comes first unless this is the
        /// parent's first element. In an object parent, WriteName has already written the comma and
        /// the key.
        /// </summary>
        private void StartScope(ScopeType type)
        {
            if (_scopes.Count != 0)
            {
                Scope parentScope = _scopes.Peek();

                if (parentScope.Type == ScopeType.Array)
                {
                    if (parentScope.ObjectCount != 0)
                    {
                        _writer.Write(", ");
                    }
                }
                // The parent's count is raised for object parents too. The count is only ever
                // compared with zero, so the extra increment after WriteName's own does not change
                // the output.
                parentScope.ObjectCount++;
            }

            Scope scope = new Scope(type);
            _scopes.Push(scope);

            switch (type)
            {
                case ScopeType.Array:
                    _writer.Write("[");
                    break;
                case ScopeType.Object:
                    _writer.Write("{");
                    break;
            }

            _writer.Indent++;
            _writer.WriteLine();
        }

        /// <summary>
        /// Writes one scalar token. Commas are handled here only for array parents; in object
        /// scopes WriteName places them. The text is written as given, so callers must escape it
        /// beforehand when quotes is true.
        /// </summary>
        private void WriteCore(string text, bool quotes)
        {
            if (_scopes.Count != 0)
            {
                Scope parentScope = _scopes.Peek();

                if (parentScope.Type == ScopeType.Array)
                {
                    if (parentScope.ObjectCount != 0)
                    {
                        _writer.Write(", ");
                    }
                    parentScope.ObjectCount++;
                }
            }

            if (quotes)
            {
                _writer.Write('"');
            }
            _writer.Write(text);
            if (quotes)
            {
                _writer.Write('"');
            }
        }

        /// <summary>
        /// Writes a key followed by a colon. It requires an open object scope and throws on a null
        /// or empty name. The name is written without passing through QuoteJScriptString.
        /// </summary>
        public void WriteName(string name)
        {
            if (String.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }
            if (_scopes.Count == 0)
            {
                throw new InvalidOperationException("No active scope to write into.");
            }
            if (_scopes.Peek().Type != ScopeType.Object)
            {
                throw new InvalidOperationException("Names can only be written into Object scopes.");
            }

            Scope scope = _scopes.Peek();

            // A comma separates this key from the previous member; the first key of an object gets
            // none.
            if (scope.Type == ScopeType.Object)
            {
                if (scope.ObjectCount != 0)
                {
                    _writer.Write(", ");
                }
                scope.ObjectCount++;
            }
            _writer.Write("\"");
            _writer.Write(name);
            _writer.Write("\"");
            _writer.Write(": ");
        }

        #region write values

        public void WriteValue(bool value)
        {
            WriteCore(value ? "true" : "false", false);
        }

        /// <summary>
        /// A null or empty collection is written as [] without opening a scope.
        /// </summary>
        public void WriteValue(ICollection items)
        {
            if (items == null || items.Count == 0)
            {
                WriteCore("[]", false);
                return;
            }

            StartArrayScope();
            foreach (object item in items)
            {
                // Items that implement IJsonEmptiable and report IsEmpty are left out. Null items
                // are written as null.
                IJsonEmptiable emptiable = item as IJsonEmptiable;
                if (emptiable == null || !emptiable.IsEmpty)
                {
                    WriteValue(item);
                }
            }
            EndScope();
        }

        /// <summary>
        /// A null or empty dictionary is written as {} without opening a scope.
        /// </summary>
        public void WriteValue(IDictionary record)
        {
            if (record == null || record.Count == 0)
            {
                WriteCore("{}", false);
                return;
            }

            StartObjectScope();
            foreach (DictionaryEntry item in record)
            {
                // Every key must be a non-empty string. Any other key throws ArgumentException,
                // and whatever was already written for this object stays in the output.
                string key = item.Key as string;
                if (String.IsNullOrEmpty(key))
                {
                    throw new ArgumentException("Key of unsupported type contained in Hashtable.");
                }

                // Entries whose value is an empty IJsonEmptiable are skipped along with their key.
                IJsonEmptiable emptiable = item.Value as IJsonEmptiable;
                if (emptiable == null || !emptiable.IsEmpty)
                {
                    WriteName(key);
                    WriteValue(item.Value);
                }
            }
            EndScope();
        }

        /// <summary>
        /// Builds a zero-padded, quoted timestamp: year, month and day joined by hyphens, then T,
        /// then hour, minute, second and millisecond joined by colons, then Z. The DateTime is used
        /// as given, with no conversion of its Kind.
        /// </summary>
        public void WriteValue(DateTime dateTime)
        {
            string jsonString = FillByZero(dateTime.Year, 4) + "-" + FillByZero(dateTime.Month, 2) +"-"+ FillByZero(dateTime.Day, 2) 
                + "T" + FillByZero(dateTime.Hour, 2) + ":" + FillByZero(dateTime.Minute, 2) + ":" + FillByZero(dateTime.Second, 2) + ":" + FillByZero(dateTime.Millisecond, 3) + 'Z';

            WriteCore(jsonString, true);
        }

        /// <summary>
        /// Left-pads the decimal text of val with zeros up to k characters. For example, val 7 with
        /// k 2 gives "07". Longer text is left as it is, so 12345 with k 4 stays "12345".
        /// </summary>
        private string FillByZero(int val, int k)
        {
            string value = val.ToString();

            while (value.Length < k)
            {
                value = "0" + value;
            }

            return value;
        }

        public void WriteValue(int value)
        {
            WriteCore(value.ToString(CultureInfo.InvariantCulture), false);
        }

        /// <summary>
        /// Enums are written as their integer value, not their name.
        /// </summary>
        public void WriteValue(Enum value)
        {
            int enumValue = Convert.ToInt32(value);
            WriteCore(enumValue.ToString(CultureInfo.InvariantCulture), false);
        }

        /// <summary>
        /// Null becomes the literal null. The type tests run in order, so the first match wins.
        /// </summary>
        public void WriteValue(object o)
        {
            if (o == null)
            {
                WriteCore("null", false);
                return;
            }
            
            if (o is bool)
            {
                WriteValue((bool)o);
            }
            else if (o is int)
            {
                WriteValue((int)o);
            }
            else if (o is float)
            {
                WriteValue((float)o);
            }
            else if (o is double)
            {
                WriteValue((double)o);
            }
            else if (o is DateTime)
            {
                WriteValue((DateTime)o);
            }
            else if (o is string)
            {
                WriteValue((string)o);
            }
            else if (o is char)
            {
                WriteValue((char)o);
            }
            else if (o is Unit)
            {
                // An empty Unit is written as an empty string; any other Unit as its text form,
                // such as "10px".
                WriteValue(((Unit)o).IsEmpty ? "" : ((Unit)o).ToString());
            }
            else if (o is IDictionary)
            {
                // IDictionary is tested before ICollection, which matters because a dictionary
                // type such as Hashtable is also a collection. Without this order it would be
                // written as an array of entries.
                WriteValue((IDictionary)o);
            }
            else if (o is ICollection)
            {
                WriteValue((ICollection)o);
            }
            else if (o is Enum)
            {
                WriteValue((Enum)o);
            }
            else if (o is Color)
            {
                WriteValue((Color)o);
            }
            else
            {
                // Any other type is written as an object built from the properties TypeDescriptor
                // reports. Only those marked with a JsonAttribute whose IsSerializableToJson is
                // true are included.
                StartObjectScope();

                PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(o);

                foreach (PropertyDescriptor descriptor in properties)
                {
                    JsonAttribute jsonAttribute = (JsonAttribute)descriptor.Attributes[typeof(JsonAttribute)];
                    if (jsonAttribute != null && jsonAttribute.IsSerializableToJson)
                    {
                        object value = descriptor.GetValue(o);
                        IJsonEmptiable emptiable = value as IJsonEmptiable;
                        // Without IsSkipIfEmpty, the property is always written, null included.
                        // With it, the property is dropped when its value is null, matches the
                        // attribute's EmptyValue, or is an empty IJsonEmptiable.
                        if (!jsonAttribute.IsSkipIfEmpty || (value != null
                            && !CompareObjectWithEmptyValue(value, jsonAttribute.EmptyValue)
                            && (emptiable == null || !emptiable.IsEmpty)))
                        {
                            if (_urlResolutionService != null && value != null)
                            {
                                EditorAttribute editorAttribute = (EditorAttribute)descriptor.Attributes[typeof(EditorAttribute)];
                                UrlPropertyAttribute urlPropertyAttribute = (UrlPropertyAttribute)descriptor.Attributes[typeof(UrlPropertyAttribute)];
                                // A property counts as a URL if its editor type name contains
                                // ImageUrlEditor or it carries UrlPropertyAttribute. Its value is
                                // then replaced by the resolved client URL string, so it is
                                // written as a string whatever its original type.
                                if ((editorAttribute != null && editorAttribute.EditorTypeName.IndexOf("ImageUrlEditor") != -1) ||
                                    urlPropertyAttribute != null)
                                {
                                    value = _urlResolutionService.ResolveClientUrl(value.ToString());
                                }
                            }
                            WriteName(descriptor.Name);
                            WriteValue(value);
                        }
                    }
                }

                EndScope();
            }
        }

        /// <summary>
        /// Decides whether a property value equals the EmptyValue given in its JsonAttribute.
        /// Paired types compare by value, and enums compare by their integer value.
        /// </summary>
        private bool CompareObjectWithEmptyValue(object valObj, object emptyValObj)
        {
            if (valObj is bool && emptyValObj is bool)
                return ((bool)valObj == (bool)emptyValObj);
            if (valObj is int && emptyValObj is int)
                return ((int)valObj == (int)emptyValObj);
            if (valObj is float && emptyValObj is float)
                return (float)valObj == (float)emptyValObj;
            if (valObj is DateTime && emptyValObj is DateTime)
                return ((DateTime)valObj == (DateTime)emptyValObj);
            if (valObj is string && emptyValObj is string)
                return ((string)valObj == (string)emptyValObj);
            if (valObj is Enum && emptyValObj is Enum)
            {
                int valInt = Convert.ToInt32(valObj);
                int valWInt = Convert.ToInt32(emptyValObj);
                return (valInt == valWInt);
            }
            // A Color is compared with a Color, with a string converted through
            // C1WebColorConverter, or, for any other empty value, by whether the color is empty.
            if (valObj is Color)
            {
                if (emptyValObj is Color)
                {
                    Color valWCol = (Color)valObj;
                    return valWCol.Equals((Color)emptyValObj);
                }
                else
                {
                    string emptyObjectStr = emptyValObj as string;
                    if (emptyObjectStr != null)
                    {
                        Color newVal = C1WebColorConverter.ToColor(emptyObjectStr);
                        return ((Color)valObj).Equals(newVal);
                    }

                    else
                    {
                        return ((Color)valObj).IsEmpty;
                    }
                }
            }

            // An empty string counts as a match for an empty Unit. Otherwise the string is parsed
            // as a Unit and compared, so "10px" matches a Unit of 10 pixels.
            if (valObj is Unit && emptyValObj is string)
            {
                string emptyValuStr = (string)emptyValObj;
                if (emptyValuStr == "")
                {
                    if (((Unit)valObj).IsEmpty)
                    {
                        return true;
                    }
                }
                Unit emptyVal = Unit.Parse(emptyValuStr);
                return emptyVal.Equals((Unit)valObj);
            }

            // Other pairs fall back to reference equality on the boxed objects. They match only
            // when both refer to the same object, or when both are null.
            return (valObj == emptyValObj);
        }

        public void WriteValue(float value)
        {
            WriteCore(value.ToString(CultureInfo.InvariantCulture), false);
        }

        public void WriteValue(double value)
        {
            WriteCore(value.ToString(CultureInfo.InvariantCulture), false);
        }

        /// <summary>
        /// A char is written as a one-character quoted string, escaped the same way as any other
        /// string.
        /// </summary>
        public void WriteValue(char ch)
        {
            WriteCore(QuoteJScriptString(ch.ToString()), true);
        }

        public void WriteValue(string s)
        {
            if (s == null)
            {
                WriteCore("null", false);
                return;
            }

            WriteCore(QuoteJScriptString(s), true);
        }

        /// <summary>
        /// A color is written as a quoted string in the hex form produced by C1WebColorConverter.
        /// </summary>
        public void WriteValue(Color c)
        {
            WriteCore(QuoteJScriptString(C1WebColorConverter.ToStringHexColor(c)), true);
        }

        #endregion

        #region class Scope

        private enum ScopeType
        {
            Array,
            Object
        }

        /// <summary>
        /// Tracks one open container. ObjectCount is only tested against zero, to decide whether a
        /// comma must come before the next member.
        /// </summary>
        private sealed class Scope
        {
            private int _objectCount;
            private ScopeType _type;

            public Scope(ScopeType type)
            {
                _type = type;
            }

            public int ObjectCount
            {
                get
                {
                    return _objectCount;
                }
                set
                {
                    _objectCount = value;
                }
            }

            public ScopeType Type
            {
                get
                {
                    return _type;
                }
            }
        }

        #endregion
    }
}
