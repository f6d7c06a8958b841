using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System;
using C1.Win.Themes.Shared;

namespace C1.Win.C1ScrollBar.Style
{
  /// <summary>
  /// Provides default visual attributes of the scroll bar.
  /// </summary>
  /// <remarks>
  /// <para>The properties of <b>ScrollBarStyle</b> are only values of
  /// attributes. They do not have any logic. Each instance of
  /// <see cref="C1ScrollBar"/> has a <b>Style</b>
  /// that it uses by default.</para>
  /// <para><b>ScrollBarStyle</b> contains the following properties:
  /// <see cref="ConstSet"/>, <see cref="BrushSet"/>,
  /// <see cref="ColorSet"/>, <see cref="GlyphSet"/>, and
  /// <see cref="StyleChanged"/> event.</para>
  /// <para>The <see cref="BeginUpdate">BeginUpdate</see> and
  /// <see cref="EndUpdate">EndUpdate</see> methods can delay the firing of
  /// <b>StyleChanged</b> to group multiple styles' changes.</para>
  /// </remarks>
  public class ScrollBarStyle : IDisposable
  {
    #region fields
    private StyleConstSet _constSet;
    private StyleBrushSet _brushSet;
    private StyleColorSet _colorSet;
    private StyleGlyphSet _glyphSet;
    /// <summary>
    /// Nesting depth of BeginUpdate calls. StyleChanged is raised only while it is zero.
    /// </summary>
    private int _updating;
    #endregion fields

    #region constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="ScrollBarStyle"/> class.
    /// </summary>
    public ScrollBarStyle()
    {
      _constSet = new StyleConstSet(this);
      _brushSet = new StyleBrushSet(this);
      _colorSet = new StyleColorSet(this);
      _glyphSet = new StyleGlyphSet(this);
      // This runs inside BeginUpdate and EndUpdate, so it raises at most one StyleChanged. In the
      // constructor no handler can be attached yet.
      this.Refresh();
    }

    /// <summary>
    /// Releases the resources used by this <see cref="ScrollBarStyle"/>.
    /// </summary>
    public void Dispose()
    {
      // A counter this large practically never returns to zero through EndUpdate, so later setters
      // raise no StyleChanged. The resets below raise nothing themselves.
      _updating = 1000000;
      _brushSet.ResetBrushes();
      _colorSet.ResetColors();
      _glyphSet.ResetGlyphs();
    }
    #endregion constructor

    #region properties

    /// <summary>
    /// Gets a collection of constant styles.
    /// </summary>
    /// <value>A <see cref="StyleConstSet"/> containing the constant styles.</value>
    public StyleConstSet ConstSet
    {
      get { return _constSet; }
    }

    /// <summary>
    /// Gets a collection of brushes.
    /// </summary>
    /// <value>A <see cref="StyleBrushSet"/> containing the brushes.</value>
    public StyleBrushSet BrushSet
    {
      get { return _brushSet; }
    }

    /// <summary>
    /// Gets a collection of colors.
    /// </summary>
    /// <value>A <see cref="StyleColorSet"/> containing the colors.</value>
    public StyleColorSet ColorSet
    {
      get { return _colorSet; }
    }

    /// <summary>
    /// Gets a collection of glyphs.
    /// </summary>
    /// <value>A <see cref="StyleGlyphSet"/> containing the glyphs.</value>
    public StyleGlyphSet GlyphSet
    {
      get { return _glyphSet; }
    }
    #endregion properties

    #region events
    /// <summary>
    /// Occurs when any of the styles has changed. 
    /// </summary>
    public event EventHandler StyleChanged;
    #endregion events

    #region update control
    /// <summary>
    /// Delays firing the <see cref="StyleChanged"/> event when styles are changed.
    /// </summary>
    /// <remarks>
    /// You can call this method when you are changing many styles.
    /// Eventually you need to call the <see cref="EndUpdate"/> method.
    /// </remarks>
    public void BeginUpdate()
    {
      _updating++;
    }
    /// <summary>
    /// Allows style changing to fire the <see cref="StyleChanged"/> event.
    /// </summary>
    public void EndUpdate()
    {
      // Nested calls only unwind the counter. The outermost EndUpdate raises one StyleChanged,
      // even when nothing changed. An extra EndUpdate at zero does nothing.
      if (_updating > 1)
      {
        _updating--;
      }
      else if (_updating != 0)
      {
        _updating = 0;
        this.RaiseStyleChanged();
      }
    }
    /// <summary>
    /// Raises the <see cref="StyleChanged"/> event.
    /// </summary>
    internal void RaiseStyleChanged()
    {
      if (_updating == 0 && StyleChanged != null)
      {
        StyleChanged(this, EventArgs.Empty);
      }
    }
    #endregion update control

