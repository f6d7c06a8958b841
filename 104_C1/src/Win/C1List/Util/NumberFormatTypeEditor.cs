using System;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.C1List.Util
{
	/// <summary>
	/// <para>The <see cref="NumberFormatTypeEditor"/> gives the <see cref="C1List"/>'s Design-Time Drop-Down for the NumberFormat property.</para>
	/// </summary>
	public class NumberFormatTypeEditor : UITypeEditor
	{
		// For communication with the drop down list
		private IWindowsFormsEditorService editorService;

		/// <summary>
		/// Constructor.
		/// </summary>
		public NumberFormatTypeEditor() : base()
		{
		}

		/// <summary>
		/// Overridden from GetEditStyle.
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if (context != null && context.Instance != null)
				return UITypeEditorEditStyle.DropDown;
			return base.GetEditStyle(context);
		}

		/// <summary>
		/// Overridden from EditValue.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="provider"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		public override Object EditValue(ITypeDescriptorContext context, IServiceProvider provider, Object value)
		{
			if( ( context != null ) && ( context.Instance != null ) && ( provider != null ) )
			{
				// The editor service is kept in a field so that the list box click handler can
				// close the drop-down.
				editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

				if( editorService != null )
				{
					// Attach our own custom drop-down 
					ListBox listBox = new ListBox();
					listBox.Click += new EventHandler(OnListBoxClick);

					listBox.BorderStyle = System.Windows.Forms.BorderStyle.None;

					// Add our items to the list. In this case, the format options.
					int index = -1;
					for(int i = 0; i < NumberFormatOptions.formatList.GetLength(0); i++)
					{
						listBox.Items.Add(NumberFormatOptions.formatList[i]);
						// Picks the entry matching the current value so the list opens on it; a
						// non-string value makes this cast throw.
						if (NumberFormatOptions.formatList[i].CompareTo((string)value) == 0) 
						{
							index = i;
						}
					}

					if (index > -1)
						listBox.SelectedIndex = index;

					// Show the drop-down, make it modal, and block until the user selects an item.
					editorService.DropDownControl(listBox);

					// Set the value of the property
					Object ret;
					// A closed drop-down with nothing selected keeps the old value.
					ret = listBox.SelectedItem == null ? value : NumberFormatOptions.formatList[listBox.SelectedIndex];

					return ret;
				}
			}
			return value;
		}

		/// <summary>
		/// Closes the drop-down when an item is clicked.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void OnListBoxClick(object sender, EventArgs e)
		{
			// Emulate a click altering state of drop-down, so it closes
			editorService.CloseDropDown();
		}
	}
}
