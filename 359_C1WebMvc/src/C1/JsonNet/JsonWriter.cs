/*
 * Serializes .NET objects into JSON text on a TextWriter by filling in the format-specific hooks
 * of BaseWriter, which walks members, dictionaries and collections. A stack of scopes records
 * whether the writer is inside an object, a dictionary or an array and how many entries it has
 * written, and that count decides when a comma goes out. Code writing by hand opens a scope with
 * StartObjectScope or StartArrayScope, writes names and values, then calls EndScope to close it;
 * WriteValue adds its own commas only inside arrays.
 */
using C1.JsonNet.Converters;
using C1.Web.Mvc;
using C1.Web.Mvc.Serialization;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;

namespace C1.JsonNet
{
    /// <summary>
    /// Provides a way to serialize an object to Json formatted string.
    /// </summary>
    public sealed class JsonWriter : BaseWriter, IJsonOperation
    {
        const String NameValueSeparator = ":";
        const String ItemSeparator = ",";

        /// <summary>
        /// Gets a <see cref="JsonSetting"/> object to control the detail information about how serialize a .Net object.
        /// </summary>
        public JsonSetting JsonSetting
        {
            get
            {
                // The cast relies on the constructor having handed a JsonSetting to the
                // BaseContext.
                return this.Setting as JsonSetting;
            }
        }

        public JsonWriter(TextWriter writer, JsonSetting setting)
            : base(new BaseContext(setting), new JsonAttributeHelper(), writer)
        {
        }

        /// <summary>
        /// Writes a raw string to output directly without lexical check.
        /// </summary>
        public void WriteRawValue(string value)
        {
            // No quoting, escaping or comma is added, so the caller must supply valid JSON and any
            // separator itself.
            WriteText(value);
        }

        /// <summary>
        /// Serialize an object as value to output.
        /// </summary>
        public void WriteValue(Object obj, bool useConverter = true)
        {
            // Only array scopes get an automatic comma here: the first value writes none and
            // raises the count, so a second value is preceded by ','. In object scopes the comma
            // comes from WriteMemberName.
            if (this.Scopes.Count > 0)
            {
                var scope = this.Scopes.Peek();
                if (scope.Type == ScopeType.IEnumerable)
                {
                    if (scope.ObjectCount > 0)
                    {
                        this.WriteRawText(ItemSeparator, false);
                    }
                    scope.ObjectCount++;
                }
            }
            BaseConverter internalConverter = null;
            if (useConverter)
            {
                // A converter matched for this value is tried first, then the first registered
                // converter that accepts it; with useConverter false both lookups are skipped and
                // the value is written by its type.
                internalConverter = this.GetConverter(null, obj, null);
                if (internalConverter == null)
                {
                    internalConverter = this.GetFirstConverter(null, obj);
                }
            }
            this.WriteMemberValueWithScope(obj, null, internalConverter);
        }

        /// <summary>
        /// Marks the beginning of an new object scope, this will output "{".
        /// </summary>
        public void StartObjectScope(Object obj)
        {
            this.StartScope(obj, ScopeType.Complex);
            // StartScope pushes the new scope before OnBeginningWrite runs, so later names and
            // values are counted against it.
            this.OnBeginningWrite();
        }

        /// <summary>
        /// Marks the beginning of an array scope, this will output "[".
        /// </summary>
        public void StartArrayScope(Object arr)
        {
            this.StartScope(arr, ScopeType.IEnumerable);
            this.OnBeginningWrite();
        }

        public void EndScope()
        {
            // The closing text is written before the scope is popped, the reverse of the start
            // methods.
            this.OnWriteEnded();
            base.EndScope();
        }

        /// <summary>
        /// Print name via a name formatter.
        /// </summary>
        public void WriteName(string name)
        {
            // The name passes through GetFormattedMemberName, so camel casing from the setting
            // applies; WriteRawName writes it as given.
            WriteRawName(GetFormattedMemberName(name));
        }

