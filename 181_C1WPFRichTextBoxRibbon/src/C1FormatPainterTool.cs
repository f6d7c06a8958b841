using System.Windows;
using C1.WPF.RichTextBox.Documents;

namespace C1.WPF.RichTextBox.Ribbon
{
	/// <summary>
	/// Represents a tool that provides a toggle button.
	/// </summary>
	public class C1FormatPainterTool : C1.WPF.Ribbon.C1ToggleButtonTool
	{
		#region Ctors

		/// <summary>
		/// Creates a new instance of the <see cref="C1FormatPainterTool"/> class.
		/// </summary>
		public C1FormatPainterTool()
		{
			this.DefaultStyleKey = typeof(C1FormatPainterTool);
			this.UpdateLabel();
			// Checking the button copies the formatting of the current selection. The next
			// completed mouse selection receives it.
			this.Checked += new RoutedEventHandler(this.OnChecked);
		}
		#endregion
		#region implemented abstract members of ToggleButtonTool
		/// <summary>
		/// Update the label of C1FormatPainterTool when RichTextBox language changed 
		/// </summary>
		public override void UpdateLabel()
		{
			Label = C1.WPF.RichTextBox.Ribbon.Resources.Resources.FormatPainter;
			Description = C1.WPF.RichTextBox.Ribbon.Resources.Resources.FormatPainter;
		}

		private void OnChecked(object sender, RoutedEventArgs e)
		{
			if (RichTextBox != null)
			{
				RichTextBox.FormatCopy();
				// Detaching before attaching keeps exactly one handler, however often the button
				// is checked. Without this, one selection would paste once per check.
				RichTextBox.MouseSelectionCompleted -= new System.EventHandler(this.OnMouseSelection);
				RichTextBox.MouseSelectionCompleted += new System.EventHandler(this.OnMouseSelection);
			}
		}

		private void OnMouseSelection(object sender, System.EventArgs e)
		{
			if (RichTextBox != null)
			{
				var isChecked = IsChecked;
				// The handler stays attached after unchecking. It acts only while IsChecked is
				// true.
				if (isChecked != null && isChecked.Value)
				{
					// The paste and the refocus form a single undo step.
					using (new DocumentHistoryGroup(RichTextBox.DocumentHistory))
					{
						RichTextBox.FormatPaste();
						RichTextBox.Focus();
					}
					// Unchecking after one paste makes the painter apply only once per check.
					IsChecked = false;
				}
			}
		}
		#endregion

		// Get owner richtextbox
		public C1RichTextBox RichTextBox
		{
			get
			{
				// Reads the RichTextBoxTool.RichTextBoxProperty value and may be null. Both
				// handlers guard against that.
				return (C1RichTextBox)GetValue(RichTextBoxTool.RichTextBoxProperty);
			}
		}
	}
}
