using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace C1.WPF.TabControl
{
	/// <summary>
	/// ValueConverter for Clipping rect of content area
	/// </summary>
	public class C1TabItemBorderClipConverter : IValueConverter
	{
		#region ** IValueConverter interface
		object IValueConverter.Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// The bound value must be a Thickness; any other type throws InvalidCastException.
			var tp = (Thickness)value;
			// The clip starts at the top thickness so nothing above it shows. Width and height are
			// fixed at 999 rather than taken from the element's size.
			Rect rect = new Rect(0, tp.Top, 999, 999);
			return rect;
		}

		object IValueConverter.ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}
		#endregion
	}

	/// <summary>
	/// ValueConverter adjusts border area to fit the shape of C1TabItem when placement is horizontal.
	/// From C1TabItem, TopLeft placement is the same point as [-tabstrip area's height ÷ 2, 0] coordinates of the content area.
	/// </summary>
	public class C1SlopedBorderAdjustConverter : IValueConverter
	{
		object IValueConverter.Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			var tp = (Thickness)value;
			// Half of the top thickness, negated, gives the inset. For example, Top = 20 gives
			// Thickness(-10, 0, -10, -10), which pulls the left, right and bottom edges outward by
			// 10.
			var deg = tp.Top * -0.5;

			Thickness t = new Thickness(deg, 0, deg, deg);
			return t;
		}

		object IValueConverter.ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
