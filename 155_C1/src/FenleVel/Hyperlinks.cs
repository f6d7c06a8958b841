// In no part under C1.FenleVel: the hyperlink of a render object and the base of its link targets (017's
// LinkTargets.cs holds the file, page and document-location targets that derive from it), with the anchor target,
// written from their callers: the render objects and fragments, the hyperlink info of the preview, the GDI
// metafile writer (019's GdiHyperlinkWriter) that stores a hyperlink as a comment, and the exporters (PDF, RTF,
// XLS, HTML) that read it back.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using C1.FenleVel.Scripting;

namespace C1.FenleVel
{
    /// <summary>The states a hyperlink is drawn in (each with its own attributes), valued as in the older object
    /// model.</summary>
    [Flags]
    public enum C1HyperlinkStateEnum
    {
        Normal = 0,
        Visited = 1,
        Hover = 2,
        Active = 4,
        /// <summary>The preview's name (106's FenleVelPane) of Hover: the preview's cursor is over the link.</summary>
        PreviewCursor = Hover,
        /// <summary>The preview's name of Active: the mouse is pressed on the link.</summary>
        MouseDown = Active,
    }

    /// <summary>Where a hyperlink leads. A target is stored in a metafile comment as fields: its kind first,
    /// then the fields each kind appends (AppendField), separated by '|' with '\' escaping.</summary>
    public abstract class C1LinkTarget
    {
        internal const char FieldSeparator = '|';
        private const char EscapeChar = '\\';

        protected C1LinkTarget()
        {
        }

        /// <summary>The address the target opens; a target within the document has none.</summary>
        public virtual string URL
        {
            get { return string.Empty; }
        }

        /// <summary>The address written into a PDF link.</summary>
        public virtual string PdfURL
        {
            get { return URL; }
        }

        /// <summary>The page of the document the target leads to, or null for a target outside it.</summary>
        public virtual C1Page GetPage(C1Page currentPage, C1PrintDocument document)
        {
            return null;
        }

        /// <summary>The number of the page the target leads to, or -1 when it leads out of the document.</summary>
        public int GetPageNo(C1Page currentPage, C1PrintDocument document)
        {
            C1Page page = GetPage(currentPage, document);
            return page != null ? page.PageNo : -1;
        }

        /// <summary>The location the target leads to, seen from the page of index
        /// <paramref name="currentPageIndex"/> (-1: from none), or null.</summary>
        public DocumentLocation GetDocumentLocation(int currentPageIndex, C1PrintDocument document)
        {
            if (document == null)
                return null;
            C1Page current = currentPageIndex >= 0 && currentPageIndex < document.Pages.Count ? document.Pages[currentPageIndex] : null;
            C1Page page = GetPage(current, document);
            return page == null ? null : new DocumentLocation(page, RectangleD.Empty);
        }

        /// <summary>Reads the kind's fields; items[0] is the kind itself.</summary>
        internal virtual void FromMetafileTag(string[] items)
        {
        }

        /// <summary>Writes the kind, then (in the derived classes) the kind's fields.</summary>
        internal virtual void ToMetafileTag(StringBuilder sb)
        {
            sb.Append(Escape(GetType().Name));
        }

        internal string ToMetafileTag()
        {
            StringBuilder sb = new StringBuilder();
            ToMetafileTag(sb);
            return sb.ToString();
        }

        /// <summary>The target a metafile tag describes, or null for an empty tag.</summary>
        internal static C1LinkTarget FromMetafileTag(string tag)
        {
            if (string.IsNullOrEmpty(tag))
                return null;
            string[] items = SplitFields(tag);
            Type type = typeof(C1LinkTarget).Assembly.GetType(typeof(C1LinkTarget).Namespace + "." + items[0], false);
            if (type == null || !typeof(C1LinkTarget).IsAssignableFrom(type) || type.IsAbstract)
                throw new FormatException(string.Format("Unknown link target kind '{0}'.", items[0]));
            C1LinkTarget result = (C1LinkTarget)Activator.CreateInstance(type, true);
            result.FromMetafileTag(items);
            return result;
        }

