// Written from its callers (C1ColumnActionList's EditMask, and C1DataColumn.EditMask's Editor attribute, which names it
// C1.Win.C1TrueDBGrid.Design.GaldaZoMaskUITypeEditor in this assembly: the action list points at that name); the
// mask picker form it names elsewhere (GaldaZoMaskPickerForm) stands in no part, so the mask is edited through the
// editor Windows Forms gives MaskedTextBox.Mask.
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace C1.Win.C1TrueDBGrid.Design
{
	/// <summary>Edits an input mask string in a modal mask dialog.</summary>
	internal class GaldaZoMaskUITypeEditor : UITypeEditor
	{
		private static UITypeEditor MaskEditor
		{
			get { return TypeDescriptor.GetProperties(typeof(MaskedTextBox))["Mask"].GetEditor(typeof(UITypeEditor)) as UITypeEditor; }
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return MaskEditor != null ? UITypeEditorEditStyle.Modal : UITypeEditorEditStyle.None;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			UITypeEditor editor = MaskEditor;
			return editor == null ? value : editor.EditValue(context, provider, value);
		}
	}
}
