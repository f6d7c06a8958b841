using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;

namespace C1.Win.VeldeRix
{
	/// <summary>
	/// Summary description for Single2DArrayTypeEditor.
	/// </summary>
	class Single2DArrayTypeEditor : UITypeEditor
	{
		IWindowsFormsEditorService edSvc = null;
		/// <summary>
		/// Constructor.
		/// </summary>
		public Single2DArrayTypeEditor() {}

		/// <summary>
		/// Indicates whether the UI type editor provides a form-based (modal) dialog, a drop down dialog,
		/// or no UI dialog box.
		/// </summary>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if (context!=null && context.Instance != null) return UITypeEditorEditStyle.Modal;
			return base.GetEditStyle (context);
		}

		/// <summary>
		/// Edits the specified object's value using the editor style indicated by the EditorStyle method.
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object value)
		{
			if(context!=null && context.Instance != null && provider!=null)
			{
				edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				if (edSvc != null)
				{
					double[,] ap = (double[,])value;
					if(ap!=null)
					{
						// The instance may be the grid set itself or a data object holding one;
						// when it is neither, ds stays null and the dialog opens without a hole
						// value or row and column values.
						Chart3DDataSetGrid ds = context.Instance as Chart3DDataSetGrid;
						Chart3DData dd = context.Instance as Chart3DData;
						if (dd!=null) ds = dd.Set as Chart3DDataSetGrid;
						
						// float.MaxValue is used as the hole marker when no grid set is found.
						double hole = ds!=null ? ds.Hole : float.MaxValue;
						FloatArray2DEditorForm fae = new FloatArray2DEditorForm(ap, hole);
						if(ds!=null) {fae.Columns = ds.GetColumnValues();fae.Rows = ds.GetRowValues();}
						DialogResult dr=edSvc.ShowDialog(fae);
						// The value is replaced and the change reported only on OK; otherwise the
						// original array is returned untouched.
						if(dr == DialogResult.OK)
						{
							value = fae.Data;
							context.OnComponentChanged();
						}
					}
				}
			}
			return value;
		}
	}

}
