/*
 * Edits one table cell, either a td or a th element. ParseSourceNode copies the cell's alignment,
 * spans and header state into fields, reading from the source node and a lazily built table
 * wrapper. The public properties let a caller change these values, and BuildXml writes them back.
 * StateEqual compares the fields so two items can be tested for equal state. Changing IsHeader
 * replaces the element itself, so after BuildXml _sourceNode may point at a new node.
 */
using System;
using System.Xml;

namespace C1.Win.NormeRel.UICustomization
{
    public class XHTMLCellItem : XHTMLItemBase
    {
        /// <summary>
        /// The Table property creates this wrapper on first read, from whatever _sourceNode is at
        /// that moment, and then reuses it.
        /// </summary>
        private C1.Win.NormeRel.Internal.Table _tableWrapper = null;

        private int _rowSpan = 1;
        private int _colSpan = 1;
        private bool _isHeader = false;
        private VerticalAlignment _verticalAlignment = VerticalAlignment.Default;
        private HorizontalAlignment _horizontalAlignment = HorizontalAlignment.Default;


        internal XHTMLCellItem(NormeRel editor)
            : base(editor)
        {
        }

        /// <summary>
        /// The base comparison runs first and a mismatch there ends the check. Otherwise the items
        /// are equal only if both spans, the header flag and both alignments match.
        /// </summary>
        protected override bool StateEqual(XHTMLItemBase item)
        {
            if (base.StateEqual(item) == false)
            {
                return false;
            }

            XHTMLCellItem tableCellItem = item as XHTMLCellItem;

            return RowSpan == tableCellItem.RowSpan
                && ColSpan == tableCellItem.ColSpan
                && IsHeader == tableCellItem.IsHeader
                && VerticalAlignment == tableCellItem.VerticalAlignment
                && HorizontalAlignment == tableCellItem.HorizontalAlignment;
        }

        protected override void ParseSourceNode()
        {
            base.ParseSourceNode();

            // Header state comes from the element name alone. The comparison is case-sensitive, so
            // only a name exactly equal to HTMLTag.Th counts as a header.
            _isHeader = _sourceNode.Name.Equals(HTMLTag.Th);

            // If the wrapper finds no cell for this node, the span and alignment fields keep their
            // current values. On a fresh item those are 1, 1 and Default.
            C1.Win.NormeRel.Internal.TableCell currentCell = Table.GetCell(_sourceNode);
            if (currentCell != null)
            {
                _horizontalAlignment = currentCell.HAlignment;
                _verticalAlignment = currentCell.VAlignment;
                _colSpan = currentCell.ColSpan;
                _rowSpan = currentCell.RowSpan;
            }
        }

        protected override void BuildXml()
        {
            base.BuildXml();

            C1.Win.NormeRel.Internal.TableCell cell = Table.GetCell(_sourceNode);

            bool needRecalc = false;
            if (cell != null)
            {
                // Spans are compared before they are overwritten, so the table is recalculated
                // only when a span really changed. An edit that only changes alignment skips
                // recalculation.
                needRecalc = cell.ColSpan != _colSpan || cell.RowSpan != _rowSpan;
                cell.HAlignment = _horizontalAlignment;
                cell.VAlignment = _verticalAlignment;
                cell.ColSpan = _colSpan;
                cell.RowSpan = _rowSpan;
            }

            // The element name still shows the tag from before this build, so it tells whether
            // IsHeader was toggled.
            bool initialIsHeader = _sourceNode.Name.Equals(HTMLTag.Th);
            if (_isHeader != initialIsHeader)
            {
                // Toggling the header replaces the element. A new th or td is created, the old
                // node's content is moved into it and each attribute is cloned onto it. The new
                // node then takes the old one's place in the parent and becomes _sourceNode.
                XmlNode newNode = CreateElement(_isHeader ? HTMLTag.Th : HTMLTag.Td);
                C1.Win.Xhtml.XmlNodeHelper.SetNodeContent(_sourceNode, newNode, false);

                for (int i = 0; i < _sourceNode.Attributes.Count; i++)
                {
                    // Cloning leaves the original attributes on the old node. The loop runs over
                    // the old node's attribute count, which appending to the new node does not
                    // change.
                    newNode.Attributes.Append((XmlAttribute)_sourceNode.Attributes[i].Clone());
                }

                _sourceNode.ParentNode.ReplaceChild(newNode, _sourceNode);
                _sourceNode = newNode;
            }

            // Recalculation runs once, after both the span writes and any tag swap.
            if (needRecalc || _isHeader != initialIsHeader)
            {
                Table.RecalculateTable(true);
            }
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

        public int RowSpan
        {
            get { return _rowSpan; }
            set { _rowSpan = value; }
        }

        public int ColSpan
        {
            get { return _colSpan; }
            set { _colSpan = value; }
        }

        public bool IsHeader
        {
            get { return _isHeader; }
            set { _isHeader = value; }
        }

        #endregion Public Properties


        /// <summary>
        /// Builds the wrapper from _sourceNode on first access and caches it. Later changes to
        /// _sourceNode do not rebuild it.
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
