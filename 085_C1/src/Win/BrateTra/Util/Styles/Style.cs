/*
 * Defines cell border variants on top of CellBorder and CompositeBorder. Spacing borders only set
 * _margin. Bevel borders pair two system-colored CellBorders in _background and _border, and
 * nested bevels put one bevel inside another. Multi-level borders alternate line and spacing
 * layers through SetBorder. Pen borders take their margin from the pen width and draw an inset
 * rectangle. An event-args type carries a Style.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;

namespace C1.Win.BrateTra.Util.Styles {
  internal class BorderSpacing : CellBorder {
    internal BorderSpacing() {
    }

    internal BorderSpacing(int width) {
      _margin = new Margins(width, width, width, width);
    }

    internal BorderSpacing(
        int left, 
        int right, 
        int top, 
        int bottom) {
      _margin = new Margins(left, right, top, bottom);
    }
  }
  
  internal class SunkenBorder : CompositeBorder {
    internal SunkenBorder() {
      // The dark background layer and the light outer layer put their widths in alternating
      // argument positions; RaisedBorder swaps the two colors to turn the bevel the other way.
      _background = new CellBorder(SystemColors.ControlDark, 0, 1, 0, 1);
        
      _border = new CellBorder(
          SystemColors.ControlLightLight, 1, 0, 1, 0);
    }

    internal SunkenBorder(
      int width,
      int corner) {
      // corner and width take the positions of the 1s in the default constructor, so (width 1,
      // corner 1) builds the same layers as SunkenBorder().
      _background = new CellBorder(
        SystemColors.ControlDark, 0, corner, 0, width);
          
      _border = new CellBorder(SystemColors.ControlLightLight,
        corner, 0, width, 0);
    }
  }

  internal class RaisedBorder : CompositeBorder {
    internal RaisedBorder() {
      _background = new CellBorder(
        SystemColors.ControlLightLight, 0, 1, 0, 1);
          
      _border = new CellBorder(SystemColors.ControlDark, 1, 0, 1, 0);
    }

    internal RaisedBorder(
      int width,
      int corner) {
      _background = new CellBorder(
        SystemColors.ControlLightLight, 0, corner, 0, width);
          
      _border = new CellBorder(SystemColors.ControlDark,
        corner, 0, width, 0);
    }
  }

  internal class RaisedSunkenBorder : CompositeBorder {
    internal RaisedSunkenBorder() {
      _background = new RaisedBorder();
      _border = new SunkenBorder();
    }

    internal RaisedSunkenBorder(
      int width,
      int corner) {
      _background = new RaisedBorder(width, corner);
      _border = new SunkenBorder(width, corner);
    }
  }

  internal class SunkenRaisedBorder : CompositeBorder {
    internal SunkenRaisedBorder() {
      _background = new SunkenBorder();
      _border = new RaisedBorder();
    }

    internal SunkenRaisedBorder(
        int width,
        int corner) {
      _background = new SunkenBorder(width, corner);
      _border = new RaisedBorder(width, corner);
    }
  }
  
  internal class MultiLevelBorder : CompositeBorder {
    /// <summary>
    /// Lets subclasses such as TwoLevelBorder skip level building here and call BuildLevels with
    /// their own arguments.
    /// </summary>
    protected MultiLevelBorder() {
    }

    internal MultiLevelBorder(
        Color color, 
        int number,
        int width) 
    {
      BuildLevels(color, number, width, width);
    }

    internal MultiLevelBorder(
        Color color, 
        int number, 
        int width, 
        int offset) {
      BuildLevels(color, number, width, offset);
    }

    /// <summary>
    /// plist is an outer line width followed by pairs of spacing and line widths; {2,3,2} gives a
    /// 2-wide line, 3 of spacing, then another 2-wide line.
    /// </summary>
    internal MultiLevelBorder(Color color, int[] plist) {
      if (plist.Length < 3) {
        throw new ArgumentException(
            "BorderMulti needs an array with at least " + 
            "three values.");
      }

      // Top-level border
      _background = new CellBorder(color, plist[0]);

      // The loop steps by 2 while i < Length-1, so in an even-length array such as {2,3,2,4} the
      // last value is never read.
      for (int i = 1; i < plist.Length - 1; i += 2) {
          SetBorder(new BorderSpacing(plist[i]));
          SetBorder(new CellBorder(color, plist[i + 1]));                
      }
    }

    protected void BuildLevels(
      Color color, 
      int number, 
      int width, 
      int offset) {
      if (number < 2) {
        throw new ArgumentException(
              "BorderMulti needs at least two levels");
      }

      // The first line becomes the background and each pass adds one spacing and one line, so
      // number 3 yields three lines separated by two offsets.
      for (_background = new CellBorder(color, width); 
          number > 1; 
          number--) {
        SetBorder(new BorderSpacing(offset));
        SetBorder(new CellBorder(color, width));
      }
    }
  }
  
  internal class TwoLevelBorder : MultiLevelBorder {
    internal TwoLevelBorder(
      Color color,
      int width) {
      BuildLevels(color, 2, width, width);
    }

    internal TwoLevelBorder(
      Color color,
      int width,
      int offset) {
      BuildLevels(color, 2, width, offset);
    }
  }
  
  internal class PenBorder : CellBorder {
    internal Pen pen;

    protected PenBorder() {
    }

    public PenBorder(
      Pen pen) {
        SetPen(pen);
    }

    public Pen GetPen() {
      return pen;
    }

    public void SetPen(
      Pen pen) {
      this.pen = pen;
      // Margins takes ints, so a fractional pen width is truncated; a width of 2.7 gives a 2-pixel
      // margin. A null pen fails when Width is read.
      int penWidth = (int)this.pen.Width;
      _margin = new Margins(penWidth, penWidth, 
                            penWidth, penWidth);
    }

    public override void DrawBorder(Graphics gfx, 
      Rectangle bounds, bool erase) {
      // GDI+ centers the stroke on the rectangle outline, so the bounds are inset by half the
      // width; for width 3 the inset is 1 and one more pixel is taken off width and height.
      bool isOdd = ((_margin.Left % 2) == 0) ? false : true;
      int penWidthHalf = _margin.Left / 2;

      bounds.Inflate(-penWidthHalf, -penWidthHalf);

      if (isOdd) {
          --bounds.Height;
          --bounds.Width;
      }

      // If the inset leaves no area, nothing is drawn.
      if (bounds.Width <= 0 || bounds.Height <= 0) {
          return;
      }

      gfx.DrawRectangle(pen, bounds);
    }
  }
  
  internal class DashedPenBorder : PenBorder {
    public DashedPenBorder(Color color, float width) : base(
           new Pen(color, width) ) {
    }

    public DashedPenBorder(
           Color color, 
           float width, 
           DashStyle dashStyle) : base(
               new Pen(color, width)) {
      GetPen().DashStyle = dashStyle;

      // GDI+ dash lengths are multiples of the pen width; styles not listed here, such as Solid,
      // keep the preset set just above.
      switch (dashStyle) {
      case DashStyle.Dash:
          GetPen().DashPattern = new float[] {8f,8f};
          break;
      case DashStyle.DashDot:
          GetPen().DashPattern = 
            new float[] {8f,8f,1f,8f};
          break;
      case DashStyle.DashDotDot:
          GetPen().DashPattern = 
            new float[] {8f,8f,1f,8f,1f,8f};
          break;
      case DashStyle.Dot:
          GetPen().DashPattern = new float[] {1f,6f};
          break;
      }
    }
  }

  internal class StyleEventArgs : System.EventArgs {
    /// <summary>
    /// Set once in the constructor so handlers read the style the event was raised with.
    /// </summary>
    internal readonly Style CurrentStyle;
    internal StyleEventArgs(Style style) {
      CurrentStyle = style;
    }
  }
}
