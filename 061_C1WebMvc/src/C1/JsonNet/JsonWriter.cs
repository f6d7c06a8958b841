/*
 * Serializes objects to JSON text on top of BaseWriter, which walks values and calls back into the
 * overrides here for punctuation and primitives. A stack of scopes records each open object or
 * array and how many entries it already holds; that count decides whether a comma goes before the
 * next name or item. Callers building JSON by hand open a scope with StartObjectScope or
 * StartArrayScope, write names and values, then close it with EndScope. The JsonSetting controls
 * name formatting, default-value skipping and reference-loop skipping, and converters can take
 * over any value.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using C1.JsonNet.Converters;
using C1.Web.Mvc;
using C1.Web.Mvc.Localization;
using C1.Web.Mvc.Serialization;

namespace C1.JsonNet
{
    public sealed class JsonWriter : BaseWriter, IJsonOperation
    {
        #region Fields

        private const string NameValueSeparator = ":";
        private const string ItemSeparator = ",";

        #endregion Fields

        #region Ctors

        /// <summary>
        /// Wraps the setting in a BaseContext and uses JsonAttributeHelper, so converter,
        /// collection item and name attributes are read from the JSON attribute types.
        /// </summary>
        public JsonWriter(TextWriter writer, JsonSetting setting)
            : base(new BaseContext(setting), new JsonAttributeHelper(), writer)
        {
        }

        #endregion Ctors

        #region Properties

        /// <summary>
        /// Null when the context's setting is not a JsonSetting, because of the as cast.
        /// </summary>
        public JsonSetting JsonSetting
        {
            get { return Setting as JsonSetting; }
        }

        #endregion Properties

        #region Methods

        #region Public

        /// <summary>
        /// Emits the text unchanged, with no quoting and no separator, so the caller must supply a
        /// complete JSON fragment, as the point and function converters do.
        /// </summary>
        public void WriteRawValue(string value)
        {
            WriteText(value);
        }

        public void WriteValue(object obj, bool useConverter = true)
        {
            // Inside an array scope the separator goes before every item but the first, and the
            // count is raised here; object scopes get their separator from WriteMemberName
            // instead. Example: three WriteValue calls in a fresh array give 1,2,3.
            if (Scopes.Count != 0)
            {
                var scope = Scopes.Peek();
                if (scope.Type == ScopeType.IEnumerable)
                {
                    if (scope.ObjectCount > 0)
                    {
                        WriteRawText(ItemSeparator, false);
                    }

                    scope.ObjectCount++;
                }
            }

            // With useConverter false the value is written by the type-based logic alone.
            // Otherwise a converter found for the value is used, falling back to GetFirstConverter
            // when GetConverter finds none.
            BaseConverter converter = null;
            if (useConverter)
            {
                converter = GetConverter(null, obj, null);
                if (converter == null)
                {
                    converter = GetFirstConverter(null, obj);
                }
            }

            WriteMemberValueWithScope(obj, null, converter, false);
        }

        /// <summary>
        /// The scope is pushed first and OnBeginningWrite runs after, so that hook already sees the
        /// new scope on the stack.
        /// </summary>
        public void StartObjectScope(object obj)
        {
            StartScope(obj, ScopeType.Complex);
            OnBeginningWrite();
        }

        public void StartArrayScope(object arr)
        {
            StartScope(arr, ScopeType.IEnumerable);
            OnBeginningWrite();
        }

        /// <summary>
        /// Hides the base EndScope so that OnWriteEnded runs while the scope is still on the stack,
        /// before it is popped.
        /// </summary>
        public new void EndScope()
        {
            OnWriteEnded();
            base.EndScope();
        }

        /// <summary>
        /// name could be formatted by JsonSetting's FormatMemberName 
        /// </summary>
        public void WriteName(string name)
        {
            WriteRawName(GetFormattedMemberName(name));
        }

        /// <summary>
        /// Writes the name exactly as given, bypassing the formatting done by WriteName. The count
        /// is raised only after the name is out, so in an object the first name gets no comma and
        /// every later one does.
        /// </summary>
        public void WriteRawName(string name)
        {
            WriteMemberName(name, null, null);

            CheckScopes();
            Scope currentScope = Scopes.Peek();
            if (currentScope.Type == ScopeType.Complex ||
                currentScope.Type == ScopeType.IDictionary)
            {
                currentScope.ObjectCount++;
            }
        }

        #endregion Public

        #region Internal

        /// <summary>
        /// Fails with ArgumentNullException on a null or empty name, and with
        /// InvalidOperationException unless the innermost scope is an object or a dictionary, so a
        /// name can never be written inside an array.
        /// </summary>
        internal override void WriteMemberName(string name, object value, object memberInfo)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException("name");

            CheckScopes();
            Scope currentScope = Scopes.Peek();

            if (currentScope.Type != ScopeType.Complex
                && currentScope.Type != ScopeType.IDictionary)
            {
                throw new InvalidOperationException();
            }

            // Only the separator is decided here; WriteRawName raises ObjectCount after this
            // returns.
            if (currentScope.ObjectCount != 0)
            {
                WriteRawText(ItemSeparator, false);
            }

            WriteRawText(name, true);
            WriteRawText(NameValueSeparator, false);
        }
        internal override string GetFormattedMemberName(string memberName)
        {
            return JsonUtility.GetSerializedName(null, memberName, JsonSetting);
        }
        /// <summary>
        /// A member is kept only if the base rules allow it and its current value would not close a
        /// reference loop.
        /// </summary>
        internal override bool ShouldSerialize(object memberInfo, object parent)
        {
            return base.ShouldSerialize(memberInfo, parent)
                && !CheckReferenceLoop(Utility.GetValue(memberInfo, parent), memberInfo);
        }
        /// <summary>
        /// Returns true only when SkipReferenceLoop is on and the value is the very object of an
        /// open scope. Null, DBNull, values that have a converter, and value types never count as
        /// loops. Example: a node whose Parent property points back to the node being written is
        /// skipped.
        /// </summary>
        private bool CheckReferenceLoop(object value, object pd = null)
        {
            if (!JsonSetting.SkipReferenceLoop || value == null || value is DBNull)
                return false;

            if (GetConverter(pd, value, null) != null)
            {
                return false;
            }

            if (Utility.IsValueType(value.GetType()))
            {
                return false;
            }

            // Each open scope's object is compared by reference, not just the innermost one, so
            // loops through several levels are caught too.
            foreach (Scope scope in Scopes)
            {
                if (value == scope.Object)
                {
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Adds IgnoreDataMemberAttribute to whatever the base already treats as ignored.
        /// </summary>
        internal override bool HasIgnoreAttribute(object memberInfo, object parent)
        {
            bool ignore = base.HasIgnoreAttribute(memberInfo, parent);
            if (!ignore)
            {
                ignore = Utility.GetAttribute<IgnoreDataMemberAttribute>(memberInfo) != null;
            }
            return ignore;
        }
        internal override bool ShouldSerializeDefaultValue(object memberInfo, object parent)
        {
            var attribute = Utility.GetAttribute<JsonAttribute>(memberInfo);
            // SkipIfDefault on the member's JsonAttribute wins when it is set. Otherwise the
            // setting's SkipIsDefault decides, and with no setting at all defaults are skipped.
            // When not skipping, the member is always written; when skipping, the base check
            // decides.
            var skipDefautl = attribute != null && attribute.SkipIfDefault.HasValue ? attribute.SkipIfDefault.Value 
                : (JsonSetting == null || JsonSetting.SkipIsDefault);
            return !skipDefautl || (base.ShouldSerializeDefaultValue(memberInfo, parent));
        }
        internal override void WriteNull()
        {
            WriteRawText("null", false);
        }
        /// <summary>
        /// DBNull is written the same as null.
        /// </summary>
        internal override void WriteDBNull()
        {
            WriteNull();
        }
        /// <summary>
        /// Strings go through QuoteJScriptString before being written.
        /// </summary>
        internal override void WriteSimpleValue(string value)
        {
            WriteRawText(Utility.QuoteJScriptString(value), true);
        }
        internal override void WriteSimpleValue(char value)
        {
            WriteSimpleValue(value.ToString());
        }
        internal override void WriteSimpleValue(int value)
        {
            WriteRawText(value.ToString(CultureInfo.InvariantCulture), false);
        }
        /// <summary>
        /// The R format with invariant culture keeps enough digits to read back the same float and
        /// always uses a dot as the decimal mark, whatever the server culture.
        /// </summary>
        internal override void WriteSimpleValue(float value)
        {
            var strValue = value.ToString("R", CultureInfo.InvariantCulture);

            WriteRawText(Utility.EnsureDecimalPlace(value, strValue), false);
        }
        internal override void WriteSimpleValue(double value)
        {
            var strValue = value.ToString("R", CultureInfo.InvariantCulture);

            WriteRawText(Utility.EnsureDecimalPlace(value, strValue), false);
        }
        /// <summary>
        /// Writes the underlying number, not the name, so a member with value 2 comes out as 2.
        /// </summary>
        internal override void WriteSimpleValue(Enum value)
        {
            WriteRawText(value.ToString("D"), false);
        }
        /// <summary>
        /// Dates become text through JsonUtility.GetDateTimeText and are then written like any
        /// other string.
        /// </summary>
        internal override void WriteSimpleValue(DateTime value)
        {
            WriteSimpleValue(JsonUtility.GetDateTimeText(value));
        }
        internal override void WriteSimpleValue(decimal value)
        {
            WriteRawText(Utility.EnsureDecimalPlace(value.ToString(CultureInfo.InvariantCulture)), false);
        }
        internal override void WriteSimpleValue(bool value)
        {
            WriteRawText(value ? "true" : "false", false);
        }
        /// <summary>
        /// The c format does not depend on culture: one day and two hours becomes 1.02:00:00.
        /// </summary>
        internal override void WriteSimpleValue(TimeSpan value)
        {
            WriteRawText(value.ToString("c"), true);
        }
        /// <summary>
        /// Any other simple type falls back to Convert.ToString with invariant culture.
        /// </summary>
        internal override void WriteOtherSimples(object value)
        {
            WriteRawText(Convert.ToString(value, CultureInfo.InvariantCulture), false);
        }
        /// <summary>
        /// Members are sorted with MemberComparer.CacheComparer, so the output order follows that
        /// comparer rather than reflection order.
        /// </summary>
        internal override List<object> GetMembers(object value)
        {
            var members = base.GetMembers(value);
            members.Sort(MemberComparer.CacheComparer);
            return members;
        }
        internal override void StartWriteComplex()
        {
            WriteRawText("{", false);
        }
        internal override void EndWriteComplex()
        {
            WriteRawText("}", false);
        }
        /// <summary>
        /// Dictionary keys must be strings with text in them; a null, empty or non-string key
        /// throws ArgumentException. Each entry is then written as a named member.
        /// </summary>
        internal override void WriteDictionaryEntry(
            System.Collections.DictionaryEntry item,
            object parent,
            object parentMemberInfo)
        {
            var name = item.Key as string;
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException(Resources.C1JsonWriteKeyTypeIsNotSupportedInHashtable);
            }

            WriteMemberInfoWithSettings(name, item.Value, null, null);
        }

        internal override void StartWriteDictionary()
        {
            WriteRawText("{", false);
        }
        internal override void EndWriteDictionary()
        {
            WriteRawText("}", false);
        }
        /// <summary>
        /// Puts a comma before every item after the first in the open collection, judged by the
        /// innermost scope's count.
        /// </summary>
        internal override void WriteCollectionItem(object item, object collection, object collectionMemberInfo)
        {
            if (Scopes.Peek().ObjectCount != 0)
            {
                WriteRawText(ItemSeparator, false);
            }

            base.WriteCollectionItem(item, collection, collectionMemberInfo);
        }
        /// <summary>
        /// Items written through this path skip converter lookup.
        /// </summary>
        internal override void WriteRawCollectionItem(object item, object collection, object collectionMemberInfo)
        {
            WriteMemberValueWithScope(item, null, null, false);
        }
        internal override void StartWriteCollection()
        {
            WriteRawText("[", false);
        }
        internal override void EndWriteCollection()
        {
            WriteRawText("]", false);
        }
        /// <summary>
        /// Colors are handed to the shared HtmlColorConverter so they come out as HTML color
        /// strings.
        /// </summary>
        internal override void WriteColor(Color value)
        {
            HtmlColorConverter.Instance.Serialize(this, value);
        }
        /// <summary>
        /// Writes the culture's name, such as en-US, as a string.
        /// </summary>
        internal override void WriteCultureInfo(CultureInfo value)
        {
            WriteSimpleValue(value.Name);
        }
        #endregion Internal

        #endregion Methods
    }
}
