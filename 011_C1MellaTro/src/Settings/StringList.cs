/*
 * StringList is a list of strings that a property grid shows as one comma-joined line and edits in
 * a modal StringListForm. The nested converter turns the list into text and back, and the nested
 * _Editor opens the form and writes the confirmed entries back into the same list after passing
 * them through FormatValues. ExtensionsEditor and WildcardsEditor reuse that flow and override
 * only the form's wording and, for extensions, the clean-up of each entry. Equals compares entries
 * in order ignoring case, and IRestore.Restore replaces the contents with those of another
 * StringList.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.IO;
using C1.MellaTro.Properties;
using SR = C1.MellaTro.Properties.SettingsResources;

namespace C1.MellaTro.Settings
{        
    [Editor(typeof(_Editor), typeof(UITypeEditor))]
    [TypeConverter(typeof(StringListConverter))]
    internal class StringList : List<string>, IRestore
    {
        private class StringListConverter : TypeConverter
        {
            public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
            {
                return destType == typeof(String) || base.CanConvertTo(context, destType);
            }

            public override bool CanConvertFrom(ITypeDescriptorContext context, Type srcType)
            {
                return srcType == typeof(String) || base.CanConvertFrom(context, srcType);
            }

            public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
            {
                if (destType == typeof(String))
                {
                    // Entries are joined with a comma and a space, so the list "a","b" is shown as
                    // "a, b".
                    return String.Join(", ", ((StringList)value).ToArray());
                }
                return base.ConvertTo(context, culture, value, destType);
            }

            public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
            {
                string stringValue = value as String;
                if (stringValue != null)
                {
                    // RemoveEmptyEntries only drops empty pieces such as the one between ",,"; a
                    // blank piece like " " survives and trims to an empty entry, so "a, ,b" gives
                    // "a", "" and "b". An entry that itself contains a comma cannot survive a
                    // round trip, because it is split into two.
                    string[] arrayValue = stringValue.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    StringList result = new StringList(arrayValue.Length);
                    foreach(string s in arrayValue)
                    {
                        result.Add(s.Trim());
                    }
                    return result;
                }
                return base.ConvertFrom(context, culture, value);
            }
        }

        internal class _Editor : UITypeEditor
        {
            public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
            {
                // The modal form is offered only when there is an object being edited; otherwise
                // the base style is used, which shows no editing UI.
                return context != null && context.Instance != null ? UITypeEditorEditStyle.Modal : base.GetEditStyle(context);
            }
            public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
            {
                if (provider != null && context != null && context.Instance != null)
                {
                    StringList values = (StringList)value;
                    IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                    // The form receives its wording from the virtual properties below, which lets
                    // the subclasses change the title, label and description without touching this
                    // flow.
                    using(StringListForm stringListCollActiveForm = new StringListForm(values.ToArray(), EditorFormName, EditorFormLabel, EditorFormDescription))
                    {

                        if (edSvc.ShowDialog(stringListCollActiveForm) == System.Windows.Forms.DialogResult.OK)
                        {
                            // FormatValues rewrites the entries in place. The existing list is
                            // then cleared and refilled rather than replaced, so the object handed
                            // back is the same instance that came in.
                            FormatValues(stringListCollActiveForm.EditValues);
                            values.Clear();
                            values.AddRange(stringListCollActiveForm.EditValues);
                            return values;
                        }
                    }
                }
                // Reached on cancel or when there is no provider, context or instance; the base
                // implementation returns the value unchanged.
                return base.EditValue(context, provider, value);
            }

            protected virtual String EditorFormDescription
            {
                get { return Properties.SettingsResources.StringListFormDescription; }
            }

            protected virtual String EditorFormName
            {
                get { return SR.StringListForm_Attributes; }
            }

            protected virtual String EditorFormLabel
            {
                get { return SR.StringListForm_AttributesLabel; }
            }

            protected virtual void FormatValues(String[] values)
            {
                for(int i = 0; i < values.Length; i++)
                {
                    // Each entry is trimmed and lowercased with invariant rules, so "  Foo "
                    // becomes "foo".
                    values[i] = values[i].Trim().ToLowerInvariant();
                }
            }
        }

        internal class ExtensionsEditor : _Editor
        {
            /// <summary>
            /// Built once and shared by every ExtensionsEditor, and used to filter characters in
            /// FormatValues.
            /// </summary>
            private static readonly List<char> _invalidFileNameChars = 
                new List<char>(Path.GetInvalidFileNameChars());
            protected override String EditorFormName
            {
                get { return SR.StringListForm_Extensions; }
            }
            protected override String EditorFormLabel
            {
                get { return SR.StringListForm_ExtensionsLabel; }
            }
            protected override void FormatValues(String[] values)
            {
                // The base step runs first, so the character filtering and the dot check below see
                // trimmed, lowercased text.
                base.FormatValues(values);
                for(int i = 0; i < values.Length; i++)
                {
                    List<char> charValues = new List<char>(values[i]);
                    List<char> goodValues = new List<char>();
                    foreach(char c in charValues)
                    {
                        if(!_invalidFileNameChars.Contains(c))
                        {
                            goodValues.Add(c);
                        }
                    }
                    // A dot is added only to a non-empty entry that doesn't already start with
                    // one: " TXT" becomes "txt" and then ".txt". An entry made only of removed
                    // characters stays empty.
                    if(goodValues.Count > 0 && goodValues[0] != '.')
                    {
                        goodValues.Insert(0, '.');
                    }
                    values[i] = new string(goodValues.ToArray());
                }
            }
        }

        internal class WildcardsEditor : _Editor
        {
            protected override String EditorFormDescription
            {
                get
                {
                    return Properties.SettingsResources.WildcardsEditorFormDescription;
                }
            }
            protected override String EditorFormName
            {
                get { return SR.StringListForm_Wildcards; }
            }
            protected override String EditorFormLabel
            {
                get { return SR.StringListForm_WildcardsLabel; }
            }
        }

        public StringList()
        { }

        public StringList(int capacity)
            : base(capacity)
        { }

        public StringList(IEnumerable<string> collection)
            : base(collection)
        { }

        public override bool Equals(object obj)
        {
            bool ret = false;
            StringList other = obj as StringList;
            // Lists match only if they hold the same number of entries in the same order; anything
            // that is not a StringList, including null, is never equal.
            if (other != null && this.Count == other.Count)
            {
                ret = true;
                for (int i = 0; i < this.Count && ret; i++)
                {
                    // The loop stops at the first mismatch, so "Foo","bar" equals "foo","BAR" but
                    // not "bar","foo".
                    ret = String.Equals(this[i], other[i], StringComparison.InvariantCultureIgnoreCase);
                }
            }
            return ret;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        void IRestore.Restore(object value)
        {
            // The argument must be a StringList, because the cast throws for any other type; the
            // current entries are dropped before the copied ones are added.
            Clear();
            AddRange((StringList)value);
        }
    }
}
