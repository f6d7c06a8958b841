#region Using directives

using System;
using System.Resources;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Collections;

using C1.Framework;
using C1.Framework.Design;

#endregion

namespace C1.Framework.Html
{
#if WPF
    class HtmlCell : HtmlDiv
#else
    internal class HtmlCell : HtmlDiv
#endif
    {
        private static string[] _inlineAtts = new string[] { "align", "dir", "bgcolor", "border", "bordercolor", "width", "height" };

        #region Override Members
        public override string Tag
        {
            get
            {
                return "td";
            }
        }

        public override bool CanNestDiv(string nestedDivTag)
        {
            return nestedDivTag != "tr" && nestedDivTag != "td";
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
            base.ParseOpenTag(parser);
            GridPanel grid = (GridPanel)GetParentOfType(typeof(GridPanel));
            GridRow row = (GridRow)GetParentOfType(typeof(GridRow));
            int rowIndex = row.Index;
            int colIndex = row.Children.IndexOf(this);

            int itemSpan = 0;
            Hashtable attributes = parser.Attributes;
            string rowspanValue = attributes["rowspan"] as string;
            if (rowspanValue != null && int.TryParse(rowspanValue, out itemSpan))
            {
                grid[rowIndex, colIndex].RowSpan = itemSpan;
            }
            string colspanValue = attributes["colspan"] as string;
            if (colspanValue != null && int.TryParse(colspanValue, out itemSpan))
            {
                grid[rowIndex, colIndex].ColSpan = itemSpan;
            }

            // grid col/row size follows the cell
            if (this.Style != null)
            {
                if (this.Style.Width > -1)
                    grid.Columns[colIndex].Width = this.Style.Width;

                if (this.Style.Height > -1)
                    grid.Rows[rowIndex].Height = this.Style.Height;
            }
        }
        #endregion
    }
}
