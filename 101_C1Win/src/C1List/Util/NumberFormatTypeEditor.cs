/*
 * Provides a property-grid drop-down that lists the names in NumberFormats.Names and returns the
 * one picked. EditValue gets the editor service and fills a list box, preselecting the entry equal
 * to the current value. It then waits in DropDownControl until a click on the list calls
 * OnListBoxClick, which closes the drop-down.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using C1.Win.C1List;

namespace C1.Win.C1List.Util
{
	public class NumberFormatTypeEditor : UITypeEditor
	{
		/// <summary>
		/// EditValue stores the service here so OnListBoxClick can close the same drop-down.
		/// </summary>
		private IWindowsFormsEditorService _edSvc = null;

		public NumberFormatTypeEditor()
		{
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if(context != null && context.Instance != null)
				return UITypeEditorEditStyle.DropDown;
			return base.GetEditStyle (context);
		}

		public void OnListBoxClick(object sender, System.EventArgs e)
		{
			_edSvc.CloseDropDown();
		}
		
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if(context != null && context.Instance != null &&  provider != null)
			{			
				// Get the service for displaying the drop down.
				_edSvc = (IWindowsFormsEditorService)provider.GetService(typeof (IWindowsFormsEditorService));							

				if(_edSvc != null)
				{
					//Create and populate the list box.
					ListBox lb = new ListBox();
					lb.Click += new System.EventHandler(OnListBoxClick);
					lb.BorderStyle = BorderStyle.None;
				
					for(int i = 0;i < NumberFormats.Names.GetLength(0); i++)
					{
						lb.Items.Add(NumberFormats.Names[i]);

						// A null value, or one matching no name, leaves nothing selected, so the
						// original value is returned.
						if(NumberFormats.Names[i].CompareTo((string)value) == 0)
							lb.SelectedIndex = i;
					}


					// show the drop down list box
					_edSvc.DropDownControl (lb);
					

				
					object selectedObject = lb.SelectedItem;
					// return just the string selected if any, otherwise just the value
					if(selectedObject == null)
						return value;
					else
						return NumberFormats.Names[lb.SelectedIndex];
				}			
			}
			// Without a context instance, provider or editor service, the value passes through
			// unchanged.
			return value;			
		}		
	}
}
