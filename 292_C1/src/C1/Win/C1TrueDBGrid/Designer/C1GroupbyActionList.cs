/*
 * Supplies the smart-tag panel for a grid's group-by settings at design time. GetSortedActionItems
 * lists the caption and visibility properties and the style command by member name, so those
 * strings must match public members reachable from this list. The property setters pass the grid's
 * own property name to SetProperty. The style command edits the grid's GroupStyle through a
 * dialog.
 */
using System.Text;
using System.ComponentModel.Design;

namespace C1.Win.C1TrueDBGrid.Designer {
    internal class C1GroupbyActionList : GridDesignerActionListBase {
        public C1GroupbyActionList(TDBGridDesigner designer, C1TrueDBGrid component)
            : base(designer, component) {
        }

        /// <summary>
        /// Invokes the GroupBy Style editor via generic dialog.
        /// </summary>
        public void GroupByStyle() {
            // The dialog is built over the grid's current GroupStyle, and nothing is written back
            // to the grid unless the user confirms with OK.
            Design.StyleEditorForm dlg = new Design.StyleEditorForm(InnerGrid.GroupStyle);
            dlg.Text = Documentation.LocalizedText.GetString("GroupBy Style");

            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                // Copy the edited style back into the live GroupStyle, then raise the
                // component-changed notice and invalidate so the designer records and repaints the
                // change.
                InnerGrid.GroupStyle.CopyFrom(dlg.Style, dlg.Style._state.GetContext());
                NotifyComponentChanged();
                InnerGrid.Invalidate();
            }
            dlg.Dispose();
        }

        /// <summary>Gets or sets the caption that displays the area where the user drags columns headings when grouping data.</summary>
        public string GroupByCaption {
            get { return InnerGrid.GroupByCaption; }
            set { SetProperty("GroupByCaption", value); }
        }

        /// <summary>Gets or Sets a value that indicates the visibility of the GroubBy area.</summary>
        public bool GroupAreaVisible {
            get { return InnerGrid.GroupByAreaVisible; }
            // The string names the grid's property GroupByAreaVisible, not this wrapper's name
            // GroupAreaVisible, and the getter reads that same grid property.
            set { SetProperty("GroupByAreaVisible", value); }
        }

        public override DesignerActionItemCollection GetSortedActionItems() {
            DesignerActionItemCollection items = new DesignerActionItemCollection();
            items.Add(new DesignerActionHeaderItem(Documentation.LocalizedText.GetString("GroupBy Tasks")));
            items.Add(new DesignerActionPropertyItem("GroupByCaption", Documentation.LocalizedText.GetString("Group Caption"), "Group"));
            items.Add(new DesignerActionPropertyItem("GroupAreaVisible", Documentation.LocalizedText.GetString("Group Area Visible"), "Visible"));
            items.Add(new DesignerActionMethodItem(this, "GroupByStyle", Documentation.LocalizedText.GetString("Group Style..."), "Style"));
            
            // Column Tasks is offered only when the grid shows at least one column, so with
            // VisibleCols of 0 the entry is left out.
            if (InnerGrid.VisibleCols > 0)
                items.Add(new DesignerActionMethodItem(this, "ColumnTasks", Documentation.LocalizedText.GetString("Column Tasks"), "DesignTask"));

            items.Add(new DesignerActionMethodItem(this, "GridTasks", Documentation.LocalizedText.GetString("C1TrueDBGrid Tasks"), "DesignTask"));

            return items;
        }
    }
}