        protected static void AppendField(StringBuilder sb, string value)
        {
            sb.Append(FieldSeparator);
            sb.Append(Escape(value));
        }

        internal static string Escape(string value)
        {
            if (string.IsNullOrEmpty(value))
                return string.Empty;
            StringBuilder sb = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                if (c == FieldSeparator || c == EscapeChar)
                    sb.Append(EscapeChar);
                sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>Splits a tag at the separators that are not escaped, and unescapes each field.</summary>
        internal static string[] SplitFields(string tag)
        {
            List<string> result = new List<string>();
            StringBuilder field = new StringBuilder();
            for (int i = 0; i < tag.Length; i++)
            {
                char c = tag[i];
                if (c == EscapeChar && i + 1 < tag.Length)
                    field.Append(tag[++i]);
                else if (c == FieldSeparator)
                {
                    result.Add(field.ToString());
                    field.Length = 0;
                }
                else
                    field.Append(c);
            }
            result.Add(field.ToString());
            return result.ToArray();
        }

        /// <summary>Makes the target with its calculated values (the page tags in its text) resolved; false
        /// and null when nothing in it is calculated.</summary>
        internal virtual bool ResolveCalculatedValues(C1PrintDocument document, IScriptContext context, out C1LinkTarget calculatedLinkTarget, out bool dataDependent)
        {
            calculatedLinkTarget = null;
            dataDependent = false;
            return false;
        }

        /// <summary>Replaces the page tags of a text value ([PageNo], [PageCount]) by their values on the
        /// context's page; true when the value held one (the dependency then names the page).</summary>
        internal static bool ResolveCalculatedValue(C1PrintDocument document, IScriptContext context, ref string value, ref DependenciesEnum dependency)
        {
            if (string.IsNullOrEmpty(value) || value.IndexOf('[') < 0)
                return false;
            string result = value;
            if (result.IndexOf("[PageNo]", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                C1Page page = context != null ? context.Page : null;
                result = ReplaceTag(result, "[PageNo]", page != null ? page.PageNo.ToString() : string.Empty);
            }
            if (result.IndexOf("[PageCount]", StringComparison.OrdinalIgnoreCase) >= 0)
                result = ReplaceTag(result, "[PageCount]", document != null ? document.Pages.Count.ToString() : string.Empty);
            if (result == value)
                return false;
            dependency |= DependenciesEnum.DependsOnPage;
            value = result;
            return true;
        }

        private static string ReplaceTag(string text, string tag, string value)
        {
            int i;
            while ((i = text.IndexOf(tag, StringComparison.OrdinalIgnoreCase)) >= 0)
                text = text.Substring(0, i) + value + text.Substring(i + tag.Length);
            return text;
        }
    }

    /// <summary>A target that is a named anchor of the document ("#name").</summary>
    public class C1LinkTargetAnchor : C1LinkTarget
    {
        private string _anchorName;

        public C1LinkTargetAnchor()
        {
        }

        public C1LinkTargetAnchor(string anchorName)
        {
            _anchorName = anchorName;
        }

        public string AnchorName
        {
            get { return _anchorName ?? string.Empty; }
            set { _anchorName = value; }
        }

        public override string URL
        {
            get { return "#" + AnchorName; }
        }

        internal override void FromMetafileTag(string[] items)
        {
            base.FromMetafileTag(items);
            _anchorName = items.Length >= 2 ? items[1] : null;
        }

        internal override void ToMetafileTag(StringBuilder sb)
        {
            base.ToMetafileTag(sb);
            AppendField(sb, AnchorName);
        }

        internal override bool ResolveCalculatedValues(C1PrintDocument document, IScriptContext context, out C1LinkTarget calculatedLinkTarget, out bool dataDependent)
        {
            DependenciesEnum dependency = DependenciesEnum.None;
            string name = AnchorName;
            if (ResolveCalculatedValue(document, context, ref name, ref dependency))
            {
                dataDependent = (dependency & DependenciesEnum.DependsOnDataBinding) != 0;
                calculatedLinkTarget = new C1LinkTargetAnchor(name);
                return true;
            }
            return base.ResolveCalculatedValues(document, context, out calculatedLinkTarget, out dataDependent);
        }
    }

    /// <summary>A render object's hyperlink: its target, the status text shown over it, user data and the state
    /// it is drawn in. Stored in a metafile comment as its status text followed by its target's tag.</summary>
    public class C1Hyperlink
    {
        private C1LinkTarget _linkTarget;
        private string _statusText;
        private object _userData;
        private C1HyperlinkStateEnum _state;

        public C1Hyperlink()
        {
        }

        public C1Hyperlink(C1LinkTarget linkTarget)
        {
            _linkTarget = linkTarget;
        }

        public C1Hyperlink(C1LinkTarget linkTarget, string statusText)
            : this(linkTarget)
        {
            _statusText = statusText;
        }

        /// <summary>A link to "#anchor" within the document, or to a file or address otherwise.</summary>
        public C1Hyperlink(string target)
            : this(MakeTarget(target))
        {
        }

        public C1LinkTarget LinkTarget
        {
            get { return _linkTarget; }
            set { _linkTarget = value; }
        }

        public string StatusText
        {
            get { return _statusText ?? string.Empty; }
            set { _statusText = value; }
        }

        public object UserData
        {
            get { return _userData; }
            set { _userData = value; }
        }

        public C1HyperlinkStateEnum State
        {
            get { return _state; }
            set { _state = value; }
        }

        /// <summary>The address a PDF link opens: the target's.</summary>
        public string PdfURL
        {
            get { return _linkTarget != null ? _linkTarget.PdfURL : string.Empty; }
        }

        private static C1LinkTarget MakeTarget(string target)
        {
            if (string.IsNullOrEmpty(target))
                return null;
            if (target[0] == '#')
                return new C1LinkTargetAnchor(target.Substring(1));
            return new C1LinkTargetFile(target);
        }

        /// <summary>The text a metafile comment stores for the hyperlink, with <paramref name="linkTarget"/>
        /// (its resolved target) in place of its own.</summary>
        internal string GetFormattedUriString(C1LinkTarget linkTarget)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(C1LinkTarget.Escape(_statusText));
            C1LinkTarget target = linkTarget ?? _linkTarget;
            if (target != null)
            {
                sb.Append(C1LinkTarget.FieldSeparator);
                target.ToMetafileTag(sb);
            }
            return sb.ToString();
        }

        /// <summary>The hyperlink a metafile comment (GetFormattedUriString) stores.</summary>
        internal static C1Hyperlink FromMetafileTag(string tag)
        {
            if (tag == null)
                throw new ArgumentNullException("tag");
            string[] items = C1LinkTarget.SplitFields(tag);
            C1Hyperlink result = new C1Hyperlink();
            result._statusText = items[0];
            if (items.Length > 1)
            {
                int start = FieldStart(tag, 1);
                result._linkTarget = C1LinkTarget.FromMetafileTag(tag.Substring(start));
            }
            return result;
        }

        /// <summary>Where the field of index <paramref name="index"/> starts in a tag (after the separators
        /// that are not escaped).</summary>
        private static int FieldStart(string tag, int index)
        {
            int count = 0;
            for (int i = 0; i < tag.Length; i++)
            {
                if (tag[i] == '\\')
                    i++;
                else if (tag[i] == C1LinkTarget.FieldSeparator && ++count == index)
                    return i + 1;
            }
            return tag.Length;
        }

        /// <summary>The exporters' name for FromMetafileTag.</summary>
        internal static C1Hyperlink FromString(string tag)
        {
            return FromMetafileTag(tag);
        }

        /// <summary>The XLS exporter's name for FromMetafileTag.</summary>
        internal static C1Hyperlink Decode(string tag)
        {
            return FromMetafileTag(tag);
        }

        /// <summary>A hyperlink from text a user typed: "#anchor", or a file or address.</summary>
        public static C1Hyperlink Parse(string value)
        {
            if (string.IsNullOrEmpty(value))
                throw new FormatException("A hyperlink needs a target.");
            return new C1Hyperlink(value.Trim());
        }

        public override string ToString()
        {
            return _linkTarget != null ? _linkTarget.URL : string.Empty;
        }
    }

