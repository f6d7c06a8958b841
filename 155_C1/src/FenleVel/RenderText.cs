// In no part: the newer engine's text objects, written from their callers (015's RenderParagraph, 017's text
// fragments, 519's RenderIndex and ImageCollector, 018's nag screen, the HTML, RTF and XLS exporters, the RDL
// text boxes, 106's sample document): RenderTextBase (the base of RenderText and RenderParagraph), RenderText, the vertical flavours the
// fragments name, and a paragraph's content (ParagraphObject, ParagraphText, ParagraphImage and their collection);
// a render object's calculated values (the text with its expressions resolved) and its script context.
using System;
using System.Collections.Generic;
using System.Drawing;
using C1.FenleVel.DataBinding;
using C1.FenleVel.Scripting;
using C1.FenleVel.Util;

namespace C1.FenleVel
{
    /// <summary>A render object's calculated values (keyed by the kind's c_flgCV... numbers: the text with its
    /// expressions resolved, a field's picture ...) and the object as a script context.</summary>
    public abstract partial class RenderObject : IScriptContext
    {
        private Dictionary<int, object> _calculatedValues;
        private HashSet<int> _dataDependentValues;

        internal bool HasCalculatedValues
        {
            get { return _calculatedValues != null && _calculatedValues.Count > 0; }
        }

        internal bool HasCalculatedValue(int key)
        {
            return _calculatedValues != null && _calculatedValues.ContainsKey(key);
        }

        internal object GetCalculatedValue(int key)
        {
            object value;
            return _calculatedValues != null && _calculatedValues.TryGetValue(key, out value) ? value : null;
        }

        internal bool GetCalculatedValue(int key, out object value)
        {
            value = null;
            return _calculatedValues != null && _calculatedValues.TryGetValue(key, out value);
        }

        internal void SetCalculatedValue(int key, object value)
        {
            SetCalculatedValue(key, value, false);
        }

        /// <summary>Keeps a calculated value; one that depends on the data is dropped again when the data
        /// moves (ClearCalculatedValues(true)).</summary>
        internal void SetCalculatedValue(int key, object value, bool dataDependent)
        {
            if (_calculatedValues == null)
                _calculatedValues = new Dictionary<int, object>();
            _calculatedValues[key] = value;
            if (dataDependent)
            {
                if (_dataDependentValues == null)
                    _dataDependentValues = new HashSet<int>();
                _dataDependentValues.Add(key);
            }
            else if (_dataDependentValues != null)
                _dataDependentValues.Remove(key);
        }

        /// <summary>Drops the calculated values: all of them, or those that do not depend on the data.</summary>
        internal void ClearCalculatedValues(bool clearDataBindingDependent)
        {
            if (_calculatedValues != null)
            {
                if (clearDataBindingDependent)
                {
                    _calculatedValues = null;
                    _dataDependentValues = null;
                }
                else
                {
                    List<int> keys = new List<int>(_calculatedValues.Keys);
                    foreach (int key in keys)
                        if (_dataDependentValues == null || !_dataDependentValues.Contains(key))
                            _calculatedValues.Remove(key);
                }
            }
            InternalClearCalculatedValues(clearDataBindingDependent);
        }

        internal void ResolveCalculatedValues()
        {
            InternalResolveCalculatedValues();
        }

        /// <summary>Where the object's hyperlink leads in a context: the target with its page tags resolved
        /// there, or the target as set.</summary>
        internal C1LinkTarget GetLinkTarget(IScriptContext context)
        {
            return ParagraphObject.ResolveLinkTarget(Document, _hyperlink, context);
        }

        C1Page IScriptContext.Page
        {
            get { return IScriptContext_Page(); }
        }

        C1DataBinding IScriptContext.GetActiveDataBinding()
        {
            return GetActiveDataBinding();
        }

        C1LinkTarget IScriptContext.LinkTarget
        {
            get { return _hyperlink != null ? _hyperlink.LinkTarget : null; }
        }
    }

