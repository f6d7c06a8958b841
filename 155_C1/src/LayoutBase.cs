// LayoutBase<T>, in no part: the typed layer between 519's TextLayoutBase and its GDI tab layout (519's
// TabbedTextRenderer, which lays its lines out in device pixels, T = int), written from that caller under the
// names it uses. It holds the block's measured extents (az: the line length lines wrap to; ba: the widest line
// with its indent; bb: the widest line; bc: the tallest line; bd: the lines' summed advances; be: the margin
// a rotated line's corners stick out; bf: the room left across the lines), the text items' font metrics (a),
// the inline objects' sizes (b), the lines' sizes and centres (c) and the runs' offsets in their line (d, e, f).
using ObjectSource = C1.FenleVel.Util.IC1TextInlineObject;
using C1.FenleVel;

internal abstract class LayoutBase<T> : TextLayoutBase
{
    /// <summary>The length a line may take before it wraps (the box's side along the lines).</summary>
    protected T az;
    /// <summary>The widest line, its indent in.</summary>
    protected T ba;
    /// <summary>The widest line.</summary>
    protected T bb;
    /// <summary>The tallest line.</summary>
    protected T bc;
    /// <summary>The lines' advances summed (the last line by its height alone).</summary>
    protected T bd;
    /// <summary>How far a rotated line's corners reach past its straight height (0 at right angles).</summary>
    protected T be;
    /// <summary>The room across the lines, less the rotated margins.</summary>
    protected T bf;

    /// <summary>A text item with its font's metrics: p_c the (script-sized) font's height, p_e its ascent,
    /// p_b and p_d the full-size font's height and ascent, p_f the line gap a superscript rises by, p_g the
    /// extra spacing each character takes.</summary>
    public abstract class a : TextLayoutBase.TextItem
    {
        protected a(TextLayoutBase tx, Style eStyle, int tStart, int count, C1Hyperlink hyperlink, C1LinkTarget linkTarget)
            : base(tx, eStyle, tStart, count, hyperlink, linkTarget)
        {
        }

        public T p_b;
        public T p_c;
        public T p_d;
        public T p_e;
        public T p_f;
        public T p_g;

        /// <summary>The item's height as a line's height is counted: its full-size font's.</summary>
        public T p_a
        {
            get { return p_b; }
        }
    }

    /// <summary>An inline object's item with its size: p_a its height, p_b its width.</summary>
    public abstract class b : TextLayoutBase.FieldItem
    {
        protected b(TextLayoutBase tx, Style eStyle, ObjectSource field, int tStart, C1Hyperlink hyperlink, C1LinkTarget linkTarget)
            : base(tx, eStyle, field, tStart, hyperlink, linkTarget)
        {
        }

        public T p_a;
        public T p_b;
    }

    /// <summary>A line with its measures: g its height, h its width, i its ascent (the tallest run's), j its
    /// advance across the lines (its height projected on the stacking direction), l and k its centre.</summary>
    public abstract class c : TextLayoutBase.LayoutLine
    {
        protected c(int textStart, int textLength, int length, int visibleLength, bool hasLineBreak)
            : base(textStart, textLength, length, visibleLength, hasLineBreak)
        {
        }

        public T g;
        public T h;
        public T i;
        public T j;
        public T k;
        public T l;
    }

    /// <summary>A run of a line: c its offset down from the line's top; its height (uwg) and ascent (dye).</summary>
    public abstract class d : TextLayoutBase.LayoutRun
    {
        protected d(TextLayoutBase.LayoutItem item, int offset)
            : base(item, offset)
        {
        }

        public T c;

        public abstract T LineHeight { get; }

        public abstract T BaselineOffset { get; }

        /// <summary>The run's height.</summary>
        public T uwg
        {
            get { return LineHeight; }
        }

        /// <summary>The run's ascent (from its top to its baseline).</summary>
        public T dye
        {
            get { return BaselineOffset; }
        }

        /// <summary>Readies the run in <paramref name="line"/> before the line is measured.</summary>
        public abstract void Prepare(c line, LayoutBase<T> layout);

        /// <summary>Places the run in <paramref name="line"/> (sets c) and widens the range of the line's runs'
        /// tops and bottoms.</summary>
        public abstract void UpdateExtent(c line, ref T minOffset, ref T maxOffset);
    }

    /// <summary>A run of text characters of one text item.</summary>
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

        /// <summary>The run's text item.</summary>
        public a p_a
        {
            get { return (a)Item; }
        }
    }

    /// <summary>A run of one inline object: its height is the object's, and it stands on the baseline.</summary>
    public abstract class f : d
    {
        protected f(TextLayoutBase.LayoutItem item, int offset)
            : base(item, offset)
        {
        }

        public override int RunLength
        {
            get { return 1; }
        }

        /// <summary>The run's object item.</summary>
        public b p_a
        {
            get { return (b)Item; }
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
}
