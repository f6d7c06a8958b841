using System;
using System.ComponentModel;

#region Reference
using C1.Win.DorviRoBase;
#endregion Reference

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Converter class used by <see cref="DataHighlight"/> in the Visual Studio .NET environment to control the display
	/// of DataHighlight properties in the Properties window of the Visual Studio .NET environment.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	public class DataHighlightConverter : dorviRoTypeConverter
	{
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			PropertyDescriptorCollection props = TypeDescriptor.GetProperties(typeof(DataHighlight), attributes);
			string[] order =
			{
				"Activation", "PlotElement", "SeriesIndex", "PointIndex", "Appearance", "FillStyle", "LineStyle", "SymbolStyle"
			};
			// Listed names come first in this order; any other DataHighlight properties follow
			// alphabetically.
			return props.Sort(order);
		}
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			// Returning true lets the property grid expand DataHighlight and call GetProperties
			// for its sub-properties.
			return true;
		}
	}
}