    #region defaults
    /// <summary>
    /// Applies the default style attributes.
    /// </summary>
    /// <remarks>
    /// You can reset to the initial styles by calling this method.
    /// </remarks>
    public void Refresh()
    {
      // This batches the notices from the many setters below into the single event raised by
      // EndUpdate.
      this.BeginUpdate();
      ApplyDefaultConsts();
      ApplyDefaultBrushes();
      ApplyDefaultColors();
      ApplyDefaultGlyphs();
      this.EndUpdate();
    }
    private void ApplyDefaultConsts()
    {
      // Everything is cleared to zero first, so any StyleConst not assigned below stays 0.
      _constSet.ResetValues();

      _constSet[StyleConst.ButtonSize] = 16;
      _constSet[StyleConst.MinThumbSize] = 18;
      _constSet[StyleConst.ThumbPaddingAlong] = 0;
      _constSet[StyleConst.ThumbPaddingAside] = 0;
      _constSet[StyleConst.MarginAlong] = 0;
      _constSet[StyleConst.MarginInner] = 1;
      _constSet[StyleConst.MarginOuter] = 1;

      _constSet[StyleConst.ArrowScrollInterval] = 50;
      _constSet[StyleConst.TrackScrollInterval] = 50;
      _constSet[StyleConst.FirstScrollDelay] = 500;
      _constSet[StyleConst.AnimationDuration] = 250;
    }
    private void ApplyDefaultBrushes()
    {
      // Each reset empties its slots first, so a later SetColor with Color.Empty is a no-op and
      // that slot yields no brush.
      _brushSet.ResetBrushes();
      Color back = Color.FromArgb(240, 240, 240);
      Color white = Color.White;
      Color trackN = Color.FromArgb(205, 205, 205);
      Color thumbH = Color.FromArgb(192, 192, 192);
      Color thumbP = Color.FromArgb(166, 166, 166);
      Color arrowDark = Color.FromArgb(96, 96, 96);
      Color btnHot = Color.FromArgb(218, 218, 218);
      Color btnPress = Color.FromArgb(96, 96, 96);
      Color nocolor = Color.Empty;

      _brushSet.SetColor(StyleBrush.HBackground, back);
      _brushSet.SetColor(StyleBrush.VBackground, back);
      _brushSet.SetColor(StyleBrush.HMarginInner, white);
      _brushSet.SetColor(StyleBrush.VMarginInner, white);

      _brushSet.SetColor(StyleBrush.HButtonNormal, nocolor);
      _brushSet.SetColor(StyleBrush.VButtonNormal, nocolor);
      _brushSet.SetColor(StyleBrush.HButtonHot, btnHot);
      _brushSet.SetColor(StyleBrush.VButtonHot, btnHot);
      _brushSet.SetColor(StyleBrush.HButtonPressed, btnPress);
      _brushSet.SetColor(StyleBrush.VButtonPressed, btnPress);
      _brushSet.SetColor(StyleBrush.HButtonDisabled, nocolor);
      _brushSet.SetColor(StyleBrush.VButtonDisabled, nocolor);
      _brushSet.SetColor(StyleBrush.HButtonHover, nocolor);
      _brushSet.SetColor(StyleBrush.VButtonHover, nocolor);

      _brushSet.SetColor(StyleBrush.HThumbNormal, trackN);
      _brushSet.SetColor(StyleBrush.VThumbNormal, trackN);
      _brushSet.SetColor(StyleBrush.HThumbHot, thumbP);
      _brushSet.SetColor(StyleBrush.VThumbHot, thumbP);
      _brushSet.SetColor(StyleBrush.HThumbPressed, arrowDark);
      _brushSet.SetColor(StyleBrush.VThumbPressed, arrowDark);
      _brushSet.SetColor(StyleBrush.HThumbHover, thumbH);
      _brushSet.SetColor(StyleBrush.VThumbHover, thumbH);

      _brushSet.SetColor(StyleBrush.HTrackNormal, nocolor);
      _brushSet.SetColor(StyleBrush.VTrackNormal, nocolor);
      _brushSet.SetColor(StyleBrush.HTrackHot, nocolor);
      _brushSet.SetColor(StyleBrush.VTrackHot, nocolor);
      _brushSet.SetColor(StyleBrush.HTrackPressed, nocolor);
      _brushSet.SetColor(StyleBrush.VTrackPressed, nocolor);
      _brushSet.SetColor(StyleBrush.HTrackDisabled, nocolor);
      _brushSet.SetColor(StyleBrush.VTrackDisabled, nocolor);
      _brushSet.SetColor(StyleBrush.HTrackHover, nocolor);
      _brushSet.SetColor(StyleBrush.VTrackHover, nocolor);
    }
    private void ApplyDefaultColors()
    {
      // An Empty color makes GetPen and GetBrush return null for that aspect.
      _colorSet.ResetColors();
      Color arrowNormal = Color.FromArgb(96, 96, 96);
      Color arrowHot = Color.White;
      Color arrowDis = Color.FromArgb(191, 191, 191);
      Color arrowHover = Color.FromArgb(32, 32, 32);
      Color gripN = Color.FromArgb(121, 121, 121);
      Color gripP = Color.FromArgb(48, 48, 48);
      Color gripPress = Color.White;
      Color nocolor = Color.Empty;

      _colorSet[StyleColor.ArrowGlyphNormal] = arrowNormal;
      _colorSet[StyleColor.ArrowGlyphHot] = arrowHover;
      _colorSet[StyleColor.ArrowGlyphPressed] = arrowHot;
      _colorSet[StyleColor.ArrowGlyphDisabled] = arrowDis;
      _colorSet[StyleColor.ArrowGlyphHover] = arrowNormal;

      _colorSet[StyleColor.ButtonBorderNormal] = nocolor;
      _colorSet[StyleColor.ButtonBorderHot] = nocolor;
      _colorSet[StyleColor.ButtonBorderPressed] = nocolor;
      _colorSet[StyleColor.ButtonBorderDisabled] = nocolor;
      _colorSet[StyleColor.ButtonBorderHover] = nocolor;

      _colorSet[StyleColor.ButtonCornerNormal] = nocolor;
      _colorSet[StyleColor.ButtonCornerHot] = nocolor;
      _colorSet[StyleColor.ButtonCornerPressed] = nocolor;
      _colorSet[StyleColor.ButtonCornerDisabled] = nocolor;
      _colorSet[StyleColor.ButtonCornerHover] = nocolor;

      _colorSet[StyleColor.ThumbBorderNormal] = nocolor;
      _colorSet[StyleColor.ThumbBorderHot] = nocolor;
      _colorSet[StyleColor.ThumbBorderPressed] = nocolor;
      _colorSet[StyleColor.ThumbBorderHover] = nocolor;

      _colorSet[StyleColor.ThumbCornerNormal] = nocolor;
      _colorSet[StyleColor.ThumbCornerHot] = nocolor;
      _colorSet[StyleColor.ThumbCornerPressed] = nocolor;
      _colorSet[StyleColor.ThumbCornerHover] = nocolor;

      _colorSet[StyleColor.ThumbGripNormal] = gripN;
      _colorSet[StyleColor.ThumbGripHot] = gripP;
      _colorSet[StyleColor.ThumbGripPressed] = gripPress;
      _colorSet[StyleColor.ThumbGripHover] = gripN;

    }
    private void ApplyDefaultGlyphs()
    {
      _glyphSet.ResetGlyphs();
      string strArrowDown =
        "iVBORw0KGgoAAAANSUhEUgAAAAkAAAAICAIAAACkr0LiAAAABGdBTUEAALGPC/xhBQAAAAlwSFlzAAAOvgAADr4B6kKxwAAAABh0RVh0U29mdHdhcmUAcGFpbnQubmV0IDQuMC42/Ixj3wAAADdJREFUGFd1jEEOACAIw/j/pydIMSixF5YCM/0xh3gTiwRRYA/o54M0c1yOEmQOB93LmZu+kLQATO2GepIILHMAAAAASUVORK5CYII=";
      string strArrowLeft =
        "iVBORw0KGgoAAAANSUhEUgAAAAgAAAAJCAIAAACAMfp5AAAABGdBTUEAALGPC/xhBQAAAAlwSFlzAAAOvgAADr4B6kKxwAAAABh0RVh0U29mdHdhcmUAcGFpbnQubmV0IDQuMC42/Ixj3wAAADpJREFUGFd1y8ENAEAIAkH7b9pDFxI/Nx8FY/VRMTuVuNt2okcQZb+CCq7ERfw/PIIoZwtHBnzRrfsB2TeGeg4uqtIAAAAASUVORK5CYII=";
      string strArrowRight =
        "iVBORw0KGgoAAAANSUhEUgAAAAgAAAAJCAIAAACAMfp5AAAABGdBTUEAALGPC/xhBQAAAAlwSFlzAAAOvgAADr4B6kKxwAAAABh0RVh0U29mdHdhcmUAcGFpbnQubmV0IDQuMC42/Ixj3wAAADtJREFUGFddjUESADAExPz/09st0VG5YDMISdG4fzBghhtdw1ilwKT7hMEYgoRobZCtH2TjQG41FV2kA1+/hnrDgyTyAAAAAElFTkSuQmCC";
      string strArrowUp =
        "iVBORw0KGgoAAAANSUhEUgAAAAkAAAAICAIAAACkr0LiAAAABGdBTUEAALGPC/xhBQAAAAlwSFlzAAAOvgAADr4B6kKxwAAAABh0RVh0U29mdHdhcmUAcGFpbnQubmV0IDQuMC42/Ixj3wAAADRJREFUGFd1ijESACAIw/r/T1fUwMFAFmyi3JDm5L7wYVdDJ8getjd/A3aBTrABYrKGi30AZY6GejqqMUoAAAAASUVORK5CYII=";
      // The glyphs are passed with owns set, so this set disposes them when they are replaced or
      // reset.
      _glyphSet.Update(StyleGlyph.ArrowLeft, GetImage(strArrowLeft), true);
      _glyphSet.Update(StyleGlyph.ArrowRight, GetImage(strArrowRight), true);
      _glyphSet.Update(StyleGlyph.ArrowUp, GetImage(strArrowUp), true);
      _glyphSet.Update(StyleGlyph.ArrowDown, GetImage(strArrowDown), true);

      string strHGrip =
        "iVBORw0KGgoAAAANSUhEUgAAAAoAAAAJCAIAAACExCpEAAAABGdBTUEAALGPC/xhBQAAAAlwSFlzAAAOuwAADrsBx/jUNgAAABh0RVh0U29mdHdhcmUAcGFpbnQubmV0IDQuMC42/Ixj3wAAABdJREFUKFNjAIIFCxb8BwNM9siUXrAAAO94njXuNqKFAAAAAElFTkSuQmCC";
      string strVGrip =
        "iVBORw0KGgoAAAANSUhEUgAAAAkAAAAKCAIAAADpZ+PpAAAABGdBTUEAALGPC/xhBQAAAAlwSFlzAAAOuwAADrsBx/jUNgAAABh0RVh0U29mdHdhcmUAcGFpbnQubmV0IDQuMC42/Ixj3wAAAB5JREFUKFNjwAcW4AYM/3EDvHL4ANRsbIC+9i1YAADFpZ41SsoYdAAAAABJRU5ErkJggg==";
      _glyphSet.Update(StyleGlyph.HThumbGrip, GetImage(strHGrip), true);
      _glyphSet.Update(StyleGlyph.VThumbGrip, GetImage(strVGrip), true);
    }
    /// <summary>
    /// Decodes a base64 image into a new image that the caller then owns.
    /// </summary>
    private static Image GetImage(string base64)
    {
      return C1.Framework.ResourceLoader.DecodeImage(base64);
    }
    #endregion defaults
  }

