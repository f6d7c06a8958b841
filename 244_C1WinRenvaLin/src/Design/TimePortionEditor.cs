using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Reflection;
using SmartAssembly.Attributes;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.RenvaLin.Design
{
	/// <summary>
	/// Drop-down editor for the time of day of a DateTime. One UI instance is reused for every
	/// edit.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true),
	DoNotObfuscateType]
	internal class TimePortionEditor : UITypeEditor
	{
		private TimePortionEditUI _ui;
		private IWindowsFormsEditorService _edSvc;
		private bool _cancel;

		public TimePortionEditor()
		{
			_ui = new TimePortionEditUI();
		}

		internal void SetCancel()
		{
			_cancel = true;
		}

		internal void CloseDropDown()
		{
			// Valid only while EditValue shows the drop-down, since _edSvc is null otherwise.
			_edSvc.CloseDropDown();
		}

		#region UITypeEditor interface

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctx)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(
								ITypeDescriptorContext context,
								IServiceProvider provider,
								object value)
		{
			// find out if we can use the DropDown UI
			_edSvc = null;
			// Without a context and the editor service, the value is returned unchanged.
			if (context != null && provider != null)
			{
				_edSvc = (IWindowsFormsEditorService)
					provider.GetService(typeof(IWindowsFormsEditorService));
			}

			// do edit only if DropDown UI is available
			if (_edSvc != null)
			{
				// init the UI
				_cancel = false;
				// The UI reads only the hour and minute of value, which must be a DateTime.
				_ui.SetValue(this, value);

				// display the UI
				_edSvc.DropDownControl(_ui);

				// store the value if not cancelled
				if (!_cancel)
				{
					value = _ui.GetValue();
				}

				// close the UI
				_edSvc = null;
			}

			return value;
		}

		#endregion
	}
}
