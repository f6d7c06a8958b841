/*
 * Zooms a TableLayoutPanel like other scrollable controls, then scales the sizes of Absolute
 * column and row styles; Percent and AutoSize styles are left alone. The base runs first, so its
 * bounds and scroll handling come before the style changes.
 */
using System;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
    public class TableLayoutPanelZoomPolicy : ScrollableControlZoomPolicy
    {
        public override Type TargetType
        {
            get
            {
                return typeof(TableLayoutPanel);
            }
        }

        public override void ZoomBounds(Control control, ZoomBoundsInfo infos)
        {
            base.ZoomBounds(control, infos);

            TableLayoutPanel tlp = control as TableLayoutPanel;
            if ((tlp.ColumnStyles != null) && (tlp.ColumnStyles.Count > 0))
            {
                foreach (ColumnStyle columnStyle in tlp.ColumnStyles)
                {
                    if (columnStyle.SizeType == SizeType.Absolute)
                    {
                        columnStyle.Width = infos.Zoom(columnStyle.Width);
                    }
                }
            }
            if ((tlp.RowStyles != null) && (tlp.RowStyles.Count > 0))
            {
                foreach (RowStyle rowStyle in tlp.RowStyles)
                {
                    if (rowStyle.SizeType == SizeType.Absolute)
                    {
                        rowStyle.Height = infos.Zoom(rowStyle.Height);
                    }
                }
            }
        }
    }
}
