/*
 * Lets a designer edit a Style through a modal StyleEditorForm. On OK, the form's edited style is
 * copied into the existing Style object in place. The change is then reported through the related
 * designer of an action list, or through the property grid context. The same value object is
 * returned in every case.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Security.Permissions;

using C1.Win.C1TrueDBGrid.Designer;
using C1.Win.C1TrueDBGrid;
using C1.Win.C1TrueDBGrid.Styles;

namespace C1.Win.C1TrueDBGrid.Design
{
	internal class StyleUITypeEditor : UITypeEditor
	{
		#region	public methods

		public StyleUITypeEditor()
		{
		}

		/// <summary>
		/// to display a modal
		/// </summary>
		public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext  context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		/// <summary>
		/// we don't paint the values
		/// </summary>
		[PermissionSet(SecurityAction.Demand, Name="FullTrust")]
		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return false;
		}

		/// <summary>
		/// handles the lifetime of an Style UI Editor
		/// </summary>
		[PermissionSet(SecurityAction.Demand, Name="FullTrust")]
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// Without a context, a target instance, a provider or the editor service, the value
			// comes back untouched and no dialog is shown.
			if ((context == null) || (context.Instance == null) || (provider == null))
				return value;

			IWindowsFormsEditorService edSvc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
			if (edSvc == null)
				return value;

			Style ctx = (Style)value;
			StyleEditorForm form = new StyleEditorForm(ctx);
			DialogResult result = form.ShowDialog();

			if (DialogResult.OK == result)
			{
				// Applies the form's style to ctx along with that style's attribute mask, so ctx
				// keeps its identity as the returned value.
				ctx._consumeAttrs(form.Style, form.Style.m_style.GetMask());

				C1TrueDBGridBaseActionList b = (context.Instance as C1TrueDBGridBaseActionList);
				if (b != null)
				{
					b._relatedDesigner.OnChanged();
				}
				else
				{
					context.OnComponentChanged();
				}
			}

			// The form is disposed whether the dialog ended with OK or not.
			form.Dispose();
			return value;
		}

		#endregion
	}
}
