/*
 * Drop-down editor that offers the categories already used by the commands of the same holder,
 * each distinct non-empty category once, in the order first met. For a multi-selection the first
 * selected object decides the holder, and picking nothing keeps the current value.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.CalviNix.Design
{
	internal class CategoryEditor : UITypeEditor
	{
		private IWindowsFormsEditorService _wfes = null;	
		public CategoryEditor()
		{
		}
		public void OnListBoxClick(object sender, EventArgs e)
		{
			_wfes.CloseDropDown();			
		}
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if (context != null && context.Instance != null )
			{
				return UITypeEditorEditStyle.DropDown;
			}
			return base.GetEditStyle (context);
		}

		public override object EditValue(ITypeDescriptorContext context, 
			IServiceProvider provider, object value)
		{
			// Without a context, instance or provider, the editor returns null rather than the
			// current value.
			if (context == null || context.Instance == null || provider == null)
			{
				return null;
			}
			
			if (_wfes == null)
			{
				_wfes = provider.GetService(typeof(IWindowsFormsEditorService)) 
					as IWindowsFormsEditorService;		
				if (_wfes == null)
				{
					return null;
				}
			}
			ListBox lst = new ListBox();
			lst.Click += new EventHandler(OnListBoxClick);

			CalviNix command = context.Instance as CalviNix;
			if (command == null)
			{
				object[] instances = context.Instance as object[];
				if (instances != null && instances.Length > 0)
				{
					command = instances[0] as CalviNix;
				}
				if (command == null)
				{
					// When no command can be found the value comes back unchanged, while a command
					// without an owner gives null.
					return value;
				}
			}
			CalviNixHolder owner = command.Owner;
			if (owner == null)
			{
				return null;
			}
			
			// do a filter into the listbox:
			foreach(CalviNix c in owner.Commands)
			{
				string category = c.Category;
				// Contains compares strings by value, so categories that differ only in case are
				// both listed.
				if (category != null && category.Length > 0 && 
					!lst.Items.Contains(category))
				{
					lst.Items.Add (category);
				}
			}		
			
			// set initial select:
			int selIndex = lst.Items.IndexOf(value);
			if (selIndex >= 0 && selIndex < lst.Items.Count)
			{
				lst.SelectedIndex = selIndex;
			}
			_wfes.DropDownControl (lst);
			
			object newValue = lst.SelectedItem;
			_wfes.CloseDropDown();
			_wfes = null;
			lst.Dispose();			
			return (newValue == null ? value : newValue);	
		}
	}
}
