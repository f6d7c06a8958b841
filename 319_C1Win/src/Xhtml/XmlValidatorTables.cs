/*
 * Repairs table structure after a document is loaded. For every table it normalizes colgroup spans
 * into explicit col elements, makes the col count match the widest row (creating a colgroup with
 * widths taken from single-column cells when none exists), moves stray content into a tbody, and
 * puts cell content into p elements. GetColumnCount feeds both the column count and the widths to
 * CorrectColumns. fIsCorrected records whether any element was created or moved.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Windows.Forms;

namespace C1.Win.Xhtml
{
    partial class XmlValidator
    {
        internal class TableRequiredTagsFixer
        {
            private const string TablesQuery = "//xhtml:table";
            private const string TableBodyQuery = "xhtml:tbody";
            /// <summary>
            /// Rows directly under the table and rows one level down, such as in thead, tbody or
            /// tfoot.
            /// </summary>
            private const string TableRowsQuery = "*/xhtml:tr | xhtml:tr";
            private const string ColGroupsQuery = "xhtml:colgroup";
            private const string ColsQuery = "*/xhtml:col | xhtml:col";
            /// <summary>
            /// Selects td and th cells of those same rows.
            /// </summary>
            private const string TableCellsQuery = "*/xhtml:tr/xhtml:td | xhtml:tr/xhtml:td | */xhtml:tr/xhtml:th | xhtml:tr/xhtml:th";
            private const string tbodyName = "tbody";
            private const string colGroupName = "colgroup";
            private const string colName = "col";
            private const string tdName = "td";
            private const string thName = "th";
            private const string pName = "p";
            private const string spanName = "span";
            private const string colspanName = "colspan";
            private const string rowspanName = "rowspan";
            private const string widthName = "width";

            /// <summary>
            /// Child names CorrectBody leaves directly under the table. Any other child that is not
            /// whitespace-only text is moved into the tbody.
            /// </summary>
            private readonly static List<string> tds = new List<string>(new string[] { "thead", "tfoot", "tbody", "caption", "colgroup", "col" });
            private XmlDocument fDocument;
            private XmlNamespaceManager fNSManager;
            private bool fIsCorrected;

            public TableRequiredTagsFixer(XmlDocument document)
            {
                this.fDocument = document;
                this.fNSManager = new XmlNamespaceManager(this.fDocument.NameTable);
                this.fNSManager.AddNamespace("xhtml", this.fDocument.DocumentElement.NamespaceURI);
            }

            /// <summary>
            /// The order matters: colgroup spans are expanded into col elements first, so that
            /// CorrectColumns counts real columns.
            /// </summary>
            public void Execute()
            {
                XmlNodeList tableNodeList = this.fDocument.DocumentElement.SelectNodes(TablesQuery, this.fNSManager);

                for (int i = 0; i < tableNodeList.Count; i++)
                {
                    this.CorrectColGroups(tableNodeList[i]);
                    this.CorrectColumns(tableNodeList[i]);
                    this.CorrectBody(tableNodeList[i]);
                    this.CorrectEmptyCells(tableNodeList[i]);
                }
            }

            /// <summary>
            /// Returns the first td or th in document order of this table's rows, or null when it
            /// has none.
            /// </summary>
            public XmlNode GetFirstCell(XmlNode table)
            {
                XmlNodeList cellNodeList = table.SelectNodes(TableCellsQuery, this.fNSManager);
                if (cellNodeList.Count != 0)
                    return cellNodeList[0];
                return null;
            }

            public bool IsCorrected
            {
                get { return this.fIsCorrected; }
            }

            /// <summary>
            /// Only creates an element in the document's root namespace without inserting it, and
            /// marks the table as corrected, since every caller inserts the result.
            /// </summary>
            private XmlNode AppendElement(string name)
            {
                this.fIsCorrected = true;
                return this.fDocument.CreateElement(name, this.fDocument.DocumentElement.NamespaceURI);
            }

            /// <summary>
            /// Reads an integer attribute and falls back to defaultValue when it is missing, empty
            /// or not a plain integer; "50%" for example gives the default.
            /// </summary>
            private int GetAttributeValue(XmlAttributeCollection attributes, string attributeName, int defaultValue)
            {
                XmlAttribute attribute = attributes[attributeName];
                int result = defaultValue;

                if (attribute != null && !String.IsNullOrEmpty(attribute.Value))
                {
                    try
                    {
                        result = Convert.ToInt32(attribute.Value);
                    }
                    catch
                    {
                        // do nothing
                    }
                }
                return result;
            }

            /// <summary>
            /// An empty value removes the attribute, so a span of 1 can simply be dropped. Changes
            /// made here do not set fIsCorrected.
            /// </summary>
            private void SetAttributeValue(XmlNode node, string attributeName, string value)
            {
                if (String.IsNullOrEmpty(value))
                {
                    XmlAttribute attribute = node.Attributes[attributeName];
                    if (attribute != null)
                        node.Attributes.Remove(attribute);
                }
                else
                {
                    XmlAttribute attribute = node.OwnerDocument.CreateAttribute(attributeName);
                    attribute.Value = value;
                    node.Attributes.SetNamedItem(attribute);
                }
            }

            /// <summary>
            /// Counts the columns of the widest row, taking colspan into account and carrying
            /// rowspan down into the following rows. widthList gets one entry per column, holding
            /// the width of a single-column cell or -1.
            /// </summary>
            private int GetColumnCount(XmlNode table, out List<int> widthList)
            {
                widthList = new List<int>();

                XmlNodeList rowNodeList = table.SelectNodes(TableRowsQuery, this.fNSManager);
                int rows = rowNodeList.Count;
                List<int> rowDependentSpanCount = new List<int>(rows);
                for (int i = 0; i < rows; i++)
                    rowDependentSpanCount.Add(0);

                for (int i = 0; i < rows; i++)
                {
                    XmlNode rowNode = rowNodeList[i];

                    for (int j = 0; j < rowNode.ChildNodes.Count; j++)
                    {
                        XmlNode cell = rowNode.ChildNodes[j];

                        if (String.Compare(cell.Name, tdName, true) == 0 || String.Compare(cell.Name, thName, true) == 0)
                        {
                            // Spans below 1 or not readable are treated as 1.
                            int colSpan = Math.Max(GetAttributeValue(cell.Attributes, colspanName, 1), 1);
                            int rowSpan = Math.Max(GetAttributeValue(cell.Attributes, rowspanName, 1), 1);

                            // A cell that spans rows adds its colspan to each row it covers,
                            // clipped at the last row.
                            for (int n = 0; n < rowSpan; n++)
                            {
                                if (i + n >= rows)
                                    break;
                                rowDependentSpanCount[i + n] += colSpan;
                            }

                            // Only cells that span a single column supply a width. The width goes
                            // to slot index - 1, where index is the row's running column total
                            // including spans carried down from above, and the first width found
                            // for a slot wins.
                            if (colSpan == 1)
                            {
                                int width = Math.Max(GetAttributeValue(cell.Attributes, widthName, -1), -1);
                                int index = rowDependentSpanCount[i];

                                while (widthList.Count < index)
                                    widthList.Add(-1);

                                // Example: a row with a colspan=2 cell and then a width=50 cell
                                // has a running total of 3 after the second cell, so 50 goes into
                                // slot 2.
                                if (widthList[index - 1] == -1)
                                    widthList[index - 1] = width;
                            }
                        }
                    }
                }

                // A table with no rows returns -1.
                int columnCount = -1;

                for (int i = 0; i < rows; i++)
                    columnCount = Math.Max(columnCount, rowDependentSpanCount[i]);

                while (widthList.Count < columnCount)
                    widthList.Add(-1);
                return columnCount;
            }

            /// <summary>
            /// Adds col children until they cover the colgroup's span, then removes the span
            /// attribute. Example: span="3" with one col adds two col elements.
            /// </summary>
            private void CorrectColGroups(XmlNode table)
            {
                XmlNodeList colGroupList = table.SelectNodes(ColGroupsQuery, this.fNSManager);
                for (int j = 0; j < colGroupList.Count; j++)
                {
                    int colGroupSpan = Math.Max(GetAttributeValue(colGroupList[j].Attributes, spanName, 1), 1);
                    int colCount = 0;
                    XmlNodeList colNodeList = colGroupList[j].SelectNodes(ColsQuery, fNSManager);
                    for (int i = 0; i < colNodeList.Count; i++)
                    {
                        colCount += Math.Max(GetAttributeValue(colNodeList[i].Attributes, spanName, 1), 1);
                    }
                    if (colGroupSpan > colCount)
                    {
                        for (int i = 0; i < colGroupSpan - colCount; i++)
                            colGroupList[j].AppendChild(AppendElement(colName));
                    }
                    XmlAttribute attribute = colGroupList[j].Attributes[spanName];
                    if (attribute != null)
                    {
                        colGroupList[j].Attributes.Remove(attribute);
                        this.fIsCorrected = true;
                    }
                }
            }

            /// <summary>
            /// Makes the col elements cover exactly the column count from GetColumnCount.
            /// </summary>
            private void CorrectColumns(XmlNode table)
            {
                XmlNodeList colNodeList = table.SelectNodes(ColsQuery, this.fNSManager);
                List<int> correctWidthList;
                int columnCount = GetColumnCount(table, out correctWidthList);
                if (colNodeList.Count == 0)
                {
                    // With no col at all, a colgroup is inserted right after the caption, or at
                    // the start of the table when there is no caption. It gets one col per column,
                    // with a width attribute where a positive width was found.
                    XmlNode colGroup = table.InsertAfter(AppendElement(colGroupName), table.SelectSingleNode("xhtml:caption", this.fNSManager));
                    for (int i = 0; i < columnCount; i++)
                    {
                        XmlNode colNode = AppendElement(colName);
                        if (correctWidthList[i] > 0)
                            SetAttributeValue(colNode, widthName, correctWidthList[i].ToString());
                        colGroup.AppendChild(colNode);
                    }
                }
                else
                {
                    int colCount = 0;
                    for (int i = 0; i < colNodeList.Count; i++)
                    {
                        XmlNode colNode = colNodeList[i];
                        int colNodeSpan = Math.Max(GetAttributeValue(colNode.Attributes, spanName, 1), 1);
                        colCount += colNodeSpan;
                        // At the col that reaches the count, its span is shrunk by the overshoot,
                        // and the col elements directly after it in the same parent are removed.
                        // Example: count 3 with spans 2 and 2 sets the second span to 1, which
                        // removes the attribute.
                        if (colCount >= columnCount)
                        {
                            int newSpan = colNodeSpan - (colCount - columnCount);
                            if (newSpan != colNodeSpan)
                                SetAttributeValue(colNode, spanName, newSpan == 1 ? "" : newSpan.ToString());
                            while (colNode.NextSibling != null && colNode.NextSibling.Name == colName)
                            {
                                colNode.ParentNode.RemoveChild(colNode.NextSibling);
                            }
                            return;
                        }
                    }
                    // If the existing cols fall short, plain col elements are inserted after the
                    // last one until the count is reached.
                    XmlNode lastColNode = colNodeList[colNodeList.Count - 1];
                    for (int i = 0; i < columnCount - colCount; i++)
                    {
                        lastColNode.ParentNode.InsertAfter(AppendElement(colName), lastColNode);
                    }
                }
            }

            /// <summary>
            /// Makes sure the table has a tbody, appending one if needed. Rows and other content
            /// sitting directly in the table are moved into the first tbody.
            /// </summary>
            private void CorrectBody(XmlNode table)
            {
                XmlNode tableBodyNode = table.SelectSingleNode(TableBodyQuery, fNSManager);
                if (tableBodyNode == null)
                    tableBodyNode = table.AppendChild(AppendElement(tbodyName));

                // Walking backwards and prepending keeps the moved nodes in their original order
                // at the start of the tbody.
                for (int i = table.ChildNodes.Count - 1; i >= 0; i--)
                {
                    XmlNode node = table.ChildNodes[i];
                    if (!tds.Contains(node.Name.ToLowerInvariant()))
                    {
                        // Whitespace-only text stays where it is; any other node outside the
                        // allowed list is moved.
                        if (!XmlNodeHelper.IsTextNode(node) || Common.HasRealText(node.Value))
                        {
                            tableBodyNode.PrependChild(node);
                            this.fIsCorrected = true;
                        }
                    }
                }
            }

            /// <summary>
            /// Puts cell content into paragraphs. An empty cell gets a p holding Common.NBSP, and a
            /// cell whose only child is text or whitespace has it wrapped in a p.
            /// </summary>
            private void CorrectEmptyCells(XmlNode table)
            {

                foreach (XmlNode cellNode in table.SelectNodes(TableCellsQuery, this.fNSManager))
                {
                    if (cellNode.ChildNodes.Count == 0)
                    {
                        XmlNode newNode = AppendElement(pName);
                        newNode.AppendChild(this.fDocument.CreateTextNode(Common.NBSP));
                        cellNode.AppendChild(newNode);
                    }
                    else if (cellNode.ChildNodes.Count == 1)
                    {
                        // Appending the text node to the new p detaches it from the cell first, so
                        // the cell ends up with just the p.
                        XmlNode childNode = cellNode.ChildNodes[0];
                        if (childNode.NodeType == XmlNodeType.Text || 
                            childNode.NodeType == XmlNodeType.Whitespace || 
                            childNode.NodeType == XmlNodeType.SignificantWhitespace)
                        {
                            XmlNode newNode = AppendElement(pName);
                            newNode.AppendChild(childNode);
                            cellNode.AppendChild(newNode);
                        }
                    }
                    else
                    {
                        // Cells with several children get each run of inline content grouped into
                        // its own p.
                        CorrectCell(cellNode);
                    }
                }
            }

            /// <summary>
            /// Groups each run of consecutive inline nodes (and the whitespace between them) into a
            /// new p. Block children are passed over unchanged.
            /// </summary>
            private void CorrectCell(XmlNode cell)
            {
                XmlNode node = cell.FirstChild;
                while (node != null)
                {
                    if (!IsInline(node))
                    {
                        node = node.NextSibling;
                        continue;
                    }
                    XmlNode paragraph = AppendElement(pName);
                    cell.InsertBefore(paragraph, node);
                    XmlNode lastNode = node;
                    node = node.NextSibling;
                    // The run goes on through inline nodes and whitespace and stops at the first
                    // block node. Whitespace after the last inline node stays outside the
                    // paragraph.
                    while (node != null)
                    {
                        if (IsInline(node))
                        {
                            lastNode = node;
                            node = node.NextSibling;
                        }
                        else if (node.NodeType == XmlNodeType.Whitespace || node.NodeType == XmlNodeType.SignificantWhitespace)
                        {
                            node = node.NextSibling;
                        }
                        else
                            break;
                    }
                    // The nodes following the new paragraph are moved into it one by one until the
                    // last inline node of the run has been moved.
                    while (paragraph.LastChild != lastNode)
                    {
                        paragraph.AppendChild(paragraph.NextSibling);
                    }
                    // Scanning resumes after the finished paragraph.
                    node = paragraph.NextSibling;
                }
            }

            /// <summary>
            /// Elements listed in Common.StandardInlineXHTMLElements (names compared in lower case)
            /// and Text nodes count as inline; whitespace nodes do not.
            /// </summary>
            private bool IsInline(XmlNode node)
            {
                return Common.StandardInlineXHTMLElements.Contains(node.Name.ToLowerInvariant()) || node.NodeType == XmlNodeType.Text;
            }
        }
    }
}
