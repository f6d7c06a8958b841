/*
 * Turns a .NET-style date format string into an ordered list of mask segments and tracks which
 * selectable segment is current. BuildSegments must run first: it binds every segment to one
 * DateContext and leaves nothing selected. Navigation releases the old segment with a commit
 * before activating the next one. Keystrokes, Increment and Decrement go to the current segment,
 * and MaskUpdated fires after builds, clicks and steps so the owner can render the text again.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

class MaskSegmentList : List<MaskSegment>
{
	private MaskSegment currentItem;
    private EventHandler TextUpdated;
    public event EventHandler MaskUpdated
    {
        add { TextUpdated += value; }
        remove { TextUpdated -= value; }
    }
    void OnTextUpdated()
    {
        if (this.TextUpdated != null)
        {
            this.TextUpdated(this, EventArgs.Empty);
        }
    }

	public int CurrentIndex
	{
		get { return currentItemPosition; }
		private set { currentItemPosition = value; }
	}
	/// <summary>
	/// Set to -1 whenever nothing is selected.
	/// </summary>
	int	currentItemPosition = -1;
	public bool IsUnset
	{ 
		get { return this.currentItem == null; }
	}

	/// <summary>
	/// Only valid while IsUnset is false.
	/// </summary>
	public int CurrentStart
	{
		get { return this.currentItem.StartIndex; }
	}

	public int CurrentLength
	{
		get { return this.currentItem.Length; }
	}

    public KeyResult ProcessKeyPress(KeyPressEventArgs e)
    {
        return this.currentItem.HandleKeyPress(e);
    }

    // find the next selectable segment, if present
    public void MoveNext(bool must)
    {
        if (this.currentItem == null)
            this.MoveToFirst();
        else
        {
            int i = this.CurrentIndex + 1;
            while (i < this.Count)
            {
                if (this[i].IsSelectable)
                {
                    this.ReleaseCurrent(true);
                    this.currentItem = this[i];
                    this.CurrentIndex = i;
                    this.currentItem.Activate();
                    return;
                }

                ++i;
            }

            this.ReleaseCurrent(true);
            if (must)
                this.MoveToFirst();
            else
                this.MoveToLast();
        }
    }

    public void MoveToLast()
    {
        // If no segment is selectable, the loop ends and the list becomes unset.
        for (int i = this.Count - 1; i >= 0; --i)
        {
            this.currentItem = this[i];
            if (this.currentItem.IsSelectable)
            {
                this.CurrentIndex = i;
                this.currentItem.Activate();
                return;
            }
        }

        this.CurrentIndex = -1;
        this.currentItem = null;
    }

    public void MovePrevious(bool must)
    {
        if (this.currentItem == null)
            this.MoveToLast();
        else
        {
            int i = this.CurrentIndex - 1;
            while (i >= 0)
            {
                if (this[i].IsSelectable)
                {
                    this.ReleaseCurrent(true);

                    this.currentItem = this[i];
                    this.CurrentIndex = i;
                    this.currentItem.Activate();

                    return;
                }

                --i;
            }

            this.ReleaseCurrent(true);
            if (must)
                this.MoveToLast();
            else
                this.MoveToFirst();
        }
    }

    public void MoveToFirst()
    {
        // get first selectable subsection
        for (int i = 0; i < this.Count; i++)
        {
            this.currentItem = this[i];
            if (this.currentItem.IsSelectable)
            {
                this.CurrentIndex = i;
                this.currentItem.Activate();
                return;
            }
        }

        this.CurrentIndex = -1;
        this.currentItem = null;
    }

    public void Increment()
    {
        // With nothing selected, the first selectable segment takes the step; an empty list still
        // raises the update.
        if (this.currentItem == null)
            this.MoveToFirst();
        if (this.currentItem != null)
            this.currentItem.Increment();

        OnTextUpdated();
    }

    public void Decrement()
    {
        if (this.currentItem == null)
            this.MoveToFirst();
        if (this.currentItem != null)
            this.currentItem.Decrement();

        OnTextUpdated();
    }

    /// <summary>
    /// Parses the date format and rebuilds the segments of the mask.
    /// </summary>
    public void BuildSegments(DateContext context, string format)
    {
        // The culture is reapplied on every build and both flags are recomputed from scratch.
        context.ApplyCulture(CultureInfo.CurrentCulture);
        context.DayInPattern = false;
        context.YearInPattern = false;

        // expand the standard single-letter formats
        if (format.Length == 0 || format == "d")
            format = context.DateFormat.ShortDatePattern;
        else if (format == "D")
            format = context.DateFormat.LongDatePattern;
        else if (format == "m" || format == "M")
            format = context.DateFormat.MonthDayPattern;
        else if (format == "y" || format == "Y")
            format = context.DateFormat.YearMonthPattern;

        StringBuilder pattern = new StringBuilder(format);
        StringBuilder literal = new StringBuilder(30);
        this.Clear();

        int remaining = pattern.Length;
        while (remaining > 0)
        {
            // a single '%' allows one-letter specifiers such as "%d"
            if (pattern[0] == '%' && remaining > 1)
            {
                char next = pattern[1];
                if (next == 'd' || next == 'D' || next == 'm' || next == 'M' || next == 'y' || next == 'Y')
                {
                    pattern.Remove(0, 1);
                    remaining--;
                }
            }

            MaskSegment segment;
            int pos = 1;
            switch (pattern[0])
            {
                case 'd':
                    while (pos < remaining && pattern[pos] == 'd')
                        pos++;
                    // "d" gives an unpadded day and "dd" a padded one; "ddd" gives a short day
                    // name, and four or more 'd' give the full name.
                    if (pos < 3)
                        segment = new DaySegment(pos == 2);
                    else
                        segment = new DayNameSegment(pos == 3);
                    break;

                case 'M':
                    // At most four 'M' are consumed, so a fifth starts a new segment.
                    while (pos < remaining && pos < 4 && pattern[pos] == 'M')
                        pos++;
                    if (pos < 3)
                        segment = new MonthSegment(true, pos > 1, false);
                    else
                        segment = new MonthSegment(false, false, pos == 3);

                    // remember which parts precede the month
                    for (int i = 0; i < this.Count; i++)
                    {
                        if (this[i] is DaySegment)
                            context.DayInPattern = true;
                        if (this[i] is YearSegment)
                            context.YearInPattern = true;
                    }
                    break;

                case 'y':
                    while (pos < remaining && pos < 4 && pattern[pos] == 'y')
                        pos++;
                    // "yyy" is treated like "yy"; "y" gives YearSegment(false, false), "yy" gives
                    // (false, true) and "yyyy" gives (true, false).
                    if (pos == 3)
                        pos = 2;
                    if (pos < 4)
                        segment = new YearSegment(false, pos > 1);
                    else
                        segment = new YearSegment(true, false);
                    break;

                case '/':
                    segment = new SeparatorSegment();
                    break;

                default:
                    literal.Length = 0;
                    pos = 0;

                    // Gathers text up to the next d, M, y, '/' or '%'. A backslash escapes one
                    // character, quoted runs are copied without their quotes, and other letters
                    // become text. Example: "d 'de' MMMM" gives a day, the literal " de " and a
                    // month.
                    while (pos < remaining)
                    {
                        char c = pattern[pos];

                        if (pos > 0 && (c == 'd' || c == 'M' || c == 'y' || c == '/' || c == '%'))
                            break;

                        pos++;
                        if (c == '\\' && pos < remaining)
                        {
                            literal.Append(pattern[pos]);
                            pos++;
                        }
                        else if (c == '"')
                        {
                            while (pos < remaining && pattern[pos] != '"')
                                literal.Append(pattern[pos++]);

                            if (pos < remaining)
                                pos++;
                        }
                        else if (c == '\'')
                        {
                            while (pos < remaining && pattern[pos] != '\'')
                                literal.Append(pattern[pos++]);

                            if (pos < remaining)
                                pos++;
                        }
                        else
                            literal.Append(c);
                    }

                    segment = new LiteralSegment(literal.ToString());
                    break;
            }

            segment.Context = context;
            this.Add(segment);

            // remove the used chars
            pattern.Remove(0, pos);
            remaining -= pos;
        }

        this.CurrentIndex = -1;
        this.currentItem = null;
        OnTextUpdated();
    }

    // 'click' handler for mask where item was clicked
    // i.e. do we need to move on another item?
    public void SelectAtPosition(int pos)
    {
        // j adds up segment lengths from the start of the list, and the first selectable segment
        // ending at or after pos wins, so a click on a literal selects the next field. Example:
        // with "05/12", position 2 stays on the day and position 3 selects the month.
        int i = 0, j = 0;
        while (i < this.Count)
        {
            var li = this[i];
            j += li.Length;

            if (pos <= j && li.IsSelectable)
            {
                if (li == this.currentItem)
                    break;

                this.ReleaseCurrent(true);

                this.currentItem = li;
                this.CurrentIndex = i;
                this.currentItem.Activate();

                break;
            }

            ++i;
        }

        OnTextUpdated();
    }

    public void ReleaseCurrent(bool commit)
    {
        // CurrentIndex is left unchanged here; callers set it when they pick the next segment.
        if (this.currentItem != null)
        {
            this.currentItem.Deactivate(commit);
            this.currentItem = null;
        }
    }

    public void CommitCurrent()
    {
        // Commits without finishing, so the segment keeps its edit state while the context is
        // refreshed.
        if (this.currentItem != null)
            this.currentItem.Commit(false);
    }
}
