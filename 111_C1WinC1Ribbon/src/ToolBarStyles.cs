using System.Xml.Serialization;
using System.Xml.XPath;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Used to provide unique Id for objects stored as resources that offer a high level of customization.
	/// </summary>
	internal enum ToolBarStyles
	{
		/// <summary>
		/// Numbered from zero in declaration order, so reordering changes the values of later
		/// members.
		/// </summary>
		Item,
		ItemCenter,
		ItemLeft,
		ItemRight,
		Button,
		ButtonCenter,
		ButtonLeft,
		ButtonRight,
		Separator,
		SplitButtonCenter,
		SplitButtonLeft,
		SplitDropDownCenter,
		SplitDropDownRight,
	}
}
