/// <summary>
/// Keeps the caret position of an HTML editing document as a character offset from the start of the
/// body text, and can put the caret back at such an offset. GetOffset builds an instance that
/// measures at construction. SetOffset builds one without measuring, assigns the offset and calls
/// ApplyOffset. The constructor gets the display and markup services by casting the document
/// itself, and reads the caret and its direction once, so each instance holds the caret as it was
/// when created. CreateDisplayPointer refuses pointers scoped in table structure elements, so
/// MoveCaretTo and GetBaseLine fail softly there.
/// </summary>
internal class CaretHelper : System.IDisposable
{
    // Fields
    private C1.Win.NormeRel.Internal.HTML.IHTMLCaret caret;
    private C1.Win.NormeRel.Internal.HTML.IHTMLDocument2 document;
    private C1.Win.NormeRel.Internal.HTML.IDisplayServices displayServices;
    private C1.Win.NormeRel.Internal.HTML.IMarkupServices markupServices;
    /// <summary>
    /// Character offset of the caret, counted from the start of the body text. MeasureOffset,
    /// SetOffset or AdvanceOffset set it, and ApplyOffset reads it.
    /// </summary>
    private int offset;
    /// <summary>
    /// Read once in the constructor and passed to MoveCaretTo by ApplyOffset, so the restored caret
    /// keeps the direction it had when measured.
    /// </summary>
    private int caretDirection;
    private int result;
    /// <summary>
    /// Scopes in which CreateDisplayPointer returns null. Tag names are lower-cased before the
    /// lookup, so entries must stay lower case.
    /// </summary>
    private static System.Collections.Generic.List<string> tableStructureTags = new System.Collections.Generic.List<string>() { "table", "tbody", "tfoot", "thead", "tr" };

    // Methods
    public static int GetOffset(C1.Win.NormeRel.Internal.HTML.IHTMLDocument2 document)
    {
        return new CaretHelper(document, true).offset;
    }

    public static void SetOffset(C1.Win.NormeRel.Internal.HTML.IHTMLDocument2 document, int position)
    {
        // Passing false skips MeasureOffset, so the assigned position is not overwritten before
        // ApplyOffset reads it.
        new CaretHelper(document, false) { offset = position }.ApplyOffset();
    }

    private void MeasureOffset()
    {
        C1.Win.NormeRel.Internal.HTML.IMarkupPointer caretPointer;
        this.result = this.markupServices.CreateMarkupPointer(out caretPointer);
        C1.Win.NormeRel.Internal.HTML.IMarkupPointer bodyPointer;
        this.result = this.markupServices.CreateMarkupPointer(out bodyPointer);
        this.caret.MoveMarkupPointerToCaret(caretPointer);
        C1.Win.NormeRel.Internal.HTML.IHTMLTxtRange range = ((C1.Win.NormeRel.Internal.HTML.IHTMLBodyElement)this.document.body).createTextRange();
        // The range spans the whole body, which puts bodyPointer at the body's start. The range is
        // then reset to run from that start up to the caret.
        range.moveToElementText(this.document.body);
        this.markupServices.MovePointersToRange(range, bodyPointer, null);
        this.markupServices.MoveRangeToPointers(bodyPointer, caretPointer, range);
        // The range collapses to its end, which is the caret, whatever the caret direction.
        range.collapse(false);
        // Moving the collapsed range back by up to int.MaxValue characters stops at the document
        // start and returns the negative count actually moved, and negating it gives the offset.
        // For example, a caret after five characters gives move = -5 and offset 5.
        this.offset = -range.move("character", -2147483647);
        ComHelper.ac(caretPointer);
        ComHelper.ac(bodyPointer);
        ComHelper.ac(range);
    }

    /// <summary>
    /// Returns null when the pointer has no scope or sits directly in a table, tbody, tfoot, thead
    /// or tr scope, so callers must check for null. A failing MoveToMarkupPointer is swallowed and
    /// the display pointer is still returned.
    /// </summary>
    private C1.Win.NormeRel.Internal.HTML.IDisplayPointer CreateDisplayPointer(C1.Win.NormeRel.Internal.HTML.IMarkupPointer markupPointer)
    {
        C1.Win.NormeRel.Internal.HTML.IHTMLElement scope;
        markupPointer.CurrentScope(out scope);
        if (scope == null)
        {
            return null;
        }
        bool allowed = !CaretHelper.tableStructureTags.Contains(scope.tagName.ToLowerInvariant());
        ComHelper.ac(scope);
        if (!allowed)
        {
            return null;
        }
        C1.Win.NormeRel.Internal.HTML.IDisplayPointer displayPointer;
        this.displayServices.CreateDisplayPointer(out displayPointer);
        try
        {
            try
            {
                displayPointer.MoveToMarkupPointer(markupPointer, null);
            }
            catch
            {
            }
            return displayPointer;
        }
        catch
        {
            ComHelper.ac(displayPointer);
            return null;
        }
    }

