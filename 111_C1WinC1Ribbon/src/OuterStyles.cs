using System.Xml.Serialization;
using System.Xml.XPath;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Used to provide unique Id for objects stored as resources that offer a high level of customization.
	/// </summary>
	internal enum OuterStyles
	{
		/// <summary>
		/// Values zero to four follow declaration order.
		/// </summary>
		Item,
		Button,
		Separator,
		SplitButton,
		SplitDropDown,
	}
}