    /// <summary>How a hyperlink's text is drawn in one of its states (019's C1HyperlinkAttrs is the base):
    /// background and text colours and the underline. An empty colour takes the value of the attributes it is
    /// resolved against (the normal state's, then the text's own).</summary>
    public class C1HyperlinkTextAttrs : C1HyperlinkAttrs
    {
        private Color _backColor = Color.Empty;
        private Color _foreColor = Color.Empty;
        private bool _underline;

        /// <summary>The normal state: blue, underlined text.</summary>
        public static C1HyperlinkTextAttrs NormalDefault
        {
            get { return new C1HyperlinkTextAttrs(Color.Empty, Color.Blue, true); }
        }

        /// <summary>A visited link: purple, underlined text.</summary>
        public static C1HyperlinkTextAttrs VisitedDefault
        {
            get { return new C1HyperlinkTextAttrs(Color.Empty, Color.Purple, true); }
        }

        /// <summary>The mouse over a link: red, underlined text.</summary>
        public static C1HyperlinkTextAttrs HoverDefault
        {
            get { return new C1HyperlinkTextAttrs(Color.Empty, Color.Red, true); }
        }

        public C1HyperlinkTextAttrs()
        {
        }

        public C1HyperlinkTextAttrs(Color backColor, Color foreColor, bool underline)
        {
            _backColor = backColor;
            _foreColor = foreColor;
            _underline = underline;
        }

