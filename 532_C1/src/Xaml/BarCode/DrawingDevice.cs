/*
 * Draws barcode parts as XAML elements on a Canvas: filled bars become Path elements snapped to
 * whole pixels and placed with Canvas.SetLeft and SetTop, outlines become stroked Paths, and text
 * becomes TextBlocks built from the current font and fore colour. The canvas gets the base class's
 * Transform as its RenderTransform at construction, so everything added later is drawn through it.
 * Devices built without a canvas draw nothing, but MeasureString still works on them.
 */
using System;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;

using C1.BarCode;

namespace C1.Xaml.BarCode
{
  internal class DrawingDevice : DrawingDeviceBase, IDrawingDevice
  {
    /// <summary>
    /// Snapping threshold: a fractional part up to 0.5 is dropped, anything above it rounds to the
    /// next whole number.
    /// </summary>
    private const double ROUNDING_UP_NUMBER = 0.5;

    private Canvas _canvas;

    private C1Font _font = new C1Font();
    private Windows.UI.Color _fillColor = Windows.UI.Colors.Black;
    private Windows.UI.Color _foreColor = Windows.UI.Colors.Black;


    public DrawingDevice()
      : base(BarCodeDirection.LeftToRight, Rect.Empty)
    { }

    public DrawingDevice(C1Font font)
      : base(BarCodeDirection.LeftToRight, Rect.Empty)
    {
      _font = font;
    }

    /// <summary>
    /// A null canvas is accepted; then no transform is set and every drawing call returns without
    /// effect.
    /// </summary>
    public DrawingDevice(Windows.UI.Xaml.Controls.Canvas canvas, BarCodeDirection direction, Rect bounds)
      : base(direction, bounds)
    {
      _canvas = canvas;
      if (_canvas != null)
      {
        _canvas.RenderTransform = Transform;
      }
    }

    public DrawingDevice(Windows.UI.Xaml.Controls.Canvas canvas, C1Font font, Windows.UI.Color fillColor, Windows.UI.Color foreColor, BarCodeDirection direction, Rect bounds)
      : this(canvas, direction, bounds)
    {
      _font = font;
      _foreColor = foreColor;
      _fillColor = fillColor;
    }
    #region IDrawingDevice Members

    public Size MeasureString(string text)
    {
      // The block is never added to the canvas; it is laid out on its own and its actual size read
      // back, and because DrawString uses the same factory, measured and drawn text share font,
      // size and padding.
      TextBlock block = CreateTextBlock(text, _font, _foreColor);

      block.Measure(new Size(0, 0));
      block.Arrange(new Rect(0, 0, 0, 0));

      return new Size(block.ActualWidth, block.ActualHeight);
    }

    public void FillRectangle(Rect bounds)
    {
      if (_canvas != null)
      {

        var fillPath = new Windows.UI.Xaml.Shapes.Path()
        {
          Fill = new Windows.UI.Xaml.Media.SolidColorBrush(_fillColor)
        };


        // The edge is stroked with the fill brush at zero thickness, so no outline of another
        // colour can show around the bar.
        fillPath.Stroke = fillPath.Fill;
        fillPath.StrokeThickness = 0;

        bounds = AdjustSize(bounds);
        // The geometry starts at the origin and carries only the size; the snapped X and Y are
        // applied as Canvas offsets below.
        var fillRectangle = new Windows.UI.Xaml.Media.RectangleGeometry()
        {
          Rect = new Rect(0.0, 0.0, bounds.Width, bounds.Height)
        };

        fillPath.UseLayoutRounding = true;
        fillPath.Data = fillRectangle;

        _canvas.Children.Add(fillPath);
        Canvas.SetLeft(fillPath, bounds.X);
        Canvas.SetTop(fillPath, bounds.Y);
      }
    }

    public void DrawRectangle(Rect bounds, int strokeThickness, Windows.UI.Color stroke)
    {
      if (_canvas != null)
      {
        // Unlike FillRectangle, the bounds go into the geometry as given, with no snapping and no
        // Canvas offsets, and the colour comes from the argument rather than the fill colour.
        var path = new Windows.UI.Xaml.Shapes.Path()
        {
          Stroke = new Windows.UI.Xaml.Media.SolidColorBrush(stroke)
        };

        path.StrokeThickness = strokeThickness;

        Rect bound = bounds;
        var rect = new Windows.UI.Xaml.Media.RectangleGeometry() { Rect = bound };

        path.UseLayoutRounding = true;
        path.Data = rect;
        _canvas.Children.Add(path);
      }
    }

    public void DrawString(string text, Point point)
    {
      if (_canvas != null)
      {
        TextBlock text1 = CreateTextBlock(text, _font, _foreColor);
        _canvas.Children.Add(text1);
        Canvas.SetLeft(text1, point.X);
        Canvas.SetTop(text1, point.Y);
      }
    }
#endregion

    #region Private Methods

    /// <summary>
    /// Zero padding keeps the TextBlock's size equal to the text's own extent, so MeasureString
    /// reports just the text.
    /// </summary>
    private TextBlock CreateTextBlock(string text, C1Font font, Windows.UI.Color foreColor)
    {
      TextBlock block = new TextBlock()
      {
        Text = text,
        FontSize = font.FontSize,
        FontFamily = new FontFamily(font.FamilyName),
        Foreground = new SolidColorBrush(foreColor),
        Padding = new Thickness(0.0, 0.0, 0.0, 0.0),
      };

      block.FontStyle = font.FontStyle;

      return block;
    }