  #region StyleConstSet
  /// <summary>
  /// Represents a set of the constant style attributes.
  /// </summary>
  public class StyleConstSet
  {
    #region fields
    private static String[] _constantNames;
    private static int _numConstants;

    private ScrollBarStyle _style;
    private int[] _constants;
    #endregion fields

    #region static
    /// <summary>
    /// The arrays are sized by member count and indexed by the enum value, so values must run from
    /// 0 to count-1. Any other value throws IndexOutOfRangeException.
    /// </summary>
    static StyleConstSet()
    {
      _constantNames = Enum.GetNames(typeof(StyleConst));
      _numConstants = _constantNames.Length;
    }
    #endregion static

    #region constructor
    internal StyleConstSet(ScrollBarStyle style)
    {
      _style = style;
      _constants = new int[_numConstants];
    }
    #endregion constructor

    #region properties
    /// <summary>
    /// Gets or sets a number pointed to by a member of the StyleConst enum.
    /// </summary>
    /// <param name="styleConst">One of the <see cref="StyleConst"/> values.</param>
    /// <value>The specified constant value.</value>
    public int this[StyleConst styleConst]
    {
      get { return _constants[(int)styleConst]; }
      set
      {
        // Negative values are stored as 0. Writes to the member with value 0 are ignored, so it
        // always reads 0.
        int i = (int)styleConst;
        // Ensure not negative
        if (value < 0) value = 0;

        // Change styles
        if (_constants[i] != value && i > 0)
        {
          _constants[i] = value;
          _style.RaiseStyleChanged();
        }
      }
    }
    #endregion properties

