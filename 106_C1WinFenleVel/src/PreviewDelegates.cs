// Written from their callers: the pane's event delegates that stand in no part. Each takes the sender and the
// event's arguments: PagesChangeEventArgs, PreviewPrintEventArgs and UserActionEventArgs of 106's EmptyDoc.cs;
// HyperlinkMouseEventArgs, SaveVisitedDocumentEventArgs, LoadVisitedDocumentEventArgs and DocumentActionEventArgs of
// 109's Win/FenleVel/FenleVelEventArgs.cs. Callers: the page list's PagesChanging/PagesChanged (FenleVelPane.cs,
// DocumentHandlerBase.cs), the pane's PreviewPrint, UserAction, HyperlinkMouseDown/Up/Move, SaveVisitedDocument,
// LoadVisitedDocument and DocumentAction events (FenleVelPane.cs, .2.cs, .3.cs). Compiled with the pane (see
// /work/wt/plan106.md): its argument classes build only with it.
namespace C1.Win.FenleVel
{
    /// <summary>Raised before and after a change of the pane's page list.</summary>
    public delegate void PagesChangeEventHandler(object sender, PagesChangeEventArgs e);

    /// <summary>Raised before the pane prints its document; the handler may cancel.</summary>
    public delegate void PreviewPrintEventHandler(object sender, PreviewPrintEventArgs e);

    /// <summary>Raised on a user action in the pane; the handler may cancel.</summary>
    public delegate void UserActionEventHandler(object sender, UserActionEventArgs e);

    /// <summary>Raised on a mouse event over a hyperlink of a page.</summary>
    public delegate void HyperlinkMouseEventHandler(object sender, HyperlinkMouseEventArgs e);

    /// <summary>Raised to save a visited document whose storage is the user's.</summary>
    public delegate void SaveVisitedDocumentEventHandler(object sender, SaveVisitedDocumentEventArgs e);

    /// <summary>Raised to load back a visited document whose storage is the user's.</summary>
    public delegate void LoadVisitedDocumentEventHandler(object sender, LoadVisitedDocumentEventArgs e);

    /// <summary>Raised when the document performs an action in the pane.</summary>
    public delegate void DocumentActionEventHandler(object sender, DocumentActionEventArgs e);
}
