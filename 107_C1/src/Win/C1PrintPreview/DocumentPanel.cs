/*
 * Declares the event and callback signatures used around drawels, mouse input, hyperlinks,
 * hyperlink jumps and engine attachment, plus a search criterion enum.
 * EditorBrowsableState.Advanced hides each of them from code completion unless the editor is set
 * to show advanced members. The delegates only fix signatures, so the classes that raise or call
 * them decide when that happens.
 */
namespace C1.Win.C1PrintPreview {
    [System.ComponentModel.EditorBrowsable(
        System.ComponentModel.EditorBrowsableState.Advanced)]
    public delegate void DocEngineAttachedHandler(
        object sender,
        DocEngineAttachedArgs e);

    [System.ComponentModel.EditorBrowsable(
        System.ComponentModel.EditorBrowsableState.Advanced)]
    public delegate void DrawelEventHandler(
        object sender,
        DrawelEventArgs e);

    [System.ComponentModel.EditorBrowsable(
        System.ComponentModel.EditorBrowsableState.Advanced)]
    public delegate void DrawelMouseEventHandler(
        object sender,
        DrawelMouseEventArgs e);

    [System.ComponentModel.EditorBrowsable(
        System.ComponentModel.EditorBrowsableState.Advanced)]
    public enum DrawelSearchCriterionEnum : int {
        GeometricallyNested = 0,
        LogicallyNested = 1,
        Any = 2,
    }

    /// <summary>
    /// A predicate over a single IDrawel; true counts that drawel as a match.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(
        System.ComponentModel.EditorBrowsableState.Advanced)]
    public delegate bool FindDrawelTest(
        global::C1.C1PrintDocument.DocEngine.Render.IDrawel d);

    [System.ComponentModel.EditorBrowsable(
        System.ComponentModel.EditorBrowsableState.Advanced)]
    public delegate void HyperlinkEventHandler(
        object sender,
        HyperlinkEventArgs e);

    [System.ComponentModel.EditorBrowsable(
        System.ComponentModel.EditorBrowsableState.Advanced)]
    public delegate void HyperlinkJumpEventHandler(
        object sender,
        HyperlinkJumpEventArgs e);
}
