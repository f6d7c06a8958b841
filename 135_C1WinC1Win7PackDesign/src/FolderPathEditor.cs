/*
 * Design-time editor that sets a property by picking a folder in a modal browser dialog. EditValue
 * shows the dialog only when the provider offers IWindowsFormsEditorService, and otherwise returns
 * the value unchanged.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.ComponentModel;

namespace C1.Win.C1Win7Pack.Design
{
	public class FolderPathEditor : UITypeEditor
	{
		private FolderBrowserDialog _folderDialog;

		public FolderPathEditor()
			: base()
		{
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override Object EditValue(ITypeDescriptorContext context, IServiceProvider provider, Object value)
		{
			if (provider != null && provider.GetService(typeof(IWindowsFormsEditorService)) != null)
			{
				// Created once per editor instance and reused on later edits.
				if (_folderDialog == null)
				{
					_folderDialog = new FolderBrowserDialog();
					_folderDialog.Description = C1.Win.C1Win7Pack.Localization.DesignStrings.Misc.ChooseWorkingDirectory;
					_folderDialog.RootFolder = Environment.SpecialFolder.MyComputer;
				}

				// Reset first so that a non-string value does not open at the previous pick.
				_folderDialog.SelectedPath = String.Empty;
				if (value is String)
					_folderDialog.SelectedPath = (String)value;				

				// Cancelling keeps the original value.
				if (_folderDialog.ShowDialog() == DialogResult.OK)
					value = _folderDialog.SelectedPath;
			}
			return value;

		}
	}
}