    #region methods
    internal void ResetValues()
    {
      Array.Clear(_constants, 0, _numConstants);
    }
    #endregion methods
  }
  #endregion StyleConstSet

  #region StyleBrushSet
  /// <summary>
  /// Represents a set of the brush style attributes.
  /// </summary>
  /// <remarks>
  /// You can change any brush either by setting the color
  /// or setting the <see cref="Brush"/> object itself.
  /// If a brush other than a <see cref="SolidBrush"/> is set, then
  /// the color is set to Empty.
  /// </remarks>
  public class StyleBrushSet
  {
    #region fields
    private static String[] _brushNames;
    private static int _numBrushes;

    private ScrollBarStyle _style;
    private Color[] _colors;
    /// <summary>
    /// Each slot is fed by one source: an assigned or cached brush, a color, or a BackgroundValue.
    /// Every setter clears the sources it replaces.
    /// </summary>
    private BackgroundValue[] _commonBrushes;
    private Brush[] _brushes;
    #endregion fields

    #region static
    static StyleBrushSet()
    {
      _brushNames = Enum.GetNames(typeof(StyleBrush));
      _numBrushes = _brushNames.Length;
    }
    #endregion static

    #region constructor
    internal StyleBrushSet(ScrollBarStyle style)
    {
      _style = style;
      _colors = new Color[_numBrushes];
      _commonBrushes = new BackgroundValue[_numBrushes];
      _brushes = new Brush[_numBrushes];
    }
    #endregion constructor

