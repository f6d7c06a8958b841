namespace C1.Win.NormeRel.UICustomization
{
    using System;
    using System.Windows.Forms;
    using System.Resources;
    using System.Xml;
    using C1.Win.NormeRel;
    using C1.Win.NormeRel.Internal;
    using System.Security;

    /// <summary>
    /// Table item represents table in the document.
    /// </summary>
    public class XHTMLTableItem : XHTMLItemBase
    {
        /// <summary>
        /// The caption is looked up only among direct children of the table.
        /// </summary>
        private static class CaptionXPaths
        {
           public const string CaptionXPath = "child::xhtml:caption";
        }

        private static int DefaultCellSpacing = 1;
        private static int DefaultCellPadding = 2;
        
        // number of columns and rows of the new table in TableAddDialog
        private int columnCountInitial;
        private int rowCountInitial;

        // number of columns and rows of the new table in TableEditDialog
        private int columnCount;
        private int rowCount;

        private SizeType widthType = SizeType.Percent;
        private int widthValue = 0;
        private bool useWidth = false;
        private int cellSpacing;
        private int cellPadding;
        private int border;
        private string caption = string.Empty;
        private string summary = string.Empty;

        private TableGrid matrix;
        // Caption text as read from the document.
        private string caption1 = string.Empty;

        internal XHTMLTableItem(NormeRel editor)
            : base(editor)
        { 
        }

        /// <summary>
        /// Gets number of table columns used on initial table creation.
        /// </summary>
        public int ColumnCountInitial
        {
            get { return columnCountInitial; }
        }

        /// <summary>
        /// Gets number of table rows used on initial table creation.
        /// </summary>
        public int RowCountInitial
        {
            get { return rowCountInitial; }
        }

        /// <summary>
        /// Gets or sets the number of columns. Does affect only table editing, not creation.
        /// </summary>
        public int ColumnCount
        {
            get { return columnCount; }
            set { columnCount = value; }
        }

        /// <summary>
        /// Gets or sets the number of rows. Does affect only table editing, not creation.
        /// </summary>
        public int RowCount
        {
            get { return rowCount; }
            set { rowCount = value; }
        }

        /// <summary>
        /// Gets or sets type of the table width.
        /// </summary>
        public SizeType WidthType
        {
            get { return widthType; }
            set { widthType = value; }
        }

        /// <summary>
        /// Gets or sets width of the table.
        /// </summary>
        public int WidthValue
        {
            get { return widthValue; }
            set { widthValue = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether width of the table is used.
        /// </summary>
        public bool UseWidth
        {
            get { return useWidth; }
            set { useWidth = value; }
        }

        /// <summary>
        /// Gets or sets amount of space between the cells of the table.
        /// </summary>
        public int CellSpacing
        {
            get { return cellSpacing; }
            set { cellSpacing = value; }
        }

        /// <summary>
        /// Gets or sets amount of space in pixels between cell borders and the contents of the cell.
        /// </summary>
        public int CellPadding
        {
            get { return cellPadding; }
            set { cellPadding = value; }
        }

        /// <summary>
        /// Gets or sets width of a rectangle around a table.
        /// </summary>
        public int Border
        {
            get { return border; }
            set { border = value; }
        }

        /// <summary>
        /// Gets or sets title of the table.
        /// </summary>
        public string Caption
        {
            get { return caption; }
            set { caption = value; }
        }

        /// <summary>
        /// Gets or sets some summary for table.
        /// </summary>
        public string Summary
        {
            get { return summary; }
            set { summary = value; }
        }

        /// <summary>
        /// Defaults describe a 2x2 table at 100% width, matching the template built in
        /// GetNodeTemplate.
        /// </summary>
        protected override void SetDefaults()
        {
            useWidth = true;
            widthType = SizeType.Percent;
            widthValue = 100;
            rowCount = 2;
            columnCount = 2;
            rowCountInitial = 2;
            columnCountInitial = 2;
            cellSpacing = DefaultCellSpacing;
            cellPadding = DefaultCellPadding;
            border = 1;
            base.SetDefaults();
        }

        protected override bool StateEqual(XHTMLItemBase item)
        {
            if (!base.StateEqual(item))
            {
                return false;
            }

            XHTMLTableItem objectItem = item as XHTMLTableItem;
            if (this.Caption == objectItem.Caption &&
                this.Summary == objectItem.Summary &&
                this.Border == objectItem.Border &&
                this.CellPadding == objectItem.CellPadding &&
                this.CellSpacing == objectItem.CellSpacing &&
                this.RowCount == objectItem.RowCount &&
                this.ColumnCount == objectItem.ColumnCount &&
                this.UseWidth == objectItem.UseWidth &&
                (!this.UseWidth || (this.WidthType == objectItem.WidthType && this.WidthValue == objectItem.WidthValue)))
            {
                return true;
            }
            return false;
        }

        protected override void ParseSourceNode()
        {
            base.ParseSourceNode();

            // read the number of columns and rows
            columnCount = Matrix.MaxColumnCount;
            rowCount = Matrix.RowCount;
            rowCountInitial = rowCount;
            columnCountInitial = columnCount;

            XmlAttributeCollection attrs = _sourceNode.Attributes;

            //get width/height attributes
            ReadSizeAttribute(attrs, "width", ref useWidth, ref widthType, ref widthValue);
            // Missing cellpadding and cellspacing read as their defaults, and BuildXml removes
            // them when they equal the defaults, so defaults never appear in markup.
            cellPadding = DomHelper.ReadIntegerAttribute(attrs, "cellpadding", DefaultCellPadding);
            cellSpacing = DomHelper.ReadIntegerAttribute(attrs, "cellspacing", DefaultCellSpacing);
            border = DomHelper.ReadIntegerAttribute(attrs, "border", 0);
            summary = DomHelper.ReadStringAttribute(attrs, "summary", string.Empty);

            // read caption text
            XmlNode node = SelectSingleNode(CaptionXPaths.CaptionXPath);
            if (node != null)
            {
                caption = node.InnerText;
            }
            caption1 = caption;
            CheckMinValue(ref widthValue, 0);
            CheckMinValue(ref cellPadding, 0);
            CheckMinValue(ref cellSpacing, 0);
            CheckMinValue(ref border, 0);
        }

        protected override void BuildXml()
        {
            base.BuildXml();

            // add width
            WriteAttribute("width", string.Format("{0:d}{1:s}", widthValue, widthType == SizeType.Percent ? "%" : ""), !useWidth);
            WriteAttribute("cellspacing", cellSpacing.ToString(), cellSpacing == DefaultCellSpacing);
            WriteAttribute("cellpadding", cellPadding.ToString(), cellPadding == DefaultCellPadding);
            WriteAttribute("border", border.ToString(), border == 0);
            WriteAttribute("summary", summary, string.IsNullOrEmpty(summary));

            // build caption
            XmlNode node = SelectSingleNode(CaptionXPaths.CaptionXPath);
            if (!string.IsNullOrEmpty(caption))
            {
                if (node == null)
                {
                    node = CreateElement("caption");
                    node.InnerText = caption;
                    // A new caption is put before all other children of the table.
                    _sourceNode.PrependChild(node);
                }
                else if (node.InnerText != caption)
                {
                    node.InnerText = caption;
                }
            }
            else if (node != null)
            {
                _sourceNode.RemoveChild(node);
            }

            // Columns are added at the end, or removed from the last one backward until the grid's
            // widest row matches the count.
            if (this.columnCount > columnCountInitial)
            {
                Matrix.AppendColumns(this.columnCount - columnCountInitial);
            }
            else if (this.columnCount < columnCountInitial)
            {
                // This loop ends only if removing a column lowers MaxColumnCount by one each time.
                while (this.columnCount != Matrix.MaxColumnCount)
                    Matrix.RemoveColumn(Matrix.MaxColumnCount - 1);
            }

            if (this.rowCount > rowCountInitial)
            {
                Matrix.AppendRows(this.rowCount - rowCountInitial);
            }
            else if (this.rowCount < rowCountInitial)
            {
                while (this.rowCount != Matrix.RowCount)
                {
                    Matrix.RemoveRow(Matrix.RowCount - 1);
                }
            }
        }

        protected override XmlNode GetNodeTemplate()
        {
            XmlDocument doc = _editor.Document;
            string ns = doc.DocumentElement == null ? null : doc.DocumentElement.NamespaceURI;

            XmlNode table = doc.CreateElement("table", ns);
            XmlNode columnGroup = table.AppendChild(doc.CreateElement("colgroup", ns));
            columnGroup.AppendChild(doc.CreateElement("col", ns));
            columnGroup.AppendChild(doc.CreateElement("col", ns));
            XmlNode tableBody = table.AppendChild(doc.CreateElement("tbody", ns));
            for (int i = 0; i < 2; i++)
            {
                XmlNode row = tableBody.AppendChild(doc.CreateElement("tr", ns));
                for (int j = 0; j < 2; j++)
                {
                    XmlNode _cell = doc.CreateElement("td", ns);
                    XmlNode p = doc.CreateElement("p", ns);
                    // Each cell holds a paragraph with a no-break space (U+00A0), so the new cells
                    // are not empty.
                    p.AppendChild(doc.CreateTextNode(Char.ConvertFromUtf32(160)));
                    _cell.AppendChild(p);
                    row.AppendChild(_cell);
                }
            }
            return table;
        }

        protected override void SetCustomSelection(C1TextRange range)
        {
            // select first table cell
            if (range != null)
            {
                try
                {
                    // The grid is built from the range node rather than the cached Matrix, and any
                    // failure leaves the selection unchanged.
                    TableGrid matrix = new TableGrid(range.Node);
                    range.MoveTo(matrix[0, 0].RawCell);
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
            int newCaptionLength = (caption ?? string.Empty).Length;
            int oldCaptionLength = (caption1 ?? string.Empty).Length;
            if (newCaptionLength != oldCaptionLength)
            {
                try
                {
                    EditorSelectionRange range = new EditorSelectionRange(_editor);
                    range.SelectNode(Matrix[0, 0].RawCell);
                    range.Collapse(true);
                    range.Refresh();
                }
                catch
                { 
                }
            }
            base.RaiseItemPropertiesChanged();
        }

        /// <summary>
        /// Built lazily from the source node on first use and cached, so it reflects the table as
        /// it was then.
        /// </summary>
        private TableGrid Matrix
        {
            get
            {
                if (matrix == null)
                {
                    matrix = new TableGrid(_sourceNode);
                }
                return matrix;
            }
        }
    }
}
