using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using C1.WPF.RichTextBox.Documents;

namespace C1.WPF.RichTextBox.Ribbon
{
	/// <summary>
	/// Represents a tool that provides a button that shows a drop-down list of font sizes that
	/// can be applied to the selected text.
	/// </summary>
	public class C1FontSizeTool : RichTextBoxSelectTool<double?>
	{
		#region Fields

		/// <summary>
		/// One pixel (1/96 inch) is 0.75 point (1/72 inch). The list and SelectedItem hold points,
		/// and range.FontSize holds pixels, so 12 pt is stored as 16 px.
		/// </summary>
		const double pixelsToPoints = 0.75;

		#endregion

		#region Ctors

		/// <summary>
		/// Creates a new instance of the <see cref="C1FontSizeTool"/> class.
		/// </summary>
		public C1FontSizeTool()
		{
			DefaultStyleKey = typeof(C1FontSizeTool);

			// These sizes are in points. They are the same numbers users type, not the pixel
			// values kept in the document.
			ItemsSource = new ObservableCollection<double>()
			{
				8, 9, 10, 11, 12, 14, 16, 18, 20, 22, 24, 26, 28, 36, 48, 72
			};

			ItemConverter = new SizeConverter();

			this.UpdateLabel();
		}

		#endregion

		#region implemented abstract members of ComboBoxTool

		/// <summary>
		/// Update the label of C1FontSizeTool when RichTextBox language changed 
		/// </summary>
		public override void UpdateLabel()
		{
			Description = C1.WPF.RichTextBox.Ribbon.Resources.Resources.Font_FontSize;
		}

		private class SizeConverter : TypeConverter
		{
			public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
			{
				double size;
				// Parsing uses the current culture, matching ConvertTo below. Text that cannot be
				// parsed falls back to the FontSize of a fresh C1Run instead of raising an error.
				if (double.TryParse(value as string, NumberStyles.Any, CultureInfo.CurrentCulture, out size))
				{
					return size;
				}

				return new C1Run().FontSize;
			}

			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
			{
				if (destinationType == typeof(string))
				{
					// Shown as a whole number using banker's rounding, so 10.5 shows "10" and 11.5
					// shows "12". A value that is not a double, null included, shows as an empty
					// string.
					return (value is double) ? Math.Round((double)value).ToString(CultureInfo.CurrentCulture) : "";
				}

				throw new NotSupportedException();
			}
		}

		#endregion

		#region implemented abstract members of RichTextBoxValueSelectTool

		/// <summary>
		/// Applies the selected font size to the text in a given <see cref="C1TextRange"/>.
		/// </summary>
		/// <param name="range">The <see cref="C1TextRange"/> to apply the selected font size to.</param>
		/// <param name="value">The new font size.</param>
		protected override void SetValue(C1TextRange range, double? value)
		{
			if (value != null)
			{
				// Clamped to 1..1638 points before conversion, so 2000 is stored as 1638 / 0.75 =
				// 2184 px. A null value skips the clamp and is passed on as null.
				value = Math.Max(value.Value, 1);
				value = Math.Min(value.Value, 1638);
			}

			// recalculate font size in point to pixel
			range.FontSize = value / pixelsToPoints;
		}

		/// <summary>
		/// Returns the font size in the currently selected inline element.
		/// </summary>
		/// <param name="range">A <see cref="C1TextRange"/>.</param>
		/// <returns>The font size of the selected text.</returns>
		protected override double? GetValue(C1TextRange range)
		{
			return range.FontSize;
		}

		/// <summary>
		/// Sets the <see cref="SelectTool{T}.SelectedItem"/> property.
		/// </summary>
		/// <param name="value">The new selected item.</param>
		protected override void SelectValue(double? value)
		{	// recalculate font size in pixel to point
			// Converts back to points, so 16 px shows as 12 pt. Null stays null, and SelectedItem
			// is assigned only when the boxed value actually differs.
			var selectedValue = value * pixelsToPoints;
			if (!object.Equals(selectedValue, SelectedItem))
			{
				SelectedItem = selectedValue;
			}
		}

		#endregion
	}
}
