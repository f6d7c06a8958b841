using System;
using System.Drawing;

namespace C1.Win.Olap
{
	// custom editor control for Color values
	internal class ColorPicker : PickerBase
	{
		public ColorPicker() : base(typeof(Color))
		{
			// Starts at White so the Color cast in the getter never receives null.
			Value = Color.White;
		}
		public new Color Value
		{
			get { return (Color)base.Value; }
			set { base.Value = value; }
		}
	}

	// custom editor control for Nullable<Color> values
	internal class NullableColorPicker : PickerBase
	{
		public NullableColorPicker() : base(typeof(Color?))
		{
			// Null is a valid value here and means no colour has been chosen.
			Value = null;
		}
		public new Color? Value
		{
			get { return (Color?)base.Value; }
			set { base.Value = value; }
		}
	}
}
