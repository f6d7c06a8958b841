using System.Linq;
using Windows.UI.Core;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Navigation;
using Windows.UI.Text;
using C1.Xaml.Localization;
using C1.Xaml.RichTextBox.Documents;

namespace C1.Xaml.RichTextBox
{
	/// <summary>
	/// Provides the menu tool that inserts a table with the number of rows and columns chosen in a dialog.
	/// </summary>
	public class C1InsertTableMenuTool : C1MenuTool
	{ 
		/// <summary>
		/// Initializes a new instance of C1InsertTableMenuTool class.
		/// </summary>
		public C1InsertTableMenuTool()
		{
			DefaultStyleKey = typeof(C1InsertTableMenuTool);
		}

		/// <summary>
		/// Shows the table dialog and inserts the table when the dialog is completed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="C1.Xaml.SourcedEventArgs"/> instance containing the event data.</param>
		protected override void OnClick(object sender, SourcedEventArgs e)
		{
			if (RichTextBox == null)
				return;

			C1TableDialog dialog = new C1TableDialog();
			Flyout popup = null;
			C1FullscreenDialog fullDialog = null;

			// Only one of popup and fullDialog is created, and the same device check picks it
			// again when closing and showing, so the other stays null.
			if (!PlatformIndependent.IsWindowsPhoneDevice)
			{
				popup = new Flyout
				{
					Content = dialog,
					Placement = FlyoutPlacementMode.Top
				};
			}
			else
			{
				dialog.VerticalAlignment = VerticalAlignment.Top;
				dialog.Margin = new Thickness(0, 20, 0, 0);

				fullDialog = new C1FullscreenDialog
				{
					Content = dialog
				};
			}

			// The dialog closes first, even when the chosen size is rejected below.
			dialog.Completed += (param0, param1) =>
			{
				if (!PlatformIndependent.IsWindowsPhoneDevice)
				{
					popup.Hide();
				}
				else
				{
					fullDialog.Close();
				}

				// A size below one row or one column inserts nothing.
				if (RichTextBox == null || dialog.RowsNumber < 1 || dialog.ColumnsNumber < 1)
					return;

				// Disposing the group makes the delete and insert a single undo step.
				using (DocumentHistoryGroup group = new DocumentHistoryGroup(RichTextBox.DocumentHistory))
				{
					// The selected text is replaced by the table.
					RichTextBox.Selection.Delete(true, false);
					C1Table table = RichTextBox.Selection.Start.InsertTable(dialog.RowsNumber, dialog.ColumnsNumber);
					// The caret goes to the start of the first run in the new table, which assumes
					// the table holds at least one run.
					RichTextBox.Selection = new C1TextRange(table.EnumerateSubtree().OfType<C1Run>().First().ContentStart);
					RichTextBox.Focus();
				}
			};

			if (!PlatformIndependent.IsWindowsPhoneDevice)
			{
				popup.ShowAt(Menu.RootElement);
			}
			else
			{
				fullDialog.Show();
			}
		}


		/// <summary>
		/// Carries out an action according to the logic of the derived class using the text range.
		/// </summary>
		/// <param name="range">Text range.</param>
		protected override void Do(Documents.C1TextRange range)
		{
		}
	}
}
