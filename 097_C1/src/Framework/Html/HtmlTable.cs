#region Using directives

using System;
using System.Resources;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing.Design;

using C1.Framework;
using C1.Framework.Design;

#endregion

namespace C1.Framework.Html
{
#if WPF
    class HtmlTable : HtmlDiv
#else
    internal class HtmlTable : HtmlDiv
#endif
    {
        #region Fields

        private int _cellPadding;
        private static string[] _inlineAtts = new string[] { "align", "dir", "bgcolor", "border", "bordercolor", "width", "height" };
        private static Style _defaultStyle;
        #endregion

        #region Constructors

        public HtmlTable()
        {
            Children.Add(new GridPanel());
            Table.CellSpacing = 2;
        }
        #endregion Constructors

        #region Properties
        public GridPanel Table
        {
            get
            {
                return Children[0] as GridPanel;
            }
        }
        #endregion Properties

        #region Override Methods
        public override void Parse(HtmlParser parser)
        {
            parser.StartBlock("table");
            ParseOpenTag(parser);
            parser.Read();

            int gridRowIndex = -1;
            int gridColIndex = 0;
            Style tableSellaRex = Css.CreateNewStyle();
            tableSellaRex.VerticalAlignment = Alignment.Center;
            tableSellaRex.Padding = new Thickness(_cellPadding);

            Style tableBorderStyle = this.Table.Style;
            if (tableBorderStyle != null)
            {
                if (tableBorderStyle.Border.Top > 0)
                {
                    tableSellaRex.Border = new Thickness(1);
                    tableSellaRex.BorderBrush = tableBorderStyle.BorderBrush;
                }
            }

            Style trStyle = null;

            while (!parser.EndOfFile())
            {
                if (parser.Tag == "tr")
                {
                    gridRowIndex++;
                    gridColIndex = 0;
                    while (Table.Rows.Count <= gridRowIndex)
                    {
                        Table.Rows.Add();
                    }
                    trStyle = ParseRowStyle(parser, tableSellaRex);
                    parser.Read();
                    parser.SkipWhitespace();
                }
                else if (parser.Tag == "/tr")
                {
                    parser.Read();
                    parser.SkipWhitespace();
                }
                else if (parser.Tag == "td")
                {
                    if (gridRowIndex < 0)
                        gridRowIndex = 0;
                    // find first free cell
                    while (IsSpannedOver(gridRowIndex, gridColIndex))
                        gridColIndex++;

                    HtmlCell cell = new HtmlCell();
                    if (trStyle != null)
                    {
                        cell.Style = trStyle;
                    }
                    Table[gridRowIndex, gridColIndex].Element = cell;
                    cell.Parse(parser);
                    gridColIndex += Table[gridRowIndex, gridColIndex].ColSpan;
                }
                else if (parser.IsDivEnd)
                {
                    if (string.Compare(parser.Tag, 1, Tag, 0, Tag.Length, true) != 0)
                    {
                        break;
                    }
                    parser.Read();
                    break;
                }
                else
                {
                    parser.Read();
                }
            }
            parser.FinishBlock("table");
        }

        public override string Tag
        {
            get
            {
                return "table";
            }
        }

        public override bool CanNestDiv(string nestedDivTag)
        {
            return false;
        }

        protected override string[] InlineAttributes
        {
            get
            {
                return _inlineAtts;
            }
        }

        protected override void ParseOpenTag(HtmlParser parser)
        {
            if (_defaultStyle == null)
            {
                _defaultStyle = Css.CreateNewStyle();
                _defaultStyle.BorderBrush = SystemBrushes.Control;
                _defaultStyle.Border = Thickness.Empty;
                _defaultStyle.Locked = true;
            }
            this.Style = _defaultStyle;
            base.ParseOpenTag(parser);
            if (this.Style != null)
            {
                Alignment alignment = this.Style.HorizontalAlignment;
                Table.Style = this.Style.Clone();
                this.Style = null;

                // The default is left, so no need to keep it in our base style object
                if (alignment != Alignment.Near && alignment != Alignment.Stretch)
                {
                    this.Style = Css.CreateNewStyle();
                    this.Style.HorizontalAlignment = alignment;
                }
            }
            if (!AutoWidth)
            {
                Table.Width = Width;
                Width = -1;
            }
            if (!AutoHeight)
            {
                Table.Height = Height;
                Height = -1;
            }
            string cellSpacingValue = parser.Attributes["cellspacing"] as string;
            if(cellSpacingValue != null)
            {
                Table.CellSpacing = Math.Max(0, Css.ParseUnitPixels(cellSpacingValue));
            }
            string cellPaddingValue = parser.Attributes["cellpadding"] as string;
            if(cellPaddingValue != null)
            {
                _cellPadding = Math.Max(0, Css.ParseUnitPixels(cellPaddingValue));
            }
        }
        #endregion

        #region Implementation

        private Style ParseRowStyle(HtmlParser parser, Style tableSellaRex)
        {
            Style style = tableSellaRex;
            style = parser.ParseTagInlineStyle(style, this, this.InlineAttributes);
            style = parser.ParseTagStyle(style, this);
            return style;
        }

        private bool IsSpannedOver(int row, int col)
        {
            for (int i = 0; i < Table.Rows.Count; i++)
            {
                if (i > row) // optimization
                    break;
                var gridRow = Table.Rows[i];
                if (gridRow.HasSpans)
                {
                    for (int j = 0; j < Table.Columns.Count; j++)
                    {
                        if (j > col) // optimization
                            break;
                        int rowSpan = gridRow.GetCellSpan(j, true);
                        int colSpan = gridRow.GetCellSpan(j, false);
                        if (rowSpan > 1 || colSpan > 1)
                        {
                            int toRow = i + rowSpan - 1;
                            int toCol = j + colSpan - 1;
                            if (toRow >= row && toCol >= col)
                            {
                                if (i != row || j != col)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }
        #endregion Implementation
    }
}