    /// <summary>The base of the text objects: their length, tab stops and direction, the fonts they draw with;
    /// each kind makes its own text fragment.</summary>
    public abstract class RenderTextBase : RenderObject
    {
        private TabPositionCollection _tabPositions;

        protected RenderTextBase()
            : this((C1PrintDocument)null)
        {
        }

        protected RenderTextBase(C1PrintDocument document)
            : base(document)
        {
        }

        /// <summary>Whether the object has any text to draw.</summary>
        public abstract bool HasText { get; }

        /// <summary>The length of the text in characters (what the fragments' char indices count).</summary>
        public abstract int TextLength { get; }

        /// <summary>The tab stops of the text, made on first use.</summary>
        public TabPositionCollection TabPositions
        {
            get
            {
                if (_tabPositions == null)
                    _tabPositions = new TabPositionCollection();
                return _tabPositions;
            }
        }

        public bool HasTabPositions
        {
            get { return _tabPositions != null && _tabPositions.Count > 0; }
        }

        /// <summary>Whether the text runs top to bottom (the vertical kinds).</summary>
        internal virtual bool IsVerticalText()
        {
            return false;
        }

        internal override void GetFonts(C1PrintDocument.UniqueFonts fonts)
        {
            base.GetFonts(fonts);
            if (HasStyle)
                fonts.AddStyle(Style);
        }

        public override void AssignFrom(RenderObject source, bool assignDataBinding, bool assignChildren, bool assignAnchors, bool assignHyperlink, bool assignName, bool assignStyle)
        {
            base.AssignFrom(source, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle);
            RenderTextBase text = source as RenderTextBase;
            if (text != null)
            {
                _tabPositions = null;
                if (text.HasTabPositions)
                    foreach (TabPosition tp in text.TabPositions)
                        TabPositions.Add(new TabPosition(tp.Position, tp.Alignment, tp.FillChar));
            }
        }
    }

    /// <summary>A run of text in one style; its expressions ([...] tags) are resolved before the layout, those
    /// that need the page when it is drawn.</summary>
    public class RenderText : RenderTextBase
    {
        internal const int c_flgCVText = 0;

        private string _text = string.Empty;

        public RenderText()
            : this((C1PrintDocument)null)
        {
        }

        public RenderText(string text)
            : this((C1PrintDocument)null, text)
        {
        }

        public RenderText(string text, Style style)
            : this((C1PrintDocument)null, text)
        {
            if (style != null)
                Style.AssignNonInheritedFrom(style);
        }

        /// <summary>A text aligned across its width as <paramref name="textAlignHorz"/> (106's sample document's
        /// header and footer cells).</summary>
        public RenderText(string text, AlignHorzEnum textAlignHorz)
            : this((C1PrintDocument)null, text)
        {
            Style.TextAlignHorz = textAlignHorz;
        }

        public RenderText(C1PrintDocument document)
            : base(document)
        {
        }

        public RenderText(C1PrintDocument document, string text)
            : base(document)
        {
            Text = text;
        }

        /// <summary>The text as set (with its expressions).</summary>
        [System.Xml.Serialization.XmlAttribute("Text")]
        public string Text
        {
            get { return _text; }
            set { _text = value ?? string.Empty; }
        }

        public override bool HasText
        {
            get { return GetRenderedText().Length > 0; }
        }

        public override int TextLength
        {
            get { return GetRenderedText().Length; }
        }

        /// <summary>The text the fragments lay out: the calculated text when its expressions were resolved,
        /// the text as set otherwise.</summary>
        internal string GetRenderedText()
        {
            object value;
            if (GetCalculatedValue(c_flgCVText, out value))
                return (string)value ?? string.Empty;
            return _text;
        }

        protected override RenderObject CreateSame()
        {
            return new RenderText(Document);
        }

        public override void AssignFrom(RenderObject source, bool assignDataBinding, bool assignChildren, bool assignAnchors, bool assignHyperlink, bool assignName, bool assignStyle)
        {
            base.AssignFrom(source, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle);
            RenderText text = source as RenderText;
            if (text != null)
                _text = text._text;
        }