    #region color
    /// <summary>
    /// Gets the <see cref="Color"/> of the style <see cref="Brush"/> attribute.
    /// </summary>
    /// <param name="styleBrush">One of the <see cref="StyleBrush"/> values.</param>
    /// <returns>The color of the brush; or <b>Color.Empty</b> if it's null or another brush type.</returns>
    public Color GetColor(StyleBrush styleBrush)
    {
      return _colors[(int)styleBrush];
    }
    /// <summary>
    /// Sets a <see cref="Brush"/> attribute to be a <see cref="SolidBrush"/> of the given <see cref="Color"/>.
    /// </summary>
    /// <param name="styleBrush">One of the <see cref="StyleBrush"/> values.</param>
    /// <param name="color">The new <see cref="Color"/> of the given brush; Color.Empty if <b>null</b> brush.</param>
    public void SetColor(StyleBrush styleBrush, Color color)
    {
      // The same color, or a write to slot 0, changes nothing and raises no event. Otherwise the
      // cached brush is disposed, including one given to SetBrush, so a brush returned earlier
      // must not be kept.
      int i = (int)styleBrush;

      // Change styles
      if (_colors[i] != color && i > 0)
      {
        // Set the new color
        _colors[i] = color;
        _commonBrushes[i] = null;

        // Clear the color designated brush
        Brush oldBrush = _brushes[i];
        if (oldBrush != null)
        {
          _brushes[i] = null;
          oldBrush.Dispose();
        }

        // Invalidate
        _style.RaiseStyleChanged();
      }
    }

    #endregion color

    #region brush
    /// <summary>
    /// Sets a <see cref="Brush"/> attribute to a specific <see cref="Brush"/> object.
    /// It overrides it.
    /// </summary>
    /// <param name="styleBrush">One of the <see cref="StyleBrush"/> values.</param>
    /// <param name="brush">A <see cref="Brush"/> object.</param>
    public void SetBrush(StyleBrush styleBrush, Brush brush)
    {
      // The set takes ownership of the brush. It is disposed when replaced, when reset, or when
      // SetColor or SetBrushSource changes the slot. Passing the same instance does nothing, and
      // null leaves the slot empty.
      int i = (int)styleBrush;
      Brush oldBrush = _brushes[i];

      // Change styles
      if (oldBrush != brush && i > 0)
      {
        // Set the new color
        SolidBrush solidBrush = brush as SolidBrush;
        // Only a SolidBrush reports a color. Any other brush type makes GetColor return
        // Color.Empty.
        _colors[i] = (solidBrush != null) ? solidBrush.Color : Color.Empty;
        _commonBrushes[i] = null;
        _brushes[i] = brush;

        // Dispose the previous brush once no other slot holds it
        if (oldBrush != null && Array.IndexOf(_brushes, oldBrush) < 0)
        {
          oldBrush.Dispose();
        }

        // Invalidate
        _style.RaiseStyleChanged();
      }
    }
    #endregion brush

    #region common brush
    /// <summary>
    /// Sets a brush attribute to a <see cref="BackgroundValue"/> that creates the brush on demand.
    /// It overrides it.
    /// </summary>
    /// <param name="styleBrush">One of the <see cref="StyleBrush"/> values.</param>
    /// <param name="commonBrush">A <see cref="BackgroundValue"/>.</param>
    internal void SetBrushSource(StyleBrush styleBrush, BackgroundValue commonBrush)
    {
      int i = (int)styleBrush;
      // An equal source is a no-op. Otherwise the color and the cached brush are dropped so that
      // GetBrush reaches the new source.
      bool isDiff = !BackgroundValue.Equals(_commonBrushes[i], commonBrush);

      // Change styles
      if (isDiff)
      {
        // Set the new color
        _colors[i] = Color.Empty;
        Brush brush = _brushes[i];
        if (brush != null)
        {
          _brushes[i] = null;
          brush.Dispose();
        }
        _commonBrushes[i] = commonBrush;

        // Invalidate
        _style.RaiseStyleChanged();
      }
    }
    #endregion common brush

    #region getter
    /// <summary>
    /// Works with any type of style <see cref="Brush"/>.
    /// Retrieves a <see cref="Brush"/> which can be a <see cref="SolidBrush"/>
    /// or a brush created for the given rectangle.
    /// The returned brush can be <b>null</b> if the style brush is not defined.
    /// </summary>
    /// <param name="styleBrush">One of the <see cref="StyleBrush"/> values.</param>
    /// <param name="brushRect">The target brush rectangle size.</param>
    /// <returns>The <see cref="Brush"/> given by the style brush shape. It can be <b>null</b>.</returns>
    public Brush GetBrush(StyleBrush styleBrush, Rectangle brushRect)
    {
      // Lookup order: assigned or cached brush, then color, then BackgroundValue. Null is returned
      // when none is set.
      int i = (int)styleBrush;
      Brush brush = _brushes[i];
      if (brush != null)
      {
        return brush;
      }

      Color color = _colors[i];
      if (!color.IsEmpty)
      {
        // The SolidBrush is created once and cached until the slot changes.
        brush = new SolidBrush(color);
        _brushes[i] = brush;
        return brush;
      }

      BackgroundValue commonBrush = _commonBrushes[i];
      if (commonBrush != null)
      {
        // Rectangle-aligned brushes are built on every call and not cached, so the set keeps no
        // reference to them.
        if (commonBrush.RectangleAligned)
        {
          // The rectangle grows by 1 on each side, so (10, 10, 20, 5) becomes (9, 9, 22, 7).
          brushRect.Inflate(1, 1);
          return commonBrush.CreateBrush(brushRect);
        }
        else
        {
          // A source that is not aligned is built once without a rectangle and cached like a solid
          // brush.
          brush = commonBrush.CreateBrush(Rectangle.Empty);
          _brushes[i] = brush;
          return brush;
        }
      }
      return null;
    }
    #endregion getter