        /// <summary>
        /// Prints a raw name directly.
        /// </summary>
        public void WriteRawName(string name)
        {
            WriteMemberName(name, null, null);

            // WriteMemberName only reads the count to decide on a comma, so the count is raised
            // here after the name; the value that follows does not count again because WriteValue
            // counts only in arrays.
            CheckScopes();
            Scope scope = Scopes.Peek();
            if (scope.Type == ScopeType.Complex || scope.Type == ScopeType.IDictionary)
                scope.ObjectCount++;
        }

        #region Override
        internal override void WriteMemberName(string name, Object value, Object memberInfo)
        {
            if (string.IsNullOrEmpty(name))
            {
                // Both null and empty names are rejected.
                throw new ArgumentNullException("name");
            }
            this.CheckScopes();

            Scope scope = Scopes.Peek();
            // Names are allowed only in object or dictionary scopes; inside an array scope this
            // throws.
            if (scope.Type != ScopeType.Complex && scope.Type != ScopeType.IDictionary)
            {
                throw new InvalidOperationException();
            }
            if (scope.ObjectCount > 0)
            {
                WriteRawText(ItemSeparator, false);
            }
            // The name is written with the quoting flag set and the separator without it, giving
            // "name": before the value.
            WriteRawText(name, true);
            WriteRawText(NameValueSeparator, false);
        }

        internal override string GetFormattedMemberName(string memberName)
        {
            return JsonUtility.GetSerializedName(null, memberName, JsonSetting);
        }

        internal override bool ShouldSerialize(Object memberInfo, Object parent)
        {
            var visible = base.ShouldSerialize(memberInfo, parent);
            if (visible)
            {
                // A member that passes the base visibility test is still skipped when its value is
                // an object already open in an enclosing scope.
                var value = Utility.GetValue(memberInfo, parent);
                return !this.CheckReferenceLoop(value, memberInfo);
            }
            return visible;
        }

        private bool CheckReferenceLoop(Object value, Object pd = null) 
        {
            // Loop checks apply only when SkipReferenceLoop is on; null and DBNull are never
            // treated as loops.
            if (!this.JsonSetting.SkipReferenceLoop || value == null || value is DBNull)
            {
                return false;
            }
            // A value handled by a converter is not walked member by member, so it is written
            // without the loop check.
            var converter = this.GetConverter(pd, value, null);
            if (converter != null)
            {
                return false;
            }
            // Value types are exempt from the reference check.
            if (Utility.IsValueType(value.GetType()))
            {
                return false;
            }
            // Every open scope is searched, not only the parent, so A to B back to A is caught at
            // any depth; comparison is by reference, so an equal but distinct object is still
            // written.
            foreach (var scope in this.Scopes)
            {
                if (ReferenceEquals(value, scope.Object))
                {
                    return true;
                }
            }
            return false;
        }

        internal override bool HasIgnoreAttribute(Object memberInfo, Object parent)
        {
            var result = base.HasIgnoreAttribute(memberInfo, parent);
            if (!result)
            {
                // Besides the base ignore rules, a member carrying IgnoreDataMemberAttribute is
                // left out.
                var attr = Utility.GetAttribute<IgnoreDataMemberAttribute>(memberInfo);
                return attr != null;
            }
            return result;
        }

        internal override bool ShouldSerializeDefaultValue(object memberInfo, object parent)
        {
            var attr = Utility.GetAttribute<JsonAttribute>(memberInfo);
            // The member's own JsonAttribute.SkipIfDefault wins; otherwise the setting's
            // SkipIsDefault is used, and a missing setting counts as skipping defaults. With
            // skipping off the member is written whatever its value; with it on, the base check
            // decides.
            var skipIsDefault = attr != null && attr.SkipIfDefault != null ? attr.SkipIfDefault.Value : (this.JsonSetting == null || this.JsonSetting.SkipIsDefault);
            return !skipIsDefault || base.ShouldSerializeDefaultValue(memberInfo, parent);
        }

        internal override void WriteNull()
        {
            WriteRawText("null", false);
        }

        internal override void WriteDBNull()
        {
            WriteNull();
        }

        internal override void WriteSimpleValue(string value)
        {
            // Strings go through Utility.QuoteJScriptString, so quoting and escaping happen there.
            WriteRawText(Utility.QuoteJScriptString(value), true);
        }

        internal override void WriteSimpleValue(char value)
        {
            WriteSimpleValue(value.ToString());
        }