        /// <summary>Resolves the expressions that need no page; the others stay tagged for the fragments.</summary>
        protected override void InternalResolveCalculatedValues()
        {
            base.InternalResolveCalculatedValues();
            string formatted;
            bool dataDependent;
            if (ParagraphObject.FormatText(Document, _text, this, out formatted, out dataDependent))
                SetCalculatedValue(c_flgCVText, formatted, dataDependent);
        }

        internal override RenderFragment CreateFragment()
        {
            return new RenderTextFragment(this);
        }
    }

    /// <summary>Text that runs top to bottom.</summary>
    public class RenderVerticalText : RenderText
    {
        public RenderVerticalText()
        {
        }

        public RenderVerticalText(string text)
            : base(text)
        {
        }

        public RenderVerticalText(C1PrintDocument document)
            : base(document)
        {
        }

        internal override bool IsVerticalText()
        {
            return true;
        }

        protected override RenderObject CreateSame()
        {
            return new RenderVerticalText(Document);
        }

        internal override RenderFragment CreateFragment()
        {
            return new RenderVerticalTextFragment(this);
        }
    }

    /// <summary>A paragraph whose text runs top to bottom.</summary>
    public class RenderVerticalParagraph : RenderParagraph
    {
        public RenderVerticalParagraph()
        {
        }

        internal override bool IsVerticalText()
        {
            return true;
        }

        internal override RenderFragment CreateFragment()
        {
            return new RenderVerticalParagraphFragment(this);
        }
    }

    /// <summary>A piece of a paragraph's content (text or an inline image) with its own style, hyperlink and
    /// calculated values.</summary>
    public abstract class ParagraphObject : IOwnedCollectionItem, IStyleOwner
    {
        private object _owner;
        private Style _style;
        private C1Hyperlink _hyperlink;
        private object _userData;
        private Dictionary<int, object> _calculatedValues;

        protected ParagraphObject()
        {
        }

        /// <summary>The paragraph holding the object, or null.</summary>
        public RenderParagraph Paragraph
        {
            get
            {
                ParagraphObjectCollection collection = _owner as ParagraphObjectCollection;
                return collection != null ? collection.Paragraph : null;
            }
        }

        object IOwnedCollectionItem.Owner
        {
            get { return _owner; }
            set { _owner = value; }
        }

        /// <summary>The object's style; what it leaves unset comes from the paragraph's.</summary>
        public Style Style
        {
            get
            {
                if (_style == null)
                    _style = Style.CreateInlineStyle(this);
                return _style;
            }
        }

        public C1Hyperlink Hyperlink
        {
            get { return _hyperlink; }
            set { _hyperlink = value; }
        }

        public object UserData
        {
            get { return _userData; }
            set { _userData = value; }
        }

        /// <summary>How many characters the object counts for in the paragraph (an image counts for one).</summary>
        public abstract int TextLength { get; }

        /// <summary>The first character of the object in the paragraph's text.</summary>
        internal int GetStartCharIndex()
        {
            RenderParagraph paragraph = Paragraph;
            if (paragraph == null)
                return 0;
            int pos = 0;
            foreach (ParagraphObject po in paragraph.Content)
            {
                if (po == this)
                    break;
                pos += po.TextLength;
            }
            return pos;
        }

        /// <summary>The paragraph's fragment the object starts in, or null before the layout.</summary>
        public RenderFragment FirstFragment
        {
            get { return FindFragment(GetStartCharIndex()); }
        }

        /// <summary>The paragraph's fragment the object ends in, or null before the layout.</summary>
        public RenderFragment LastFragment
        {
            get { return FindFragment(GetStartCharIndex() + Math.Max(TextLength, 1) - 1); }
        }