    #region methods
    internal void ResetBrushes()
    {
      // The loop starts at 1 because slot 0 is never written. No StyleChanged is raised here.
      for (int i = 1; i < _numBrushes; i++)
      {
        _colors[i] = Color.Empty;
        _commonBrushes[i] = null;
        Brush brush = _brushes[i];
        if (brush != null)
        {
          _brushes[i] = null;
          brush.Dispose();
        }
      }
    }
    #endregion methods
  }
  #endregion StyleBrushSet

  #region StyleColorSet
  /// <summary>
  /// Represents a set of the color style attributes.
  /// </summary>
  public class StyleColorSet
  {
    #region fields
    private static String[] _colorNames;
    private static int _numColors;

    private ScrollBarStyle _style;
    private Color[] _colors;
    private Brush[] _brushes;
    /// <summary>
    /// Pens and brushes are created on first request per color and disposed when that color changes
    /// or is reset.
    /// </summary>
    private Pen[] _pens;
    #endregion fields

    #region static
    static StyleColorSet()
    {
      _colorNames = Enum.GetNames(typeof(StyleColor));
      _numColors = _colorNames.Length;
    }
    #endregion static

    #region constructor
    internal StyleColorSet(ScrollBarStyle style)
    {
      _style = style;
      _colors = new Color[_numColors];
      _brushes = new Brush[_numColors];
      _pens = new Pen[_numColors];
    }
    #endregion constructor

    #region properties

    #region color
    /// <summary>
    /// Gets or sets the <see cref="Color"/> of a style aspect
    /// given by a member of the <see cref="StyleColor"/> enum.
    /// </summary>
    /// <param name="styleColor">One of the <see cref="StyleColor"/> values.</param>
    /// <value>The color for the specified aspect.</value>
    public Color this[StyleColor styleColor]
    {
      get { return _colors[(int)styleColor]; }
      set
      {
        // Changing a color disposes its cached pen and brush, so callers must not keep them across
        // a change. Slot 0 is ignored.
        int i = (int)styleColor;

        // Change styles
        if (_colors[i] != value && i > 0)
        {
          _colors[i] = value;
          Brush brush = _brushes[i];
          if (brush != null)
          {
            _brushes[i] = null;
            brush.Dispose();
          }
          Pen pen = _pens[i];
          if (pen != null)
          {
            _pens[i] = null;
            pen.Dispose();
          }


          // Invalidate 
          _style.RaiseStyleChanged();
        }
      }
    }
    #endregion color

    #region pen

    /// <summary>
    /// Retrieves a <see cref="Pen"/> of the given color.
    /// </summary>
    /// <remarks>
    /// If the color is empty, <b>null</b> is returned.
    /// The returned pen is cached by the set and should not be disposed.
    /// </remarks>
    /// <param name="styleColor">One of the <see cref="StyleColor"/> values.</param>
    /// <returns>A Pen object which has the given color.</returns>
    public Pen GetPen(StyleColor styleColor)
    {
      int i = (int)styleColor;
      Pen pen = _pens[i];
      // An empty color returns null and caches nothing, so the next call checks the color again.
      if (pen == null)
      {
        Color color = _colors[i];
        if (!color.IsEmpty)
        {
          pen = new Pen(color);
          _pens[i] = pen;
        }
      }
      return pen;
    }
    #endregion pen

    #region brush

    /// <summary>
    /// Retrieves a <see cref="SolidBrush"/> based on a given <see cref="Color"/>.
    /// </summary>
    /// <remarks>
    /// If the color is empty, <b>null</b> is returned.
    /// The returned brush is cached by the set and should not be disposed.
    /// </remarks>
    /// <param name="styleColor">One of the <see cref="StyleColor"/> values.</param>
    /// <returns>A Brush which is a SolidBrush of the given color.</returns>
    public Brush GetBrush(StyleColor styleColor)
    {
      int i = (int)styleColor;
      Brush brush = _brushes[i];
      if (brush == null)
      {
        Color color = _colors[i];
        if (!color.IsEmpty)
        {
          brush = new SolidBrush(color);
          _brushes[i] = brush;
        }
      }
      return brush;
    }
    #endregion brush

