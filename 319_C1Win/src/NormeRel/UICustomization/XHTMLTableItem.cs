/*
 * Edits a table element. ParseSourceNode reads size, spacing, padding, border, summary, caption
 * and the row and column counts. BuildXml writes these back and adds or removes rows and columns
 * to reach the requested counts. The initial counts, recorded at parse time or set by SetDefaults
 * for a new table, are the baseline for those changes, so they must match the real table when
 * BuildXml runs. GetNodeTemplate builds the 2 by 2 table that SetDefaults describes, and
 * SetCustomSelection and RaiseItemPropertiesChanged move the caret into the first cell.
 */
using System;
using System.Xml;

namespace C1.Win.NormeRel.UICustomization
{
    public class XHTMLTableItem : XHTMLItemBase
    {
        private static class NodePath
        {
            public const string Caption = "child::xhtml:caption";
        }


        /// <summary>
        /// These defaults fill in spacing and padding when the attribute is missing on read.
        /// BuildXml omits spacing or padding values that equal them.
        /// </summary>
        private static int _defaultCellSpacing = 1;
        private static int _defaultCellPadding = 2;


        /// <summary>
        /// Counts as of parse or default time. BuildXml measures each add or delete against them.
        /// </summary>
        private int _columnCountInitial;
        private int _rowCountInitial;
        private int _columnCount;
        private int _rowCount;

        private SizeType _widthType = SizeType.Percent;
        private int _widthValue;
        private bool _useWidth;
        private int _cellSpacing;
        private int _cellPadding;
        private int _border;
        private string _caption = string.Empty;
        private string _summary = string.Empty;

        // for table caption position
        private string _captionInitial = string.Empty;
        /// <summary>
        /// Built from _sourceNode on first access and then cached.
        /// </summary>
        private C1.Win.NormeRel.Internal.Table _tableWrapper = null;


        internal XHTMLTableItem(NormeRel editor) : base(editor)
        {
        }


        #region Public Properties

        public int ColumnCountInitial
        {
            get { return _columnCountInitial; }
        }

        public int RowCountInitial
        {
            get { return _rowCountInitial; }
        }

        public int ColumnCount
        {
            get { return _columnCount; }
            set { _columnCount = value; }
        }