    /// <summary>
    /// Returns false and leaves the caret where it is when no display pointer can be built, for
    /// example for a pointer scoped directly in a tr.
    /// </summary>
    private bool MoveCaretTo(C1.Win.NormeRel.Internal.HTML.IMarkupPointer markupPointer, int direction)
    {
        C1.Win.NormeRel.Internal.HTML.IDisplayPointer displayPointer = this.CreateDisplayPointer(markupPointer);
        if (displayPointer != null)
        {
            this.caret.MoveCaretToPointerEx(displayPointer, true, true, direction);
            ComHelper.ac(displayPointer);
            return true;
        }
        return false;
    }

    public CaretHelper(C1.Win.NormeRel.Internal.HTML.IHTMLDocument2 document) : this(document, true)
    {
    }

    /// <summary>
    /// Both service interfaces come from casting the same document object, so the document must
    /// implement IDisplayServices and IMarkupServices, or the GetCaret call throws.
    /// </summary>
    public CaretHelper(C1.Win.NormeRel.Internal.HTML.IHTMLDocument2 document, bool measure)
    {
        this.document = document;
        this.displayServices = this.document as C1.Win.NormeRel.Internal.HTML.IDisplayServices;
        this.markupServices = this.document as C1.Win.NormeRel.Internal.HTML.IMarkupServices;
        this.displayServices.GetCaret(out this.caret);
        this.caret.GetCaretDirection(out this.caretDirection);
        if (measure)
        {
            this.MeasureOffset();
        }
    }