    #endregion properties

    #region methods
    internal void ResetColors()
    {
      for (int i = 1; i < _numColors; i++)
      {
        _colors[i] = Color.Empty;
        Brush brush = _brushes[i];
        if (brush != null)
        {
          _brushes[i] = null;
          brush.Dispose();
        }
        Pen pen = _pens[i];
        if (pen != null)
        {
          _pens[i] = null;
          pen.Dispose();
        }
      }
    }
    #endregion methods
  }
  #endregion StyleColorSet;

  #region StyleGlyphSet
  /// <summary>
  /// Represents a set of the glyph style attributes.
  /// </summary>
  public class StyleGlyphSet
  {
    #region fields
    private static String[] _glyphNames;
    private static int _numGlyphs;

    private ScrollBarStyle _style;
    private Image[] _glyphs;
    /// <summary>
    /// One bit per glyph that records whether this set disposes the image.
    /// </summary>
    private BitArray _ownGlyphs;
    /// <summary>
    /// Per-glyph mask built by GetData on the first GetColored call. It is dropped when the glyph
    /// changes.
    /// </summary>
    private int[][] _data;
    /// <summary>
    /// The image size recorded at the same time as the mask in _data.
    /// </summary>
    private Size[] _sizes;

    // Colored
    private Dictionary<int, Image> _coloredMap = 
      new Dictionary<int, Image>();
    #endregion fields

    #region static
    static StyleGlyphSet()
    {
      _glyphNames = Enum.GetNames(typeof(StyleGlyph));
      _numGlyphs = _glyphNames.Length;
    }
    #endregion static

    #region constructor
    internal StyleGlyphSet(ScrollBarStyle style)
    {
      _style = style;
      _glyphs = new Image[_numGlyphs];
      _ownGlyphs = new BitArray(_numGlyphs, false);
      _data = new int[_numGlyphs][];
      _sizes = new Size[_numGlyphs];
    }
    #endregion constructor

    #region getter
    /// <summary>
    /// Retrieves a style attribute <see cref="Image"/>.
    /// </summary>
    /// <param name="styleGlyph">One of the <see cref="StyleGlyph"/> values.</param>
    /// <returns>An <see cref="Image"/>. It may be null.</returns>
    public Image this[StyleGlyph styleGlyph]
    {
      get { return _glyphs[(int)styleGlyph]; }
    }
    #endregion getter

    #region Update
    /// <summary>
    /// Sets a style attribute <see cref="Image"/> (any type of valid image).
    /// </summary>
    /// <remarks>
    /// The <paramref name="owns"/> parameter designates whether the image should be disposed when
    /// it is replaced or the Style object is disposed.
    /// </remarks>
    /// <param name="styleGlyph">One of the <see cref="StyleGlyph"/> values.</param>
    /// <param name="img">An <see cref="Image"/> object.</param>
    /// <param name="owns">Whether the <see cref="Image"/> should be disposed by this set.</param>
    public void Update(StyleGlyph styleGlyph, Image img, bool owns)
    {
      int i = (int)styleGlyph;
      if (i > 0)
      {
        Image oldImg = _glyphs[i];
        // This is read before the flag is overwritten, so the old image is disposed only if the
        // set owned it. Ownership is never recorded for a null image.
        bool oldOwner = _ownGlyphs[i];

        // Notify owner
        _ownGlyphs[i] = owns && img != null;
        // Passing the same image updates only the ownership flag and raises no event.
        if (oldImg != img)
        {
          // Reset image
          _glyphs[i] = img;
          // All colored images are dropped and disposed, not only this glyph's, so images from
          // GetColored must not be kept across a glyph change.
          if (_coloredMap.Count > 0)
          {
            ClearColoredMap();
          }

          _data[i] = null;
          if (oldOwner)
          {
            oldImg.Dispose();
          }

          _style.RaiseStyleChanged();
        }
      }
    }
    #endregion Update

