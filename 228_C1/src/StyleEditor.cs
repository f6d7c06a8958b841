/*
 * Edits a System.Drawing.Drawing2D.Blend graphically. BlendPanel turns each position/factor pair
 * into a GradientMarker, drawn as a handle in a bottom strip for position and a handle inside the
 * gradient area whose height shows the factor. Mouse drags, double-clicks, the arrow keys and
 * Delete change the markers, and after each change UpdateBlend sorts them, rewrites the Blend's
 * arrays and raises BlendUpdated. Setting GradientBlend works the other way and rebuilds the
 * markers from the Blend. GradientMarker clamps and rounds values and maps them to pixels, and
 * BitmapResources loads the marker images from embedded resources.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

internal class BlendPanel : Control
{
  #region Fields

  /// <summary>
  /// Holds the instance passed to GradientBlend; UpdateBlend replaces that instance's Positions and
  /// Factors arrays in place.
  /// </summary>
  private Blend _blend;
  /// <summary>
  /// Kept sorted by position after every UpdateBlend; the first and last entries are the end
  /// markers, whose position can't be moved or deleted.
  /// </summary>
  private List<GradientMarker> markers = new List<GradientMarker>();

  /// <summary>
  /// Marker whose position is being dragged; at most one of this and _moveTargetFactor is set per
  /// press.
  /// </summary>
  private GradientMarker _moveTarget;
  private GradientMarker _moveTargetFactor;

  // Gradient colors
  private Color bottomColor = Color.White;
  private Color topColor = Color.Black;

  #endregion //Fields

  #region Constructor

  public BlendPanel()
  {
    // Selectable lets the panel take focus, so key editing works after a click.
    SetStyle(ControlStyles.Selectable | ControlStyles.OptimizedDoubleBuffer, true);

    Blend blend = new Blend();
    // The default blend rises from 0 to a peak of 1 at the middle and falls back to 0.
    blend.Factors = new float[] { 0.0f, 1.0f, 0.0f };
    blend.Positions = new float[] { 0.0f, 0.5f, 1.0f };
    GradientBlend = blend;
  }

  #endregion //Constructor

  #region Object Model

  /// <summary>
  /// Defines a Blend object that represents a multi-factor blend.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public Blend GradientBlend
  {
    get
    {
      return _blend;
    }
    set
    {
      // A null value becomes a two-point linear blend from factor 0 to 1, so _blend is never left
      // null by this setter.
      _blend = value ?? new Blend()
      {
        Positions = new float[] { 0.0f, 1.0f },
        Factors = new float[] { 0.0f, 1.0f },
      };

      CreateMarkers();
      OnBlendChanged(EventArgs.Empty);
    }
  }

  /// <summary>
  /// Gets/sets the color at the bottom of the gradient.
  /// </summary>
  public Color BottomColor
  {
    get
    {
      return bottomColor;
    }
    set
    {
      bottomColor = value;
      this.Invalidate();
    }
  }

  /// <summary>
  /// Gets/sets the color at the top of the gradient.
  /// </summary>
  public Color TopColor
  {
    get
    {
      return topColor;
    }
    set
    {
      topColor = value;
      this.Invalidate();
    }
  }

  /// <summary>
  /// Occurs when the Blend has changed.
  /// </summary>
  public event EventHandler BlendUpdated;

  protected virtual void OnBlendChanged(EventArgs e)
  {
    if (BlendUpdated != null)
      BlendUpdated(this, e);
  }

  #endregion //Object Model

  #region Overrides

  /// <summary>
  /// Marks the arrow keys as input keys so they reach OnKeyDown instead of moving focus.
  /// </summary>
  protected override bool IsInputKey(Keys keyData)
  {
    if (keyData == Keys.Left ||
    keyData == Keys.Right ||
    keyData == Keys.Up ||
    keyData == Keys.Down)
      return true;

    return base.IsInputKey(keyData);
  }

  /// <summary>
  /// Up and Down change the factor by 0.05, and the Factor setter clamps it, so 0.98 plus 0.05 ends
  /// at 1. Left and Right move only inner markers by 0.01, and only while the position is above
  /// 0.01 or below 0.99. Delete removes only inner markers. Any key pressed while a marker is
  /// selected repaints and rebuilds the Blend.
  /// </summary>
  protected override void OnKeyDown(KeyEventArgs e)
  {
    GradientMarker currentMarker = SelectedMarker;
    if (currentMarker != null)
    {
      int index = this.markers.IndexOf(currentMarker);
      bool isInnerMarker = index > 0 && index < this.markers.Count - 1;

      switch (e.KeyCode)
      {
        case Keys.Up:
          currentMarker.Factor += 0.05f;
          break;
        case Keys.Down:
          currentMarker.Factor -= 0.05f;
          break;
        case Keys.Left:
          if (isInnerMarker && currentMarker.Position > 0.01f)
            currentMarker.Position -= 0.01f;
          break;
        case Keys.Right:
          if (isInnerMarker && currentMarker.Position < 0.99f)
            currentMarker.Position += 0.01f;
          break;
        case Keys.Delete:
          if (isInnerMarker)
            this.markers.Remove(currentMarker);
          break;
      }
      Invalidate();
      UpdateBlend();
    }
    base.OnKeyDown(e);
  }

  /// <summary>
  /// Markers are hit-tested on X only, and the first hit in list order wins. A press inside the
  /// bottom strip, MarkerHeight pixels tall, starts a position drag, allowed only for inner
  /// markers; a press anywhere above it starts a factor drag, endpoints included. OnMouseMove is
  /// called at once so the dragged value jumps to the pointer.
  /// </summary>
  protected override void OnMouseDown(MouseEventArgs e)
  {
    if (e.Button == MouseButtons.Left)
    {
      this.Focus();
      _moveTarget = null;
      _moveTargetFactor = null;

      Rectangle rect = this.ClientRectangle;
      foreach (GradientMarker marker in this.markers)
      {
        if (marker.HitTest(e.X, rect))
        {
          if (e.Y >= rect.Bottom - GradientMarker.MarkerHeight)
          {
            int index = this.markers.IndexOf(marker);
            if (index > 0 && index < this.markers.Count - 1)
            {
              _moveTarget = marker;
            }
          }
          else
          {
            _moveTargetFactor = marker;
          }
          this.SelectedMarker = marker;
          Invalidate();
          OnMouseMove(e);
          break;
        }
      }
    }
    base.OnMouseDown(e);
  }

  protected override void OnDoubleClick(EventArgs e)
  {
    Point point = this.PointToClient(MousePosition);
    Rectangle rect = this.ClientRectangle;
    // With a 210-pixel-wide panel and 10-pixel markers, x = 105 gives (105 − 5) / 200 = 0.5; the
    // Position and Factor setters clamp anything outside 0 to 1.
    float positionPercent = (float)(point.X - GradientMarker.MarkerWidth / 2) / (float)(rect.Width - GradientMarker.MarkerWidth);
    float positionFactor = 1 - (float)point.Y / (float)(rect.Height - GradientMarker.MarkerHeight);

    GradientMarker newMarker = new GradientMarker(positionPercent, positionFactor);
    // The marker is appended at the end; UpdateBlend then sorts it into place.
    this.markers.Add(newMarker);
    this.SelectedMarker = newMarker;

    Invalidate();
    UpdateBlend();

    base.OnDoubleClick(e);
  }

  /// <summary>
  /// Acts only while the mouse is captured and a drag target is set. X is held at least
  /// MarkerWidth/2 + 3 pixels from each edge so a dragged inner marker stays clear of the ends; Y
  /// needs no clamp because the Factor setter clamps.
  /// </summary>
  protected override void OnMouseMove(MouseEventArgs e)
  {
    if (Capture)
    {
      if (_moveTarget != null || _moveTargetFactor != null)
      {
        Rectangle rect = this.ClientRectangle;

        if (_moveTarget != null)
        {
          int x = Math.Min(rect.Right - GradientMarker.MarkerWidth / 2 - 3, Math.Max(GradientMarker.MarkerWidth / 2 + 3, e.X));
          _moveTarget.SetPositionFromX(rect, x);
        }
        else if (_moveTargetFactor != null)
        {
          _moveTargetFactor.SetFactorFromY(rect, e.Y);
        }

        this.Invalidate();
        UpdateBlend();
      }
    }
    base.OnMouseMove(e);
  }

  protected override void OnMouseUp(MouseEventArgs e)
  {
    _moveTarget = null;
    _moveTargetFactor = null;
    base.OnMouseUp(e);
  }

  protected override void OnPaint(PaintEventArgs e)
  {
    Graphics g = e.Graphics;
    Rectangle rect = ClientRectangle;
    // The gradient area is inset by half a marker width on each side and leaves a MarkerHeight
    // strip at the bottom for the position handles.
    Rectangle rectWithMarkers = new Rectangle(GradientMarker.MarkerWidth / 2, 0, rect.Width - GradientMarker.MarkerWidth, rect.Height - GradientMarker.MarkerHeight);

    // Draw background gradient
    using (Brush brush = new LinearGradientBrush(rect, TopColor, BottomColor, 90.0f))
    {
      g.FillRectangle(brush, rectWithMarkers);
    }
    g.DrawRectangle(Pens.Black, rectWithMarkers);

    // Draw handles
    foreach (GradientMarker marker in this.markers)
    {
      marker.Draw(g, rect);
    }
  }

  #endregion //Overrides

  #region Implementation

  // The selected marker is the one with IsSelected == true
  private GradientMarker SelectedMarker
  {
    // Returns the first marker with IsSelected set, or null. The setter deselects all others, so a
    // value not in the list, such as null, deselects every marker.
    get
    {
      foreach (GradientMarker marker in this.markers)
      {
        if (marker.IsSelected)
          return marker;
      }
      return null;
    }
    set
    {
      foreach (GradientMarker marker in this.markers)
      {
        marker.IsSelected = (marker == value);
      }
    }
  }

  // Update the Blend object from the list of markers
  private void UpdateBlend()
  {
    // Sorting uses GradientMarker's CompareTo, so the arrays come out in ascending position order.
    // Fresh arrays are assigned because the marker count may have changed.
    this.markers.Sort();
    _blend.Positions = new float[this.markers.Count];
    _blend.Factors = new float[this.markers.Count];
    for (int i = 0; i < this.markers.Count; i++)
    {
      _blend.Positions[i] = this.markers[i].Position;
      _blend.Factors[i] = this.markers[i].Factor;
    }
    this.OnBlendChanged(EventArgs.Empty);
  }

  // Update the list of markers from the Blend object
  private void CreateMarkers()
  {
    this.markers.Clear();
    if (_blend != null)
    {
      // Factors must be at least as long as Positions, since the loop indexes both by i.
      for (int i = 0; i < _blend.Positions.Length; i++)
      {
        this.markers.Add(new GradientMarker(_blend.Positions[i], _blend.Factors[i]));
      }
    }
    else
    {
      this.markers.Add(new GradientMarker(0.0f, 0.0f));
      this.markers.Add(new GradientMarker(1.0f, 1.0f));
    }
    Invalidate();
  }

  #endregion //Implementation
}

/// <summary>
/// One stop of the blend. Position and Factor are each clamped to 0–1 and rounded to two decimals,
/// and CompareTo orders markers by Position for List.Sort.
/// </summary>
internal class GradientMarker : IComparable
{
  #region Fields

  private float position;
  private float positionFactor;
  private bool selected;

  #endregion //Fields

  #region Constructor

  public GradientMarker(float position, float positionFactor)
  {
    this.Position = position;
    this.Factor = positionFactor;
  }

  #endregion //Constructor

  #region IComparable

  int IComparable.CompareTo(object other)
  {
    // Markers at equal positions compare as 0, and List.Sort is not stable, so their relative
    // order after a sort is not fixed.
    return Math.Sign(this.Position - ((GradientMarker)other).Position);
  }

  #endregion //IComparable

  #region Object Model

  public float Position
  {
    get
    {
      return this.position;
    }
    set
    {
      // For example, 0.456 becomes 0.46, and 1.2 becomes 1.
      this.position = (float)Math.Round(Math.Max(0.0f, Math.Min(1.0f, value)), 2);
    }
  }

  public float Factor
  {
    get
    {
      return this.positionFactor;
    }
    set
    {
      this.positionFactor = (float)Math.Round(Math.Max(0.0f, Math.Min(1.0f, value)), 2);
    }
  }
  public bool IsSelected
  {
    get
    {
      return this.selected;
    }
    set
    {
      this.selected = value;
    }
  }

  #endregion //Object Model

  #region Draw and Hit Test

  /// <summary>
  /// Draws a dotted line from the top of the bottom strip up to the top, centers the factor image
  /// at the factor's height, and draws the position image in the bottom strip, using the selected
  /// image when IsSelected is set.
  /// </summary>
  public void Draw(Graphics g, Rectangle rect)
  {
    float x = PositionToX(rect);
    float bottom = rect.Bottom - GradientMarker.MarkerHeight;

    g.DrawLine(Pen, x, bottom, x, 0);

    g.DrawImage(FactorImage, x - FactorImage.Width / 2, FactorToY(rect) - FactorImage.Height / 2);
    g.DrawImage(this.IsSelected ? ImageSelected : Image, x - MarkerWidth / 2, bottom);
  }

  public bool HitTest(int x, Rectangle rect)
  {
    int myX = PositionToX(rect);
    // Only the horizontal distance matters: a hit lies within half a marker width of the marker's
    // X.
    return Math.Abs(x - myX) <= MarkerWidth / 2;
  }

  public int PositionToX(Rectangle rect)
  {
    // With a 210-pixel-wide panel and 10-pixel markers, position 0.5 maps to 200 × 0.5 + 5 = 105.
    return (int)((rect.Width - GradientMarker.MarkerWidth) * this.Position + MarkerWidth / 2);
  }

  public int FactorToY(Rectangle rect)
  {
    // Factor 1 maps to y = 0 at the top, and factor 0 to the top of the bottom strip.
    return (int)((rect.Height - GradientMarker.MarkerHeight) * (1.0f - this.Factor));
  }

  public void SetPositionFromX(Rectangle rect, int x)
  {
    float width = rect.Width - GradientMarker.MarkerWidth;
    // Inverse of PositionToX; the setter clamps the result.
    this.Position = (x - GradientMarker.MarkerWidth / 2) / width;
  }

  public void SetFactorFromY(Rectangle rect, int y)
  {
    float height = rect.Height - GradientMarker.MarkerHeight;
    // Inverse of FactorToY, so y = 0 gives factor 1.
    this.Factor = 1.0f - y / height;
  }

  #endregion //Draw and Hit Test

  #region Implementation

  /// <summary>
  /// Marker size comes from the position bitmap, so the first use of either property loads it.
  /// </summary>
  public static int MarkerWidth
  {
    get
    {
      return Image.Width;
    }
  }

  public static int MarkerHeight
  {
    get
    {
      return Image.Height;
    }
  }

  /// <summary>
  /// One dotted pen is created on first use and shared by all markers.
  /// </summary>
  static Pen _pen;
  private static Pen Pen
  {
    get
    {
      if (_pen == null)
      {
        _pen = new Pen(Color.Black);
        _pen.DashStyle = DashStyle.Dot;
      }
      return _pen;
    }
  }

  static Bitmap _image;
  private static Bitmap Image
  {
    get
    {
      if (_image == null)
      {
        _image = BitmapResources.LoadBitmap("Position.bmp");
      }
      return _image;
    }
  }

  static Bitmap _imageSelected;
  private static Bitmap ImageSelected
  {
    get
    {
      if (_imageSelected == null)
      {
        _imageSelected = BitmapResources.LoadBitmap("PositionSelected.bmp");
      }
      return _imageSelected;
    }
  }

  static Bitmap _factorImage;
  private static Bitmap FactorImage
  {
    get
    {
      if (_factorImage == null)
      {
        _factorImage = BitmapResources.LoadBitmap("Factor.bmp");
      }
      return _factorImage;
    }
  }

  #endregion //Implementation
}

internal static class BitmapResources
{
  /// <summary>
  /// Returns the first manifest resource whose name ends with name, matched without regard to case,
  /// and makes its red pixels transparent. It throws ArgumentException when no resource name
  /// matches.
  /// </summary>
  internal static Bitmap LoadBitmap(string name)
  {
    System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
    string[] resources = assembly.GetManifestResourceNames();
    foreach (string res in resources)
    {
      if (res.EndsWith(name, StringComparison.OrdinalIgnoreCase))
      {
        Bitmap bmp = (Bitmap)Bitmap.FromStream(assembly.GetManifestResourceStream(res));
        bmp.MakeTransparent(Color.Red);
        return bmp;
      }
    }
    throw new ArgumentException(String.Format("Bitmap resource not found: '{0}'.", name));
  }
}
