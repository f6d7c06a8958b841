/*
 * Cell editors for the tree: a color picker, a date editor and a numeric editor. Each one wraps a
 * library edit control and implements IC1TreeEditor. Each constructor shows only the drop-down
 * button, and each format setter switches to custom formatting with the given string.
 */
using C1.Win.GaldaZo;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace C1.Win.TreeView
{
    #region Fixed editors



    internal class ColorPickerTreeEditor : C1ColorPicker, IC1TreeEditor
    {
        #region Constructors (1) 

        public ColorPickerTreeEditor(string key)
            : base(key)
        {
            VisibleButtons = DropDownControlButtonFlags.DropDown;
            // With this setting, input that fails validation resets the value.
            ErrorInfo.ErrorAction = ErrorActionEnum.ResetValue;
        }

        #endregion Constructors 

        #region Methods (2) 

        public override void NormeRelInitialize(object value, System.Collections.IDictionary attrs)
        {
            // Any value that is not a Color, including null or a color name string, reaches the
            // base editor as Color.Empty.
            Color v = Color.Empty;
            if (value is Color)
            {
                v = (Color)value;
            }
            base.NormeRelInitialize(v, attrs);
        }

        public void NormeRelSetFormat(string format)
        {
            // The format type is set to CustomFormat before the format string is assigned, so the
            // supplied string becomes the format in effect.
            FormatType = FormatTypeEnum.CustomFormat;
            CustomFormat = format;
        }

        #endregion Methods 
    }

	internal class DatePickerTreeEditor : C1DateEdit, IC1TreeEditor
	{
		#region Constructors (1) 

		public DatePickerTreeEditor(string key)
			: base(key)
		{
			VisibleButtons = DropDownControlButtonFlags.DropDown;
		}

		#endregion Constructors 

		#region Methods (1) 

		public void NormeRelSetFormat(string format)
		{
			FormatType = FormatTypeEnum.CustomFormat;
			CustomFormat = format;
		}

		#endregion Methods 
	}

    internal class NumericEditTreeEditor : C1NumericEdit, IC1TreeEditor
	{
		#region Constructors (1) 

		public NumericEditTreeEditor(string key)
			: base(key)
		{
			VisibleButtons = DropDownControlButtonFlags.DropDown;
		}

		#endregion Constructors 

		#region Methods (1) 

		public void NormeRelSetFormat(string format)
		{
			FormatType = FormatTypeEnum.CustomFormat;
			CustomFormat = format;
		}

		#endregion Methods 
	}

	#endregion Fixed editors

}
