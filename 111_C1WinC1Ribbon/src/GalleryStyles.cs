using System.Xml.Serialization;
using System.Xml.XPath;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Used to provide unique Id for objects stored as resources that offer a high level of customization.
	/// </summary>
	internal enum GalleryStyles
	{
		/// <summary>
		/// Numbered from zero in declaration order; append new members to keep existing values
		/// stable.
		/// </summary>
		GalleryOuterPanel,
		LineUp,
		LineDown,
		UpScrollButton,
		DownScrollButton,
		DropDownButton,
		Gallery,
		GalleryItemOuter,
		/// <summary>
		/// The selected item outer gets an id separate from the normal outer.
		/// </summary>
		GalleryItemOuterSelected,
		GalleryItemInner,
		GalleryGripPanelBottom,
		GalleryGripPanelTop,
		GalleryGripHandleBottom,
		GalleryGripHandleTop,
	}
}
