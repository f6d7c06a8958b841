/*
 * Drop-down editor that lets the user pick a data field from a list. EditValue asks
 * DataFieldConverter for its standard values through a TypeDescriptorContext built from the combo
 * box action list's component. It fills a borderless ListBox with them and shows it as a
 * drop-down. Choosing an entry stores its text and closes the drop-down, and that value is then
 * returned.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Web.UI.Design;
using System.Windows.Forms.Design;

namespace C1.Web.UI.Design
{

	internal class DataFieldEditor:UITypeEditor
	{

		/// <summary>
		/// Set from the provider on every EditValue call.
		/// </summary>
		IServiceProvider
			_serviceProvider;
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			_serviceProvider = provider;
			MyDisplayClass displayClass = new MyDisplayClass();
			displayClass.Value = value;
		    DataFieldConverter converter = new DataFieldConverter();
		    // The component stays null when the edited instance is not a C1ComboBoxActionList.
		    var owner = context.Instance as C1ComboBoxActionList;
		    IComponent component = null;
		    if (owner != null)
            {
                component = owner._component;
            }

		    var list = converter.GetStandardValues(new TypeDescriptorContext(component));
			displayClass.ListBox = new ListBox();
			displayClass.ListBox.BorderStyle = BorderStyle.None;
			foreach(object item in list)
			{
				displayClass.ListBox.Items.Add(item);
			}

			// The current value is preselected before the handler is attached, so the preselection
			// cannot close the drop-down.
			displayClass.ListBox.SelectedValue = displayClass.Value;
			displayClass.EditorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			displayClass.ListBox.SelectedIndexChanged += displayClass.SelectionChanged;
			// DropDownControl returns only after the drop-down closes, so Value holds the choice,
			// or the original value if none was made.
			displayClass.EditorService.DropDownControl(displayClass.ListBox);
			return base.EditValue(context,provider,displayClass.Value);
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		/// <summary>
		/// Internal class for storing any data we might need to use in the DropDownList EventHandler
		/// since you cannot pass additional paramaters to an EventHandler.
		/// </summary>
		private class MyDisplayClass
		{
			public IWindowsFormsEditorService 
				EditorService;
			public ListBox 
				ListBox;
			public object
				Value;
			/// <summary>
			/// Stores the selected item's displayed text, then closes the drop-down so that
			/// EditValue can continue.
			/// </summary>
			public void SelectionChanged(object sender, EventArgs e)
			{
				Value = ListBox.Text;
				EditorService.CloseDropDown();
			}
		}
	}
}