    #region GetColored
    /// <summary>
    /// Retrieves a generated colored <see cref="Image"/> out of an existing grayscale icon
    /// the user specifies with a pattern for the color coded as ARGB (8-bit alpha value and 
    /// 8-bit values for Red, Green and Blue components).
    /// </summary>
    /// <param name="styleGlyph">One of the <see cref="StyleGlyph"/> values.</param>
    /// <param name="foreColor">The resulting color for the glyph.</param>
    /// <returns>A colored <see cref="Image"/>.</returns>
    public Image GetColored(StyleGlyph styleGlyph, Color foreColor)
    {
      // Get out of here if zero-color
      if (foreColor.IsEmpty)
      {
        // An empty color yields null and caches nothing.
        return null;
      }

      // Compute new ARGB value key
      int i = (int)styleGlyph;
      // The alpha of foreColor is dropped because the glyph mask supplies alpha. The key puts the
      // glyph value in the top byte and the RGB below it, so glyph 3 with (96, 96, 96) gives
      // 0x03606060. Keys stay distinct only for glyph values from 0 to 255.
      int fcARGB = foreColor.ToArgb() & 0x00FFFFFF;
      int key = (i << 24) | fcARGB;

      // Look in dictionary
      Image newImg;
      if (!_coloredMap.TryGetValue(key, out newImg))
      {
        // Get image
        Image image = _glyphs[i];
        // When no glyph is set, null is returned and nothing is cached.
        if (image != null)
        {
          // Convert image to array
          int[] data = _data[i];
          if (data == null)
          {
            int w = image.Width;
            int h = image.Height;
            _sizes[i] = new Size(w, h);
            data = GetData(image, w, h);
            _data[i] = data;
          }

          // Generate colored image from new pattern
          newImg = GetColored(data, fcARGB, _sizes[i]);

          // Save image to dictionary
          _coloredMap.Add(key, newImg);
        }
      }
      // The returned image is cached and disposed by this set on Update or reset, so callers must
      // not dispose it.
      return newImg;
    }
    #endregion GetColored

    #region GetSize
    /// <summary>
    /// Retrieves the size of a style attribute image.
    /// </summary>
    /// <remarks>
    /// Returns the cached size if the image was already converted, the image size otherwise,
    /// or <b>Size.Empty</b> if there is no image.
    /// </remarks>
    /// <param name="styleGlyph">One of the <see cref="StyleGlyph"/> values.</param>
    /// <returns>A <see cref="Size"/>.</returns>
    public Size GetSize(StyleGlyph styleGlyph)
    {
      int i = (int)styleGlyph;
      // Once a mask exists, the size recorded with it is returned, not the current image size.
      if (_data[i] != null)
      {
        return _sizes[i];
      }
      Image img = _glyphs[i];
      if (img != null)
      {
        return new Size(img.Width, img.Height);
      }
      else
      {
        return Size.Empty;
      }
    }
    #endregion GetSize

    #region methods
    internal void ResetGlyphs()
    {
      // Colored images are released first, then the glyphs. Only owned images are disposed. No
      // event is raised.
      if (_coloredMap.Count > 0)
      {
        ClearColoredMap();
      }
      for (int i = 1; i < _numGlyphs; i++)
      {
        _data[i] = null;
        Image image = _glyphs[i];
        _glyphs[i] = null;
        if (_ownGlyphs[i])
        {
          image.Dispose();
        }
      }
      _ownGlyphs.SetAll(false);
    }
    private void ClearColoredMap()
    {
      foreach (KeyValuePair<int, Image> kp in _coloredMap)
      {
        if (kp.Value != null)
        {
          kp.Value.Dispose();
        }
      }
      _coloredMap.Clear();
    }
    private static int[] GetData(Image image, int width, int height)
    {
      int size = width * height;
      int[] data = new int[size];

      // Redrawing into a 32bpp ARGB bitmap gives one int per pixel whatever the source format.
      // Passing the width and height draws at pixel size regardless of the image resolution.
      Bitmap src = new Bitmap(width, height, PixelFormat.Format32bppArgb);
      using (Graphics g = Graphics.FromImage(src))
      {
        g.DrawImage(image, 0, 0, width, height);
      }
      BitmapData srcData = src.LockBits(new Rectangle(0, 0, width, height),
        ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
      // At 32 bits per pixel the rows carry no padding, so one flat copy of width*height ints
      // covers the whole image.
      Marshal.Copy(srcData.Scan0, data, 0, size);
      src.UnlockBits(srcData);
      src.Dispose();

      // Convert image to grayscale mask
      for (int i = 0; i < size; i++)
      {
        // The top byte becomes 255 minus red, and the lower bytes are overwritten later by
        // GetColored. An opaque black pixel 0xFF000000 gives 0xFFFFFF00, which is opaque. White
        // 0xFFFFFFFF gives 0, which is transparent.
        data[i] = ~data[i] << 8;
      }

      return data;
    }
    private static Image GetColored(int[] data, int argbColor, Size size)
    {
      int copyLen = size.Width * size.Height;

      // Apply to alpha mask
      for (int i = 0; i < copyLen; i++)
      {
        // The cached mask is rewritten in place. Later calls read only its top byte, which stays
        // unchanged. 0xFFFFFF00 with color 0x606060 becomes 0xFF606060.
        data[i] = (data[i] & unchecked((int)0xFF000000)) | argbColor;
      }

      Bitmap image = new Bitmap(size.Width, size.Height, PixelFormat.Format32bppArgb);
      BitmapData trgData = image.LockBits(new Rectangle(0, 0, size.Width, size.Height),
        ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
      // As in GetData, 32bpp rows have no padding, so one flat copy fills the bitmap.
      Marshal.Copy(data, 0, trgData.Scan0, copyLen);
      image.UnlockBits(trgData);

      return image;
    }
    #endregion methods
  }
  #endregion StyleGlyphSet;
}
