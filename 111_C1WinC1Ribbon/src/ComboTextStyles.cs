using System.Xml.Serialization;
using System.Xml.XPath;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Used to provide unique Id for objects stored as resources that offer a high level of customization.
	/// </summary>
	internal enum ComboTextStyles
	{
		/// <summary>
		/// Implicit values run from zero in this order, so reordering changes every later value.
		/// </summary>
		ComboBoxInnerPanel,
		ComboBoxInnerPanelQS,
		ComboBoxOuterPanel,
		ComboEditBox,
		ComboEditBoxOuter,
		ComboText,
		DropDownArrow,
		DropDownButton,
		/// <summary>
		/// Date-arrow ids have separate left-to-right and right-to-left variants.
		/// </summary>
		DropDownDateArrow,
		DropDownDateArrowRtl,
		MenuComboBox,
		MenuImageCell,
		NumericBoxOuterPanel,
		NumericBoxTextPanel,
		TextBoxInner,
		TextBoxInnerOnGlass,
		TextBoxPanel,
	}
}
