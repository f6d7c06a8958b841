using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;

namespace C1.Win.C1Win7Pack.Design
{
	/// <summary>
	/// Drop-down editor for string values.
	/// </summary>
	public class MultilineStringEditor : UITypeEditor
	{
		private MultilineStringEditorUI _ui;

		#region Base overriders ************************************************

		/// <summary>
		/// Getting editor's style.
		/// </summary>
		/// <param name="ctx">Context information.</param>
		/// <returns>Editor style.</returns>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctx)
		{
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
			// Without an editor service or a context, the value is returned unchanged.
			if (srvEditor != null && ctx != null)
			{
				// Initialization a drop-down UI Editor;
				if (_ui == null)
				{
					_ui = new MultilineStringEditorUI();
				}

				Control ctrl = srvEditor as Control;
				if (ctrl != null)
				{
					// Calculate a width of the drop-down editor by current control width;
					int width = ctrl.Width;
					// The drop-down is made narrower than the host control by the scroll bar width
					// plus an 18-pixel margin.
					width -= SystemInformation.VerticalScrollBarWidth;
					width -= 18; // 18 = something free space
					_ui.Width = width;
				}
				else
				{
					// Setting a default value of the drop-down editor.
					// Internal (preffered value): 256x149.
					_ui.Size = new Size(256, 149);
				}

				#region Checking the instance to allow or not a hyperlinks support

				bool supportLinks = false;
				bool enableLinks = false;

				// Getting a task dialog
				C1TaskDialog taskDialog = ctx.Instance as C1TaskDialog;
				// When edited from the smart-tag panel, the instance is the action list, so the
				// task dialog is reached through it.
				if (taskDialog == null && ctx.Instance is C1TaskDialogDesigner.TaskDialogActionList)
				{
					taskDialog = ((C1TaskDialogDesigner.TaskDialogActionList)ctx.Instance).TaskDialog;
				}
				if (taskDialog != null)
				{
					// Checking the edited property
					string propName = ctx.PropertyDescriptor.Name;
					// Links are supported only for these three task dialog text properties.
					if (propName == "Content" ||
						propName == "ExpandedInformation" ||
						propName == "FooterText")
					{
						supportLinks = true;
					}

					// Get 'EnableHyperlinks' property
					enableLinks = taskDialog.EnableHyperlinks;
				}

				// Assignment support links flags
				_ui.SupportHyperlinks = supportLinks;
				_ui.EnableHyperlinks = enableLinks;

				#endregion

				// Assignment of editing strings from current Multiline property;
				string curValue = value as string;
				// A null or non-string value is edited as an empty string.
				_ui.EditableText = (curValue ?? string.Empty);
				// Assignment of editor's service;
				_ui.EditorService = srvEditor;
				// Initialization editor cancelling flag;
				_ui.Cancel = false;
				// Calling editor-dialog box;
				srvEditor.DropDownControl(_ui);
				// Checking of editor cancelling flag;
				if (!_ui.Cancel)
				{
					// On commit the result is always a string, even when the original value was
					// null.
					value = _ui.EditableText;
				}

				// Cleaning of working fields;
				_ui.EditableText = string.Empty;
				_ui.EditorService = null;

				// Cleaning of editor-drodpown rfesources if used on dynamic properties
				if (ctx.Instance is DesignerActionList)
				{
					// The cached drop-down is disposed when the edit came through a designer
					// action list.
					_ui.Dispose();
					_ui = null;
				}
			}
			return value;
		}

		#endregion Base overriders *********************************************
	}
}
