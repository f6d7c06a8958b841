/*
 * Pairs a color with a point location in one small internal value type.
 */
using System.Windows;
using System.Windows.Media;

namespace C1.Silverlight.Extended
{
	internal struct ColorInfo
	{
		#region Public Properties
		public Color Color
		{
			get;
			set;
		}

		public Point Location
		{
			get;
			set;
		}
		#endregion
	}
}
