/*
 * Edits one table column, which is backed by a col element. ParseSourceNode accepts either that
 * col element or a cell in the column, resolves it to the col node, and loads alignment, span and
 * width into fields exposed by the public properties. BuildXml pushes alignment and span back
 * through the table wrapper and writes the width attribute on the col element. StateEqual compares
 * the fields, and looks at width type and value only when width is in use.
 */
using System;

namespace C1.Win.NormeRel.UICustomization
{
    public class XHTMLColumnItem : XHTMLItemBase
    {
        private C1.Win.NormeRel.Internal.Table _tableWrapper = null;

        private int _spanValue = 1;
        /// <summary>
        /// Holds -1 until a cell is resolved to its column. It stays -1 when the source node is
        /// already a col element.
        /// </summary>
        private int _columnIndex = -1;
        private VerticalAlignment _verticalAlignment = VerticalAlignment.Default;
        private HorizontalAlignment _horizontalAlignment = HorizontalAlignment.Default;

        private SizeType _widthType;
        private int _widthValue;
        /// <summary>
        /// When false, BuildXml passes the remove flag for the width attribute.
        /// </summary>
        private bool _useWidth = false;


        internal XHTMLColumnItem(NormeRel editor) : base(editor)
        {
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

        public int Span
        {
            get { return _spanValue; }
            set { _spanValue = value; }
        }

        public SizeType WidthType
        {
            get { return _widthType; }
            set { _widthType = value; }
        }

        public int WidthValue
        {
            get { return _widthValue; }
            set { _widthValue = value; }
        }

        public bool UseWidth
        {
            get { return _useWidth; }
            set { _useWidth = value; }
        }
        #endregion Public Properties

        protected override bool StateEqual(XHTMLItemBase item)
        {
            if (base.StateEqual(item) == false)
            {
                return false;
            }

            XHTMLColumnItem colItem = item as XHTMLColumnItem;

            bool retVal = HorizontalAlignment == colItem.HorizontalAlignment
                && VerticalAlignment == colItem.VerticalAlignment
                && Span == colItem.Span
                && UseWidth == colItem.UseWidth;
            // When both items agree that width is off, width type and value are not compared. For
            // example, two items with UseWidth false and widths 10 and 20 compare equal.
            if (retVal == false || !UseWidth)
            {
                return retVal;
            }

            return WidthType == colItem.WidthType
                && WidthValue == colItem.WidthValue;
        }

        protected override void ParseSourceNode()
        {
            base.ParseSourceNode();

            // Table is first read here while _sourceNode is still the cell. The cached wrapper is
            // therefore built from the cell before _sourceNode switches to the column's col
            // element.
            if (C1.Win.Xhtml.XmlNodeHelper.IsTableCellTag(_sourceNode))
            {
                _columnIndex = Table.GetCellColumnIndex(_sourceNode);
                _sourceNode = Table.Column(_columnIndex).Node;
            }

            // Any node that did not resolve to a col element causes an exception, so the steps
            // below can rely on a col node.
            if (_sourceNode == null || !_sourceNode.Name.Equals(HTMLTag.Col))
            {
                throw new Exception();
            }

            C1.Win.NormeRel.Internal.TableColumn col = Table.Column(_columnIndex);
            if (col != null)
            {
                _horizontalAlignment = col.HAlignment;
                _verticalAlignment = col.VAlignment;
                _spanValue = col.Span;
            }

            // The width comes from the col element's own attribute, not from the wrapper.
            ReadSizeAttribute(_sourceNode.Attributes, HTMLAttribute.Width, ref _useWidth, ref _widthType, ref _widthValue);
            CheckMinValue(ref _widthValue, 0);
        }

        protected override void BuildXml()
        {
            base.BuildXml();

            C1.Win.NormeRel.Internal.TableColumn col = Table.Column(_columnIndex);
            if (col != null)
            {
                // Span is compared before it is overwritten, so the table is recalculated only
                // when the span changed.
                bool needRecalc = _spanValue != col.Span;
                col.HAlignment = _horizontalAlignment;
                col.VAlignment = _verticalAlignment;
                col.Span = _spanValue;
                if (needRecalc)
                {
                    Table.RecalculateTable(true);
                }
            }

            // The width is written as the number followed by HTMLValue.Percentage for Percent, or
            // by HTMLValue.Empty otherwise. For example, 30 with Percent gives 30 plus the
            // percentage suffix. The remove flag is set when UseWidth is false.
            WriteAttribute(HTMLAttribute.Width,
                String.Format("{0:d}{1:s}", _widthValue, _widthType == SizeType.Percent ? HTMLValue.Percentage : HTMLValue.Empty),
                !_useWidth);
        }


        /// <summary>
        /// Built from the _sourceNode current at first access, then cached for the item's lifetime.
        /// </summary>
        private C1.Win.NormeRel.Internal.Table Table
        {
            get
            {
                if (_tableWrapper == null)
                {
                    _tableWrapper = new C1.Win.NormeRel.Internal.Table(_sourceNode);
                }

                return _tableWrapper;
            }
        }
    }
}
