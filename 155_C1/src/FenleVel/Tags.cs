// In no part: the document's tags (named values its texts show through [tag] expressions), written from their
// callers: 019's system tags (TagSys.cs: the page tags over TagPage, the usage tags over TagUsageInfo) and
// their collections, the RDL importer's report parameters (Tag), the script engines' tag lookup, the tags
// input form, the TalleRen wrappers' imported-data tags (C1PrintDocument.GetTagValue/SetTagValue), 015's script
// expressions (a tag's value on a page, DependsOnPage).
using System;
using C1.FenleVel.Scripting;

namespace C1.FenleVel
{
    /// <summary>The base of the tags: a named value, found in the document's Tags or SystemTags.</summary>
    public abstract class TagBase : NamedCollectionItem
    {
        protected TagBase()
        {
        }

        protected TagBase(string name)
            : base(name)
        {
        }

        /// <summary>The document whose tag collection holds the tag, or null.</summary>
        public C1PrintDocument Document
        {
            get
            {
                NamedCollection collection = Owner;
                return collection != null ? collection.Owner as C1PrintDocument : null;
            }
        }

        /// <summary>The tag's value.</summary>
        public abstract object Value { get; set; }

        /// <summary>Whether the tag's value is a property of the page the text is on.</summary>
        internal virtual bool DependsOnPage
        {
            get { return false; }
        }

        /// <summary>The tag's value on a page (null: no page yet): a page tag's property of it, another tag's
        /// value.</summary>
        internal object GetPageValue(C1Page page)
        {
            return ValueOnPage(page);
        }

        internal virtual object ValueOnPage(C1Page page)
        {
            return Value;
        }

        /// <summary>The tag's value in a script context (a page, a hyperlink); false with what it depends on
        /// when the context cannot give it.</summary>
        internal abstract bool GetValue(IScriptContext context, out object result, out DependenciesEnum dependencies);
    }

    /// <summary>A tag of the program's own (a report parameter): a name and a value it sets.</summary>
    public class Tag : TagBase
    {
        private object _value;
        private Type _type;
        private string _description;
        private bool _showInDialog;

        public Tag()
        {
        }

        public Tag(string name, object value)
            : base(name)
        {
            _value = value;
        }

        public Tag(string name, object value, Type type)
            : this(name, value)
        {
            _type = type;
        }

        public override object Value
        {
            get { return _value; }
            set { _value = value; }
        }

        /// <summary>The type of the value: as set, or the value's own.</summary>
        public Type Type
        {
            get { return _type ?? (_value != null ? _value.GetType() : typeof(string)); }
            set { _type = value; }
        }

        public string Description
        {
            get { return _description ?? string.Empty; }
            set { _description = value; }
        }

        /// <summary>Whether the tags input form asks for the value.</summary>
        public bool ShowInDialog
        {
            get { return _showInDialog; }
            set { _showInDialog = value; }
        }

        /// <summary>The text the input form labels the tag with: its description, else its name.</summary>
        public string LabelText
        {
            get { return string.IsNullOrEmpty(_description) ? Name : _description; }
        }

        public string Label
        {
            get { return LabelText + ":"; }
        }

        internal override bool GetValue(IScriptContext context, out object result, out DependenciesEnum dependencies)
        {
            result = _value;
            dependencies = DependenciesEnum.None;
            return true;
        }

        public override void AssignFrom(NamedCollectionItem source)
        {
            base.AssignFrom(source);
            Tag tag = source as Tag;
            if (tag != null)
            {
                _value = tag._value;
                _type = tag._type;
                _description = tag._description;
                _showInDialog = tag._showInDialog;
            }
        }
    }

    /// <summary>A system tag whose value is a property of the page the text is on.</summary>
    public abstract class TagPage : TagSys
    {
        internal TagPage()
        {
        }

        protected new abstract object GetPageValue(C1Page page);

        internal override bool DependsOnPage
        {
            get { return true; }
        }

        internal override object ValueOnPage(C1Page page)
        {
            return page != null ? GetPageValue(page) : null;
        }

        /// <summary>The page's value; without a page (before the layout places the text) it depends on the page.</summary>
        internal override bool GetValue(IScriptContext context, out object result, out DependenciesEnum dependencies)
        {
            C1Page page = context != null ? context.Page : null;
            if (page == null)
            {
                result = null;
                dependencies = DependenciesEnum.DependsOnPage;
                return false;
            }
            result = GetPageValue(page);
            dependencies = DependenciesEnum.DependsOnPage;
            return true;
        }
    }

    /// <summary>A system tag whose value the document's usage info holds (when it was made, printed, saved);
    /// until that is known, a substitute shows.</summary>
    public abstract class TagUsageInfo : TagSys
    {
        internal TagUsageInfo()
        {
        }

        protected abstract object GetSubstitutionValue(UsageInfo usageInfo);

        protected abstract object GetUsageInfoValue(UsageInfo usageInfo);

        internal override bool GetValue(IScriptContext context, out object result, out DependenciesEnum dependencies)
        {
            dependencies = DependenciesEnum.DependsOnUsageInfo;
            C1PrintDocument document = context != null ? context.Document : null;
            UsageInfo usageInfo = document != null ? document.UsageInfo : null;
            if (usageInfo == null)
            {
                result = null;
                return false;
            }
            result = GetUsageInfoValue(usageInfo);
            if (IsKnown(result))
                return true;
            result = GetSubstitutionValue(usageInfo);
            return false;
        }

        /// <summary>Whether a usage value was recorded (a date set, a name given).</summary>
        private static bool IsKnown(object value)
        {
            if (value == null)
                return false;
            if (value is DateTime)
                return (DateTime)value != default(DateTime);
            string s = value as string;
            return s == null || s.Length > 0;
        }
    }

    public partial class C1PrintDocument
    {
        /// <summary>The value of the user tag <paramref name="name"/>, or <paramref name="defaultValue"/> when
        /// there is none.</summary>
        public object GetTagValue(string name, object defaultValue)
        {
            Tag tag = Tags[name];
            return tag != null ? tag.Value : defaultValue;
        }

        /// <summary>Sets the value of the user tag <paramref name="name"/>, adding the tag when there is none.</summary>
        public void SetTagValue(string name, object value)
        {
            Tag tag = Tags[name];
            if (tag == null)
                Tags.Add(new Tag(name, value));
            else
                tag.Value = value;
        }

        /// <summary>The system tag of a name ("PageNo", "PageCount" ...), or null; names compare without case.</summary>
        internal static TagBase GetBuiltInTag(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            foreach (TagSys tag in s_builtInTags.Value)
                if (string.Compare(tag.Name, name, StringComparison.OrdinalIgnoreCase) == 0)
                    return tag;
            return null;
        }

        private static readonly Lazy<SystemTagCollection> s_builtInTags = new Lazy<SystemTagCollection>(() => new SystemTagCollection(null));
    }
}

namespace C1.FenleVel
{
    /// <summary>A system tag's value was read outside the context it needs: the document's usage info.</summary>
    public class DependsOnUsageInfoException : Exception
    {
        public DependsOnUsageInfoException()
            : base("The value depends on the document's usage info (when it is printed or saved).")
        {
        }
    }

    /// <summary>A tag's value was read outside the context it needs: a data source's current record.</summary>
    public class DependsOnDataBindingException : Exception
    {
        public DependsOnDataBindingException()
            : base("The value depends on the data of a bound object.")
        {
        }
    }

    /// <summary>A tag's value was read outside the context it needs: the page the text is on.</summary>
    public class DependsOnPageException : Exception
    {
        public DependsOnPageException()
            : base("The value depends on the page.")
        {
        }
    }
}
