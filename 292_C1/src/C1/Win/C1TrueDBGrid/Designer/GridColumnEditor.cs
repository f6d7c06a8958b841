/*
 * Opens the grid's column editor dialog as a modal property editor at design time. EditValue acts
 * only when the instance being edited is a C1TrueDBGrid and the host provides an editor service.
 * On OK it raises component-changed, and in every case it returns the value it was given.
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
	internal class GridColumnEditor : UITypeEditor {
		public GridColumnEditor()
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

			C1TrueDBGrid grid = context.Instance as C1TrueDBGrid;
			if (grid == null)
				return value;

			// Access IWindowsFormsEditorService service
			IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (edSvc == null)
				return value;

			// The dialog comes from GetDialog for this grid rather than being constructed here.
			GridColumnEditorForm2 dlg = GridColumnEditorForm2.GetDialog(grid);
			DialogResult dr = edSvc.ShowDialog(dlg);
			dlg.StartPosition = FormStartPosition.Manual;
			// Only a confirmed dialog notifies the designer, so a cancelled edit leaves the
			// document unmarked.
			if (dr == DialogResult.OK)
				context.OnComponentChanged();
			return value;
		}
		#endregion
	}
}
