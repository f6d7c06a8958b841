namespace C1.Win.Ribbon
{
	internal enum XGroupStyles
	{
		/// <summary>
		/// Group button, caption and launcher element identifiers.
		/// </summary>
		GroupButtonOuter,
		GroupButtonInner,
		GroupImageBox,
		GroupImage,
		GroupButtonText,
		GroupSeparator,
		CenterGroupPane,
		GroupContentArea,
		GroupItemSeparator,
		HiddenItemSeparator,
		GroupCaptionArea,
		GroupLabelArea,
		TrimmedLabelArea, // Large version of the caption covers entire width of content edit - label is centered horizontally
		GroupLabelText,
		LauncherOuter,
		LauncherInner,
   }
}
