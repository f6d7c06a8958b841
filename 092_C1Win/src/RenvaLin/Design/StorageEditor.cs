using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using C1.Win.RenvaLin.Design.Forms;
using C1.MisaVia;
using C1.GanttView;
using C1.Win.RenvaLin.Localization;

namespace C1.Win.RenvaLin.Design
{
	/// <summary>
	/// Opens a modal dialog hosting the mapping control for a storage object; the dialog edits the
	/// object in place rather than producing a new value.
	/// </summary>
	internal class StorageEditor : UITypeEditor
	{
		static IWindowsFormsEditorService _edSvc;

		/// <summary>
		/// Creates an instance of type <see cref="StorageEditor"/>.
		/// </summary>
		internal StorageEditor()
			: base()
		{
		}

		/// <summary>
		/// Retrieves the editing style of the Edit method.
		/// </summary>
		/// <param name="context">An <see cref="System.ComponentModel.ITypeDescriptorContext"></see> that can be used to gain additional context information.</param>
		/// <returns>A <see cref="System.Drawing.Design.UITypeEditorEditStyle"></see> value that indicates the style of editor used by the EditValue method.</returns>
		public override UITypeEditorEditStyle GetEditStyle
			(ITypeDescriptorContext context)
		{
			// Without an instance and property descriptor there is nothing to bind the dialog to,
			// so the base style (no editor button) is reported.
			if (context == null || context.Instance == null ||
				context.PropertyDescriptor == null)
				return base.GetEditStyle(context);
			else
				return UITypeEditorEditStyle.Modal;
		}

		/// <summary>
		/// Edits the specified object's value using the editor style indicated by the GetEditStyle method.
		/// </summary>
		/// <param name="context">An <see cref="System.ComponentModel.ITypeDescriptorContext"></see> that can be used to gain additional context information.</param>
		/// <param name="provider">A service provider object through which editing services may be obtained.</param>
		/// <param name="value">The object to edit.</param>
		/// <returns>The new value of the object. If the value of the object has not changed, this should return the same object it was passed.</returns>
		public override object EditValue(ITypeDescriptorContext context,
			IServiceProvider provider, object value)
		{
			_edSvc = (IWindowsFormsEditorService)
				provider.GetService(typeof(IWindowsFormsEditorService));

			// Editing is only offered inside a designer that exposes the change service; anywhere
			// else the edit returns null.
			IComponentChangeService componentService =
				provider.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
			if (componentService == null)
				return null;
			try
			{
				// Announcing the change before the dialog opens lets the designer record undo
				// state; if the designer refuses the change, the edit is abandoned.
				componentService.OnComponentChanging(value, null);
			}
			catch
			{
				return null;
			}
			if (_edSvc != null)
			{
				var container = new RenvaLinStorageEditorForm();
				var control = new GanttViewBaseMappingControl(value as C1BindingSource);
				control.Location = new Point(0, 0);
				control.Provider = provider;
				container.Controls.Add(control);
				// Assumes the edited value is also a GanttStorage; any other type would throw
				// here.
				container.Name = container.Text = string.Format(Strings.DesignStrings.StoragePropertiesFormCaption, (value as GanttStorage).EntityName);

				_edSvc.ShowDialog(container);

				// OK returns the same instance, since the mapping control changed it in place; any
				// other result, or no editor service, returns null.
				if (container.DialogResult == System.Windows.Forms.DialogResult.OK)
				{
					componentService.OnComponentChanged(value, null, null, null);
					return value;
				}
			}
			return null;
		}
	}
}
