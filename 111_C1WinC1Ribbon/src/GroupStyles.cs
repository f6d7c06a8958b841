using System.Xml.Serialization;
using System.Xml.XPath;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Used to provide unique Id for objects stored as resources that offer a high level of customization.
	/// </summary>
	internal enum GroupStyles
	{
		/// <summary>
		/// Implicit values from zero follow this order, so inserting members shifts every later
		/// value.
		/// </summary>
		PopupGroup,
		FirstGroup,
		NextGroup,
		CenterPane,
		ContentArea,
		CaptionArea,
		LabelArea,
		LabelAreaTrimmed,
		Label,
		FirstButtonOuter,
		NextButtonOuter,
		ButtonInner,
		ButtonImage,
		LauncherOuter,
		LauncherInner,
	}
}
