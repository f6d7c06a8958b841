/*
 * Supplies a drop-down editor for a string property that lists data member paths. It finds a
 * control, which is either the edited instance itself or the value of that instance's
 * ParentControl property. It then reads that control's DataSource through its BindingContext and
 * collects the field paths found there. EditValue fills the list box from
 * GetAvailPropertyFromParent and opens it through the editor service. OnMouseDown closes the list
 * through the same stored service.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace C1.Win.DorviRo
{
	public class C1DataMemberFieldEditor : UITypeEditor 
	{
		/// <summary>
		/// Kept from EditValue so that OnMouseDown, which has no provider, can close the drop-down.
		/// </summary>
		private IWindowsFormsEditorService wfeservice = null;  
		private ListBox chkbox = null;
		private IServiceProvider provider;
		public C1DataMemberFieldEditor() {}

		public  override object EditValue( ITypeDescriptorContext context, IServiceProvider provider, object value ) 
		{
			// Without a context, an instance or a provider, the value comes back unchanged and no
			// list is shown.
			if(context != null && context.Instance != null 
				&& provider != null)
			{
				wfeservice = 
					(IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				if(wfeservice != null)
				{
					chkbox = new ListBox();
					chkbox.BorderStyle = BorderStyle.None;
					chkbox.MouseDown += new MouseEventHandler(this.OnMouseDown);
					Control ctrl = null;
					if(context.Instance is Control) 
					{
						ctrl = (Control)context.Instance;
					}
					// An instance that is not a control is searched by name for a ParentControl
					// property through TypeDescriptor. A missing property or a non-Control value
					// leaves ctrl null, and the old value is returned without a list.
					if(ctrl == null)
					{
						PropertyDescriptorCollection spc = 
							TypeDescriptor.GetProperties(context.Instance);
						PropertyDescriptor pdc = spc["ParentControl"];
						if(pdc != null)
						{
							object tmp = pdc.GetValue(context.Instance);
							if(tmp is Control)
							{
								ctrl = (Control)tmp;
							}
						}
					}
					if(ctrl != null)
					{
						string[]list = GetAvailPropertyFromParent(ctrl);
						if(list != null)
							chkbox.Items.AddRange(list);
						if(value != null)
							chkbox.SelectedIndex = chkbox.Items.IndexOf(value);
						// DropDownControl blocks until CloseDropDown is called, here from
						// OnMouseDown, so the selection is read only after the list has closed.
						wfeservice.DropDownControl(chkbox);
						// Closing the list with nothing selected returns the old value.
						return chkbox.SelectedItem != null ? chkbox.SelectedItem : value;
					}
				}
			}
			return value;
		}

		/// <summary>
		/// Returns an empty array when the control has no DataSource property, the value is null,
		/// the root manager is not a CurrencyManager, or reading the root properties throws.
		/// </summary>
		private string[] GetAvailPropertyFromParent(Control control)
		{
			ArrayList availpros = new ArrayList();
			if(control != null)
			{
				// get datasource;
				PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(control);
				PropertyDescriptor temp = pdc["DataSource"];
				if(temp != null)
				{
					// get datasource value;
					object tempval = temp.GetValue(control);
					if(tempval != null)
					{
						// The empty data member asks for the manager of the data source itself. A
						// PropertyManager fails the cast, so no entries are collected.
						CurrencyManager herecm =
							control.BindingContext[tempval,""] as CurrencyManager;
						if(herecm != null)
						{
							try
							{
								PropertyDescriptorCollection col = 
									herecm.GetItemProperties();
								foreach(PropertyDescriptor pd in col)
								{
									try
									{
										// Each top-level property is tried as a navigation path
										// built from its DisplayName. When it names a list, one
										// Field.Sub entry is added per child property: a DataSet
										// table Orders with columns Id and Total gives Orders.Id
										// and Orders.Total. For a plain column the lookup gives no
										// CurrencyManager, the call on it throws, and the catch
										// adds the bare name.
										CurrencyManager subcm = 
											control.BindingContext[tempval, 
											pd.DisplayName] as CurrencyManager;
										PropertyDescriptorCollection subcol = 
											subcm.GetItemProperties();
										foreach(PropertyDescriptor subpd in subcol)
										{
											availpros.Add(pd.DisplayName + "." + 
												subpd.DisplayName);
										}
									}
									catch
									{
										availpros.Add(pd.DisplayName);
									}
								}
							}
							catch
							{
								// A failure while reading the root properties drops the entries
								// already collected, so the result is all or nothing.
								availpros.Clear();
							}
						}
					}
				}
			}
			return (string[])availpros.ToArray(typeof(string));
		}

		/// <summary>
		/// DropDown makes the property grid show an arrow button that calls EditValue.
		/// </summary>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) 
		{
			return UITypeEditorEditStyle.DropDown;
		}

		/// <summary>
		/// Ends the blocking DropDownControl call in EditValue. The service field stays null until
		/// EditValue has found the editor service.
		/// </summary>
		private void OnMouseDown(Object sender, MouseEventArgs e) 
		{
			// Close the drop-down on mouse down.
			if(wfeservice != null)
				wfeservice.CloseDropDown();
		}
	}
}
