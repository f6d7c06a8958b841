using System;
using System.Windows.Forms;
using C1.Olap;
using C1.Win.Olap.Properties;
using System.Drawing.Design;
using System.Drawing;

namespace C1.Win.Olap
{
    /// <summary>
    /// ListBox that shows olap fields.
    /// </summary>
    internal class C1OlapFieldListBox : C1ListBox
    {
        // fork to allow customization
        public bool ShowSubtotals { get; set; }

        protected override string GetObjectString(object item)
        {
            // overriden to show supbtotals
            var fld = item as C1OlapField;

            // Cube fields show only their caption; others show "Caption (label)", using the same
            // resource list as the field dialog.
            if (ShowSubtotals && !(fld is C1CubeField))
            {
                var subTotalNames = Resources.Subtotals.Split('\n');
                var txt = subTotalNames[(int)fld.Subtotal].Trim();
                return string.Format("{0} ({1})", fld.GetCaption(), txt);
            }
            else
            {
                return fld.GetCaption();
            }
        }

        protected override CheckState GetObjectCheckState(object item)
        {
            // returns field active state
            return (item as C1OlapField).IsActive ? CheckState.Checked : CheckState.Unchecked;
        }

        protected override void SetObjectCheckState(object item, CheckState state)
        {
            // sets field active state
            (item as C1OlapField).IsActive = state == CheckState.Checked;
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.DoubleClick"></see> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"></see> that contains the event data.</param>
        protected override void OnDoubleClick(EventArgs e)
        {
            if (SelectedItem != null)
            {
                var fld = SelectedItem as C1OlapField;
                // With check boxes shown, double-click toggles the field instead of opening the
                // dialog.
                if (ShowCheckBoxes)
                {
                    fld.IsActive = !fld.IsActive;
                }
                else
                {
                    var dlg = new C1OlapFieldDialog(fld);
                    // The dialog uses the list's font; its result is ignored because OK applies
                    // changes to the field directly.
                    dlg.Font = this.Font;
                    dlg.ShowDialog();
                }
            }
        }
    }
}
