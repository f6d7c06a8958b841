/*
 * Edits a GridStyleCollection property through a modal dialog at design time. EditValue needs a
 * context instance, a provider, an editor service and a value that is a GridStyleCollection, and
 * if any is missing it returns the value untouched. The dialog is built over the collection passed
 * in, and that same collection is returned.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Windows.Forms.Design.Behavior;

using C1.Win.C1TrueDBGrid.BaseGrid;
using C1.Win.C1TrueDBGrid.Design;

namespace C1.Win.C1TrueDBGrid.Designer {
	internal class GridStyleEditor : UITypeEditor {
		public GridStyleEditor()
			: base() {
		}
		#region Editor overrides
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) {
			if ((context != null) && (context.Instance != null))
				return UITypeEditorEditStyle.Modal;
			return base.GetEditStyle(context);
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) {
			if ((context == null) || (context.Instance == null) || (provider == null))
				// no context or instance
				return value;

			// Access IWindowsFormsEditorService service
			IWindowsFormsEditorService service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (service == null)
				return value;

			GridStyleCollection styles = value as GridStyleCollection;
			if (styles == null)
				return value;

			GridStyleEditorForm dlg = new GridStyleEditorForm(styles);
			// On OK the designer is told the component changed, while on cancel no notice is
			// raised but the collection is still returned.
			if (service.ShowDialog(dlg) == DialogResult.OK)
				context.OnComponentChanged();

			return styles;
		}

		#endregion
	}
}
