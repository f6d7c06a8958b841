namespace C1.Xaml.FlexViewer
{
	/// <summary>
	/// Defines the possible alignments of a content in the viewer's view area.
	/// </summary>
	public enum FlexViewerContentAlignment
	{
		/// <summary>
		/// Content is aligned to the near edge (left/top) of the view area.
		/// </summary>
		Near,
		/// <summary>
		/// Content is aligned to the far edge (right/bottom) of the view area.
		/// </summary>
		Far,
		/// <summary>
		/// Content is aligned to the center of the view area.
		/// </summary>
		Center
	}

	/// <summary>
	/// Selects the pointer shape through IDxProxy.SetCursor, which takes the cursor as an int
	/// identifier.
	/// </summary>
	enum FlexViewerCursor
	{
		Default,
		Text,
		Hand
	}

	/// <summary>
	/// Defines an operation type that caused an error.
	/// </summary>
	public enum FlexViewerErrorOperation
	{
		/// <summary>
		/// Error occurred during the document generation.
		/// </summary>
		Generate,
		/// <summary>
		/// Error occurred during the document export.
		/// </summary>
		Export,
		/// <summary>
		/// Error occurred during a custom action activation.
		/// </summary>
		CustomAction,
		/// <summary>
		/// Error occurred during a find action processing.
		/// </summary>
		FindAction,
		/// <summary>
		/// Error occurred during a document printing.
		/// </summary>
		Print,
		/// <summary>
		/// Unexpected error occurred.
		/// </summary>
		Unexpected
	}

	/// <summary>
	/// Defines actions that control rotation of a document.
	/// </summary>
	public enum FlexViewerRotateView
	{
		/// <summary>
		/// No rotation, view as is.
		/// </summary>
		NoRotation,
		/// <summary>
		/// Rotate to right 90 degrees.
		/// </summary>
		Rotation90Clockwise,
		/// <summary>
		/// Rotate to left 90 degrees.
		/// </summary>
		Rotation90CounterClockwise,
		/// <summary>
		/// Rotate by 180 degrees.
		/// </summary>
		Rotation180
	}

	/// <summary>
	/// Defines actions that control document searching.
	/// </summary>
	public enum FlexViewerSearchAction
	{
		/// <summary>
		/// Activate search mode.
		/// </summary>
		ActivateSearch,
		/// <summary>
		/// Cancel search.
		/// </summary>
		CancelSearch,
		/// <summary>
		/// Search the next occurrence.
		/// </summary>
		SearchNext,
		/// <summary>
		/// Search the previous occurrence.
		/// </summary>
		SearchPrevious
	}

	/// <summary>
	/// Defines the possible tools in the document view area.
	/// </summary>
	public enum FlexViewerTool
	{
		/// <summary>
		/// No tool.
		/// </summary>
		None,
		/// <summary>
		/// The Outlines tool. Defines the content panel header and panel displaying a document outline.
		/// </summary>
		Outlines,
		/// <summary>
		/// The Pages tool. Defines the content panel header and panel displaying reduced copies of document pages.
		/// </summary>
		Thumbnails,
		/// <summary>
		/// The Parameters tool. Defines the content panel header and panel displaying editors corresponding to the report's parameters.
		/// </summary>
		Parameters,
		/// <summary>
		/// The Export tool. Defines the content panel header and panel for document export.
		/// </summary>
		Export,
		/// <summary>
		/// The PageSettings tool. Defines the content panel header and panel with document page setup.
		/// </summary>
		PageSettings,
		/// <summary>
		/// The Print tool. Defines the content panel header and panel with printer setup.
		/// </summary>
		Print,
		/// <summary>
		/// Panel with content defined by host application.
		/// </summary>
		CustomTool1,
		/// <summary>
		/// Panel with content defined by host application.
		/// </summary>
		CustomTool2,
		/// <summary>
		/// Panel with content defined by host application.
		/// </summary>
		CustomTool3,
		/// <summary>
		/// Panel with content defined by host application.
		/// </summary>
		CustomTool4,
		/// <summary>
		/// Panel with content defined by host application.
		/// </summary>
		CustomTool5
	}

	/// <summary>
	/// Defines possible zoom modes of the viewer.
	/// </summary>
	public enum FlexViewerZoomMode
	{
		/// <summary>
		/// The document is displayed at 100% zoom level.
		/// </summary>
		ActualSize,
		/// <summary>
		/// The document is scaled so its width exactly fits the width of the view area.
		/// </summary>
		PageWidth,
		/// <summary>
		/// The document is scaled so its width and height exactly fit to the viewier's view area.
		/// </summary>
		WholePage,
		/// <summary>
		/// Specify zoom factor to customize the display size of the document. 
		/// Note that for a customized document size <see cref="C1FlexViewer.ZoomMode"/> should be set to <see cref="FlexViewerZoomMode.Custom"/>.
		/// </summary>
		Custom
	}
}
