using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Text;
using System.ComponentModel;

namespace C1.Win.GaldaZoPanel
{
	// represents an editor that can pop up a checkedlistbox as a dropdown control from a property grid
	// requires the type of the property to be an enum and to have the FlagsAttribute
	internal class FlagsUITypeEditor : UITypeEditor 
	{
		/// <summary>
		/// The single list box is created once and reused on every drop-down.
		/// </summary>
		private IWindowsFormsEditorService _edSvc;
		private CheckedListBox _listBox;
		private bool _cancel;
		
		public FlagsUITypeEditor() 
		{
			_listBox = new CheckedListBox();
			_listBox.BorderStyle = BorderStyle.None;
			_listBox.CheckOnClick = true;
			_listBox.Width = 140;
			_listBox.IntegralHeight = true;
			_listBox.ThreeDCheckBoxes = false;
		}
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctx) 
		{
			return UITypeEditorEditStyle.DropDown;
		}
		public override object EditValue(ITypeDescriptorContext ctx, IServiceProvider provider, object value) 
		{
            // Get an instance of the IWindowsFormsEditorService service from the provider param
			_edSvc = (IWindowsFormsEditorService) provider.GetService(typeof(IWindowsFormsEditorService));

			if (_edSvc == null) return value;
			
			// put all values into the list box
			_listBox.Items.Clear();
			// Zero never gets a box, because every value would contain it; the current value's
			// check state is taken before the shift loop alters val1.
			foreach (object val in Enum.GetValues(ctx.PropertyDescriptor.PropertyType)) 
			{
				int val1 = (int)val;
				if (val1 != 0)
				{
					// determine whether the box is checked
					CheckState chk = (((int)value & val1) == val1 ? CheckState.Checked : CheckState.Unchecked);
					// if it's in the list and a power of two
					while ((val1 & 1) == 0) 
						val1 >>= 1;
					// Only single-bit members are listed, since shifting leaves exactly 1 only for
					// powers of two; a combined member such as 6 shifts to 3 and is skipped.
					if (val1 == 1)
						_listBox.Items.Add(val, chk);
				}
			}
			// At 16 pixels per item, five flags give a height of 80.
			_listBox.Height = _listBox.Items.Count * 16;
			_cancel = false;
			this._edSvc.DropDownControl(this._listBox);
			if (!_cancel) 
			{
				StringBuilder val = new StringBuilder();
				foreach (object item in _listBox.CheckedItems) 
				{
					if (val.Length > 0) val.Append(", ");
					val.Append(item.ToString());
				}
				// With nothing checked, "0" is sent through the property's converter so the result
				// is the zero value.
				string sVal = (val.Length > 0 ? val.ToString() : "0");
				value = ctx.PropertyDescriptor.Converter.ConvertFrom(sVal);
			}
			return value;
		}
	}
}
