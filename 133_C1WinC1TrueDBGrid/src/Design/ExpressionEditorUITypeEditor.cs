using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Microsoft.Win32;

namespace C1.Win.C1TrueDBGrid.Design
{
	#region Uitype editor
	/// <summary>
	/// Expression editor to be used in design time grid.
	/// </summary>
	internal class ExpressionEditorUITypeEditor : System.Drawing.Design.UITypeEditor {
		/// <summary>
		/// Initializes a new instance of the ExpressionEditorUITypeEditor class.
		/// </summary>
		public ExpressionEditorUITypeEditor() {

		}

		/// <summary>
		/// Gets the edit style.
		/// </summary>
		/// <param name="context">Type descriptor context.</param>
		/// <returns>The edit style</returns>
		public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) {
			// Without a context or instance the base style applies, so no dialog button is
			// offered.
			if(context == null || context.Instance == null) return base.GetEditStyle( context);
			return System.Drawing.Design.UITypeEditorEditStyle.Modal;
		}

		/// <summary>
		/// Edits the value.
		/// </summary>
        /// <param name="context">Type descriptor context.</param>
		/// <param name="provider">Service provider.</param>
        /// <param name="value">Value.</param>		
		/// <returns>The object</returns>		
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) {
			// Each missing prerequisite returns the incoming value, leaving the property
			// unchanged.
			if(context == null || context.Instance == null || provider == null) return value;
			C1.Win.C1TrueDBGrid.C1DataColumn dc = context.Instance as C1.Win.C1TrueDBGrid.C1DataColumn;
			if(dc == null) return value;

			IWindowsFormsEditorService edSvc =
				(IWindowsFormsEditorService) provider.GetService(typeof(IWindowsFormsEditorService));
			if(edSvc == null) return value;
			
			C1.Win.ExpressionEditor.ExpressionEditorForm ed = new C1.Win.ExpressionEditor.ExpressionEditorForm();
            ed.DataSource = dc.m_owner.DataSource;
			// A null value opens the dialog with an empty expression; any non-null value is cast
			// to string and throws if it is another type.
			ed.Expression = value == null ? "" : (string)value;

			// Only a confirmed dialog replaces the value and raises the change notification;
			// cancel returns the original value unchanged.
			if (edSvc.ShowDialog(ed) == DialogResult.OK) {
				value = ed.Expression;
				context.OnComponentChanged();
			}
			return value;
		}

		/// <summary>
		/// Walks up the parent chain to the nearest GridColumnEditorForm2; returns null when the
		/// control has no such ancestor.
		/// </summary>
		private C1.Win.C1TrueDBGrid.C1TrueDBGrid GetGridUser(Control control) {
			Control parent = control.Parent;
			while (parent != null && !(parent is C1.Win.C1TrueDBGrid.Designer.GridColumnEditorForm2))
				parent = parent.Parent;
			C1.Win.C1TrueDBGrid.Designer.GridColumnEditorForm2 gcef2 = parent as C1.Win.C1TrueDBGrid.Designer.GridColumnEditorForm2;
			if (gcef2 != null)
				return gcef2.GetGridUser();
			else
				return null;
		}
	}
	#endregion
}