        private RenderFragment FindFragment(int charIndex)
        {
            RenderParagraph paragraph = Paragraph;
            if (paragraph == null || !paragraph.HasFragments)
                return null;
            RenderFragment last = null;
            foreach (RenderTextFragmentBase fragment in paragraph.Fragments)
            {
                if (charIndex >= fragment.FirstCharIndex && charIndex < fragment.LastCharIndex)
                    return fragment;
                if (fragment.FirstCharIndex <= charIndex)
                    last = fragment;
            }
            return last;
        }

        internal bool GetCalculatedValue(int key, out object value)
        {
            value = null;
            return _calculatedValues != null && _calculatedValues.TryGetValue(key, out value);
        }

        internal void SetCalculatedValue(int key, object value)
        {
            if (_calculatedValues == null)
                _calculatedValues = new Dictionary<int, object>();
            _calculatedValues[key] = value;
        }

        internal virtual void ClearCalculatedValues(bool clearDataBindingDependent)
        {
            _calculatedValues = null;
        }

        internal virtual void ResolveCalculatedValues()
        {
        }

        internal virtual void GetFonts(C1PrintDocument.UniqueFonts fonts)
        {
            if (_style != null)
                fonts.AddStyle(_style);
        }

        /// <summary>Where the object's hyperlink leads in a context.</summary>
        internal C1LinkTarget GetLinkTarget(IScriptContext context)
        {
            RenderParagraph paragraph = Paragraph;
            return ResolveLinkTarget(paragraph != null ? paragraph.Document : null, _hyperlink, context);
        }

        internal static C1LinkTarget ResolveLinkTarget(C1PrintDocument document, C1Hyperlink hyperlink, IScriptContext context)
        {
            if (hyperlink == null || hyperlink.LinkTarget == null)
                return null;
            C1LinkTarget calculated;
            bool dataDependent;
            if (hyperlink.LinkTarget.ResolveCalculatedValues(document, context, out calculated, out dataDependent) && calculated != null)
                return calculated;
            return hyperlink.LinkTarget;
        }

        /// <summary>Resolves a text's expressions that need no page (those stay tagged); true when it had any.</summary>
        internal static bool FormatText(C1PrintDocument document, string text, IScriptContext context, out string formatted, out bool dataDependent)
        {
            formatted = text;
            dataDependent = false;
            if (document == null || string.IsNullOrEmpty(text) || document.ScriptEngine == null)
                return false;
            DependenciesEnum dependencies;
            bool hasExpressions;
            document.ScriptEngine.Format(text, context, false, out formatted, out dependencies, out hasExpressions);
            dataDependent = (dependencies & DependenciesEnum.DependsOnData) != 0;
            return hasExpressions;
        }

        internal abstract ParagraphObject Clone();

        protected void AssignFrom(ParagraphObject source)
        {
            _hyperlink = source._hyperlink;
            _userData = source._userData;
            if (source._style != null)
                Style.AssignNonInheritedFrom(source._style);
        }

        #region IStyleOwner: the object's style hangs under the paragraph's
        object IStyleOwner.GetProp(int propKey, IScriptContext context)
        {
            return null;
        }

        object IStyleOwner.GetAmbientPropValue(int propKey, IScriptContext context)
        {
            return null;
        }

        object IStyleOwner.GetNonAmbientPropValue(int propKey, IScriptContext context)
        {
            return null;
        }

        Style IStyleOwner.Style
        {
            get
            {
                RenderParagraph paragraph = Paragraph;
                return paragraph != null ? paragraph.Style : null;
            }
        }

        bool IStyleOwner.HasStyle
        {
            get { return Paragraph != null; }
        }

        IStyleOwner IStyleOwner.AmbientParent
        {
            get { return Paragraph; }
        }

        Dictionary IStyleOwner.Dictionary
        {
            get
            {
                RenderParagraph paragraph = Paragraph;
                return paragraph != null ? ((IStyleOwner)paragraph).Dictionary : null;
            }
        }

        EmbeddedFontCollection IStyleOwner.EmbeddedFonts
        {
            get
            {
                RenderParagraph paragraph = Paragraph;
                return paragraph != null ? ((IStyleOwner)paragraph).EmbeddedFonts : null;
            }
        }
        #endregion

