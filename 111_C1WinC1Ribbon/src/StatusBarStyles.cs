using System.Xml.Serialization;
using System.Xml.XPath;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Used to provide unique Id for objects stored as resources that offer a high level of customization.
	/// </summary>
	internal enum StatusBarStyles
	{
		/// <summary>
		/// Values run from zero in declaration order; append new members to keep existing values
		/// unchanged.
		/// </summary>
		ButtonOuter,
		ButtonInner,
		SmallSplitButton,
		SmallSplitDropDown,
		TextBoxInner,
		ComboBox,
		NotificationsArea,
		TextArea,
		TextCell,
		ItemSeparator,
		AreaSeparator,
		ViewControlsArea,
		SizingGripArea,
		SizingGrip,
	}
}
