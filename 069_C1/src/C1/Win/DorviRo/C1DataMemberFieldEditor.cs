/*
 * Design-time drop-down that lists the fields reachable from a bound control's DataSource.
 * EditValue finds the control either as the edited instance or through its ParentControl property,
 * fills a borderless ListBox from GetItems, and shows it through the editor service. A mouse press
 * in the list closes the drop-down, and the selected string is then returned. The service and the
 * list are kept in fields so the click handler can close the drop-down that EditValue opened.
 */
using System;
using System.Drawing.Design;
using System.Data;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Collections;


namespace C1.Win.DorviRo
{
	/// <summary>
	/// Defines a drop-down editor that lists the data members of the bound data source.
	/// </summary>
	public class C1DataMemberFieldEditor : UITypeEditor
	{
		private 	IWindowsFormsEditorService	edSvc;
		private	ListBox						lb;

		public override object EditValue (ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// Without a context, instance or provider the value comes back unchanged and no list
			// is built.
			if (context == null || context.Instance == null || provider == null) return value;

			edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if ( edSvc == null ) return value;

			lb					= new ListBox();
			lb.BorderStyle		= BorderStyle.None;
			lb.MouseDown		+= new	MouseEventHandler(lb_MouseDown);

			Control	dataContainer = null;
			if (context.Instance is Control) 
				dataContainer = (Control)context.Instance;

			if ( dataContainer == null ) 
			{
				PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(context.Instance);
				PropertyDescriptor parentControlPropertyDescriptor = properties["ParentControl"];
				if (parentControlPropertyDescriptor != null)
				{
					object retObj = parentControlPropertyDescriptor.GetValue(context.Instance);
					if (retObj is Control)
					{
						dataContainer = (Control)retObj;
					}
				}
			}
			if ( dataContainer != null ) 
			{
				string[] itms = GetItems(dataContainer);
				lb.Items.AddRange(itms);
				if ( value != null )
					lb.SelectedIndex = lb.Items.IndexOf(value);
				edSvc.DropDownControl(lb);
				// Closing the list with nothing selected returns the old value.
				return lb.SelectedItem != null ? lb.SelectedItem : value;
			}

			return value;
		}

		private string[] GetItems (System.Windows.Forms.Control bnd)
		{
			ArrayList list = new ArrayList();
			if (bnd != null)
			{
				PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(bnd);
				PropertyDescriptor prop = properties["DataSource"];
				if (prop != null) 
				{
					object ds = prop.GetValue(bnd);
					if (ds != null)
					{
						// The empty data member selects the top-level list of the data source,
						// whose item properties are the top-level fields.
						CurrencyManager cm = (CurrencyManager)bnd.BindingContext[ds, ""];
						if (cm != null)
						{
							try 
							{
								PropertyDescriptorCollection itp = cm.GetItemProperties();						 
								foreach (PropertyDescriptor p in itp) 
								{
									try
									{
										// Each field is tried as a child list, and its subfields
										// are listed as Field.Sub. A field that is not a list, or
										// whose lookup throws or yields no currency manager, lands
										// in the catch and is listed by its own name.
										CurrencyManager cmr = bnd.BindingContext[ds, p.DisplayName] as CurrencyManager;
										PropertyDescriptorCollection itrp = cmr.GetItemProperties();
										foreach (PropertyDescriptor pr in itrp) 
										{
											list.Add(p.DisplayName + "." + pr.DisplayName);
										}
									} 
									catch		{
										list.Add(p.DisplayName);
									}
								}
							} 
							catch	{
								// Any failure while reading the top-level properties leaves an
								// empty list rather than a partial one.
								list.Clear();
							}
						}
					}
				}
			}
			return (string[])list.ToArray(typeof(String));
		}

		public override UITypeEditorEditStyle GetEditStyle (ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		private	void lb_MouseDown (object sender, MouseEventArgs e)
		{
			if ( edSvc != null ) 
				edSvc.CloseDropDown();
		}
	}
}
