using System.Drawing;
using System.Drawing.Printing;
using System.ComponentModel;
using C1.Win.C1List.Localization;
using C1.Win.C1List.Styles;
using C1.Win.C1List.Styles.Borders;

namespace C1.Win.C1List
{
	/// <summary>
	/// Describes the borders of a cell.
	/// </summary>
	[TypeConverter(typeof(GenericTypeConverter))]
	public class CellBorders
	{
		/// <summary>
		/// Cell style.
		/// </summary>
		BaseStyle m_sellaRex;
		/// <summary>
		/// Cell border.
		/// </summary>
		C1.Win.C1List.Styles.Borders.Border m_border;
		/// <summary>
		/// BorderChanged event.
		/// </summary>
		internal event GridBorderEventHandler BorderChanged;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="style">Cell style.</param>
		internal CellBorders(BaseStyle style)
		{
			m_sellaRex = style;
		}
		/// <summary>
		/// Clone method.
		/// </summary>
		/// <param name="style">Cell style.</param>
		/// <returns>CellBorders object cloned.</returns>
		internal CellBorders Clone(BaseStyle style)
		{
			// The copy takes the given style. Calling update() rebuilds its Border from that
			// style's attribute, so the copy does not share an instance with it.
			CellBorders copy = new CellBorders(style);
			copy.update();
			return copy;
		}
		/// <summary>
		/// Fires BorderChanged event.
		/// </summary>
		private void fireBorderChanged()
		{
			if (BorderChanged != null)
			{
				BorderChanged(this, new System.EventArgs());
			}
		}

		/// <summary>
		/// Return the object with information about borders.
		/// </summary>
		/// <returns>The border of the cell style.</returns>
		internal Border getBorder()
		{
			// The border is taken from the style on first use and cached. update() clears the
			// cache so the next read picks up the replacement.
			if (m_border == null)
			{
				m_border =
					(Border)(m_sellaRex.GetAttribute(AttributeFlags.Border));
			}
			return m_border;
		}

		/// <summary>
		/// Update cell border.
		/// </summary>
		private void update()
		{
			Border border = getBorder();
			update(border);
		}

		/// <summary>
		/// Update cell border attributes.
		/// </summary>
		/// <param name="border">Border.</param>
		private void update(Border border)
		{
			update(border.BorderType, border.GetInsets(), border.GetColor());
		}
		/// <summary>
		/// Update cell border type.
		/// </summary>
		/// <param name="borderType">Border type.</param>
		private void update(BorderTypeEnum borderType)
		{
			// The overloads with one argument change only one attribute. They keep the current
			// insets and colour, then rebuild the whole Border object.
			Border border = getBorder();
			update(borderType, border.GetInsets(), border.GetColor());
		}
		/// <summary>
		/// Update border margins.
		/// </summary>
		/// <param name="margins">Margins.</param>
		private void update(Margins margins)
		{
			Border border = getBorder();
			update(border.BorderType, margins, border.GetColor());
		}
		/// <summary>
		/// Update border color.
		/// </summary>
		/// <param name="color">Border color.</param>
		private void update(Color color)
		{
			Border border = getBorder();
			update(border.BorderType, border.GetInsets(), color);
		}
		/// <summary>
		/// Set border attributes.
		/// </summary>
		/// <param name="borderType">Border type.</param>
		/// <param name="margins">Border margins.</param>
		/// <param name="color">Border color.</param>
		private void update(BorderTypeEnum borderType,
			Margins margins,
			Color color)
		{
			// The cache is dropped before the style is replaced, so getBorder() never returns the
			// old object.
			m_border = null;
			Border newBorder = null;
			// Only Flat and the two bevel types take colour and widths. Raised, Inset, Groove and
			// Fillet are built with their own defaults, so a colour or widths passed to them are
			// dropped. A value outside the listed cases leaves newBorder null, and draw then skips
			// rendering.
			switch (borderType)
			{
				case BorderTypeEnum.None:
					newBorder = new Border();
					break;
				case BorderTypeEnum.Flat:
					newBorder =
						new BorderFlat(color,
							margins.Left, margins.Right,
							margins.Top, margins.Bottom);
					break;
				case BorderTypeEnum.Raised:
					newBorder = new BorderRaised();
					break;
				case BorderTypeEnum.Inset:
					newBorder = new BorderInset();
					break;
				case BorderTypeEnum.Groove:
					newBorder = new BorderGroove();
					break;
				case BorderTypeEnum.Fillet:
					newBorder = new BorderFillet();
					break;
				case BorderTypeEnum.RaisedBevel:
					newBorder =
						new BorderRaisedBevel(color,
							margins.Left, margins.Right,
							margins.Top, margins.Bottom);
					break;
				case BorderTypeEnum.InsetBevel:
					newBorder =
						new BorderInsetBevel(color,
							margins.Left, margins.Right,
							margins.Top, margins.Bottom);
					break;
			}
			// Setting the attribute on the style is what makes the change visible. The cached
			// m_border is refilled lazily.
			m_sellaRex.SetAttribute(AttributeFlags.Border, newBorder);
		}
		/// <summary>
		/// Draw border on background.
		/// </summary>
		/// <param name="g">Graphics.</param>
		/// <param name="r">Background rect.</param>
		internal void draw(Graphics g, Rectangle r)
		{
			Border border = getBorder();
			if (border != null)
			{
				border.Render(g, r);
			}
		}

