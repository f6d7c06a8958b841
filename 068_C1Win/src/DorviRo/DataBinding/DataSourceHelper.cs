using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Reflection;

namespace C1.Win.DorviRo.DataBinding
{
	/// <summary>
	/// Helper functions used at design time to read the fields of the
	/// DataSource property and to place drop-down forms.
	/// </summary>
	internal class DataSourceHelper
	{
		#region Work with the parent object
		/// <summary>
		/// Get the strings		
		/// </summary>
		/// <param name="Ctl">The control that owns the DataSource property</param>
		/// <param name="val">The data source to use, or null to use the control's DataSource value</param>
		/// <returns>An array of strings for the items in the DataSource list</returns>
		static public string[] GetBindableFieldNames(Control Ctl, object val)
		{
			ArrayList results = new ArrayList();
			if (Ctl != null)
			{
				PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(Ctl);
				PropertyDescriptor pd = pdc["DataSource"];
				if (pd != null)
				{					
					object o = (val != null) ? val : pd.GetValue(Ctl);
					//jumps out if datasource is not specified
					if(o==null)
						return null;

					// An empty data member asks for the manager of the data source itself, whose
					// item properties are its top-level columns.
					CurrencyManager mgr = (CurrencyManager)Ctl.BindingContext[o, ""];
					if(mgr == null)
						return null;
					try
					{
						PropertyDescriptorCollection cols = mgr.GetItemProperties();
						//foreach column
						foreach(PropertyDescriptor pd1 in cols)
						{
							try
							{
								// Asking the binding context for a member path throws when the
								// column is not a list, so the catch below treats it as a plain
								// field.
								CurrencyManager cmgr = (CurrencyManager)Ctl.BindingContext[o, pd1.DisplayName];
								PropertyDescriptorCollection innercols = cmgr.GetItemProperties();
								foreach(PropertyDescriptor pdtmp in innercols)
								{
									// A list column yields dotted names, such as "Orders.Amount"
									// for field Amount of list Orders.
									if (pdtmp.PropertyType == typeof(float) || 
										pdtmp.PropertyType == typeof(double) ||
										pdtmp.PropertyType == typeof(DateTime) ||
										pdtmp.PropertyType == typeof(Int16) ||
										pdtmp.PropertyType == typeof(Int32) ||
										pdtmp.PropertyType == typeof(Int64) ||
										pdtmp.PropertyType == typeof(string)||
										pdtmp.PropertyType == typeof(System.Decimal) )
										results.Add(pd1.DisplayName+"."+pdtmp.DisplayName);
								}
							}
							catch
							{
								// Only numeric, date and text columns are offered; other scalar
								// columns are skipped.
								if (pd1.PropertyType == typeof(float) || 
									pd1.PropertyType == typeof(double) ||
									pd1.PropertyType == typeof(DateTime) ||
									pd1.PropertyType == typeof(Int16) ||
									pd1.PropertyType == typeof(Int32) ||
									pd1.PropertyType == typeof(Int64) ||
									pd1.PropertyType == typeof(string) ||
									pd1.PropertyType == typeof(System.Decimal) )
									results.Add(pd1.DisplayName);
								else
									continue;
							}
						}
					}
					catch 
					{
						// Any failure while reading the columns drops every name gathered so far,
						// so callers get null rather than a partial list.
						results.Clear();
					}
				}
			}
			// An empty result is returned as null, never as an empty array, so callers must check
			// for null.
			if (results.Count > 0)
				return (string[])results.ToArray(typeof(string));
			else
				return null;
		}

		/// <summary>
		/// Get the strings for the VS2003 design
		/// </summary>
		/// <param name="Ctl">The control that owns the DataSource property</param>
		/// <param name="Context">The type descriptor context of the property editor</param>
		/// <returns>An array of strings for the items in the DataSource list</returns>
		static public object[] GetDataSourceValues(Control Ctl, ITypeDescriptorContext Context)
		{
			ArrayList results = new ArrayList();
			if (Ctl != null)
			{
				PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(Ctl);
				PropertyDescriptor pd = pdc["DataSource"];
				if (pd != null)
				{
					// The standard values come from the DataSource property's own converter, read
					// in the editor's context.
					ICollection col = pd.Converter.GetStandardValues(Context);
					if(col!=null)
					{
						results.AddRange(col);
					}
				}
			}
			if (results.Count > 0)
				return (object[])results.ToArray(typeof(object));
			else
				return null;
		}
		#endregion

		#region Form placement
		//functions used to locate the form relative to the control,
		//and keep it inside the monitor edges

		static public void PositionDropDown(Control CtlParent, Form FormDialog)
		{
			if (CtlParent != null)
			{
				// First attempt: place at left edge of control
				FormDialog.Location = 
					CtlParent.PointToScreen(new Point(0, CtlParent.Height));

				// Second Attempt: Make sure dialog is not off the 
				// edge of the monitor
				Rectangle rc = Screen.GetWorkingArea(CtlParent);

				// Check Left edge
				if (FormDialog.Location.X < rc.Left) 
				{
					// The left check comes before the right one, so a form wider than the working
					// area ends aligned to the right edge.
					FormDialog.Location = new
						Point(
						rc.Left,
						FormDialog.Location.Y);
				}

				// Check Right edge
				if (FormDialog.Location.X + FormDialog.Size.Width > rc.Right)
					FormDialog.Location = new Point(
						rc.Right - FormDialog.Size.Width, 
						FormDialog.Location.Y);

				// Check bottom edge
				if (FormDialog.Location.Y + FormDialog.Size.Height > rc.Bottom) 
				{
					// If there is no room below, the form goes above the control by moving its
					// bottom edge to the control's top.
					Point pt = CtlParent.PointToScreen(new Point (0, 0));
					FormDialog.Location = new Point (
						FormDialog.Location.X,
						pt.Y - FormDialog.Size.Height);
				}
			}

		}
		#endregion
	}
}
