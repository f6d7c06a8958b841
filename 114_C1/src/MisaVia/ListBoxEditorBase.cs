/*
 * Base UITypeEditor that shows a borderless ListBox, filled by the subclass's PopulateListBox, in
 * the property grid's drop-down and returns the clicked item. The editor service is kept in a
 * field only while the drop-down is open, so the click handler can close it.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;

namespace C1.MisaVia
{
	internal abstract class ListBoxEditorBase : UITypeEditor
	{
		private IWindowsFormsEditorService _editorService;

		protected abstract void PopulateListBox(ListBox listBox, System.ComponentModel.ITypeDescriptorContext context,
			IServiceProvider provider);

		protected ListBoxEditorBase()
			: base()
		{ }

		public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
		{
			if (context != null && context.Instance != null)
			{
				return UITypeEditorEditStyle.DropDown;
			}
			return base.GetEditStyle(context);
		}

		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// uses drop down editors exclusively
			if (context == null || provider == null)
			{
				return value;
			}
			_editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (_editorService == null)
			{
				return value;
			}
			ListBox selector = new ListBox();
			selector.Click += new EventHandler(OnSelectorClick);
			selector.BorderStyle = BorderStyle.None;
			this.PopulateListBox(selector, context, provider);

			int selectedIndex = -1;
			// If IndexOf throws, the loop below falls back to reference comparison to find the
			// current value.
			if (value != null)
			{
				try
				{
					selectedIndex = selector.Items.IndexOf(value);
				}
				catch 
				{
					for (int i = 0; i < selector.Items.Count; i++)
					{
						if (selector.Items[i] == value)
						{
							selectedIndex = i;
							break;
						}
					}
				}
			}
			if (selectedIndex > -1)
			{
				selector.SelectedIndex = selectedIndex;
			}
			// This call blocks until the drop-down closes, either through the click handler or
			// when the user dismisses it, and the field is cleared afterwards.
			_editorService.DropDownControl(selector);
			_editorService = null;

			// If nothing was selected, the original value is returned unchanged.
			if (selector.SelectedItem == null)
			{
				return value;
			}

			return selector.Items[selector.SelectedIndex];
		}

		private void OnSelectorClick(object sender, EventArgs e)
		{
			_editorService.CloseDropDown();
		}
	}
}
