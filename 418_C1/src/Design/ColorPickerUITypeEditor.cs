using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;

namespace C1.Design
{
	#region ColorPickerUITypeEditor
	
	/// <summary>
	/// Drop-down color editor for property grids that also paints a swatch of the current value;
	/// the form shown is chosen by FormType.
	/// </summary>
	internal class ColorPickerUITypeEditor : UITypeEditor
	{
		public System.Type FormType
		{
			get { return _formType; }
			set { _formType = value; }
		}

		// data members 
		private IWindowsFormsEditorService edSvc;
		private System.Type _formType = typeof(ColorPickerOfficeForm);

		public ColorPickerUITypeEditor() {}

		// indicates the style of editor used by EditValue
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// Without a context instance there is nothing to edit, so the base style (no
			// drop-down) is used.
			if (context == null || context.Instance == null)
				return base.GetEditStyle (context);

			// overriding UITypeEditor method
			return UITypeEditorEditStyle.DropDown;
		}

		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			// overriding UITypeEditor method
			return true;
		}

		public override void PaintValue(PaintValueEventArgs e)
		{
			// overriding UITypeEditor method
			Brush brush = new SolidBrush((Color)e.Value);
			Rectangle r = e.Bounds;
			e.Graphics.FillRectangle(brush, e.Bounds);
			brush.Dispose();
		}

		//accepts the user interface (UI) provided by this editor to edit the object. 
		public override System.Object EditValue(ITypeDescriptorContext context, IServiceProvider provider, Object value)
		{
			// overriding UITypeEditor method
			if (provider == null)
				return value;
			
			// get editor service
			edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (edSvc == null)
				return value;

			// create the form
			Form frm = Activator.CreateInstance(_formType) as Form;
			if (frm == null)
				return value;
			// A form must be non-top-level before the editor service can host it as a drop-down
			// control.
			frm.TopLevel = false;

			//MS Req.: control will give focus when Close called
			frm.FormClosed += new FormClosedEventHandler(frm_FormClosed);

			// The form type is replaceable, so the color is passed through a "Color" property
			// looked up by name; a form without one still opens but the value comes back
			// unchanged.
			PropertyDescriptor pd = TypeDescriptor.GetProperties(frm)["Color"];
			if(pd != null) pd.SetValue(frm, value);
			
			// show
			edSvc.DropDownControl(frm);
			// The value is taken from the form only when it closes with OK, so cancelling or
			// dismissing returns the original value.
			if (frm.DialogResult == DialogResult.OK)
			{
				if (pd != null)
					value = pd.GetValue(frm);
				if (context != null && context.Instance != null)
					context.OnComponentChanged();
			}
			return value;
		}

		private void frm_FormClosed(object sender, FormClosedEventArgs e)
		{
			// Closing the hosted form does not close the drop-down by itself, so the editor
			// service is told to close it here; without this the drop-down would stay open after
			// the picker form closes.
			edSvc.CloseDropDown();
		}
	}

	#endregion
}
