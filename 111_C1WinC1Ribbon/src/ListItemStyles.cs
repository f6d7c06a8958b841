using System.Xml.Serialization;
using System.Xml.XPath;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Used to provide unique Id for objects stored as resources that offer a high level of customization.
	/// </summary>
	internal enum ListItemStyles
	{
		/// <summary>
		/// Values zero to three follow declaration order.
		/// </summary>
		ListItem,
		Label,
		Button,
		Separator,
	}
}