        public Color BackColor
        {
            get { return _backColor; }
            set { _backColor = value; }
        }

        public Color ForeColor
        {
            get { return _foreColor; }
            set { _foreColor = value; }
        }

        public bool Underline
        {
            get { return _underline; }
            set { _underline = value; }
        }

        protected override bool IsDefault()
        {
            return _backColor.IsEmpty && _foreColor.IsEmpty && !_underline;
        }

        /// <summary>These attributes with their empty colours taken from <paramref name="src"/>.</summary>
        internal override C1HyperlinkAttrs ResolveAttributes(C1HyperlinkAttrs src)
        {
            C1HyperlinkTextAttrs other = src as C1HyperlinkTextAttrs;
            if (other == null || (!_backColor.IsEmpty && !_foreColor.IsEmpty))
                return this;
            return new C1HyperlinkTextAttrs(
                _backColor.IsEmpty ? other._backColor : _backColor,
                _foreColor.IsEmpty ? other._foreColor : _foreColor,
                _underline);
        }

        public override string ToString()
        {
            return string.Format("{0}; {1}{2}", _foreColor.Name, _backColor.Name, _underline ? "; underline" : string.Empty);
        }
    }

    /// <summary>519's text layout's name of the hyperlink attributes' layering (TextLayoutBase's
    /// MergeHyperlinkAttrs: active over hover over visited over the normal ones).</summary>
    internal static class C1HyperlinkAttrsNames
    {
        /// <summary>The attributes with what they leave empty taken from <paramref name="src"/> (themselves where
        /// there is none).</summary>
        public static C1HyperlinkAttrs CloneAndUpdate(this C1HyperlinkAttrs attrs, C1HyperlinkAttrs src)
        {
            return attrs.ResolveAttributes(src);
        }
    }
}
