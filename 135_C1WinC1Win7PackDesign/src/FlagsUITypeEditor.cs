using System;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;

namespace C1.Win.C1Win7Pack.Design
{
	/// <summary>
	/// Flags dropdown editor.
	/// </summary>
	public class FlagsUITypeEditor : UITypeEditor
	{
		#region Base overriders ************************************************

		/// <summary>
		/// Getting editor's style.
		/// </summary>
		/// <param name="ctx">Context information.</param>
		/// <returns>Editor style.</returns>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctx)
		{
			// Always will be a drop-down dialog box;
			return UITypeEditorEditStyle.DropDown;
		}

		/// <summary>
		/// Edits the specified object's value using the editor.
		/// </summary>
		/// <param name="ctx">An <see cref="System.ComponentModel.ITypeDescriptorContext"/> that can be used to gain additional context information.</param>
		/// <param name="provider">An <see cref="System.IServiceProvider"/> that this editor can use to obtain services.</param>
		/// <param name="value">The object to edit.</param>
		/// <returns>The new value of the object.</returns>
		public override object EditValue(ITypeDescriptorContext ctx, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService srvEditor =
				(IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (srvEditor == null)
			{
				// Outside a drop-down host the value is returned unchanged.
				return value;
			}

			// The list box is reused across edits and is only emptied here.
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

			// Assumes the property is an enum with an int underlying type; the unboxing casts
			// throw otherwise.
			foreach (object item in Enum.GetValues(ctx.PropertyDescriptor.PropertyType))
			{
				int flag = (int)item;
				// Zero is skipped because value & 0 == 0 is always true, which would make a "none"
				// entry always checked.
				if (flag != 0)
				{
					// Selecting of current flags are already set;
					CheckState checkState = ((((int)value & flag) == flag) ? CheckState.Checked : CheckState.Unchecked);

					// Add item in the list;
					_listBox.Items.Add(item, checkState);
				}
			}

			// Each item is given 18 pixels of height, for example 4 flags give 72 pixels.
			_listBox.Width = 60;
			// Calculating list height;
			_listBox.Height = _listBox.Items.Count * 18;
			// Initialization editor cancelling flag;
			_listBox.Cancel = false;
			// Assignment of editor's service;
			_listBox.EditorService = srvEditor;
			// Calling editor-dialog box;
			srvEditor.DropDownControl(_listBox);

			// Checking of editor cancelling flag;
			if (_listBox.Cancel == false)
			{
				StringBuilder flags = new StringBuilder();
				// Building of strings from selected flags
				foreach (object item in _listBox.CheckedItems)
				{
					if (flags.Length > 0)
					{
						flags.Append(", ");
					}
					flags.Append(item.ToString());
				}
				// With nothing checked, "0" is converted so the converter yields the empty flag
				// set.
				string newValue = (flags.Length > 0) ? flags.ToString() : "0";

				// Changing value of the property using the converter;
				value = ctx.PropertyDescriptor.Converter.ConvertFrom(newValue);
			}

			// Cleaning of the list;
			_listBox.EditorService = null;
			_listBox.Items.Clear();

			// Cleaning of editor-drodpown rfesources if used on dynamic properties
			if (ctx.Instance is DesignerActionList)
			{
				// The cached list box is disposed when the edit came through a designer action
				// list.
				_listBox.Dispose();
				_listBox = null;
			}
			return value;
		}

		#endregion Base overriders *********************************************

		#region Private fields *************************************************

		private CancellableCheckedListBox _listBox;

		#endregion Private fields **********************************************

		#region Private class **************************************************

		/// <summary>
		/// Drop-down editor <see cref="CheckedListBox"/> with cancelled dialog.
		/// </summary>
		private class CancellableCheckedListBox : CheckedListBox
		{
			internal bool Cancel
			{
				get { return _cancel; }
				set { _cancel = value; }
			}
			private bool _cancel;

			internal IWindowsFormsEditorService EditorService
			{
				get { return _editorService; }
				set { _editorService = value; }
			}
			private IWindowsFormsEditorService _editorService;

			/// <summary>
			/// Process 'Escape' key for cancelling dialong box.
			/// </summary>
			/// <param name="keyData">An <see cref="System.Windows.Forms.Keys"/> key value.</param>
			/// <returns>True if Escape; otherwise false.</returns>
			protected override bool ProcessDialogKey(Keys keyData)
			{
				// Checking of a pressed key;
				if (keyData == Keys.Escape)
				{
					// Cancelling the dialog;
					_cancel = true;
					// Escape sets the cancel flag before closing, so EditValue keeps the original
					// value.
					_editorService.CloseDropDown();
					return true;
				}
				return base.ProcessDialogKey(keyData);
			}

			/// <summary>
			/// Process key pressed for dialog close.
			/// </summary>
			/// <param name="e">An <see cref="System.Windows.Forms.KeyEventArgs"/> with event parameters.</param>
			protected override void OnKeyDown(KeyEventArgs e)
			{
				// Enter and Ctrl+Enter close the drop-down without cancelling, so the checked
				// flags are applied.
				if (e.KeyData == Keys.Enter || e.KeyData == (Keys.Control | Keys.Enter))
				{
					_editorService.CloseDropDown();
					e.Handled = true;
				}
				base.OnKeyDown(e);
			}
		}

		#endregion Private class ***********************************************
	}
}