        public int RowCount
        {
            get { return _rowCount; }
            set { _rowCount = value; }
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

        public int CellSpacing
        {
            get { return _cellSpacing; }
            set { _cellSpacing = value; }
        }

        public int CellPadding
        {
            get { return _cellPadding; }
            set { _cellPadding = value; }
        }

        public int Border
        {
            get { return _border; }
            set { _border = value; }
        }

        public string Caption
        {
            get { return _caption; }
            set { _caption = value; }
        }

        public string Summary
        {
            get { return _summary; }
            set { _summary = value; }
        }
        #endregion Public Properties

        /// <summary>
        /// A new table is 100% wide, 2 rows by 2 columns, with spacing 1, padding 2 and border 1.
        /// The initial counts equal the requested ones, so the table from GetNodeTemplate is not
        /// resized. Base defaults are applied after these.
        /// </summary>
        protected override void SetDefaults()
        {
            _useWidth = true;
            _widthType = SizeType.Percent;
            _widthValue = 100;
            _rowCount = 2;
            _columnCount = 2;
            _rowCountInitial = 2;
            _columnCountInitial = 2;
            _cellSpacing = _defaultCellSpacing;
            _cellPadding = _defaultCellPadding;
            _border = 1;

            base.SetDefaults();
        }

        protected override bool StateEqual(XHTMLItemBase item)
        {
            if (base.StateEqual(item) == false)
            {
                return false;
            }

            XHTMLTableItem tableItem = item as XHTMLTableItem;

            // Width type and value are compared only when both items use width.
            bool retVal = Caption == tableItem.Caption
                && Summary == tableItem.Summary
                && Border == tableItem.Border
                && CellPadding == tableItem.CellPadding
                && CellSpacing == tableItem.CellSpacing
                && RowCount == tableItem.RowCount
                && ColumnCount == tableItem.ColumnCount
                && UseWidth == tableItem.UseWidth;
            if (retVal == false || !UseWidth)
            {
                return retVal;
            }

            return WidthType == tableItem.WidthType
                && WidthValue == tableItem.WidthValue;
        }

        protected override void ParseSourceNode()
        {
            base.ParseSourceNode();

            // Counts come from the table wrapper, and the initial copies are taken from them so
            // later edits can be measured.
            ColumnCount = Table.ColumnCount;
            RowCount = Table.RowCount;
            _rowCountInitial = RowCount;
            _columnCountInitial = ColumnCount;

            XmlAttributeCollection srcAttributes = _sourceNode.Attributes;
            ReadSizeAttribute(srcAttributes, HTMLAttribute.Width, ref _useWidth, ref _widthType, ref _widthValue);
            // A missing padding or spacing attribute falls back to the defaults 2 and 1. A missing
            // border reads as 0.
            _cellPadding = C1.Win.Xhtml.XmlNodeHelper.ReadIntAttribute(srcAttributes, HTMLAttribute.CellPadding, _defaultCellPadding);
            _cellSpacing = C1.Win.Xhtml.XmlNodeHelper.ReadIntAttribute(srcAttributes, HTMLAttribute.CellSpacing, _defaultCellSpacing);
            _border = C1.Win.Xhtml.XmlNodeHelper.ReadIntAttribute(srcAttributes, HTMLAttribute.Border, 0);
            _summary = C1.Win.Xhtml.XmlNodeHelper.ReadStringAttribute(srcAttributes, HTMLAttribute.Summary, string.Empty);

            // Only a caption that is a direct child of the table is read. When there is none,
            // _caption keeps its current value.
            XmlNode captionNode = SelectSingleNode(NodePath.Caption);
            if (captionNode != null)
            {
                _caption = captionNode.InnerText;
            }

            // The parse-time caption is kept so RaiseItemPropertiesChanged can tell whether its
            // length changed.
            _captionInitial = _caption;

            CheckMinValue(ref _widthValue, 0);
            CheckMinValue(ref _cellPadding, 0);
            CheckMinValue(ref _cellSpacing, 0);
            CheckMinValue(ref _border, 0);
        }

        protected override void BuildXml()
        {
            base.BuildXml();

            WriteAttribute(HTMLAttribute.Width,
                String.Format("{0:d}{1:s}", _widthValue, _widthType == SizeType.Percent ? HTMLValue.Percentage : HTMLValue.Empty),
                !_useWidth);

            // An attribute equal to its default (spacing 1, padding 2, border 0), or an empty
            // summary, gets the remove flag. For example, a table with spacing 1 ends up with no
            // cellspacing attribute, while one with spacing 3 keeps it.
            WriteAttribute(HTMLAttribute.CellSpacing, _cellSpacing.ToString(), _cellSpacing == _defaultCellSpacing);
            WriteAttribute(HTMLAttribute.CellPadding, _cellPadding.ToString(), _cellPadding == _defaultCellPadding);
            WriteAttribute(HTMLAttribute.Border, _border.ToString(), _border == 0);
            WriteAttribute(HTMLAttribute.Summary, _summary, String.IsNullOrEmpty(_summary));

            XmlNode captionNode = SelectSingleNode(NodePath.Caption);
            // A non-empty caption is created as the first child if missing, or updated if its text
            // differs. An empty caption removes any existing caption element.
            if (!string.IsNullOrEmpty(_caption))
            {
                if (captionNode == null)
                {
                    captionNode = CreateElement(HTMLTag.Caption);
                    captionNode.InnerText = _caption;
                    _sourceNode.PrependChild(captionNode);
                }
                else if (captionNode.InnerText != _caption)
                {
                    captionNode.InnerText = _caption;
                }
            }
            else if (captionNode != null)
            {
                _sourceNode.RemoveChild(captionNode);
            }

            // Growing adds the difference from the initial count, so going from 2 to 5 adds 3
            // columns. Shrinking deletes the last column until the wrapper reports the target, so
            // going from 4 to 2 deletes column 3 and then column 2.
            if (ColumnCount > _columnCountInitial)
            {
                Table.AddColumns(ColumnCount - _columnCountInitial);
            }
            else if (ColumnCount < _columnCountInitial)
            {
                while (ColumnCount != Table.ColumnCount)
                {
                    Table.DeleteColumn(Table.ColumnCount - 1);
                }
            }

            // Rows follow the same rule as columns: add the difference, or delete the last row
            // until the count matches.
            if (RowCount > RowCountInitial)
            {
                Table.AddRows(RowCount - RowCountInitial);
            }
            else if (RowCount < _rowCountInitial)
            {
                while (RowCount != Table.RowCount)
                {
                    Table.DeleteRow(Table.RowCount - 1);
                }
            }
        }

        /// <summary>
        /// Builds a colgroup with two col elements and a tbody with two rows of two td cells. Each
        /// cell holds a paragraph containing the NormeRel.NBSP character, so no cell is empty. The
        /// result matches the 2 by 2 counts set by SetDefaults.
        /// </summary>
        protected override XmlNode GetNodeTemplate()
        {
            XmlDocument contentDoc = _editor.Document;
            string ns = contentDoc.DocumentElement == null ? null : contentDoc.DocumentElement.NamespaceURI;

            XmlNode tableNode = contentDoc.CreateElement(HTMLTag.Table, ns);
            XmlNode colGroup = tableNode.AppendChild(contentDoc.CreateElement(HTMLTag.ColGroup, ns));
            colGroup.AppendChild(contentDoc.CreateElement(HTMLTag.Col, ns));
            colGroup.AppendChild(contentDoc.CreateElement(HTMLTag.Col, ns));

            XmlNode tableBody = tableNode.AppendChild(contentDoc.CreateElement(HTMLTag.TBody, ns));
            for (int i = 0; i < 2; i++)
            {
                XmlNode rowNode = tableBody.AppendChild(contentDoc.CreateElement(HTMLTag.Tr, ns));
                for (int j = 0; j < 2; j++)
                {
                    XmlNode cellNode = contentDoc.CreateElement(HTMLTag.Td, ns);
                    XmlNode paragraphNode = contentDoc.CreateElement(HTMLTag.P, ns);
                    paragraphNode.AppendChild(contentDoc.CreateTextNode(Char.ConvertFromUtf32((int)NormeRel.NBSP)));
                    cellNode.AppendChild(paragraphNode);
                    rowNode.AppendChild(cellNode);
                }
            }

            return tableNode;
        }

        /// <summary>
        /// Builds a fresh table wrapper from the range's node, then collapses the range to the
        /// start of the first cell and selects it. Exceptions are swallowed.
        /// </summary>
        protected override void SetCustomSelection(C1TextRange range)
        {
            if (range != null)
            {
                try
                {
                    C1.Win.NormeRel.Internal.Table tableNode = new C1.Win.NormeRel.Internal.Table(range.Node);
                    range.MoveTo(tableNode[0, 0].Node);
                    range.End.MoveTo(range.Start);
                    range.Select();
                }
                catch
                {
                }
            }
        }

        protected override void RaiseItemPropertiesChanged()
        {
            // Only lengths are compared, with null treated as empty. Changing the caption from
            // Sales to Costs (5 letters each) skips the move, while adding or clearing a caption
            // triggers it.
            int newCapLength = (_caption ?? string.Empty).Length;
            int oldCapLength = (_captionInitial ?? string.Empty).Length;

            // switch DOM selection's start to the first table cell
            // so WYSIWYG selection would follow caption position inside DOM
            if (newCapLength != oldCapLength)
            {
                try
                {
                    Range range = new Range(_editor);
                    range.MoveToNode(Table[0, 0].Node);
                    range.Collapse(true);
                    range.Select();
                }
                catch
                {
                }
            }

            // The base notification always runs, after any selection move.
            base.RaiseItemPropertiesChanged();
        }


        /// <summary>
        /// Built lazily from _sourceNode and cached. ParseSourceNode, BuildXml and
        /// RaiseItemPropertiesChanged all use this same wrapper.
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
