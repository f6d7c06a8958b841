using System.Xml.Serialization;
using System.Xml.XPath;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Used to provide unique Id for objects stored as resources that offer a high level of customization.
	/// </summary>
	internal enum AppMenuStyles
	{
		/// <summary>
		/// Members take implicit values from zero in declaration order, so inserting or reordering
		/// shifts every later value.
		/// </summary>
		AppMenu,
		TopArea,
		MiddleArea,
		BottomArea,
		AppButton,
		AppButtonImage,
		LeftBorder,
		RightBorder,
		PanelSeparator,
		LeftPane,
		RightPane,
		BottomPane,
		BottomButtonInner,
		ButtonInner,
		ImageCell,
		ButtonImage,
		ButtonImageFlip,
		LabelCell,
		Separator,
		SplitButton,
		SplitDropDown,
		ArrowCell,
		ArrowElement,
		/// <summary>
		/// The three toggle-cell variants cover the with-image, no-image and right-to-left no-image
		/// cases.
		/// </summary>
		ToggleButtonImageCell,
		ToggleButtonNoImageCell,
		ToggleButtonRtlNoImageCell
	}
}