    /// <summary>
    /// Turns the stored offset into a markup pointer and shifts it to a neighbouring position on
    /// the same line when it lands directly in the body. It then moves the caret there and shows it
    /// if hidden. Any exception ends the method silently.
    /// </summary>
    public void ApplyOffset()
    {
        try
        {
            C1.Win.NormeRel.Internal.HTML.IMarkupPointer pointer;
            this.result = this.markupServices.CreateMarkupPointer(out pointer);
            C1.Win.NormeRel.Internal.HTML.IHTMLTxtRange range = ComHelper.ae(this.document);
            range.move("character", 0);
            // The pointer is taken from the range's end after that end is extended by offset
            // characters.
            range.moveEnd("character", this.offset);
            this.markupServices.MovePointersToRange(range, null, pointer);
            ComHelper.ac(range);
            bool inBody = this.IsInBody(pointer);
            if (inBody)
            {
                int baseLine = this.GetBaseLine(pointer);
                // GetBaseLine gives -1 when no display pointer or line info exists, so probing is
                // skipped in that case, as it is for a baseline of 0.
                if (baseLine > 0)
                {
                    C1.Win.NormeRel.Internal.HTML.IMarkupPointer probe = null;
                    this.result = this.markupServices.CreateMarkupPointer(out probe);
                    this.result = probe.MoveToPointer(pointer);
                    string text = null;
                    int length = -1;
                    C1.Win.NormeRel.Internal.HTML.MARKUP_CONTEXT_TYPE context;
                    C1.Win.NormeRel.Internal.HTML.IHTMLElement element = null;
                    // A pointer scoped to the body is probed one step left, then one step right if
                    // the left step changed the baseline. The probe is accepted only if it reports
                    // the same baseline, which keeps the caret on the visual line the offset
                    // pointed to.
                    probe.Left(true, out context, out element, ref length, out text);
                    int probeBaseLine = this.GetBaseLine(probe);
                    if (probeBaseLine != baseLine)
                    {
                        this.result = probe.MoveToPointer(pointer);
                        length = -1;
                        probe.Right(true, out context, out element, ref length, out text);
                        probeBaseLine = this.GetBaseLine(probe);
                    }
                    if (probeBaseLine == baseLine)
                    {
                        this.result = pointer.MoveToPointer(probe);
                        inBody = this.IsInBody(pointer);
                    }
                }
            }
            // The caret is moved, and maybe shown, only when the final pointer's scope is not the
            // body element itself.
            bool moved = (!inBody && this.MoveCaretTo(pointer, this.caretDirection));
            ComHelper.ac(pointer);
            if (moved)
            {
                bool visible = false;
                this.caret.IsVisible(out visible);
                if (!visible)
                {
                    this.caret.Show(true);
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Changes only the stored offset. A later ApplyOffset call is needed to move the caret.
    /// </summary>
    public int AdvanceOffset(int delta)
    {
        this.offset += delta;
        return this.offset;
    }

    /// <summary>
    /// Looks one step left of the caret. If that step enters a scope while the caret's scope is the
    /// body or a table cell, the caret is placed again at the moved pointer with direction 2. If
    /// the step passes an hr element and the next step left enters a scope, the same happens.
    /// Exceptions are swallowed.
    /// </summary>
    public void NormalizeCaret()
    {
        try
        {
            C1.Win.NormeRel.Internal.HTML.IMarkupPointer pointer;
            this.result = this.markupServices.CreateMarkupPointer(out pointer);
            this.caret.MoveMarkupPointerToCaret(pointer);
            C1.Win.NormeRel.Internal.HTML.IHTMLElement scope;
            this.result = pointer.CurrentScope(out scope);
            string text = null;
            int length = -1;
            C1.Win.NormeRel.Internal.HTML.MARKUP_CONTEXT_TYPE context;
            C1.Win.NormeRel.Internal.HTML.IHTMLElement neighbour = null;
            pointer.Left(true, out context, out neighbour, ref length, out text);
            if (((scope is C1.Win.NormeRel.Internal.HTML.IHTMLBodyElement) || (scope is C1.Win.NormeRel.Internal.HTML.IHTMLTableCell)) && (context == C1.Win.NormeRel.Internal.HTML.MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_EnterScope))
            {
                this.MoveCaretTo(pointer, 2);
            }
            else if (((context == C1.Win.NormeRel.Internal.HTML.MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_NoScope) && (neighbour != null)) && (string.Compare(neighbour.tagName, "hr", true) == 0))
            {
                ComHelper.ac(neighbour);
                pointer.Left(true, out context, out neighbour, ref length, out text);
                if (context == C1.Win.NormeRel.Internal.HTML.MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_EnterScope)
                {
                    this.MoveCaretTo(pointer, 2);
                }
            }
            if (neighbour != null)
            {
                ComHelper.ac(neighbour);
            }
            ComHelper.ac(pointer);
            ComHelper.ac(scope);
        }
        catch
        {
        }
    }

    /// <summary>
    /// True only when the pointer's immediate scope is the body element, not when it is merely
    /// somewhere inside the body.
    /// </summary>
    private bool IsInBody(C1.Win.NormeRel.Internal.HTML.IMarkupPointer pointer)
    {
        C1.Win.NormeRel.Internal.HTML.IHTMLElement scope;
        this.result = pointer.CurrentScope(out scope);
        bool inBody = (scope != null) && (scope is C1.Win.NormeRel.Internal.HTML.IHTMLBodyElement);
        if (scope != null)
        {
            ComHelper.ac(scope);
        }
        return inBody;
    }

    /// <summary>
    /// Returns the baseline of the line holding the pointer. It returns -1 when the pointer sits in
    /// a table structure scope or when no line info comes back.
    /// </summary>
    private int GetBaseLine(C1.Win.NormeRel.Internal.HTML.IMarkupPointer pointer)
    {
        int baseLine = -1;
        C1.Win.NormeRel.Internal.HTML.IDisplayPointer displayPointer = this.CreateDisplayPointer(pointer);
        if (displayPointer != null)
        {
            C1.Win.NormeRel.Internal.HTML.ILineInfo lineInfo;
            displayPointer.GetLineInfo(out lineInfo);
            if (lineInfo != null)
            {
                baseLine = lineInfo.baseLine;
                ComHelper.ac(lineInfo);
            }
            ComHelper.ac(displayPointer);
        }
        return baseLine;
    }

    /// <summary>
    /// The services and document are set to null, so any later call that uses them on this instance
    /// throws.
    /// </summary>
    public void Dispose()
    {
        ComHelper.ac(this.caret);
        this.caret = null;
        this.document = null;
        this.displayServices = null;
        this.markupServices = null;
    }
}
