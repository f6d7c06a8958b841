namespace C1.Win.GaldaZoPanel.Design
{
	using System;
	using System.Windows.Forms;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Drawing.Design;
	using System.Windows.Forms.Design;
	using System.Text;

	// Flags UI type editor
	// Support an UI-customization of the type editor working with enums that use [FlagsAttribute] over them
	public class FlagsUITypeEditor : UITypeEditor
	{
		/// <summary>
		/// One list box is reused for every drop-down this editor instance shows.
		/// </summary>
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
			_edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (_edSvc == null)
				return value;

			// fill values in the list
			_listBox.Items.Clear();
			// Zero-valued members are skipped because they cannot be checked as flags, and a
			// member is checked when all of its bits are set in the current value.
			foreach (Enum element in Enum.GetValues(ctx.PropertyDescriptor.PropertyType))
			{
				int intValue = Convert.ToInt32(element);
				if (intValue == 0)
					continue;
				CheckState state = ((Convert.ToInt32(value) & intValue) == intValue) ? CheckState.Checked : CheckState.Unchecked;
				// Example: 12 (binary 1100) shifts down to 3, so it is dropped as a combination; 8
				// shifts down to 1 and is kept as a single flag.
				while ((intValue & 1) == 0)						// Strips trailing zero bits; a single flag leaves "1"
					intValue >>= 1;
				if (intValue == 1)								// If yes, add the item to list with the specified state
					_listBox.Items.Add(element, state);
			}
			// Each row is given 16 pixels, so the drop-down fits its item count; with no items the
			// height is 0.
			_listBox.Height = _listBox.Items.Count * 16;
			_cancel = false;

            // show dropped control
			_edSvc.DropDownControl(_listBox);
			if (!_cancel)
			{
				StringBuilder text = new StringBuilder();
				for (int i = 0; i < _listBox.CheckedItems.Count; i++)
				{
					if (text.Length > 0)
						text.Append(", ");
					text.Append(_listBox.CheckedItems[i].ToString());
				}
				// With nothing checked the converter receives "0", which gives the zero value of
				// the enum.
				string txt = (text.Length > 0) ? text.ToString() : "0";
				value = ctx.PropertyDescriptor.Converter.ConvertFrom(txt);
			}

			return value;
		}

		private IWindowsFormsEditorService _edSvc;
		private CheckedListBox _listBox;
		private bool _cancel;
	}
}
