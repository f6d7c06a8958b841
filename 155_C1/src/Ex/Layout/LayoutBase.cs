// In no part under C1.FenleVel: the base of 519's GDI tab text renderer (TabbedTextRenderer), a text layout over
// whole units of T (its pixels) on 519's TextLayoutBase: its font runs (a), sized object runs (b), lines (c), text
// runs (e) and object runs (f) keep the recovery's own short names, as the renderer derives from them. Written
// from the renderer. Compiled only with -p:TryCore=1.
using C1.FenleVel;

internal abstract class LayoutBase<T> : TextLayoutBase
{
    /// <summary>A run of text in one font.</summary>
    public abstract class a : TextLayoutBase.TextItem
    {
        /// <summary>The full-size font's height and ascent (a super- or subscript run's; else the run's own).</summary>
        public T p_b;
        public T p_d;

        /// <summary>The run's font height, ascent, line gap (how far a superscript goes up) and the extra space
        /// after each character.</summary>
        public T p_c;
        public T p_e;
        public T p_f;
        public T p_g;

        /// <summary>The run's height in its line.</summary>
        public T p_a
        {
            get { return p_c; }
        }

        protected a(TextLayoutBase tx, Style style, int start, int count, C1Hyperlink hyperlink, C1LinkTarget linkTarget)
            : base(tx, style, start, count, hyperlink, linkTarget)
        {
        }
    }

    /// <summary>An object (a field) laid out in the text at its own size.</summary>
    public abstract class b : TextLayoutBase.FieldItem
    {
        /// <summary>The object's height and width.</summary>
        public T p_a;
        public T p_b;

        protected b(TextLayoutBase tx, Style style, ObjectSource field, int start, C1Hyperlink hyperlink, C1LinkTarget linkTarget)
            : base(tx, style, field, start, hyperlink, linkTarget)
        {
        }
    }

    /// <summary>A line of the layout: its runs, where it starts in the text and how much of it shows.</summary>
    public abstract class c : TextLayoutBase.LayoutLine
    {
        /// <summary>The line's height, width, ascent, advance (its height along the direction lines stack in) and
        /// the centre (y, x) it turns about.</summary>
        public T g;
        public T h;
        public T i;
        public T j;
        public T k;
        public T l;

        protected c(int start, int length, int textLength, int visibleLength, bool lineBreak)
            : base(start, textLength, length, visibleLength, lineBreak)
        {
        }
    }

    /// <summary>An item's part on one line: where it sits below the line's top (c), its height and ascent.</summary>
    public abstract class d : TextLayoutBase.LayoutRun
    {
        /// <summary>How far below the line's top the run sits.</summary>
        public T c;

        protected d(TextLayoutBase.LayoutItem item, int offset)
            : base(item, offset)
        {
        }

        /// <summary>The item the run shows.</summary>
        public TextLayoutBase.LayoutItem p_a
        {
            get { return Item; }
        }

        public abstract T LineHeight { get; }

        public abstract T BaselineOffset { get; }

        /// <summary>The run's height and ascent as its line measures them.</summary>
        public T uwg
        {
            get { return LineHeight; }
        }

        public T dye
        {
            get { return BaselineOffset; }
        }

        /// <summary>Readies the run for its line's layout.</summary>
        public abstract void Prepare(c line, LayoutBase<T> layout);

        /// <summary>Widens the line's extent (its lowest and highest offsets) by the run's.</summary>
        public abstract void UpdateExtent(c line, ref T minOffset, ref T maxOffset);
    }

    /// <summary>The part of a text item on one line.</summary>
    public abstract class e : d
    {
        private readonly int _length;

        protected e(TextLayoutBase.LayoutItem item, int offset, int length)
            : base(item, offset)
        {
            _length = length;
        }

        public override int RunLength
        {
            get { return _length; }
        }
    }

    /// <summary>An object item on its line (one placeholder character), as high as the object, on the baseline.</summary>
    public abstract class f : d
    {
        protected f(TextLayoutBase.LayoutItem item, int offset)
            : base(item, offset)
        {
        }

        public new b p_a
        {
            get { return (b)Item; }
        }

        public override int RunLength
        {
            get { return 1; }
        }

        public override T LineHeight
        {
            get { return p_a.p_a; }
        }

        public override T BaselineOffset
        {
            get { return p_a.p_a; }
        }
    }

    /// <summary>The layout's lines (the base's list).</summary>
    protected System.Collections.Generic.List<TextLayoutBase.LayoutLine> LineCollection
    {
        get { return Lines; }
    }

    /// <summary>The width lines are laid out in (az); the widest line with its indent (ba) and without (bb); the
    /// highest line (bc); the lines' total advance (bd); how far a turned line's corners stand out (be); the
    /// height lines are laid out in (bf).</summary>
    protected T az;
    protected T ba;
    protected T bb;
    protected T bc;
    protected T bd;
    protected T be;
    protected T bf;
}
