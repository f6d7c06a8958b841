/*
 * Edits a table row's horizontal and vertical alignment. ParseSourceNode reads the align and
 * valign attributes into fields and BuildXml writes them back. StateEqual compares the two values
 * once the base comparison has passed.
 */
using System.Xml;

namespace C1.Win.NormeRel.UICustomization
{
    public class XHTMLRowItem : XHTMLItemBase
    {
        private VerticalAlignment _verticalAlignment = VerticalAlignment.Default;
        private HorizontalAlignment _horizontalAlignment = HorizontalAlignment.Default;


        internal XHTMLRowItem(NormeRel editor) : base(editor) 
        {
        }


        protected override void ParseSourceNode()
        {
            base.ParseSourceNode();

            XmlAttributeCollection srcAttributes = _sourceNode.Attributes;
            ReadHorAlignAttribute(srcAttributes, ref _horizontalAlignment);
            ReadVertAlignAttribute(srcAttributes, ref _verticalAlignment);
        }

        protected override void BuildXml()
        {
            base.BuildXml();

            // A Default alignment sets the remove flag, so no align or valign attribute is kept
            // for it. Any other value is turned into attribute text by GetStringValue.
            WriteAttribute(HTMLAttribute.Align, XHTMLItemBase.GetStringValue(_horizontalAlignment), _horizontalAlignment == HorizontalAlignment.Default);
            WriteAttribute(HTMLAttribute.Valign, XHTMLItemBase.GetStringValue(_verticalAlignment), _verticalAlignment == VerticalAlignment.Default);
        }

        protected override bool StateEqual(XHTMLItemBase item)
        {
            if (base.StateEqual(item) == false)
            {
                return false;
            }

            XHTMLRowItem rowItem = item as XHTMLRowItem;
            return HorizontalAlignment == rowItem.HorizontalAlignment
                && VerticalAlignment == rowItem.VerticalAlignment;
        }


        #region Public Properties

        public VerticalAlignment VerticalAlignment
        {
            get { return _verticalAlignment; }
            set { _verticalAlignment = value; }
        }

        public HorizontalAlignment HorizontalAlignment
        {
            get { return _horizontalAlignment; }
            set { _horizontalAlignment = value; }
        }

        #endregion Public Properties
    }
}
