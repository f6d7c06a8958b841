using System.Windows.Forms.Design;
using System.Drawing.Text;
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using Grid.Editing;

namespace C1.Win.C1TrueDBGrid.Util
{
	/// <summary>A UI type editor for setting numberFormat properties.</summary>
	public class NumberFormatTypeEditor : UITypeEditor
	{
		public NumberFormatTypeEditor()
		{
		}

		// indicate which edit style this UITypeEditor supports.
		public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
		{
			// first ensure that the context implementation is valid
			if( (context != null) && (context.Instance != null) )
			{
				// we do support a DropDown edit style
				return UITypeEditorEditStyle.DropDown;
			}

			// fallback to base implementation
			return base.GetEditStyle (context);
		}

		public void OnListBoxClick(object sender, EventArgs e)
		{
			editorService.CloseDropDown();
		}

		/// <summary>Shows a drop-down list of number formats and returns the selected one.</summary>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if ((context != null) && (context.Instance != null) && (provider != null))
			{
				// Kept in a field so the click handler can close the drop-down.
				editorService = (IWindowsFormsEditorService) provider.GetService(typeof(IWindowsFormsEditorService));
				if (editorService != null)
				{
					System.Windows.Forms.ListBox lb = new ListBox();
					lb.Click += new EventHandler(OnListBoxClick);
					lb.BorderStyle = BorderStyle.None;
					int index = -1;
					for( int i = 0; i < NumberFormatNames.NumberFormat.GetLength(0); i++)
					{
						lb.Items.Add(NumberFormatNames.NumberFormat[i]);
						// A null value compares as greater than any name, so no entry is
						// preselected.
						if( NumberFormatNames.NumberFormat[i].CompareTo((string)value) == 0 )
							index = i;
					}
					if( index > -1 )
						lb.SelectedIndex = index;
					// Blocks until the drop-down closes; a click on the list closes it through
					// OnListBoxClick.
					editorService.DropDownControl(lb);
					// Closing without a selection keeps the old value.
					if( lb.SelectedItem == null )
						return value;
					return NumberFormatNames.NumberFormat[lb.SelectedIndex];
				}
			}
			return value;
		}

		/// <summary>
		/// Set on each EditValue call; OnListBoxClick relies on it being set.
		/// </summary>
		IWindowsFormsEditorService editorService = null;

	}
}