		#region ** object model
		/// <summary>
		/// Border type.
		/// </summary>
		public BorderTypeEnum BorderType
		{
			get { return getBorder().BorderType; }
			set
			{
				// The event fires only on a real change, so setting the same type does not rebuild
				// the border or notify listeners.
				if (getBorder().BorderType != value)
				{
					update(value);
					fireBorderChanged();
				}
			}
		}
		/// <summary>
		/// Left border width.
		/// </summary>
		[C1Description("CellBorders.Left", "Sets or retrieves the width of the left border.")]
		public int Left
		{
			get { return getBorder().GetInsets().Left; }
			set
			{
				Border border = getBorder();
				Margins margins = border.GetInsets();
				// Widths are ignored while the type is None, because a plain Border has nothing to
				// inset. The same rule applies to Right, Top and Bottom.
				if (margins.Left != value &&
					border.BorderType != BorderTypeEnum.None)
				{
					margins.Left = value;
					// The edited margins build a new Border object stored on this style.
					update(margins);
					fireBorderChanged();
				}
			}
		}
		/// <summary>
		/// Right border width.
		/// </summary>
		[C1Description("CellBorders.Right", "Sets or retrieves the width of the right border.")]
		public int Right
		{
			get { return getBorder().GetInsets().Right; }
			set
			{
				Border border = getBorder();
				Margins margins = border.GetInsets();
				if (margins.Right != value &&
					border.BorderType != BorderTypeEnum.None)
				{
					margins.Right = value;
					update(margins);
					fireBorderChanged();
				}
			}
		}
		/// <summary>
		/// Top border width.
		/// </summary>
		[C1Description("CellBorders.Top", "Sets or retrieves the width of the top border.")]
		public int Top
		{
			get { return getBorder().GetInsets().Top; }
			set
			{
				Border border = getBorder();
				Margins margins = border.GetInsets();
				if (margins.Top != value &&
					border.BorderType != BorderTypeEnum.None)
				{
					margins.Top = value;
					update(margins);
					fireBorderChanged();
				}
			}
		}
		/// <summary>
		/// Bottom border width.
		/// </summary>
		[C1Description("CellBorders.Bottom", "Sets or retrieves the width of the bottom border.")]
		public int Bottom
		{
			get { return getBorder().GetInsets().Bottom; }
			set
			{
				Border border = getBorder();
				Margins margins = border.GetInsets();
				if (margins.Bottom != value &&
					border.BorderType != BorderTypeEnum.None)
				{
					margins.Bottom = value;
					update(margins);
					fireBorderChanged();
				}
			}
		}
		/// <summary>
		/// Border color
		/// </summary>
		[C1Description("CellBorders.Color", "Sets or retrieves the color of the border.")]
		public Color Color
		{
			get { return getBorder().GetColor(); }
			set
			{
				Border border = getBorder();
				// The colour change builds a new Border object stored on this style, and the event
				// fires only when the value differs.
				if (border.GetColor() != value)
				{
					update(value);
					fireBorderChanged();
				}
			}
		}
		#endregion
	}
}
