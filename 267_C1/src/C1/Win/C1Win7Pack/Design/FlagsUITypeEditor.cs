/*
 * Provides a drop-down editor for flags enums. Each nonzero enum value becomes a check box,
 * checked when all its bits are set in the current value. When the drop-down closes, the checked
 * names are joined and converted back through the property's type converter. The nested list box
 * records whether Escape closed the drop-down, which keeps the old value, while Enter closes it
 * and applies the checks.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Text;

namespace C1.Win.C1Win7Pack.Design
{
	internal class FlagsUITypeEditor : UITypeEditor
	{
		/// <summary>
		/// Reused between edits and cleared each time; it is disposed after an edit when the edited
		/// instance is a DesignerActionList.
		/// </summary>
		private CancellableCheckedListBox _listBox;
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctx)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext ctx, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (service == null)
			{
				return value;
			}
			if (_listBox != null)
			{
				_listBox.Items.Clear();
			}
			else
			{
				_listBox = new CancellableCheckedListBox();
				_listBox.BorderStyle = BorderStyle.None;
				_listBox.CheckOnClick = true;
				_listBox.IntegralHeight = true;
				_listBox.ThreeDCheckBoxes = false;
			}
			// Each value is cast to int, and zero is skipped because it has no bits. For example,
			// with a current value of 5, the items 1 and 4 start checked and 2 does not.
			foreach (object eachEnum in Enum.GetValues(ctx.PropertyDescriptor.PropertyType))
			{
				int enumValue = (int)eachEnum;
				if (enumValue != 0)
				{
					CheckState initialState = (((int)value & enumValue) == enumValue) ? CheckState.Checked : CheckState.Unchecked;
					_listBox.Items.Add(eachEnum, initialState);
				}
			}
			_listBox.Width = 60;
			// Uses 18 pixels per item, so three flags give a height of 54.
			_listBox.Height = _listBox.Items.Count * 18;
			_listBox.Cancel = false;
			_listBox.EditorService = service;
			service.DropDownControl(_listBox);
			// Checked names are joined with commas, for example "A, C", and parsed back by the
			// converter; with nothing checked the string is "0".
			if (!_listBox.Cancel)
			{
				StringBuilder stateDisplayed = new StringBuilder();
				foreach (object eachItem in _listBox.CheckedItems)
				{
					if (stateDisplayed.Length > 0)
					{
						stateDisplayed.Append(", ");
					}
					stateDisplayed.Append(eachItem.ToString());
				}
				{
					string stateString = stateDisplayed.Length > 0 ? stateDisplayed.ToString() : "0";
					value = ctx.PropertyDescriptor.Converter.ConvertFrom(stateString);
				}
			}
			_listBox.EditorService = null;
			_listBox.Items.Clear();

			if (ctx.Instance is DesignerActionList)
			{
				_listBox.Dispose();
				_listBox = null;
			}

			return value;
		}

		private class CancellableCheckedListBox : CheckedListBox
		{
			private IWindowsFormsEditorService _editorService;
			private bool _cancel;

			internal bool Cancel
			{
				get
				{
					return _cancel;
				}
				set
				{
					_cancel = value;
				}
			}
			internal IWindowsFormsEditorService EditorService
			{
				get
				{
					return _editorService;
				}
				set
				{
					_editorService = value;
				}
			}

			/// <summary>
			/// Escape marks the edit as cancelled before closing, so EditValue returns the original
			/// value.
			/// </summary>
			protected override bool ProcessDialogKey(Keys keyData)
			{
				if (keyData == Keys.Escape)
				{
					_cancel = true;
					_editorService.CloseDropDown();
					return true;
				}
				return base.ProcessDialogKey(keyData);
			}

			/// <summary>
			/// Enter or Ctrl+Enter closes the drop-down without setting Cancel, so the checked
			/// items are applied.
			/// </summary>
			protected override void OnKeyDown(KeyEventArgs e)
			{
				if ((e.KeyData == Keys.Return) || (e.KeyData == (Keys.Return | Keys.Control)))
				{
					_editorService.CloseDropDown();
					e.Handled = true;
				}
				base.OnKeyDown(e);
			}

		}
	}
}
