using C1RichTextBoxRibbonStringTable = C1.WPF.RichTextBox.Ribbon.Resources.Resources;
using C1.WPF.Ribbon;

namespace C1.WPF.RichTextBox.Ribbon
{
    /// <summary>
    /// Represents the <see cref="RichTextBoxMenuTool"/> that is used to remove a cell, table, or column.
    /// </summary>
    public class C1DeleteTableMenuTool : RichTextBoxMenuTool, IUpdateableTool
    {
        /// <summary>
        /// Gets the RichTextBox that contains the tool.
        /// </summary>
        public C1RichTextBox RichTextBox
        {
            get { return (C1RichTextBox)GetValue(RichTextBoxTool.RichTextBoxProperty); }
        }

        /// <summary>
        /// Instantiate a C1DeleteTableMenuTool.
        /// </summary>
        public C1DeleteTableMenuTool()
        {
            DefaultStyleKey = typeof(C1DeleteTableMenuTool);
            UpdateLabel();
            // The submenu lists its items in this order: cells, columns, rows, table.
            Tools.Add(new C1DeleteCellTool());
            Tools.Add(new C1DeleteColumnTool());
            Tools.Add(new C1DeleteRowTool());
            Tools.Add(new C1DeleteTableTool());
        }

        /// <inheritdoc/>
        public override void UpdateLabel()
        {
            Label = C1RichTextBoxRibbonStringTable.Tools_Delete;
            Description = C1RichTextBoxRibbonStringTable.Tools_DeleteTable;

            // Child labels are refreshed together with the menu, so a change of resource strings
            // reaches the submenu items too.
            foreach(var item in Tools)
            {
                if(item is C1Tool tool)
                {
                    tool.UpdateLabel();
                }
            }
        }

        /// <inheritdoc/>
        public void Update()
        {
            // One check, CanDeleteCells, enables the whole menu. The child tools do not run their
            // own checks here.
            IsEnabled = RichTextBox.Selection.CanDeleteCells() && RichTextBox.IsEnabled && !RichTextBox.IsReadOnly;
        }
    }
}
