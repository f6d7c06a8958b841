// Written from their callers (no Windows Forms part holds them; 422's C1.Xaml.FlexViewer flextypes.cs has the UWP
// viewer's versions of four of them, whose member order is kept): the viewer's enumerations. Out of the compile
// until the pane and the viewer that use them are in (plan268 P1).
namespace C1.Win.FlexViewer
{
    /// <summary>
    /// An action of the viewer that a tool button, a context menu item or the user starts
    /// (<see cref="UserFlexViewerActionEventArgs.Action"/>). The members are those the viewer's elements name.
    /// </summary>
    public enum FlexViewerAction
    {
        /// <summary>Copies the selected text.</summary>
        CopyText,
        /// <summary>Clears the text selection.</summary>
        DeselectAll,
        /// <summary>Selects the whole document's text.</summary>
        SelectAll,
        /// <summary>Switches the mouse to the text selection tool.</summary>
        SelectTextTool,
        /// <summary>Zooms in one step.</summary>
        ZoomIn,
        /// <summary>Zooms out one step.</summary>
        ZoomOut,
        /// <summary>Opens the text search.</summary>
        FindText,
    }

    /// <summary>
    /// The operation during which an error was reported (<see cref="OperationErrorEventArgs.Operation"/>). The
    /// page holder names Unexpected; the pane's core half adds the operations it reports (422's UWP enum lists
    /// Generate, Export, CustomAction, FindAction and Print before it).
    /// </summary>
    public enum FlexViewerErrorOperation
    {
        /// <summary>Generating the document.</summary>
        Generate,
        /// <summary>Exporting the document.</summary>
        Export,
        /// <summary>A document action (a link that runs an action: drill-down, sorting).</summary>
        CustomAction,
        /// <summary>Searching text.</summary>
        FindAction,
        /// <summary>Printing the document.</summary>
        Print,
        /// <summary>Any other operation (drawing a page, a hit test).</summary>
        Unexpected,
    }

    /// <summary>
    /// The direction in which the Thumbnails view lays out and scrolls its thumbnails.
    /// </summary>
    public enum FlexViewerThumbScrollDirection
    {
        /// <summary>Thumbnails flow top-down and scroll vertically.</summary>
        Vertical,
        /// <summary>Thumbnails flow left to right and scroll horizontally.</summary>
        Horizontal,
    }

    /// <summary>
    /// How the pane turns the pages it shows.
    /// </summary>
    public enum FlexViewerRotateView
    {
        /// <summary>Pages are shown as they are.</summary>
        NoRotation,
        /// <summary>Pages are turned a quarter clockwise.</summary>
        Rotation90Clockwise,
        /// <summary>Pages are turned a quarter counterclockwise.</summary>
        Rotation90CounterClockwise,
        /// <summary>Pages are turned upside down.</summary>
        Rotation180,
    }

    /// <summary>
    /// How the pane chooses its zoom factor.
    /// </summary>
    public enum FlexViewerZoomMode
    {
        /// <summary>Pages at their actual size (zoom 1).</summary>
        ActualSize,
        /// <summary>A page's width fills the page area.</summary>
        PageWidth,
        /// <summary>A whole page fits the page area.</summary>
        WholePage,
        /// <summary>The zoom factor that was set.</summary>
        Custom,
    }

    /// <summary>
    /// The pane's cursors; each value is an index into <see cref="CustomCursors"/>, in the order its constructor
    /// fills them.
    /// </summary>
    internal enum FlexViewerCursor
    {
        Default,
        Hand,
        HandHover,
        HandGrab,
        IBeam,
        HSplit,
        VSplit,
    }
}
