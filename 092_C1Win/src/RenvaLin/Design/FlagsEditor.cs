/*
 * Property-grid drop-down for flags enums. EditValue fills a check list with the enum's single-bit
 * members, checking those whose bit is set in the current value, and waits for the drop-down to
 * close. It then joins the checked names and converts them back through the property's converter.
 * The nested list box records whether Escape was pressed, which decides if the old value is kept.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.Text;

namespace C1.Win.RenvaLin.Design
{
	/// <summary>
	/// An editor for Flags-Enumeration fields.
	/// </summary>
    internal class FlagsEditor : UITypeEditor
    {
		#region UITypeEditor Override

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctx)
        {
            return UITypeEditorEditStyle.DropDown;
        }

		/// <summary>
		/// Reused across edits; EditValue clears its items before and after each use.
		/// </summary>
		CancellableCheckedListBox _listBox;

        public override object EditValue(ITypeDescriptorContext ctx, IServiceProvider provider, object value)
        {
			IWindowsFormsEditorService editorSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (editorSvc == null)
				return value;

			if (_listBox != null)
				_listBox.Items.Clear();
			else
			{
				_listBox = new CancellableCheckedListBox();
				_listBox.BorderStyle = BorderStyle.None;
				_listBox.CheckOnClick = true;
				_listBox.IntegralHeight = true;
				_listBox.ThreeDCheckBoxes = false;
			}
			// Each value is cast to int, so the property type must be an int-based enum. For 6
			// (binary 110) the loop counts two bits and the item is skipped; 0 and negative values
			// count zero bits and are skipped too.
			foreach (object item in Enum.GetValues(ctx.PropertyDescriptor.PropertyType))
			{
				int baseValue = (int)item;
				CheckState state = ((int)value & baseValue) == baseValue ? CheckState.Checked : CheckState.Unchecked;
				int bitCount = 0;
				for (; baseValue > 0; baseValue >>= 1)
					bitCount += baseValue & 0x1;
				// Add only single-bit items.
				if (bitCount == 1)
					_listBox.Items.Add(item, state);
			}
			_listBox.Width = 60;
			_listBox.Height = _listBox.Items.Count*18;
			// Cleared before showing, since a reused list may still carry the flag from an earlier
			// Escape.
			_listBox.Cancel = false;
			_listBox.EditorService = editorSvc;
			// Blocks until the drop-down closes.
			editorSvc.DropDownControl(_listBox);
			// don't take values from listbox if Escape key was pressed
			if (!_listBox.Cancel)
			{
				StringBuilder sb = new StringBuilder();
				foreach(object checkedItem in _listBox.CheckedItems)
				{
					if (sb.Length > 0)
						sb.Append(", ");
					sb.Append(checkedItem.ToString());
				}
				{
					// Names are joined as "A, B", the form the enum converter parses. With nothing
					// checked, "0" yields the zero value.
					string assembled = (sb.Length > 0) ? sb.ToString() : "0";
					value = ctx.PropertyDescriptor.Converter.ConvertFrom(assembled);
				}
			}

			_listBox.EditorService = null;
			_listBox.Items.Clear();

			// IMP: (TFS-14238) for some reason Designer does not refresh Properties panel and ActionList
			// that use this editor. it's fix.
			if(ctx.Instance is DesignerActionList)
			{
				// When editing through an action list, the control is discarded so the next edit
				// builds a fresh one.
				_listBox.Dispose();
				_listBox = null;
			}


            return value;
        }

		#endregion

		// Internal CheckedListBox that can be cancel
		private class CancellableCheckedListBox : CheckedListBox
		{
            IWindowsFormsEditorService _editorService;
			bool _cancel;

			internal bool Cancel
            {
                get { return _cancel; }
                set { _cancel = value; }
            }

			internal IWindowsFormsEditorService EditorService
			{
				get { return this._editorService; }
				set { this._editorService = value; }
			}

			/// <summary>
			/// Escape marks the edit cancelled before closing, and returning true consumes the key.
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

			protected override void OnKeyDown(KeyEventArgs e)
			{
				// Enter and Ctrl+Enter close without setting Cancel, so the checked items are
				// applied.
				if (e.KeyData == Keys.Enter || e.KeyData == (Keys.Enter | Keys.Control))
				{
					_editorService.CloseDropDown();
					e.Handled = true;
				}
				base.OnKeyDown(e);
			}
		}
    }
}
