using System.Xml.Serialization;
using System.Xml.XPath;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Used to provide unique Id for objects stored as resources that offer a high level of customization.
	/// </summary>
	internal enum AppSubMenuStyles
	{
		/// <summary>
		/// Numbering starts at zero here too, independent of the main menu's enum, so equal names
		/// hold different values.
		/// </summary>
		ButtonInner,
		ImagePanel,
		ImageCell,
		ToggleButtonImageCell,
		ToggleButtonNoImageCell,
		ToggleButtonRtlNoImageCell,
		ButtonImage,
		ButtonImageFlip,
		LabelCell,
		DescriptionCell,
		DescriptionElement,
		Separator,
		SplitButton,
		SplitDropDown,
		ArrowCell,
		ArrowElement,
	}
}
