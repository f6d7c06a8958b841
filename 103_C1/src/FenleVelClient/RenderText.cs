#region Using directives
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using SmartAssembly.Attributes;
using C1.FenleVelClient.NativeSerialization;
using C1.FenleVelClient.Serialization;
#endregion


namespace C1.FenleVelClient
{
#region Class RenderText

    /// <summary>
    /// Composite document object that represents a text.
    /// </summary>
    [DoNotObfuscateType]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class RenderText : RenderTextBase
    {

        #region ctors

        /// <summary>
        /// Creates empty RenderText.
        /// </summary>
        public RenderText()
            : this((C1PrintDocument)null)
        {
        }

        /// <summary>
        /// Creates RenderText with the specified Text.
        /// </summary>
        /// <param name="text">The string displayed by this object.</param>
        public RenderText(string text)
            : this((C1PrintDocument)null, text)
        {
        }

        /// <summary>
        /// Creates RenderText with the specified Text and Style.
        /// </summary>
        /// <param name="text">The string displayed by this object.</param>
        /// <param name="style">Style of this object.</param>
        public RenderText(string text, Style style) :
            this((C1PrintDocument)null, text, style)
        {
        }

        /// <summary>
        /// Creates RenderText with the specified Text and Font.
        /// </summary>
        /// <param name="text">The string displayed by this object.</param>
        /// <param name="font">Font of the text.</param>
        public RenderText(string text, Font font)
            : this((C1PrintDocument)null, text, font)
        {
        }

        /// <summary>
        /// Creates RenderText with the specified Text, Font and TextColor.
        /// </summary>
        /// <param name="text">The string displayed by this object.</param>
        /// <param name="font">Font of the text.</param>
        /// <param name="textColor">Color of the text.</param>
        public RenderText(string text, Font font, Color textColor)
            : this((C1PrintDocument)null, text, font, textColor)
        {
        }

        /// <summary>
        /// Creates RenderText with the specified Text, Font, TextColor and horizontal alignment.
        /// </summary>
        /// <param name="text">The string displayed by this object.</param>
        /// <param name="font">Font of the text.</param>
        /// <param name="textColor">Color of the text.</param>
        /// <param name="horzAlign">Horizontal alignment of the text.</param>
        public RenderText(string text, Font font, Color textColor, AlignHorzEnum horzAlign)
            : this((C1PrintDocument)null, text, font, textColor, horzAlign)
        {
        }

        /// <summary>
        /// Creates RenderText with the specified Text, Font and horizontal alignment.
        /// </summary>
        /// <param name="text">The string displayed by this object.</param>
        /// <param name="font">Font of the text.</param>
        /// <param name="horzAlign">Horizontal alignment of the text.</param>
        public RenderText(string text, Font font, AlignHorzEnum horzAlign)
            : this((C1PrintDocument)null, text, font, horzAlign)
        {
        }

        /// <summary>
        /// Creates RenderText with the specified Text and horizontal alignment.
        /// </summary>
        /// <param name="text">The string displayed by this object.</param>
        /// <param name="horzAlign">Horizontal alignment of the text.</param>
        public RenderText(string text, AlignHorzEnum horzAlign)
            : this((C1PrintDocument)null, text, horzAlign)
        {
            
        }

        /// <summary>
        /// Creates RenderText with the specified Text, Parent Style and Ambient Parent Style.
        /// </summary>
        /// <param name="text">The string displayed by this object.</param>
        /// <param name="parentStyle">The style of the parent object.</param>
        /// <param name="ambientParentStyle">The style of the ambient parent object.</param>
        public RenderText(string text, Style parentStyle, Style ambientParentStyle)
            : this((C1PrintDocument)null, text, parentStyle, ambientParentStyle)
        {
        }

        #endregion

        #region ** constructors
        /// <summary>
        /// Creates empty RenderText.
        /// </summary>
        /// <param name="document">The owner document of this object.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderText(C1PrintDocument document)
            : base(document)
        {
        }

        /// <summary>
        /// Creates RenderText with the specified text and style.
        /// </summary>
        /// <param name="document">The owner document of this object.</param>
        /// <param name="text">The string displayed by this object.</param>
        /// <param name="style">Style of this object.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderText(C1PrintDocument document, string text, Style style)
            : this(document)
        {
            // A null text is stored as an empty string, so _text stays non-null for every
            // constructor path and TextLength and HasText never see null from here.
            _text = (text == null) ? string.Empty : text;
            // Only the non-inherited part of the given style is copied into this object's own
            // Style; the passed style object is not attached as a parent.
            if (style != null)
                Style.AssignNonInheritedFrom(style);
        }

        /// <summary>
        /// Creates RenderText with the specified text.
        /// </summary>
        /// <param name="document">The owner document of this object.</param>
        /// <param name="text">The string displayed by this object.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderText(C1PrintDocument document, string text)
            : this(document)
        {
            // Same null-to-empty rule as the text-and-style constructor; both chain to the
            // document-only constructor first, so base initialisation has run before the text is
            // set.
            _text = (text == null) ? string.Empty : text;
        }

        /// <summary>
        /// Creates RenderText with the specified text and horizontal alignment.
        /// </summary>
        /// <param name="document">The owner document of this object.</param>
        /// <param name="text">The string displayed by this object.</param>
        /// <param name="font">Font of the text.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderText(C1PrintDocument document, string text, Font font)
            : this(document, text)
        {
            // A null font leaves the style's font unset, so the font is still resolved through the
            // normal style inheritance.
            if (font != null)
                Style.Font = font;
        }

        /// <summary>
        /// Creates RenderText with the specified text, font and color of the text.
        /// </summary>
        /// <param name="document">The owner document of this object.</param>
        /// <param name="text">The string displayed by this object.</param>
        /// <param name="font">Font of the text.</param>
        /// <param name="textColor">Color of the text.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderText(C1PrintDocument document, string text, Font font, Color textColor)
            : this(document, text, font)
        {
            // Runs after the font constructor in the chain, so the font rule above has already
            // been applied; the color is always set, even when it is Color.Empty.
            Style.TextColor = textColor;
        }

        /// <summary>
        /// Creates RenderText with the specified text, font, color of the text and horizontal alignment.
        /// </summary>
        /// <param name="document">The owner document of this object.</param>
        /// <param name="text">The string displayed by this object.</param>
        /// <param name="font">Font of the text.</param>
        /// <param name="textColor">Color of the text.</param>
        /// <param name="horzAlign">Horizontal alignment of the text.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderText(C1PrintDocument document, string text, Font font, Color textColor, AlignHorzEnum horzAlign)
            : this(document, text, font, textColor)
        {
            // Alignment is applied last in the chain, after text, font and color.
            Style.TextAlignHorz = horzAlign;
        }

        /// <summary>
        /// Creates RenderText with the specified text, font and horizontal alignment.
        /// </summary>
        /// <param name="document">The owner document of this object.</param>
        /// <param name="text">The string displayed by this object.</param>
        /// <param name="font">Font of the text.</param>
        /// <param name="horzAlign">Horizontal alignment of the text.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderText(C1PrintDocument document, string text, Font font, AlignHorzEnum horzAlign)
            : this(document, text, font)
        {
            // Chains through the text-and-font constructor, so a null font is still skipped here.
            Style.TextAlignHorz = horzAlign;
        }

        /// <summary>
        /// Creates RenderText with the specified text and horizontal alignment.
        /// </summary>
        /// <param name="document">The owner document of this object.</param>
        /// <param name="text">The string displayed by this object.</param>
        /// <param name="horzAlign">Horizontal alignment of the text.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderText(C1PrintDocument document, string text, AlignHorzEnum horzAlign)
            : this(document, text)
        {
            // Sets only the alignment; font and color stay inherited.
            Style.TextAlignHorz = horzAlign;
        }

        /// <summary>
        /// Creates RenderText with the specified text, parent style and ambient parent style.
        /// </summary>
        /// <param name="document">The owner document of this object.</param>
        /// <param name="text">The string displayed by this object.</param>
        /// <param name="parentStyle">The parent text style.</param>
        /// <param name="ambientParentStyle">The ambient parent text style.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderText(C1PrintDocument document, string text, Style parentStyle, Style ambientParentStyle)
            : this(document, text)
        {
            // Parent and ambient parent are assigned directly, so null is accepted for either and
            // clears that link.
            Style.Parent = parentStyle;
            Style.AmbientParent = ambientParentStyle;
        }

        #endregion

        #region Serialization

        #region ** constants for native serialization
        /// <summary>
        /// The first value of PID range available to derived classes.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal const int c_pidFirst = 2001;

        /// <summary>
        /// Text takes the first identifier of this class's range; base classes use lower
        /// identifiers, so changing this number breaks reading previously saved documents.
        /// </summary>
        const int c_pidText = c_pidFirst;
        #endregion

        #region ** native serialization
        /// <summary>
        /// Base properties are written first, then this class's own; the reader dispatches by
        /// property identifier, so the order only matters for matching the existing stream layout.
        /// </summary>
        internal override void NS_Serialize(C1WriterBase writer)
        {
            base.NS_Serialize(writer);

            // An empty text is not written at all; on load the field then keeps its initial
            // empty-string value, so empty and missing read back the same.
            writer.WriteStringPropIfNotEmpty(c_pidText, _text);
        }

        internal override void NS_DeserializeProp(C1ReaderBase reader)
        {
            // Identifiers this class does not own are passed to the base class, which lets each
            // level of the hierarchy read only its own properties.
            int pid = reader.PropId;
            switch (pid)
            {
                // Whatever the reader returns is stored as is; the null-to-empty rule of the Text
                // setter is not applied on this path.
                case c_pidText: _text = reader.ReadString(); break;
                default: base.NS_DeserializeProp(reader); break;
            }
        }
        #endregion

        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        protected bool ShouldSerializeText()
        {
            // Mirrors the native writer: the XML serializer skips Text when it is null or empty.
            return (_text != null && _text.Length > 0);
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Creates an empty object of the same type. Used internally by the AssignFrom methods.
        /// </summary>
        /// <returns>An empty object of the same type.</returns>
        protected override RenderObject CreateSame()
        {
            // The copy is created in the same document as this object; AssignFrom then fills in
            // its contents.
            return new RenderText(Document);
        }

        /// <summary>
        /// Assigns this RenderText to the specified object.
        /// </summary>
        /// <param name="source">Source object.</param>
        /// <param name="assignDataBinding">Specifies whether the data binding info should be assigned or not.</param>
        /// <param name="assignChildren">Specifies whether the children should be assigned or not.</param>
        /// <param name="assignAnchors">Specifies whether the anchors should be assigned or not.</param>
        /// <param name="assignHyperlink">Specifies whether the hyperlink info should be assigned or not.</param>
        /// <param name="assignName">Specifies whether the name info should be assigned or not.</param>
        /// <param name="assignStyle">Specifies whether the local style should be assigned or not.</param>
        public override void AssignFrom(RenderObject source, bool assignDataBinding, bool assignChildren, bool assignAnchors, bool assignHyperlink, bool assignName, bool assignStyle)
        {
            // Base state is copied first so the text below is layered on top of a fully assigned
            // object.
            base.AssignFrom(source, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle);

            // The source may be any RenderObject; when it is not a RenderText only the base state
            // is copied and the current text is kept.
            RenderText src = source as RenderText;
            if (src != null)
            {
                // Strings are immutable, so sharing the reference gives an independent copy of the
                // text.
                _text = src._text;
            }
        }
        #endregion

        #region Public interface

        #region ** properties

        /// <summary>
        /// Gets or sets a text.
        /// </summary>
        public string Text
        {
            get 
            { 
                return _text; 
            }
            set 
            {
                // Keeps the non-null rule: assigning null stores an empty string, so reading Text
                // right after returns empty, not null.
                _text = value == null ? string.Empty : value;
            }
        }
        #endregion

        #region ** RenderTextBase minimal implementation
        /// <summary>
        /// Determines whether this object may contains a text (the Content property is empty).
        /// </summary>
        public override bool HasText
        {
            get
            {
                // An empty text counts as no text, matching the serialization rule above.
                return _text != null && _text.Length > 0;
            }
        }

        /// <summary>
        /// Gets the length of the text.
        /// </summary>
        public override int TextLength
        {
            get 
            { 
                // The null check covers a field set to null through deserialization; elsewhere the
                // field is kept non-null.
                return _text == null ? 0 : _text.Length; 
            }
        }
        #endregion
        #endregion

        #region Fields
        /// <summary>
        /// The field carries the XML attribute, so XML serialization reads and writes the field
        /// directly and bypasses the Text setter.
        /// </summary>
        [XmlAttribute("Text")]
        private string _text = string.Empty;
        #endregion
    }
    #endregion
}
