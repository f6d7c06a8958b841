/*
 * A design-time drop-down editor that lists data field names for a property. EditValue finds the
 * control behind the edited object, either directly or through its "ParentControl" property, and
 * fills a borderless ListBox from _GetFieldNames. It shows the list through the
 * IWindowsFormsEditorService and returns the list's selected item. _GetFieldNames first asks an
 * IDataFieldProvider, either the designer of the chart's m_webChart or the control itself, and
 * otherwise walks the control's DataSource through its BindingContext. EditValue stores _provider
 * and _edService on every call, and _GetFieldNames and OnMouseDown read them, so EditValue must
 * run first.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Collections;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// This editor class provides a drop-down list of the data source field names
	/// of DorviRo.
	/// </summary>
	public class C1DataMemberFieldEditor : UITypeEditor
	{
		#region Methods
		/// <include file='Descriptions/DorviRo.xml' path='Description/Description1/EditValue/*'/>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// Without a context instance or a provider nothing can be looked up, so the incoming
			// value is returned unchanged.
			if (context != null && context.Instance != null && provider != null)
			{
				_provider = provider;
				_edService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				if (_edService != null)
				{
					_listBox = new ListBox();
					_listBox.BorderStyle = BorderStyle.None;
					_listBox.MouseDown += new MouseEventHandler(this.OnMouseDown);

					Control control = null;
					if (context.Instance is Control)
					{
						control = (Control)context.Instance;
					}
					if (control == null)
					{
						// When the edited object is not itself a Control, its owner is looked up
						// by property name; if there is no such property or it holds no Control,
						// the value is returned unchanged.
						PropertyDescriptor pd = TypeDescriptor.GetProperties(context.Instance)["ParentControl"];
						if (pd != null)
						{
							object objParent = pd.GetValue(context.Instance);
							if (objParent is Control)
							{
								control = (Control)objParent;
							}
						}
					}

					if (control != null)
					{
						string[] names = _GetFieldNames(control);

						if (names != null)
						{
							this._listBox.Items.AddRange(names);
						}
						if (value != null)
						{
							// IndexOf gives -1 when the current value is not among the names, and
							// that leaves nothing selected.
							this._listBox.SelectedIndex = this._listBox.Items.IndexOf(value);
						}
						// DropDownControl returns only after the drop-down closes, so the next
						// line reads the final choice.
						_edService.DropDownControl(_listBox);

						// This is null when nothing was selected.
						return _listBox.SelectedItem;
					}

				}
			}
			return value;
		}

		string[] _GetFieldNames(Control control)
		{
			DorviRo chart = control as DorviRo;
			if (chart != null && chart.m_webChart != null)
			{

				if (this._provider != null)
				{
					IDesignerHost host = (IDesignerHost)this._provider.GetService(typeof(IDesignerHost));
					if (host != null)
					{
						object o = host.GetDesigner(chart.m_webChart);

						if (o != null)
						{
							// A designer that does not implement IDataFieldProvider falls through
							// to the DataSource walk below.
							if (o is Win.DorviRo.Designer.IDataFieldProvider) return ((Win.DorviRo.Designer.IDataFieldProvider)o).GetFieldNames(null);
						}
					}
				}
			}
			else if (control is Win.DorviRo.Designer.IDataFieldProvider)
			{
				return ((Win.DorviRo.Designer.IDataFieldProvider)control).GetFieldNames(null);
			}
			ArrayList arNames = new ArrayList();
			if (control != null)
			{
				PropertyDescriptor pdDataSource = TypeDescriptor.GetProperties(control)["DataSource"];
				if (pdDataSource != null)
				{
					object source = pdDataSource.GetValue(control);
					if (source != null)
					{
						CurrencyManager cm = (CurrencyManager)control.BindingContext[source, ""];
						if (cm != null)
						{

							try
							{
								foreach (PropertyDescriptor pd in cm.GetItemProperties())
								{
									try
									{
										// Each top-level property is tried as a child list, giving
										// names such as "Orders.Quantity"; if getting or casting
										// its manager throws, only the plain name is added.
										foreach (PropertyDescriptor pdC in ((CurrencyManager)control.BindingContext[source, pd.DisplayName]).GetItemProperties())
										{
											arNames.Add(pd.DisplayName + "." + pdC.DisplayName);
										}
									}
									catch
									{
										arNames.Add(pd.DisplayName);
									}
								}

							}
							catch
							{
								// A failure while listing the top level discards partial results,
								// so an empty array is returned.
								arNames.Clear();
							}
						}
					}
				}
			}
			// The result is an empty array, not null, when no names were found.
			return (string[])arNames.ToArray(typeof(string));
		}

		/// <include file='Descriptions/DorviRo.xml' path='Description/Description1/GetEditStyle/*'/>
		public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// DropDown makes the property grid show an arrow button that opens the list built in
			// EditValue.
			return UITypeEditorEditStyle.DropDown;
		}


		/// <include file='Descriptions/DorviRo.xml' path='Description/Description1/OnMouseDown/*'/>
		private void OnMouseDown(object sender, MouseEventArgs e)
		{
			// A press on the list closes the drop-down, after which EditValue returns the selected
			// item.
			if (_edService != null)
			{
				_edService.CloseDropDown();
			}
		}
		#endregion

		#region Private members
		private IWindowsFormsEditorService _edService = null;
		private ListBox _listBox = null;
		private IServiceProvider _provider = null;
		#endregion
	}
}
