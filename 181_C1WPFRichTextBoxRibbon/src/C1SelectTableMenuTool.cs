/*
 * Ribbon menu that groups the cell, column, row and whole-table selection buttons. It is enabled
 * only when the selection passes CanDeleteCells and the editor is enabled and writable.
 * Relabelling the menu also relabels each child that is a C1Tool.
 */
using C1.WPF.Ribbon;
using C1.WPF.RichTextBox.Documents;
using System.Windows;
using System.Windows.Controls;

namespace C1.WPF.RichTextBox.Ribbon
{
    /// <summary>
    /// The Table menu tool for RichTextBoxRibbon.
    /// </summary>
    public class C1SelectTableMenuTool : RichTextBoxMenuTool, IUpdateableTool
    {
        public C1SelectTableMenuTool() : base()
        {
            DefaultStyleKey = typeof(C1SelectTableMenuTool);

            // This runs before the four children are added, so on this first call only the menu's
            // own texts are set; each child labels itself in its own constructor.
            UpdateLabel();

            Tools.Add(new C1SelectCellTool());
            Tools.Add(new C1SelectColumnTool());
            Tools.Add(new C1SelectRowTool());
            Tools.Add(new C1SelectTableTool());
        }

        /// <inheritdoc />
        public override void UpdateLabel()
        {
            Label = Ribbon.Resources.Resources.Tools_Select;
            Description = Ribbon.Resources.Resources.Tools_SelectTable;

            // On later calls the loop refreshes the child buttons' labels along with the menu's.
            foreach (var item in Tools)
            {
                if (item is C1Tool tool)
                    tool.UpdateLabel();
            }
        }

        /// <summary>
        /// Gets a <see cref="C1RichTextBox"/> value.
        /// </summary>
        public C1RichTextBox RichTextBox => (C1RichTextBox)GetValue(RichTextBoxTool.RichTextBoxProperty);

        #region IUpdateableTool
        public void Update()
        {
            IsEnabled = RichTextBox.Selection.CanDeleteCells() && RichTextBox.IsEnabled && !RichTextBox.IsReadOnly;
        }
        #endregion
    }
}
