/*
 * Base for property-grid drop-down editors: a subclass fills a ListBox, EditValue shows it through
 * the editor service, and a click on the list closes it. The picked item is returned, or the
 * unchanged value when nothing is picked.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms.Design;

namespace C1.MisaVia
{
	internal abstract class BaseEnumEditor : UITypeEditor
	{
		/// <summary>
		/// Kept in a field so the Click handler can close the drop-down; it is cleared once
		/// DropDownControl returns.
		/// </summary>
		private IWindowsFormsEditorService _wfes;
		protected abstract void FillListBox(ListBox box, ITypeDescriptorContext context, IServiceProvider provider);
		protected BaseEnumEditor()
		{
		}
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// The drop-down style needs an instance being edited; otherwise the base style
			// applies.
			if (context != null && context.Instance != null)
			{
				return UITypeEditorEditStyle.DropDown;
			}
			return base.GetEditStyle (context);
		}
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (context == null || provider == null)
			{
				return value;
			}
			_wfes = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (_wfes == null)
			{
				return value;
			}
			ListBox lb = new ListBox();
			lb.Click += new EventHandler(FinishPicking);
			lb.BorderStyle = BorderStyle.None;
			FillListBox(lb, context, provider);
			int index = -1;
			if (value != null)
			{
				try
				{
					index = lb.Items.IndexOf(value);
				}
				catch
				{
					// Reached when IndexOf throws; the list is then scanned for the very same
					// reference instead.
					for (int i = 0; i < lb.Items.Count; i++)
					{
						if (lb.Items[i] == value)
						{
							index = i;
							break;
						}
					}
				}
			}
			if (index > -1)
			{
				lb.SelectedIndex = index;
			}
			_wfes.DropDownControl(lb);
			_wfes = null;
			// Closing the list without a selection returns the original value.
			if (lb.SelectedItem == null)
			{
				return value;
			}
			return lb.Items[lb.SelectedIndex];
		}
		private void FinishPicking(object sender, EventArgs e)
		{
			_wfes.CloseDropDown();
		}
	}
}
