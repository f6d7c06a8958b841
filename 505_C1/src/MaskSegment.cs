/*
 * Base type for one piece of the date mask. It holds the shared DateContext, the text span written
 * by AppendTo, and the selection and editing flags that MaskSegmentList and the concrete segments
 * switch. Activate and Deactivate mark the start and end of a segment's selection.
 */
using System;
using System.Text;
using System.Windows.Forms;

/// <summary>
/// This abstract class is the base for implementing subsection parts
/// </summary>
abstract class MaskSegment
{
    abstract internal void AppendTo(StringBuilder stringBuilder);

    // core data for a subsection which also must appear here
    internal DateContext Context { get; set; }

    internal int StartIndex { get; set; }
    internal int Length { get; set; }

    internal bool IsSelectable { get; set; }
    internal bool IsSelected { get; set; }
    internal bool IsEdited { get; set; }
    internal bool HasPendingValue { get; set; }
    internal bool UseAbbreviated { get; set; }
    internal bool PadToTwoDigits { get; set; }
    internal bool IsNumericMonth { get; set; }
    internal bool IsTyping { get; set; }
    internal bool IsMarked { get; set; }

    internal virtual void Activate()
    {
        this.IsSelected = true;
        this.IsEdited = false;
        this.HasPendingValue = false;
    }

    internal virtual void Deactivate(bool commit)
    {
        // Commit runs before the flags are cleared, so an override that checks IsEdited still sees
        // the edit.
        if (commit)
            this.Commit(true);

        this.IsSelected = false;
        this.IsEdited = false;
        this.HasPendingValue = false;
    }

    internal void ResetFlags()
    {
        this.IsSelected = false;
        this.IsEdited = false;
        this.HasPendingValue = false;
    }

    /// <summary>
    /// When the fields do not form a valid date, the last CurrentDate is kept and the edit is
    /// dropped; SetFields then recomputes every field, weekday included. A finish of false keeps
    /// IsEdited, so typing can continue.
    /// </summary>
    internal virtual void Commit(bool finish)
    {
        if (finish)
            IsEdited = false;

        DateTime m0;
        try
        {
            m0 = Context.ToDateTime();
        }
        catch (ArgumentOutOfRangeException)
        {
            m0 = Context.CurrentDate;
        }

        Context.SetFields(m0);

        HasPendingValue = false;
    }

    internal virtual void Increment()
    { }
    internal virtual void Decrement()
    { }

    internal virtual bool Matches(char valueChar)
    {
        return false;
    }

    internal virtual KeyResult HandleKeyPress(KeyPressEventArgs e)
    {
        return KeyResult.NotHandled;
    }
}
