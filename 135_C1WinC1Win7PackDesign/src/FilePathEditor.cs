using System;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.IO;

namespace C1.Win.C1Win7Pack.Design
{
	/// <summary>
	/// FilePath editor.
	/// </summary>
	public class FilePathEditor : UITypeEditor
	{
		#region Constructors ***************************************************

		/// <summary>
		/// Creates a new FilePathEditor.
		/// </summary>
		public FilePathEditor()
			: base()
		{
		}

		#endregion Constructors ************************************************

		#region Base overriders ************************************************

		/// <summary>
		/// Getting editor's style.
		/// </summary>
		/// <param name="context">Context information.</param>
		/// <returns>Editor style.</returns>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		/// <summary>
		/// Edits the specified object's value using the editor.
		/// </summary>
		/// <param name="context">An <see cref="System.ComponentModel.ITypeDescriptorContext"/> that can be used to gain additional context information.</param>
		/// <param name="provider">An <see cref="System.IServiceProvider"/> that this editor can use to obtain services.</param>
		/// <param name="value">The object to edit.</param>
		/// <returns>The new value of the object.</returns>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// The dialog is shown only when a Windows Forms editor service is present; otherwise
			// the value passes through unchanged.
			if (provider != null && provider.GetService(typeof(IWindowsFormsEditorService)) != null)
			{
				// Setup open file dialog
				if (_fileDialog == null)
				{
					// The dialog is created once per editor instance, so its title and filters
					// come from the first context only.
					_fileDialog = new OpenFileDialog();
					if (context != null)
					{
						// Setup dialog title
						string title = context.Instance.GetType().ToString();
						// The title uses the short type name, for example "C1JumpTask.Path".
						title = title.Substring(title.LastIndexOf('.') + 1);
						_fileDialog.Title = string.Format("{0}.{1}", title, context.PropertyDescriptor.Name);
					}

					// Add filters
					ApplyFilters(_fileDialog);
				}

				// Reset filename
				_fileDialog.FileName = string.Empty;

				// Setup initial directory
				string curValue = value as string;
				// Trimming with an empty character array removes whitespace, so a blank path
				// leaves the initial directory as it is.
				if (curValue != null && curValue.TrimEnd(new char[] { }).Length > 0)
				{
					// Path.GetDirectoryName throws on invalid path characters.
					_fileDialog.InitialDirectory = Path.GetDirectoryName(curValue);
				}

				// Show file dialog
				if (_fileDialog.ShowDialog() == DialogResult.OK)
				{
					// The dialog's FileName is assigned only on OK; a cancel keeps the old value.
					value = _fileDialog.FileName;
				}
			}
			return value;
		}

		#endregion Base overriders *********************************************

		#region Protected methods **********************************************

		/// <summary>
		/// Filters setting to open/save file dialog.
		/// </summary>
		/// <param name="fileDialog">Open/save file dialog.</param>
		protected virtual void ApplyFilters(OpenFileDialog fileDialog)
		{
		}

		#endregion Protected methods *******************************************

		#region Private fields *************************************************

		private OpenFileDialog _fileDialog;

		#endregion Private fields **********************************************
	}

	/// <summary>
	/// Program path editor.
	/// </summary>
	public class ProgramPathEditor : FilePathEditor
	{
		/// <summary>
		/// Creates a new ProgramPathEditor.
		/// </summary>
		public ProgramPathEditor()
			: base()
		{
		}

		/// <summary>
		/// Filters setting to open/save file dialog.
		/// </summary>
		/// <param name="fileDialog">Open/save file dialog.</param>
		protected override void ApplyFilters(OpenFileDialog fileDialog)
		{
			// The filter string must be in the "text|pattern" pairs that OpenFileDialog requires,
			// or assigning it throws.
			fileDialog.Filter = C1.Win.C1Win7Pack.Localization.DesignStrings.Misc.ProgramPattern;
		}
	}
}