        /// <summary>The context a paragraph object's expressions are formatted in: the fragment's page and data,
        /// the object's hyperlink.</summary>
        internal class ScriptContext : IScriptContext
        {
            private readonly ParagraphObject _object;
            private readonly RenderFragment _fragment;

            public ScriptContext(ParagraphObject obj, RenderFragment fragment)
            {
                _object = obj;
                _fragment = fragment;
            }

            public C1PrintDocument Document
            {
                get { return _fragment.Document; }
            }

            public C1Page Page
            {
                get { return _fragment.Page; }
            }

            public C1DataBinding GetActiveDataBinding()
            {
                return _fragment.GetActiveDataBinding();
            }

            public C1Hyperlink Hyperlink
            {
                get { return _object.Hyperlink; }
            }

            public C1LinkTarget LinkTarget
            {
                get { return _object.Hyperlink != null ? _object.Hyperlink.LinkTarget : null; }
            }

            /// <summary>The context the paragraph's expressions are calculated in: its fragment (NetScriptEngine).</summary>
            internal IScriptContext Context
            {
                get { return _fragment; }
            }
        }
    }

    /// <summary>A run of text within a paragraph.</summary>
    public class ParagraphText : ParagraphObject
    {
        internal const int c_flgCVText = 0;

        private string _text = string.Empty;

        public ParagraphText()
        {
        }

        public ParagraphText(string text)
        {
            Text = text;
        }

        public ParagraphText(string text, Style style)
            : this(text)
        {
            if (style != null)
                Style.AssignNonInheritedFrom(style);
        }

        public ParagraphText(string text, C1Hyperlink hyperlink)
            : this(text)
        {
            Hyperlink = hyperlink;
        }

        public string Text
        {
            get { return _text; }
            set { _text = value ?? string.Empty; }
        }

        public override int TextLength
        {
            get { return GetRenderedText().Length; }
        }

        /// <summary>The text laid out: the calculated text when its expressions were resolved, the text as
        /// set otherwise.</summary>
        internal string GetRenderedText()
        {
            object value;
            if (GetCalculatedValue(c_flgCVText, out value))
                return (string)value ?? string.Empty;
            return _text;
        }

        /// <summary>The text as a fragment draws it: the page's expressions resolved too.</summary>
        internal string GetRenderedText(RenderFragment fragment)
        {
            string text = GetRenderedText();
            if (fragment == null || fragment.Document == null || fragment.Document.ScriptEngine == null)
                return text;
            return fragment.Document.ScriptEngine.Format(text, new ScriptContext(this, fragment), true);
        }

        internal override void ResolveCalculatedValues()
        {
            base.ResolveCalculatedValues();
            RenderParagraph paragraph = Paragraph;
            string formatted;
            bool dataDependent;
            if (paragraph != null && FormatText(paragraph.Document, _text, paragraph, out formatted, out dataDependent))
                SetCalculatedValue(c_flgCVText, formatted);
        }

        internal override ParagraphObject Clone()
        {
            ParagraphText result = new ParagraphText(_text);
            result.AssignFrom(this);
            return result;
        }
    }

    /// <summary>An image drawn inline within a paragraph's text (it counts for one character).</summary>
    public class ParagraphImage : ParagraphObject, IC1TextInlineObject
    {
        private Image _image;
        private string _imageName;

        public ParagraphImage()
        {
        }

        public ParagraphImage(Image image)
        {
            _image = image;
        }

        public ParagraphImage(Image image, Style style)
            : this(image)
        {
            if (style != null)
                Style.AssignNonInheritedFrom(style);
        }

        public Image Image
        {
            get { return _image; }
            set { _image = value; }
        }

        /// <summary>The name the image is kept under in the document's dictionary, if any.</summary>
        public string ImageName
        {
            get { return _imageName; }
            set { _imageName = value; }
        }

        public override int TextLength
        {
            get { return 1; }
        }

