using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Drawing.Design;

namespace C1.Win.C1List.Design
{
	/// <summary>
	/// Drop-down editor that picks a display column from the same view as the current one.
	/// </summary>
	public class SelectColumnActionUITypeEditor : UITypeEditor
	{
		private IWindowsFormsEditorService edSvc = null;

		public SelectColumnActionUITypeEditor()
		{}

		// specifies in which style we should use this UITypeEditor.
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if (context != null && context.Instance != null)
				return UITypeEditorEditStyle.DropDown;

			return base.GetEditStyle(context);
		}

		// The event handler for our ListBox
		// User was finished selecting item ( i.e. left mouse button up )
		public void OnListBoxClick(object sender, EventArgs e)
		{ 
			// Closing the drop-down ends the wait in DropDownControl, so a click commits the
			// choice.
			edSvc.CloseDropDown();
		}

		// This is the main function , call to display the UI dropdown list.
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (context != null && context.Instance != null && provider != null)
			{
				try
				{
					C1DisplayColumn dispCol = value as C1DisplayColumn;

					// Make sure we have a UI editor context service , we can't operate without it.
					edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

					if (edSvc != null)
					{
						ListBox lb = new ListBox();
						lb.IntegralHeight = false;
						lb.Click += new EventHandler(OnListBoxClick);

						lb.BorderStyle = BorderStyle.None;
						lb.Dock = DockStyle.Fill;

						int current = -1;

						// The choices come from the column's owning view; a value that is not a
						// C1DisplayColumn throws here and is swallowed below, returning the value
						// unchanged.
						C1.Win.C1List.ListBase.View view = dispCol.m_owner;
						// Add all items into the list box
						for (int i = 0, iMax = view.m_columns.Count; i < iMax; i++)
						{
							lb.Items.Add(view.m_columns[i].ToString());
							// Reference comparison finds the current column even when two columns
							// have the same text.
							if ((object)view.m_columns[i] == dispCol)
								current = i;
						}

						if (current > -1)
							lb.SelectedIndex = current;

						// Blocks until the drop-down closes.
						edSvc.DropDownControl(lb);
						
						object final = lb.SelectedItem;

						// With nothing selected the old value is kept.
						if (final == null)
							return value;
						else
							return view.m_columns[lb.SelectedIndex];
					}
				}
				catch
				{
				}
			}

			// Just return input value if we didn't altered any information
			return value;
		}
	}
}