    private Rect AdjustSize(Rect rectangle)
    {
      // The origin is snapped first, with width and height changed so the far edges stay put, then
      // the far edges are snapped. Example: X 2.3, Width 4.4 becomes X 2, Width 4.7; then the
      // right edge 6.7 rounds up to 7, giving Width 5.
      Rect logicRectangle = rectangle;

      //Start AdjustSizeX
      logicRectangle = AdjustSizeX(logicRectangle);
      //Start AdjustSizeY
      logicRectangle = AdjustSizeY(logicRectangle);
      //Start AdjustSizeWidth
      logicRectangle = AdjustSizeWidth(logicRectangle);
      //Start AdjustSizeHeight
      logicRectangle = AdjustSizeHeight(logicRectangle);

      return logicRectangle;
    }

    private Rect AdjustSizeHeight(Rect logicRectangle)
    {
      Rect resultRectangle = logicRectangle;

      // Rounds the bottom edge Y + Height to the nearest whole number while keeping Y, so only
      // Height changes.
      if ((Math.Abs(resultRectangle.Y + resultRectangle.Height - (int)(resultRectangle.Y + resultRectangle.Height)) <= ROUNDING_UP_NUMBER))
      {
        resultRectangle.Height = (int)(resultRectangle.Y + resultRectangle.Height) - resultRectangle.Y;
      }

      if ((Math.Abs(resultRectangle.Y + resultRectangle.Height - (int)(resultRectangle.Y + resultRectangle.Height)) > ROUNDING_UP_NUMBER))
      {
        resultRectangle.Height = (int)((resultRectangle.Y + resultRectangle.Height) + 1) - resultRectangle.Y;
      }

      return resultRectangle;
    }

    private Rect AdjustSizeWidth(Rect logicRectangle)
    {
      Rect resultRectangle = logicRectangle;

      // Same rounding as AdjustSizeHeight, applied to the right edge X + Width.
      if ((Math.Abs(resultRectangle.X + resultRectangle.Width - (int)(resultRectangle.X + resultRectangle.Width)) <= ROUNDING_UP_NUMBER))
      {
        resultRectangle.Width = (int)(resultRectangle.X + resultRectangle.Width) - resultRectangle.X;
      }

      if ((Math.Abs(resultRectangle.X + resultRectangle.Width - (int)(resultRectangle.X + resultRectangle.Width)) > ROUNDING_UP_NUMBER))
      {
        resultRectangle.Width = (int)((resultRectangle.X + resultRectangle.Width) + 1) - resultRectangle.X;
      }

      return resultRectangle;
    }

    private Rect AdjustSizeY(Rect logicRectangle)
    {
      Rect resultRectangle = logicRectangle;

      // The (int) cast truncates toward zero, so for a negative Y "down" means toward zero; Height
      // grows by the dropped fraction so the bottom edge stays in place.
      if ((Math.Abs(resultRectangle.Y - (int)(resultRectangle.Y)) <= ROUNDING_UP_NUMBER))
      {
        resultRectangle.Height = resultRectangle.Height + resultRectangle.Y - (int)(resultRectangle.Y);
        resultRectangle.Y = (int)(resultRectangle.Y);
      }

      if ((Math.Abs(resultRectangle.Y - (int)(resultRectangle.Y)) > ROUNDING_UP_NUMBER))
      {
        // If moving Y up to the next whole number would leave a negative height, the rectangle is
        // returned unsnapped. Example: Y 1.7, Height 3 becomes Y 2, Height 2.7; but Y 3.8, Height
        // 0.1 stays as it is.
        if (resultRectangle.Height + resultRectangle.Y - (int)(resultRectangle.Y) - 1 < 0)
        {
          return resultRectangle;

        }

        resultRectangle.Height = resultRectangle.Height + resultRectangle.Y - (int)(resultRectangle.Y) - 1;
        resultRectangle.Y = (int)(resultRectangle.Y) + 1;
      }

      return resultRectangle;
    }

    private Rect AdjustSizeX(Rect logicRectangle)
    {
      Rect resultRectangle = logicRectangle;

      if ((Math.Abs(resultRectangle.X - (int)(resultRectangle.X)) <= ROUNDING_UP_NUMBER))
      {
        resultRectangle.Width = resultRectangle.Width + resultRectangle.X - (int)(resultRectangle.X);
        resultRectangle.X = (int)(resultRectangle.X);
      }

      if ((Math.Abs(resultRectangle.X - (int)(resultRectangle.X)) > ROUNDING_UP_NUMBER))
      {
        // Same rule as AdjustSizeY on the horizontal axis: a width that would go negative leaves X
        // fractional and the rectangle unchanged.
        if (resultRectangle.Width + resultRectangle.X - (int)(resultRectangle.X) - 1 < 0)
        {
          return resultRectangle;
        }

        resultRectangle.Width = resultRectangle.Width + resultRectangle.X - (int)(resultRectangle.X) - 1;
        resultRectangle.X = (int)(resultRectangle.X) + 1;
      }

      return resultRectangle;
    }

#endregion
  }
}
