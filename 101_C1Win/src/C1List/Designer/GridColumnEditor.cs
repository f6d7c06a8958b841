/*
 * Property-grid editors for the list controls. GridColumnEditor opens the column designer form
 * modally over the C1List behind the edited property, which is either the component itself or a
 * C1Combo's drop-down list, and it applies edits directly to that grid. TypeCodeEditor shows a
 * drop-down of every System.TypeCode value and turns the clicked entry back into a Type.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.C1List.Designer
{
	internal class GridColumnEditor : UITypeEditor
	{
		// initialization
		public GridColumnEditor()
		{
			
		}

		// editor style
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// Without a component instance there is nothing to edit, so the base style applies and
			// no editor button appears.
			if(context == null || context.Instance == null)
				return base.GetEditStyle(context);

			return UITypeEditorEditStyle.Modal;
		}

		// popup to select columns
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (context == null || context.Instance == null || provider == null)
				return value;

			C1List grid = context.Instance as C1List;
			if (grid == null)
			{
				C1Combo combo = context.Instance as C1Combo;
				if (combo != null)
				{
					grid = combo.m_dropDownList;
				}
			}
			if (grid == null)
			{
				return value;
			}

			// get environment service 
			IWindowsFormsEditorService edSvc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
			if (edSvc == null)
			{
				return value;
			}

			// editor content
			grid.SelectedCols.Clear();
			grid.SelectedIndices.Clear();
			GridColumnEditorForm ed = new GridColumnEditorForm(grid, DesignerRegion.SavedSortsText, true);
			DialogResult result = edSvc.ShowDialog(ed);

			// notify the designer of the changes
			if (result == DialogResult.OK)
			{
				context.OnComponentChanged();
				grid.DesignColCollectionChanged();
			}
			// The same object is returned on every path because edits land on the grid itself. On
			// OK they are reported through the context and DesignColCollectionChanged.
			return value;
		}
	}

	// type selector
	internal class  TypeCodeEditor : System.Drawing.Design.UITypeEditor
	{
		private System.Windows.Forms.ListBox _listBox;
		private System.Windows.Forms.Design.IWindowsFormsEditorService _editorService;
		private bool _picked;
		
		public TypeCodeEditor()
		{
			_listBox = new System.Windows.Forms.ListBox();
			_listBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			_listBox.Click += new EventHandler(OnListBoxClick);
			// Filled once per editor instance with every TypeCode, in declaration order.
			foreach (System.TypeCode x in System.Enum.GetValues(typeof(System.TypeCode)))
			{
				_listBox.Items.Add(x);
			}
		}

		// editor style
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if(context == null || context.Instance == null)
				return base.GetEditStyle(context);

			return UITypeEditorEditStyle.DropDown;
		}

		// drop down to select a type
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (context == null || context.Instance == null || provider == null)
				return value;

			// get environment service 
			_editorService = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
			if (_editorService == null) return (value);

			// editor content
			_listBox.SelectedItem = Type.GetTypeCode((Type)value);
			_picked = false;
			// Blocks until the drop-down closes. If the user dismisses it without clicking,
			// _picked stays false and the value comes back unchanged.
			_editorService.DropDownControl(_listBox);

			// return selected type 
			try {
				if (_picked)
					value = Type.GetType("System." + _listBox.Text);
			} catch (Exception) { }
			return (value);
		}

		// end dialog on dropdown:
		private void OnListBoxClick(System.Object sender, System.EventArgs e)
		{
			// Marks a real choice so EditValue replaces the value, then closes the drop-down so
			// DropDownControl returns.
			_picked = true;
			if (_editorService != null)
                _editorService.CloseDropDown();
		}
	}
}
