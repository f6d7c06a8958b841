namespace C1.Win.NormeRel.UICustomization
{
    using System.Xml;
    using C1.Win.NormeRel;
    using System.Security;

    /// <summary>
    /// Row item represents table row in the document.
    /// </summary>
    public class XHTMLRowItem : XHTMLItemBase
    {
        private VerticalAlignment verticalAlignment;
        private HorizontalAlignment horizontalAlignment;

        internal XHTMLRowItem(NormeRel editor)
            : base(editor)
        { 
        }

        protected override void ParseSourceNode()
        {
            base.ParseSourceNode();

            // read alignment.
            XmlAttributeCollection attrs = _sourceNode.Attributes;
            ReadHorAlignAttribute(attrs, ref horizontalAlignment);
            ReadVertAlignAttribute(attrs, ref verticalAlignment);
        }

        protected override void BuildXml()
        {
            base.BuildXml();

            // Default alignment removes the attribute instead of writing a value.
            WriteAttribute("align", GetStringValue(horizontalAlignment), horizontalAlignment == HorizontalAlignment.Default);
            WriteAttribute("valign", GetStringValue(verticalAlignment), verticalAlignment == VerticalAlignment.Default);
        }

        protected override bool StateEqual(XHTMLItemBase item)
        {
            if (!base.StateEqual(item))
            {
                return false;
            }
            XHTMLRowItem objectItem = item as XHTMLRowItem;
            if (HorizontalAlignment == objectItem.HorizontalAlignment &&
                VerticalAlignment == objectItem.VerticalAlignment)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets or sets vertical alignment of the row.
        /// <remarks>The value of this property is the same for all cells in the row because it
        /// is represented as the same <tt>valign</tt> attribute value for <tt>td</tt> elements.</remarks>
        /// </summary>
        public VerticalAlignment VerticalAlignment
        {
            get { return verticalAlignment; }
            set { verticalAlignment = value; }
        }

        /// <summary>
        /// Gets or sets horizontal alignment of the row.
        /// <remarks>The value of this property is the same for all cells in the row because it
        /// is represented as the same <tt>align</tt> attribute value for <tt>td</tt> elements.</remarks>
        /// </summary>
        public HorizontalAlignment HorizontalAlignment
        {
            get { return horizontalAlignment; }
            set { horizontalAlignment = value; }
        }
    }
}
