// Written from their callers (no Windows Forms part holds them; 422's C1.Xaml.FlexViewer flextypes.cs has the UWP
// viewer's versions of four of them, whose member order is kept): the viewer's enumerations. Out of the compile
// until the pane and the viewer that use them are in (plan268 P1).
namespace C1.Win.FlexViewer
{
    /// <summary>
    /// An action of the viewer that a tool button, a context menu item or the user starts
    /// (<see cref="UserFlexViewerActionEventArgs.Action"/>). The members are those the viewer's elements name:
    /// the context menu's seven, then the ribbon's, the top tool bar's and the status bar's.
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
        /// <summary>Closes the text search bar.</summary>
        CloseSearch,
        /// <summary>The text to search (the search bar's text box); committing it finds the next match.</summary>
        SearchText,
        /// <summary>Finds the previous match.</summary>
        SearchPrevious,
        /// <summary>Finds the next match.</summary>
        SearchNext,
        /// <summary>Toggles matching the case of the searched text.</summary>
        MatchCase,
        /// <summary>Toggles matching whole words only.</summary>
        MatchWholeWord,
        /// <summary>Toggles limiting the search to the current page.</summary>
        SearchOnCurrentPage,
        /// <summary>The status text (a label).</summary>
        StatusText,
        /// <summary>The progress of a long operation (a progress bar).</summary>
        ProgressBar,
        /// <summary>Turns the pages a quarter clockwise.</summary>
        RotateClockwise,
        /// <summary>Turns the pages a quarter counterclockwise.</summary>
        RotateCounterClockwise,
        /// <summary>Shows one page at a time.</summary>
        PageViewSingle,
        /// <summary>Shows the pages one under another, scrolling continuously.</summary>
        PageViewContinuous,
        /// <summary>Shows two facing pages at a time.</summary>
        PageViewTwoUp,
        /// <summary>Shows facing pages, scrolling continuously.</summary>
        PageViewTwoUpContinuous,
        /// <summary>Sets the zoom from the status bar's track bar.</summary>
        ZoomTrack,
        /// <summary>Shows the current zoom (its text's {0}) and opens the Zoom dialog.</summary>
        ZoomLevel,
        /// <summary>Zooms to the pages' actual size.</summary>
        ActualSize,
        /// <summary>Zooms so a page fills the width of the page area.</summary>
        PageWidth,
        /// <summary>Zooms so a whole page fits the page area.</summary>
        WholePage,
        /// <summary>Switches between the printable (paginated) layout and the non-paginated one.</summary>
        Paginated,
        /// <summary>Stops generating the document.</summary>
        StopLoading,
        /// <summary>Generates the document again.</summary>
        Refresh,
        /// <summary>Shows or hides the document's parameters panel.</summary>
        Parameters,
        /// <summary>Shows or hides the outlines panel.</summary>
        Outlines,
        /// <summary>Shows or hides the page thumbnails.</summary>
        Thumbnails,
        /// <summary>Goes to the first page.</summary>
        FirstPage,
        /// <summary>Goes to the previous page (page set).</summary>
        PreviousPage,
        /// <summary>The current page number (a text box); committing it goes to that page.</summary>
        PageNumber,
        /// <summary>The number of pages (a label whose text's {0} is the count).</summary>
        PageCount,
        /// <summary>Goes to the next page (page set).</summary>
        NextPage,
        /// <summary>Goes to the last page.</summary>
        LastPage,
        /// <summary>Goes back in the navigation history.</summary>
        NavigateBackward,
        /// <summary>Goes forward in the navigation history.</summary>
        NavigateForward,
        /// <summary>Makes Next and Previous move a page set (the pages shown at once) instead of one page.</summary>
        PageSets,
        /// <summary>Lays the document out on portrait pages.</summary>
        Portrait,
        /// <summary>Lays the document out on landscape pages.</summary>
        Landscape,
        /// <summary>Opens the page setup dialog.</summary>
        PageSetup,
        /// <summary>Prints the document.</summary>
        Print,
        /// <summary>Exports the document to a file.</summary>
        Export,
        /// <summary>Switches the mouse to scrolling the pages.</summary>
        HandTool,
        /// <summary>Minimizes the ribbon to its top tool bar.</summary>
        MinimizeRibbon,
        /// <summary>Expands the minimized ribbon.</summary>
        ExpandRibbon,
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
