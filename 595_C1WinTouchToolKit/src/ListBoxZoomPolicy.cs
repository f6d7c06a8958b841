/*
 * Scales the column width of multi-column list boxes before the ControlZoomPolicy handling. A
 * ColumnWidth of 0 is left alone, and a control that is not a ListBox returns with no zoom at all.
 */
using System;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
    public class ListBoxZoomPolicy : ControlZoomPolicy
    {
        public override Type TargetType
        {
            get 
            {
                return typeof(ListBox);
            }
        }
        
        public override void ZoomBounds(Control control, ZoomBoundsInfo infos)
        {
            ListBox lb = control as ListBox;
            if (lb == null)
                return;

            if (lb.MultiColumn && lb.ColumnWidth>0)
            {
                lb.ColumnWidth = infos.Zoom(lb.ColumnWidth);
            }

            base.ZoomBounds(control, infos);
        }
    }
}
