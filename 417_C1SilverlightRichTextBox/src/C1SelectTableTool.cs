/*
 * A toolbar drop-down whose menu widens the rich text box's current selection to the surrounding
 * cell, column, row or whole table. Each menu entry wraps a function that maps the current
 * selection to a new range. Clicking an entry replaces the editor's selection with that result and
 * moves focus back to the editor. Update enables the whole drop-down from a single test on the
 * selection and the editor's state. The RichTextBox dependency property, registered through
 * C1RichTextTool, links the tool to its editor.
 */
using C1.Silverlight.RichTextBox.Documents;
using C1.Silverlight.RichTextBox.Resources;
using System.Windows;
using C1.Silverlight.Toolbar;
using C1.Silverlight;

namespace C1.Silverlight.RichTextBox
{
    /// <summary>
    /// Represent the tool of select table.
    /// </summary>
    public class C1SelectTableTool : C1ToolbarDropDown, IUpdateableTool
    {
        #region ** fields and properties

        /// <summary>
        /// Identifies the <see cref="RichTextBox"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RichTextBoxProperty = 
            C1RichTextTool.RegisterProperty(typeof(C1SelectTableTool));

        /// <summary>
        /// Gets or sets the C1RichTextBox control.
        /// </summary>
        /// <value>The C1RichTextBox control.</value>
        public C1RichTextBox RichTextBox
        {
            get { return (C1RichTextBox)GetValue(RichTextBoxProperty); }
            set { SetValue(RichTextBoxProperty, value); }
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="C1SelectTableTool"/> class.
        /// </summary>
        public C1SelectTableTool()
        {
            DefaultStyleKey = typeof(C1SelectTableTool);

            C1RichTextTool.Initialize(this, RichTextBoxProperty);
            Extensions.SetToolTip(this, C1_Silverlight_RichTextBox_Toolbar.Tools_SelectTable);
            
            // Entries appear in the order added: cell, column, row, table.
            C1MenuList list = new C1MenuList();
            list.Items.Add(MenuItem("Tools_SelectTable_SelectCell", r => EditExtensions.CellRange(r)));
            list.Items.Add(MenuItem("Tools_SelectTable_SelectColumn", r => EditExtensions.ColumnRange(r)));
            list.Items.Add(MenuItem("Tools_SelectTable_SelectRow", r => EditExtensions.RowRange(r)));
            list.Items.Add(MenuItem("Tools_SelectTable_SelectTable", r => EditExtensions.TableRange(r)));
            this.Content = list;
        }

        private C1MenuItem MenuItem(string header, System.Func<C1TextRange, C1TextRange> action)
        {
            var menuItem = new C1MenuItem();
            menuItem.SetHeader(header);
            // A click does nothing while no editor is attached.
            menuItem.Click += (s, e) =>
            {
                if (RichTextBox != null)
                {
                    // The mapping receives the live selection, so repeated clicks start from
                    // whatever is selected at the time.
                    RichTextBox.Selection = action(RichTextBox.Selection);
                    RichTextBox.Focus();
                }
            };

            return menuItem;
        }

        /// <summary>
        /// Updates the tool state.
        /// </summary>
        public void Update()
        {
            // One check gates all four entries together, since they share this drop-down.
            IsEnabled = RichTextBox.Selection.CanDeleteCells() 
                        && RichTextBox.IsEnabled 
                        && !RichTextBox.IsReadOnly;
        }
    }
}
