using System.Diagnostics;
using C1.Xaml;
using Windows.Graphics.Display;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.Document
{
    [DebuggerDisplay("Content Object, Name: {Name}")]
    public abstract class RenderContentObject : RenderObject, IRenderObjectOwner
    {
        private RenderParagraphCollection _paragraphs;
        private FloaterCollection _floaters;

        /// <summary>
        /// Copies children to match the source. If the source never created a collection, this
        /// object's collection is detached and dropped rather than emptied. Otherwise it is created
        /// on demand and filled from the source.
        /// </summary>
        public override void AssignFrom(object source)
        {
            base.AssignFrom(source);

            RenderContentObject target = source as RenderContentObject;
            if (target != null)
            {
                // Paragraphs
                if (target._paragraphs == null)
                {
                    if (_paragraphs != null)
                    {
                        _paragraphs.Owner = null;
                        _paragraphs = null;
                    }
                }
                else
                    Paragraphs.AssignFrom(target.Paragraphs);

                // Floaters
                if (target._floaters == null)
                {
                    if (_floaters != null)
                    {
                        _floaters.Owner = null;
                        _floaters = null;
                    }
                }
                else
                    Floaters.AssignFrom(target.Floaters);
            }
        }

        #region Not saved properties

        /// <summary>
        /// Gets the child object with specified name.
        /// </summary>
        /// <param name="name">The name of object</param>
        /// <returns>RenderObject with specified name.</returns>
        public override RenderObject FindChildObject(string name)
        {
            // Search order: paragraphs by name, then floaters by name, then each floater's own
            // children. Paragraph contents are not searched further.
            RenderObject retVal;
            if (HasParagraphs)
            {
                retVal = Paragraphs.FindByName(name);
                if (retVal != null)
                    return retVal;
            }

            if (HasFloaters)
            {
                retVal = Floaters.FindByName(name);
                if (retVal != null)
                    return retVal;

                foreach (RenderObject floator in Floaters)
                {
                    retVal = floator.FindChildObject(name);
                    if (retVal != null)
                        return retVal;
                }
            }

            return null;
        }
        #endregion Not saved properties

        #region Children

        /// <summary>
        /// Reads the field directly, so checking for paragraphs never creates the collection.
        /// </summary>
        public bool HasParagraphs 
        {
            get { return (_paragraphs != null) && (_paragraphs.Count > 0); }
        }

        /// <summary>
        /// The paragraphs which belongs to this object
        /// </summary>
        public RenderParagraphCollection Paragraphs
        {
            // Created on first access and owned by this object; use HasParagraphs to avoid
            // creating it.
            get { return _paragraphs ?? (_paragraphs = new RenderParagraphCollection() { Owner = this }); }
        }

        public bool HasFloaters
        {
            get { return (_floaters != null) && (_floaters.Count > 0); }
        }

        public FloaterCollection Floaters
        {
            // Created on first access like Paragraphs; HasFloaters checks without creating it.
            get { return _floaters ?? (_floaters = new FloaterCollection() { Owner = this }); }
        }

        #endregion Children
    }

    public class RenderObjectCollection<TItem> : DocumentObjectCollection<TItem>, 
        IRenderObjectOwner
        where TItem : RenderObject
    {
    }

    public class FloaterCollection : RenderObjectCollection<RenderObject>
    {
    }

    // ** ParagraphObject and its derivatives.

    /// <summary>
    /// An object which belongs to a paragraph.
    /// </summary>
    public abstract class ParagraphObject : DocumentObject
    {
        private string _toolTip;
        private C1Hyperlink _hyperlink;

        protected internal abstract int TextContentLength { get; }
        protected internal abstract string TextContent { get; }

        /// <summary>
        /// The hyperlink is cloned so that copies do not share one instance; the tool tip string is
        /// copied as is.
        /// </summary>
        public override void AssignFrom(object source)
        {
            ParagraphObject target = source as ParagraphObject;
            if (target != null)
            {
                _toolTip = target._toolTip;
                if (target._hyperlink != null)
                    _hyperlink = target._hyperlink.Clone();
                else
                    _hyperlink = null;
            }
        }

        #region Properties

        /// <summary>
        /// Gets/sets hyperlink which will be associated with object.
        /// </summary>
        public C1Hyperlink Hyperlink
        {
            get { return _hyperlink; }
            set { _hyperlink = value; }
        }

        /// <summary>
        /// Gets/sets tool tip text which will be displayed for object.
        /// </summary>
        public string ToolTip
        {
            get { return _toolTip; }
            set { _toolTip = value; }
        }

        #endregion Properties
    }

    [DebuggerDisplay("Paragraph Text, Text: {Text}")]
    public class ParagraphText : ParagraphObject
    {
        private string _text;

        protected internal override int TextContentLength
        {
            // A null text counts as zero length.
            get { return _text != null ? _text.Length : 0; }
        }

        protected internal override string TextContent
        {
            get { return _text; }
        }

        public override object CreateSame()
        {
            return new ParagraphText();
        }

        public override void AssignFrom(object source)
        {
            base.AssignFrom(source);

            ParagraphText target = source as ParagraphText;
            if (target != null)
                _text = target._text;
        }

        /// <summary>
        /// Gets/sets the text.
        /// </summary>
        /// <remarks>
        /// Paragraph can<para/>
        /// contain multiple lines.
        /// </remarks>
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }
    }

    /// <summary>
    /// An inline object counts as one character of paragraph text, so text positions stay aligned
    /// across inline objects.
    /// </summary>
    public class ParagraphInlineContainer : ParagraphObject, IRenderObjectOwner
    {
        private RenderObject _content;

        protected internal override int TextContentLength
        {
            get { return 1; }
        }

        protected internal override string TextContent
        {
            get { return "A"; }
        }

        public override object CreateSame()
        {
            return new ParagraphInlineContainer();
        }

        public override void AssignFrom(object source)
        {
            base.AssignFrom(source);

            ParagraphInlineContainer target = source as ParagraphInlineContainer;
            if (target != null)
            {
                if (target._content == null)
                    Content = null;
                else
                    Content = (RenderObject)target._content.Clone();
            }
        }

        /// <summary>
        /// Gets/sets object which will be rendered on the surface.
        /// </summary>
        /// <remarks>
        /// This property can be null or should point to an object<para/>
        /// which owner is paragraph. Hyperlink property will be<para/>
        /// ignored in case if content object is a container with<para/>
        /// own Hyperlink property.<para/>
        /// 
        /// ToolTip property will be applied only if the content object does <para/>
        /// not have its own ToolTip.<para/>
        /// In case if content object is a container with own Hyperlink<para/>
        /// then hyperlink will be used.
        /// </remarks>
        public RenderObject Content
        {
            get {return _content;}
            set
            {
                // Assigning the current value does nothing, so its Owner is left unchanged.
                if (_content == value)
                    return;

                // The old content is detached before the new content is attached to this
                // container.
                if (_content != null)
                    _content.Owner = null;
                _content = value;
                if (_content != null)
                    _content.Owner = this;
            }
        }
    }
}
