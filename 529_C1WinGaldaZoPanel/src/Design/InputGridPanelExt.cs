/*
 * Moves an input component to the grid cell under a mouse point by turning the point into a column
 * and a row and writing ColumnIndex and RowIndex, each wrapped in ServiceHolder's Changing and
 * Changed calls.
 */
using System.ComponentModel;

namespace C1.Win.GaldaZoPanel.Design
{
    static class InputGridPanelExt
    {
        public static void SetGridLocation(this InputGridPanel gridPanel,
            ServiceHolder sh,
            System.Drawing.Point mousePoint,
            InputComponent component)
        {
            // X of the returned point is used as the column and Y as the row.
            System.Drawing.Point p = gridPanel.GetLocation(mousePoint);

            PropertyDescriptor pd = TypeDescriptor.GetProperties(component).Find("ColumnIndex", false);
            // When Changing returns false the column is left as is, and the row is still tried on
            // its own.
            if (sh.Changing(component, pd))
            {
                component.ColumnIndex = p.X;
                sh.Changed(component, pd);
            }

            pd = TypeDescriptor.GetProperties(component).Find("RowIndex", false);
            if (sh.Changing(component, pd))
            {
                component.RowIndex = p.Y;
                sh.Changed(component, pd);
            }
        }
    }
}
