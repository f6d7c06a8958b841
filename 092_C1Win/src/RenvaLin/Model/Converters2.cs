// Helpers of the task grid and the timescale form written from their callers (TaskConverter.cs gives object-typed
// custom fields ObjectConverter; TimescaleForm.cs has its format lists tracked by ComboBoxNativeHelper); no part
// declares them.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace C1.Win.RenvaLin
{
	/// <summary>Shows an object-typed custom field as text and takes the text typed in as its value.</summary>
	internal class ObjectConverter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
				return value;
			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
				return value == null ? string.Empty : Convert.ToString(value, culture);
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	/// <summary>Widens a combo box's drop-down list to its longest item each time it opens.</summary>
	internal static class ComboBoxNativeHelper
	{
		internal static void TrackComboBox(ComboBox comboBox)
		{
			comboBox.DropDown -= OnDropDown;
			comboBox.DropDown += OnDropDown;
		}

		static void OnDropDown(object sender, EventArgs e)
		{
			ComboBox cb = (ComboBox)sender;
			int width = cb.Width;
			using (Graphics g = cb.CreateGraphics())
			{
				foreach (object item in cb.Items)
				{
					int w = (int)Math.Ceiling(g.MeasureString(cb.GetItemText(item), cb.Font).Width) + SystemInformation.VerticalScrollBarWidth;
					if (w > width)
						width = w;
				}
			}
			cb.DropDownWidth = width;
		}
	}
}
