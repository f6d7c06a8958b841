/*
 * Exposes the border attribute of a style object as editable properties and draws it. The Border
 * is read from the style on first use and cached. Changing the border type builds a new Border
 * subclass from the current insets and color and stores it back into the style. Width and color
 * setters instead change the existing Border in place. Any setter that actually changes something
 * raises BorderChanged.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using C1.Win.C1List.Styles.Borders;

namespace C1.Win.C1List
{
  /// <summary>
  /// Object defines visual properties of the cell or row border.
  /// </summary>
  [System.ComponentModel.TypeConverter(typeof(GenericTypeConverter))]
  public class CellBorders
	{
		#region ** declarations
		private C1.Win.C1List.Styles.BaseStyle _style;
		#endregion
		#region ** ctor and internal stuff
		internal CellBorders(Styles.BaseStyle style)
		{
			_style = style;
		}
		/// <summary>
		/// Builds a border on the target style from that style's own current border, with the same
		/// type, insets and color. The result is a new Border instance stored in the target style,
		/// not one shared with it.
		/// </summary>
		internal CellBorders Clone(Styles.BaseStyle style)
		{
			CellBorders cb = new CellBorders(style);
			cb._createBorder();
			return cb;
		}

		private Border _border;
		/// <summary>
		/// Reads the style's Border attribute on first call and caches it. Later calls return the
		/// cache until a rebuild clears it.
		/// </summary>
		internal Border getBorder()
		{
			if (_border == null)
				_border = (Border)_style.GetAttribute(Styles.AttributeFlags.Border);
			return _border;
		}
		private void _createBorder()
		{
			Border b = getBorder();
			_createBorder(b);
		}
		/// <summary>
		/// Create border instance
		/// </summary>
		private void _createBorder(Border b)
		{
			// Rebuilds with all three values taken from the given border; the overloads below each
			// replace one value and keep the other two from the current border.
			_createBorder(b.BorderType, b.GetInsets(), b.GetColor());
		}
		/// <summary>
		/// Create border instance
		/// </summary>
		private void _createBorder(BorderTypeEnum btype)
		{
			Border b = getBorder();
			_createBorder(btype, b.GetInsets(), b.GetColor());
		}
		/// <summary>
		/// Create border instance
		/// </summary>
		private void _createBorder(Margins margins)
		{
			Border b = getBorder();
			_createBorder(b.BorderType, margins, b.GetColor());
		}
		/// <summary>
		/// Create border instance
		/// </summary>
		private void _createBorder(Color color)
		{
			Border b = getBorder();
			_createBorder(b.BorderType, b.GetInsets(), color);
		}

		/// <summary>
		/// Create border instance
		/// </summary>
		private void _createBorder(BorderTypeEnum btype, Margins margins, Color color)
		{
			// reset border
			_border = null;

			// create border
			Border b = null;
			// Clearing the cache above makes the next getBorder read the border stored by
			// SetAttribute below. Only Flat, RaisedBevel and InsetBevel take the color and
			// margins; the other types are built without them. A type not listed here leaves b
			// null.
			switch (btype)
			{
				// nothing
				case BorderTypeEnum.None:
					b = new Border();
					break;

				case BorderTypeEnum.Flat:
					b = new BorderFlat(color, margins.Left, margins.Right, margins.Top, margins.Bottom);
					break;
				case BorderTypeEnum.Raised:
					b = new BorderRaised();
					break;
				case BorderTypeEnum.Inset:
					b = new BorderInset();
					break;
				case BorderTypeEnum.Groove:
					b = new BorderGroove();
					break;
				case BorderTypeEnum.Fillet:
					b = new BorderFillet();
					break;
				case BorderTypeEnum.RaisedBevel:
					b = new BorderRaisedBevel(color, margins.Left, margins.Right, margins.Top, margins.Bottom);
					break;
				case BorderTypeEnum.InsetBevel:
					b = new BorderInsetBevel(color, margins.Left, margins.Right, margins.Top, margins.Bottom);
					break;
			}
			// The new border becomes the style's attribute, so every later getBorder returns it.
			_style.SetAttribute(Styles.AttributeFlags.Border, b);
		}



		/// <summary>
		/// Renders the current border into r and does nothing when the style holds no border.
		/// </summary>
		internal void draw(Graphics g, Rectangle r)
		{
			Border b = getBorder();
			if (b != null)
				b.Render(g, r);
		}
		#endregion
		#region ** public interface

		internal event GridBorderEventHandler BorderChanged;
		/// <summary>
		/// Called only after a setter has actually changed a value.
		/// </summary>
		private void OnChanged()
		{
			if (BorderChanged != null)
				BorderChanged(this, new EventArgs());
		}

    /// <summary>
    /// Sets or retrieves the border style.
    /// </summary>
    public BorderTypeEnum BorderType
    {
      get
      {
        Border b = getBorder();
        return b.BorderType;
      }
      set
      {
        Border b = getBorder();
        // Setting the type a border already has does nothing and raises no event, so, for example,
        // setting Flat on a Flat border keeps the existing instance.
        if (b.BorderType != value)
        {
          _createBorder(value);
          OnChanged();
        }
      }
    }
    /// <summary>
    /// Sets or retrieves the width of the left border.
    /// </summary>
    [C1.Util.Localization.C1Description("Sets or retrieves the width of the left border.")]
    public int Left
    {
      get
      {
        return getBorder().GetInsets().Left;
      }
      set
      {
        Border b = getBorder();
        Margins m = b.GetInsets();
        // Ignored when the type is None, so a None border keeps its old insets. Otherwise the
        // changed margins are written back with SetInsets before the event fires.
        if ((m.Left != value) && (b.BorderType != BorderTypeEnum.None))
        {
          m.Left = value;
          getBorder().SetInsets(m);
          OnChanged();
        }
      }
    }

    /// <summary>
    /// Sets or retrieves the width of the right border.
    /// </summary>
    [C1.Util.Localization.C1Description("Sets or retrieves the width of the right border.")]
    public int Right
    {
      get
      {
        return getBorder().GetInsets().Right;
      }
      set
      {
        Border b = getBorder();
        Margins m = b.GetInsets();
        // Same rule as Left: only a real change on a border whose type is not None is applied.
        if ((m.Right != value) && (b.BorderType != BorderTypeEnum.None))
        {
          m.Right = value;
          getBorder().SetInsets(m);
          OnChanged();
        }
      }
    }

    /// <summary>
    /// Sets or retrieves the width of the top border.
    /// </summary>
    [C1.Util.Localization.C1Description("Sets or retrieves the width of the top border.")]
    public int Top
    {
      get
      {
        return getBorder().GetInsets().Top;
      }
      set
      {
        Border b = getBorder();
        Margins m = b.GetInsets();
        // Same rule as Left, applied to the top inset.
        if ((m.Top != value) && (b.BorderType != BorderTypeEnum.None))
        {
          m.Top = value;
          getBorder().SetInsets(m);
          OnChanged();
        }
      }
    }

    /// <summary>
    /// Sets or retrieves the width of the bottom border.
    /// </summary>
    [C1.Util.Localization.C1Description("Sets or retrieves the width of the bottom border.")]
    public int Bottom
    {
      get
      {
        return getBorder().GetInsets().Bottom;
      }
      set
      {
        Border b = getBorder();
        Margins m = b.GetInsets();
        // Same rule as Left, applied to the bottom inset.
        if ((m.Bottom != value) && (b.BorderType != BorderTypeEnum.None))
        {
          m.Bottom = value;
          getBorder().SetInsets(m);
          OnChanged();
        }
      }
    }

    /// <summary>
    /// Sets or retrieves the color of the border.
    /// </summary>
    [C1.Util.Localization.C1Description("Sets or retrieves the color of the border.")]
    public Color Color
    {
      get
      {
        return getBorder().GetColor();
      }
      set
      {
        Border b = getBorder();
        // Unlike BorderType, a color change updates the current Border in place without rebuilding
        // it. It is applied even when the type is None.
        if (b.GetColor() != value)
        {
          b.SetColor(value);
          OnChanged();
        }
      }
    }
    #endregion
  }
}
