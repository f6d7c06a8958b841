/*
 * Clicking the tool opens a table-size dialog. On most devices the dialog sits in a flyout above
 * the menu, and on Windows Phone devices it sits in a fullscreen dialog. When the dialog
 * completes, its host is closed. If both counts are at least 1, the current selection is replaced
 * by a new table and the caret goes into that table. Do is left empty, so all the work happens in
 * the Completed handler set up in OnClick.
 */
using C1.Xaml.RichTextBox.Documents;
using System.Linq;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;

namespace C1.Xaml.RichTextBox
{
    /// <summary>
    /// Specifies the Insert Table tool inside the Table Items tool.
    /// </summary>
    public class C1InsertTableMenuTool : C1MenuTool
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1InsertTableMenuTool"/> class.
        /// </summary>
        public C1InsertTableMenuTool()
        {
            this.DefaultStyleKey = typeof(C1InsertTableMenuTool);
        }

        /// <summary>
        /// Raises the click event.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The <see cref="SourcedEventArgs"/> instance containing the event data.</param>
        protected override void OnClick(object sender, SourcedEventArgs e)
        {
            if (this.RichTextBox == null)
            {
                return;
            }

            var dialog = new C1TableDialog();
            Flyout popup = null;
            C1FullscreenDialog fullDialog = null;
            // The same platform test is repeated in the handler and at the show step, so each one
            // acts on whichever host this branch created, and the other stays null.
            if (!PlatformIndependent.IsWindowsPhoneDevice)
            {
                popup = new Flyout()
                {
                   Content = dialog,
                   Placement = FlyoutPlacementMode.Top     
                };
            }
            else
            {
                dialog.VerticalAlignment = VerticalAlignment.Top;
                // On the phone the dialog is pinned to the top with a 20-unit top margin inside
                // the fullscreen host.
                dialog.Margin = new Thickness(0, 20, 0, 0);
                fullDialog = new C1FullscreenDialog
                {
                    Content = dialog
                };
            }

            dialog.Completed += (a, d) =>
            {
                if (!PlatformIndependent.IsWindowsPhoneDevice)
                {
                    ((FlyoutBase)popup).Hide();
                }
                else
                {
                    fullDialog.Close();
                }

                // The host is already closed at this point, so a zero row or column count (for
                // example 0 rows by 3 columns) just dismisses the dialog without touching the
                // document.
                if (this.RichTextBox == null || dialog.RowsNumber < 1 || dialog.ColumnsNumber < 1)
                {
                    return;
                }

                // Deleting the selection and inserting the table share one history group, so a
                // single undo reverts both.
                using(new DocumentHistoryGroup(this.RichTextBox.DocumentHistory))
                {
                    this.RichTextBox.Selection.Delete(true, false);
                    var table = this.RichTextBox.Selection.Start.InsertTable(dialog.RowsNumber, dialog.ColumnsNumber);
                    // This collapses the selection to the start of the first run found in the new
                    // table's subtree, which places the caret inside the first cell's content.
                    this.RichTextBox.Selection = new C1TextRange(table.EnumerateSubtree().OfType<C1Run>().First().ContentStart);
                    this.RichTextBox.Focus();
                }
            };

            if (!PlatformIndependent.IsWindowsPhoneDevice)
            {
                popup.ShowAt(this.Menu.RootElement);
            }
            else
            {
                fullDialog.Show();
            }
        }

        /// <summary>
        /// performs the command action.
        /// </summary>
        /// <param name="range">The range.</param>
        protected override void Do(C1TextRange range)
        {
        }
    }
}
