namespace C1.Xaml.Document
{
  /// <summary>
  /// A caret position inside one text fragment, identified by start, run length and which edge of
  /// the run it sits on.
  /// </summary>
  internal class C1TextFragmentTextPosition : BeldaTorTextPosition
  {
    private IC1TextFragment _textFragment;
    private int _textPosition;
    private int _length;
    private C1CaretCoords _pageCoords;
    private bool _isTrailing;

    public C1TextFragmentTextPosition(IC1TextFragment textFragment, int textPosition, int length, C1CaretCoords pageCoords, bool isTraling)
    {
      _textFragment = textFragment;
      _textPosition = textPosition;
      _length = length;
      _pageCoords = pageCoords;
      _isTrailing = isTraling;
    }

    public override bool Equals(object obj)
    {
      C1TextFragmentTextPosition o = obj as C1TextFragmentTextPosition;
      if (o == null) return false;
      // Page coordinates are left out of equality, so two positions at the same text index and
      // edge compare equal wherever they were measured.
      return _textFragment == o._textFragment && _textPosition == o._textPosition && _length == o._length && _isTrailing == o._isTrailing;
    }

    public override int GetHashCode()
    {
      // Uses the same fields as Equals, keeping equal positions in the same hash bucket.
      return _textFragment.GetHashCode() ^ _textPosition ^ _length ^ (_isTrailing ? 1 : 0);
    }

    public override RenderFragment RenderFragment
    {
      get { return _textFragment.Fragment; }
    }

    public IC1TextFragment TextFragment
    {
      get { return _textFragment; }
    }

    public int TextPosition { get { return _textPosition; } }
    public int Length { get { return _length; } }
    public bool IsTraling { get { return _isTrailing; } }


    public int TextIndex
    {
      // A trailing position sits after the run; start 5 with length 2 gives index 7, leading gives
      // 5.
      get { return _isTrailing ? _textPosition + _length : _textPosition; }
    }

    public override C1CaretCoords PageCoords
    {
      get { return _pageCoords; }
    }
  }

  /// <summary>
  /// Fragment rendering a value
  /// </summary>
  [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
  public class RenderValueFragment : RenderTextFragment
  {
    /// <summary>
    /// Create a new object of this class.
    /// </summary>
    /// <param name="renderObject">Element to render</param>
    public RenderValueFragment(RenderValue renderObject)
      : base(renderObject)
    {
    }

    /// <summary>
    /// Calcluates the hit testing.
    /// </summary>
    /// <param name="hti"></param>
    /// <param name="tlht"></param>
    protected override void CalcHitTest(HitTestInfo hti, Util.C1TextLayout.HitTestInfo tlht)
    {
    }


    /// <summary>
    /// Build the text layout.
    /// </summary>
    /// <param name="tl">Text layout to use</param>
    protected override void InternalBuildTextLayout(Util.C1TextLayout tl)
    {

      string str = GetText();
      // Null or empty text adds nothing to the layout, leaving it empty.
      if (string.IsNullOrEmpty(str))
      {
        return;
      }

      Util.C1TextFormat tf = new Util.C1TextFormat();

      // The background stays transparent so the fragment's own background shows through.
      tf.BackColor = C1Colors.Transparent;

      Style style = RenderObject.Style;
      tf.Culture = style.Culture;
      tf.FontName = style.FontName;
      tf.FontSize = style.FontSize;
      tf.FontStretch = style.FontStretch;
      tf.FontStyle = style.FontStyle;
      tf.FontWeight = style.FontWeight;
      tf.ForeColor = style.ForeColor;
      tf.TextDecoration = style.TextDecoration;

      tl.AddText(str, tf);

    }

    /// <summary>
    /// Checks if there is any text to display.
    /// </summary>
    /// <returns></returns>
    public override bool HasText()
    {
      // A zero length or a first index past the end means this fragment holds no text, as when a
      // value is split across pages.
      return Length != 0 && !string.IsNullOrEmpty(RenderObject.Text) && FirstCharIndex < RenderObject.Text.Length;
    }

    /// <summary>
    /// Create an object of same type.
    /// </summary>
    /// <returns></returns>
    public override RenderFragment CreateSame()
    {
      return new RenderValueFragment(this.RenderObject);
    }

    /// <summary>
    /// Return the text assigned to this fragment.
    /// </summary>
    /// <returns></returns>
    public override string GetText()
    {
      if (!HasText())
        return string.Empty;

      // A negative length means the text runs to the end of the value.
      if (Length < 0)
      {
        return RenderObject.Text.Substring(FirstCharIndex);
      }
      else
      {
        return RenderObject.Text.Substring(FirstCharIndex, Length);
      }
    }

    /// <summary>
    /// The element this object renders.
    /// </summary>
    public new RenderValue RenderObject
    {
      get
      {
        return (RenderValue)base.RenderObject;
      }
    }

  }

}
