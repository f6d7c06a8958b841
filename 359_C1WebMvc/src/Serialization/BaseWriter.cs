using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace C1.Web.Mvc.Serialization
{
    /// <summary>
    /// Walks a value (simple, dictionary, collection or object with its public members) and hands each piece to the
    /// output-specific writer (JsonWriter) through the virtual members below; written from its callers.
    /// </summary>
    public abstract class BaseWriter : IDisposable
    {
        internal sealed class Scope
        {
            public Scope(object obj, ScopeType type)
            {
                Object = obj;
                Type = type;
            }

            public object Object { get; private set; }

            public ScopeType Type { get; private set; }

            // The members, entries or items written so far in this scope.
            public int ObjectCount { get; set; }
        }

        private readonly Stack<Scope> _scopes = new Stack<Scope>();

        protected BaseWriter(IContext context, AttributeHelper attributeHelper, TextWriter writer)
        {
            Context = context;
            AttributeHelper = attributeHelper;
            Writer = writer;
        }

        public IContext Context { get; private set; }

        public ISetting Setting
        {
            get { return Context == null ? null : Context.Setting; }
        }

        internal AttributeHelper AttributeHelper { get; private set; }

        internal TextWriter Writer { get; private set; }

        internal Stack<Scope> Scopes
        {
            get { return _scopes; }
        }

        public void WriteText(string text)
        {
            Writer.Write(text);
        }

        internal void WriteRawText(string text, bool quoted)
        {
            Writer.Write(quoted ? "\"" + text + "\"" : text);
        }

        #region scopes
        internal void StartScope(object obj, ScopeType type)
        {
            _scopes.Push(new Scope(obj, type));
        }

        internal void EndScope()
        {
            CheckScopes();
            _scopes.Pop();
        }

        internal void CheckScopes()
        {
            if (_scopes.Count == 0)
            {
                throw new InvalidOperationException();
            }
        }

        // Opens the current scope in the output.
        internal void OnBeginningWrite()
        {
            CheckScopes();
            switch (_scopes.Peek().Type)
            {
                case ScopeType.IDictionary:
                    StartWriteDictionary();
                    break;
                case ScopeType.IEnumerable:
                    StartWriteCollection();
                    break;
                default:
                    StartWriteComplex();
                    break;
            }
        }

        // Closes the current scope in the output.
        internal void OnWriteEnded()
        {
            CheckScopes();
            switch (_scopes.Peek().Type)
            {
                case ScopeType.IDictionary:
                    EndWriteDictionary();
                    break;
                case ScopeType.IEnumerable:
                    EndWriteCollection();
                    break;
                default:
                    EndWriteComplex();
                    break;
            }
        }
        #endregion

        #region converters
        // The converter given, else the one that the member's or the value's class attribute names.
        internal BaseConverter GetConverter(object memberInfo, object value, BaseConverter converter)
        {
            if (converter != null)
            {
                return converter;
            }
            var attr = AttributeHelper == null ? null : AttributeHelper.GetConverterAttribute(memberInfo, value);
            if (attr == null || attr.ConverterType == null)
            {
                return null;
            }
            return Utility.GetInstance<BaseConverter>(attr.ConverterType, attr.ConverterParameters);
        }

        // The first converter of the setting that takes the value's type.
        internal BaseConverter GetFirstConverter(object memberInfo, object value)
        {
            if (Setting == null)
            {
                return null;
            }
            var type = value != null ? value.GetType() : Utility.GetType(memberInfo);
            if (type == null)
            {
                return null;
            }
            return Setting.Converters.FirstOrDefault(c => c.CanConvert(type, Context));
        }
        #endregion

        #region values
        internal void WriteMemberValueWithScope(object value, object memberInfo, BaseConverter converter = null)
        {
            if (converter != null)
            {
                converter.WriteValue(this, value, Context);
                return;
            }
            if (value == null)
            {
                WriteNull();
                return;
            }
            if (value is DBNull)
            {
                WriteDBNull();
                return;
            }
            if (WriteSimple(value))
            {
                return;
            }
            var culture = value as CultureInfo;
            if (culture != null)
            {
                WriteCultureInfo(culture);
                return;
            }

            var dictionary = value as IDictionary;
            if (dictionary != null)
            {
                StartScope(value, ScopeType.IDictionary);
                StartWriteDictionary();
                foreach (DictionaryEntry entry in dictionary)
                {
                    WriteDictionaryEntry(entry, value, memberInfo);
                }
                EndWriteDictionary();
                EndScope();
                return;
            }

            var collection = value as IEnumerable;
            if (collection != null)
            {
                StartScope(value, ScopeType.IEnumerable);
                StartWriteCollection();
                foreach (var item in collection)
                {
                    WriteCollectionItem(item, value, memberInfo);
                }
                EndWriteCollection();
                EndScope();
                return;
            }

            StartScope(value, ScopeType.Complex);
            StartWriteComplex();
            foreach (var member in GetMembers(value))
            {
                if (!ShouldSerialize(member, value))
                {
                    continue;
                }
                var nameAttr = AttributeHelper == null ? null : AttributeHelper.GetNameAttribute(member, null);
                var name = nameAttr != null && !string.IsNullOrEmpty(nameAttr.Name) ? nameAttr.Name : Utility.GetName(member);
                WriteMemberInfoWithSettings(name, Utility.GetValue(member, value), member);
            }
            EndWriteComplex();
            EndScope();
        }

        private bool WriteSimple(object value)
        {
            if (value is string) WriteSimpleValue((string)value);
            else if (value is char) WriteSimpleValue((char)value);
            else if (value is int) WriteSimpleValue((int)value);
            else if (value is float) WriteSimpleValue((float)value);
            else if (value is double) WriteSimpleValue((double)value);
            else if (value is Enum) WriteSimpleValue((Enum)value);
            else if (value is DateTime) WriteSimpleValue((DateTime)value);
            else if (value is decimal) WriteSimpleValue((decimal)value);
            else if (value is bool) WriteSimpleValue((bool)value);
            else if (value is TimeSpan) WriteSimpleValue((TimeSpan)value);
            else if (value is Guid || value is Uri) WriteSimpleValue(value.ToString());
            else if (value is System.Drawing.Color) WriteColor((System.Drawing.Color)value);
            else if (value.GetType().IsPrimitive) WriteOtherSimples(value);
            else return false;
            return true;
        }

        // Writes one member: the name a resolver of the setting gives it (or its own), then its value through the
        // converter that the resolver, the attributes or the setting name.
        internal void WriteMemberInfoWithSettings(string name, object value, object memberInfo)
        {
            BaseConverter resolved = null;
            if (Setting != null)
            {
                var type = Utility.GetType(memberInfo) ?? (value == null ? null : value.GetType());
                foreach (var resolver in Setting.Resolvers)
                {
                    if (resolver.CanResolve(name, value, type, Context))
                    {
                        name = resolver.ResolvePropertyName(name, value, type, Context) ?? name;
                        resolved = resolver.ResolveConverter(name, value, type, Context);
                        break;
                    }
                }
            }
            var converter = GetConverter(memberInfo, value, resolved) ?? GetFirstConverter(memberInfo, value);
            // dictionary keys are written as they are
            WriteMemberName(memberInfo == null ? name : GetFormattedMemberName(name), value, memberInfo);
            WriteMemberValueWithScope(value, memberInfo, converter);
            CheckScopes();
            Scopes.Peek().ObjectCount++;
        }
        #endregion

        #region members
        internal virtual List<object> GetMembers(object value)
        {
            var type = value.GetType();
            var members = new List<object>();
            members.AddRange(type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0));
            members.AddRange(type.GetFields(BindingFlags.Public | BindingFlags.Instance));
            return members;
        }

        internal virtual bool ShouldSerialize(object memberInfo, object parent)
        {
            if (HasIgnoreAttribute(memberInfo, parent))
            {
                return false;
            }
            // the ShouldSerialize{Name}() method of the class decides first, as in System.ComponentModel
            var method = parent.GetType().GetMethod("ShouldSerialize" + Utility.GetName(memberInfo),
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (method != null && method.ReturnType == typeof(bool))
            {
                return (bool)method.Invoke(parent, null);
            }
            return ShouldSerializeDefaultValue(memberInfo, parent) || !IsDefaultValue(memberInfo, parent);
        }

        internal virtual bool HasIgnoreAttribute(object memberInfo, object parent)
        {
            return AttributeHelper != null && AttributeHelper.GetIgnoreAttribute(memberInfo, parent) != null;
        }

        // Whether a member that holds its default value is written all the same.
        internal virtual bool ShouldSerializeDefaultValue(object memberInfo, object parent)
        {
            return false;
        }

        // The value of the member's DefaultValueAttribute, else null, is its default.
        private static bool IsDefaultValue(object memberInfo, object parent)
        {
            var value = Utility.GetValue(memberInfo, parent);
            var attr = Utility.GetAttribute<DefaultValueAttribute>(memberInfo);
            if (attr == null)
            {
                return value == null;
            }
            var defaultValue = attr.Value;
            if (value == null || defaultValue == null)
            {
                return value == null && defaultValue == null;
            }
            if (defaultValue.GetType() != value.GetType() && defaultValue is IConvertible && value is IConvertible && !(value is Enum))
            {
                try
                {
                    defaultValue = Convert.ChangeType(defaultValue, value.GetType(), CultureInfo.InvariantCulture);
                }
                catch (Exception e) when (e is InvalidCastException || e is FormatException || e is OverflowException)
                {
                    return false;
                }
            }
            else if (value is Enum && !(defaultValue is Enum))
            {
                defaultValue = Enum.ToObject(value.GetType(), defaultValue);
            }
            return Equals(value, defaultValue);
        }

        internal virtual string GetFormattedMemberName(string memberName)
        {
            return memberName;
        }
        #endregion

        #region output
        internal abstract void WriteMemberName(string name, object value, object memberInfo);
        internal abstract void WriteNull();
        internal abstract void WriteDBNull();
        internal abstract void WriteSimpleValue(string value);
        internal abstract void WriteSimpleValue(char value);
        internal abstract void WriteSimpleValue(int value);
        internal abstract void WriteSimpleValue(float value);
        internal abstract void WriteSimpleValue(double value);
        internal abstract void WriteSimpleValue(Enum value);
        internal abstract void WriteSimpleValue(DateTime value);
        internal abstract void WriteSimpleValue(decimal value);
        internal abstract void WriteSimpleValue(bool value);
        internal abstract void WriteSimpleValue(TimeSpan value);
        internal abstract void WriteOtherSimples(object value);
        internal abstract void WriteCultureInfo(CultureInfo value);
        internal abstract void WriteColor(System.Drawing.Color value);
        internal abstract void StartWriteComplex();
        internal abstract void EndWriteComplex();
        internal abstract void StartWriteDictionary();
        internal abstract void EndWriteDictionary();
        internal abstract void WriteDictionaryEntry(DictionaryEntry item, object parent, object parentMemberInfo);
        internal abstract void StartWriteCollection();
        internal abstract void EndWriteCollection();
        internal abstract void WriteRawCollectionItem(object item, object collection, object collectionMemberInfo);

        // Writes an item through the converter that the collection's attribute or the item names, else as it is.
        internal virtual void WriteCollectionItem(object item, object collection, object collectionMemberInfo)
        {
            BaseConverter converter = null;
            var attr = AttributeHelper == null ? null : AttributeHelper.GetCollectionItemConverterAttribute(collectionMemberInfo, collection);
            if (attr != null && attr.ConverterType != null)
            {
                converter = Utility.GetInstance<BaseConverter>(attr.ConverterType, attr.ConverterParameters);
            }
            converter = converter ?? GetConverter(null, item, null) ?? GetFirstConverter(null, item);
            if (converter != null)
            {
                converter.WriteValue(this, item, Context);
            }
            else
            {
                WriteRawCollectionItem(item, collection, collectionMemberInfo);
            }
            CheckScopes();
            Scopes.Peek().ObjectCount++;
        }
        #endregion

        public virtual void Dispose()
        {
            _scopes.Clear();
        }
    }

    /// <summary>
    /// The reading side: the text to read, the context and the converters (JsonReader reads the text itself).
    /// </summary>
    public abstract class BaseReader : IDisposable
    {
        protected BaseReader(IContext context, AttributeHelper attributeHelper, TextReader reader)
        {
            Context = context;
            AttributeHelper = attributeHelper;
            Reader = reader;
        }

        public IContext Context { get; private set; }

        internal AttributeHelper AttributeHelper { get; private set; }

        internal TextReader Reader { get; private set; }

        internal BaseConverter GetConverter(object memberInfo, object value, BaseConverter converter)
        {
            if (converter != null)
            {
                return converter;
            }
            var attr = AttributeHelper == null ? null : AttributeHelper.GetConverterAttribute(memberInfo, value);
            if (attr != null && attr.ConverterType != null)
            {
                return Utility.GetInstance<BaseConverter>(attr.ConverterType, attr.ConverterParameters);
            }
            var type = value != null ? value.GetType() : Utility.GetType(memberInfo);
            if (type == null || Context == null || Context.Setting == null)
            {
                return null;
            }
            return Context.Setting.Converters.FirstOrDefault(c => c.CanConvert(type, Context));
        }

        public virtual void Dispose()
        {
        }
    }

    /// <summary>
    /// Serializes a control's options for its client script.
    /// </summary>
    internal static class JsonConvertHelper
    {
        public static string Serialize(object value, bool isPropertyNameCamel, bool isJavascriptFormat, bool skipIsDefault, bool skipReferenceLoop)
        {
            var setting = new C1.JsonNet.JsonSetting
            {
                IsPropertyNameCamel = isPropertyNameCamel,
                IsJavascriptFormat = isJavascriptFormat,
                SkipIsDefault = skipIsDefault,
                SkipReferenceLoop = skipReferenceLoop
            };
            return C1.JsonNet.JsonHelper.SerializeObject(value, setting);
        }
    }
}
