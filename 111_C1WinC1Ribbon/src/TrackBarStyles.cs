using System.Xml.Serialization;
using System.Xml.XPath;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Used to provide unique Id for objects stored as resources that offer a high level of customization.
	/// </summary>
	internal enum TrackBarStyles
	{
		/// <summary>
		/// Values zero to five follow declaration order.
		/// </summary>
		Minus,
		Plus,
		TrackBar,
		DockPanel,
		Slider,
		Thumb,
	}
}
