using System;
using System.Windows.Forms;
using C1.Olap;
using C1.Win.Olap.Properties;
using System.Drawing.Design;

namespace C1.Win.Olap
{
    /// <summary>
    /// TreeView that shows olap fields.
    /// </summary>
    internal class C1OlapFieldTreeView : C1TreeView
    {
        protected override CheckState GetObjectCheckState(object item)
        {
            // Items are assumed to be C1OlapField; any other type throws below.
            C1OlapField field = item as C1OlapField;
            // returns field active state
            return field.IsActive ? CheckState.Checked : CheckState.Unchecked;
        }

        protected override void SetObjectCheckState(object item, CheckState state)
        {
            C1OlapField field = item as C1OlapField;
            // sets field active state
            field.IsActive = state == CheckState.Checked;
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.DoubleClick"></see> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"></see> that contains the event data.</param>
        protected override void OnDoubleClick(EventArgs e)
        {
            // Only leaf nodes toggle; double-clicking a node with children does nothing here.
            if (SelectedNode != null && SelectedNode.Nodes.Count == 0)
            {
                C1OlapField field = SelectedNode.Tag as C1OlapField;
                if (field != null)
                    field.IsActive = !field.IsActive;
                // Repaint so the check glyph, which is read from the field, shows the new state.
                Invalidate();
            }
        }
    }
}