        internal override void WriteSimpleValue(int value)
        {
            WriteRawText(value.ToString(null, CultureInfo.InvariantCulture), false);
        }

        internal override void WriteSimpleValue(float value)
        {
            // The round-trip "R" format keeps full precision, and EnsureDecimalPlace receives the
            // numeric value along with its text.
            WriteRawText(Utility.EnsureDecimalPlace(value, value.ToString("R", CultureInfo.InvariantCulture)), false);
        }

        internal override void WriteSimpleValue(double value)
        {
            WriteRawText(Utility.EnsureDecimalPlace(value, value.ToString("R", CultureInfo.InvariantCulture)), false);
        }

        internal override void WriteSimpleValue(Enum value)
        {
            // "D" writes the underlying integer, so enums come out as numbers unless a converter
            // such as EnumToStringConverter handles them first.
            WriteRawText(value.ToString("D"), false);
        }

        internal override void WriteSimpleValue(DateTime value)
        {
            // Dates become quoted ISO 8601 strings through GetDateTimeText, with the kind taken
            // from the value itself.
            WriteSimpleValue(JsonUtility.GetDateTimeText(value));
        }

        internal override void WriteSimpleValue(decimal value)
        {
            WriteRawText(Utility.EnsureDecimalPlace(value.ToString(null, CultureInfo.InvariantCulture)), false);
        }

        internal override void WriteSimpleValue(bool value)
        {
            WriteRawText(value ? "true" : "false", false);
        }

        internal override void WriteSimpleValue(TimeSpan value)
        {
            // "c" is the invariant constant format, so one day and two hours gives "1.02:00:00",
            // written quoted.
            WriteRawText(value.ToString("c"), true);
        }

        internal override void WriteOtherSimples(Object value)
        {
            WriteRawText(Convert.ToString(value, CultureInfo.InvariantCulture), false); 
        }

        internal override List<object> GetMembers(object value)
        {
            var members = base.GetMembers(value);
            // Members are ordered by JsonAttribute.Order through MemberComparer, highest first;
            // List.Sort is not stable, so members with equal Order need not keep their reflected
            // order.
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

        internal override void WriteDictionaryEntry(System.Collections.DictionaryEntry item, Object parent, object parentMemberInfo)
        {
            var itemKeyStr = item.Key as String;
            if (string.IsNullOrEmpty(itemKeyStr))
            {
                // Only non-empty string keys are accepted, since each key becomes a JSON property
                // name; the value then goes through the same settings as a member.
                throw new ArgumentException(C1.Web.Mvc.Localization.Resources.C1JsonWriteKeyTypeIsNotSupportedInHashtable);
            }
            WriteMemberInfoWithSettings(itemKeyStr, item.Value, null);
        }

        internal override void StartWriteDictionary()
        {
            WriteRawText("{", false);
        }

        internal override void EndWriteDictionary()
        {
            WriteRawText("}", false);
        }

        internal override void WriteCollectionItem(Object item, Object collection, Object collectionMemberInfo)
        {
            // Items after the first in the current collection scope get a comma before the base
            // method writes them.
            var scope = Scopes.Peek();
            if (scope.ObjectCount > 0)
            {
                WriteRawText(ItemSeparator, false);
            }
            base.WriteCollectionItem(item, collection, collectionMemberInfo);
        }
        internal override void WriteRawCollectionItem(Object item, Object collection, Object collectionMemberInfo)
        {
            // Raw items are written by value alone, with no member info passed.
            WriteMemberValueWithScope(item, null);
        }

        internal override void StartWriteCollection()
        {
            WriteRawText("[", false);
        }

        internal override void EndWriteCollection()
        {
            WriteRawText("]", false);
        }

        internal override void WriteColor(System.Drawing.Color value)
        {
            // Colors are handed to HtmlColorConverter together with the current context.
            HtmlColorConverter.Instance.WriteValue(this, value, Context);
        }

        internal override void WriteCultureInfo(System.Globalization.CultureInfo value)
        {
            // A culture is written as its name, as a quoted string such as "en-US".
            WriteSimpleValue(value.Name);
        }

        #endregion
    }
}
