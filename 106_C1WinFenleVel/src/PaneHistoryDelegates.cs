// Written from their callers: the pane's event delegates of history, hyperlinks, forms and design that stand in no
// part under C1.Win.FenleVel (107's C1.Win.C1PrintPreview and 082's C1.Win.NormeRel have delegates of these names
// over their own arguments). Each takes the sender and the arguments of 109's Win/FenleVel/FenleVelEventArgs.cs (or
// 106's Design/DesignEventArgs.cs). Callers: the pane's events HyperlinkMouseEnter/Leave, HyperlinkJump,
// FormsUserAction, VisitedDocumentAdding, HistoryItemAdding and its design event (FenleVelPane.cs, .2.cs, .3.cs).
// Compiled with the pane: its argument classes build only with it.
namespace C1.Win.FenleVel
{
    /// <summary>Raised when the mouse enters or leaves a hyperlink.</summary>
    public delegate void HyperlinkEventHandler(object sender, HyperlinkEventArgs e);

    /// <summary>Raised before a hyperlink jumps; the handler may cancel.</summary>
    public delegate void HyperlinkJumpEventHandler(object sender, HyperlinkJumpEventArgs e);

    /// <summary>Raised on a user action over an input control of the document.</summary>
    public delegate void FormsUserActionEventHandler(object sender, FormsUserActionEventArgs e);

    /// <summary>Raised before a visited document joins the pane's VisitedDocuments; the handler may cancel.</summary>
    public delegate void VisitedDocumentAddingEventHandler(object sender, VisitedDocumentAddingEventArgs e);

    /// <summary>Raised before a history item joins the pane's ViewHistory; the handler may cancel.</summary>
    public delegate void HistoryItemAddingEventHandler(object sender, HistoryItemAddingEventArgs e);

    /// <summary>Raised by the pane for its designer.</summary>
    internal delegate void DesignEventHandler(object sender, C1.Win.FenleVel.Design.DesignEventArgs e);
}