        /// <summary>The image's size in the document's unit (from its resolution), empty without an image.</summary>
        SizeD IC1TextInlineObject.GetSize()
        {
            if (_image == null)
                return new SizeD(0, 0);
            RenderParagraph paragraph = Paragraph;
            C1PrintDocument document = paragraph != null ? paragraph.Document : null;
            float dpiX = _image.HorizontalResolution > 0 ? _image.HorizontalResolution : 96f;
            float dpiY = _image.VerticalResolution > 0 ? _image.VerticalResolution : 96f;
            if (document == null)
                return new SizeD(_image.Width / dpiX, _image.Height / dpiY);
            return new SizeD(document.ToRU(_image.Width, UnitTypeEnum.Pixel, dpiX), document.ToRU(_image.Height, UnitTypeEnum.Pixel, dpiY));
        }

        /// <summary>Draws the image into the (possibly turned) box the text layout gives it.</summary>
        void IC1TextInlineObject.Draw(Graphics graphics, PointD topLeft, PointD topRight, PointD bottomRight, PointD bottomLeft)
        {
            if (_image == null)
                return;
            graphics.DrawImage(_image, new PointF[] { topLeft.ToPointF(), topRight.ToPointF(), bottomLeft.ToPointF() });
        }

        internal override ParagraphObject Clone()
        {
            ParagraphImage result = new ParagraphImage(_image);
            result._imageName = _imageName;
            result.AssignFrom(this);
            return result;
        }
    }

    /// <summary>A paragraph's content: adding an object makes the paragraph its owner.</summary>
    public class ParagraphObjectCollection : OwnedCollection
    {
        private readonly RenderParagraph _paragraph;

        internal ParagraphObjectCollection(RenderParagraph paragraph)
            : base(paragraph)
        {
            _paragraph = paragraph;
        }

        internal RenderParagraph Paragraph
        {
            get { return _paragraph; }
        }

        protected internal override Type GetItemType()
        {
            return typeof(ParagraphObject);
        }

        public ParagraphObject this[int index]
        {
            get { return (ParagraphObject)GetByIndex(index); }
            set { SetByIndex(index, value); }
        }

        public int Add(ParagraphObject po)
        {
            return base.Add(po);
        }

        public ParagraphText AddText(string text)
        {
            ParagraphText result = new ParagraphText(text);
            Add(result);
            return result;
        }

        public ParagraphText AddText(string text, Style style)
        {
            ParagraphText result = new ParagraphText(text, style);
            Add(result);
            return result;
        }

        public ParagraphImage AddImage(Image image)
        {
            ParagraphImage result = new ParagraphImage(image);
            Add(result);
            return result;
        }

        public void Insert(int index, ParagraphObject po)
        {
            base.Insert(index, po);
        }

        public void Remove(ParagraphObject po)
        {
            base.Remove(po);
        }

        public int IndexOf(ParagraphObject po)
        {
            return base.IndexOf(po);
        }

        /// <summary>Replaces the content by copies of another paragraph's.</summary>
        public void AssignFrom(ParagraphObjectCollection source)
        {
            Clear();
            foreach (ParagraphObject po in source)
                Add(po.Clone());
        }
    }
}

namespace C1.FenleVel
{
    /// <summary>Where a text fragment splits (017's text fragments make it, FieldSplitParams copies it): how
    /// many of its characters fit, whether all did, and whether the rest starts a new paragraph.</summary>
    public class TextSplitParams : SplitParams, ITextSplitParams
    {
        public TextSplitParams()
        {
        }

        public bool AllCharsFitted { get; set; }

        public int FittedCharCount { get; set; }

        public bool IsNewParagraph { get; set; }

        public override void AssignFrom(SplitParams source)
        {
            base.AssignFrom(source);
            ITextSplitParams text = source as ITextSplitParams;
            if (text != null)
            {
                AllCharsFitted = text.AllCharsFitted;
                FittedCharCount = text.FittedCharCount;
                IsNewParagraph = text.IsNewParagraph;
            }
        }
    }
}
