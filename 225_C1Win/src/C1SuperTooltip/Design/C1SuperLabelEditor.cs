/*
 * Modal editor for a C1SuperLabel's text. It opens a C1SuperLabelWizard on the current value
 * through the editor service and returns the wizard's value only when the dialog ends with OK.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.ComponentModel;
using C1.Win.C1SuperTooltip;
using C1.Win.C1SuperTooltip.Localization;

namespace C1.Win.C1SuperTooltip.Design
{

	class C1SuperLabelEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// display browse form with a out-of-proc editor
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// Without a context or a provider, or when the instance is not a C1SuperLabel, the
			// value is returned unchanged.
			if ((context == null) || (provider == null))
			{
				return value;
			}

			
			C1SuperLabel ownerLabel = context.Instance as C1SuperLabel;
			if (ownerLabel == null)
			{
				return value;
			}

			IWindowsFormsEditorService edSvc =
				(IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			
			using (C1SuperLabelWizard wizard = new C1SuperLabelWizard(ownerLabel, context))
			{
				wizard.EditValue = value;
				if (edSvc.ShowDialog(wizard) == DialogResult.OK)
				{
					value = wizard.EditValue;
				}
				wizard.EditValue = null;
			}
			return value;
		}
	}
}
