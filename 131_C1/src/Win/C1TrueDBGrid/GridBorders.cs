/*
 * Exposes the border of a grid style as editable properties. The border object lives in the
 * style's Border attribute, and m_border caches what getBorder last read from there. Every
 * _createBorder overload funnels into one that builds a new border object from a type, margins and
 * colour, stores it in the style and clears the cache. Setters change the border and raise
 * BorderChanged only when the value actually differs.
 */
namespace C1.Win.C1TrueDBGrid
{
	using System;
	using System.ComponentModel;
	using C1.Util.Localization;

	[TypeConverter (typeof(GenericTypeConverter))]
	public class GridBorders
	{
		private Styles.BaseStyle m_style;
		private Styles.Borders.BorderBase m_border;

		internal GridBorders(Styles.BaseStyle s)
		{
			m_style = s;
		}
		
		/// <summary>
		/// Replaces the Border attribute of s with a newly built border that has the type, margins
		/// and colour currently stored in s.
		/// </summary>
		internal GridBorders Clone(Styles.BaseStyle s)
		{
			GridBorders f = new GridBorders(s);
			f._createBorder();
			return f;
		}


		internal event GridBorderEventHandler BorderChanged;
		private void OnChanged()
		{
			if (BorderChanged != null)
				BorderChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Rebuilds the current border with unchanged settings; the other overloads replace one of
		/// type, margins or colour and keep the rest.
		/// </summary>
		private void _createBorder()
		{
			Styles.Borders.BorderBase b = getBorder();
			_createBorder(b, b.BorderType);
		}

		private void _createBorder(Styles.Borders.BorderBase b, BorderTypeEnum btype)
		{
			_createBorder(btype, b.GetMargins(), b.GetBrushColor());
		}

		private void _createBorder(System.Drawing.Printing.Margins margins)
		{
			Styles.Borders.BorderBase b = getBorder();
			_createBorder(b.BorderType, margins, b.GetBrushColor());
		}

		private void _createBorder(System.Drawing.Color color)
		{
			Styles.Borders.BorderBase b = getBorder();
			_createBorder(b.BorderType, b.GetMargins(), color);
		}

		/// <summary>
		/// Only Flat, RaisedBevel and InsetBevel use the given colour and margins; None, Raised,
		/// Inset, Groove and Fillet are built with their own defaults and drop both. A value
		/// outside the listed cases stores null. Clearing m_border first makes the next getBorder
		/// read the new object.
		/// </summary>
		private void _createBorder(BorderTypeEnum btype, System.Drawing.Printing.Margins margins, System.Drawing.Color color)
		{
			m_border = null;        // if cached force update

			Styles.Borders.BorderBase b = null;
			switch (btype)
			{
				case BorderTypeEnum.None:
					b = new Styles.Borders.BorderBase();
					break;
				case BorderTypeEnum.Flat:
					b = new Styles.Borders.FlatColorBorder(color, margins.Left, margins.Right, margins.Top, margins.Bottom);
					break;
				case BorderTypeEnum.Raised:
					b = new Styles.Borders.RaisedBorder();
					break;
				case BorderTypeEnum.Inset:
					b = new Styles.Borders.InsetBorder();
					break;
				case BorderTypeEnum.Groove:
					b = new Styles.Borders.GrooveBorder();
					break;
				case BorderTypeEnum.Fillet:
					b = new Styles.Borders.FilletBorder();
					break;
				case BorderTypeEnum.RaisedBevel:
					b = new Styles.Borders.RaisedBevelBorder(color, margins.Left, margins.Right, margins.Top, margins.Bottom);
					break;
				case BorderTypeEnum.InsetBevel:
					b = new Styles.Borders.InsetBevelBorder(color, margins.Left, margins.Right, margins.Top, margins.Bottom);
					break;
			}
			m_style.SetAttribute(Styles.AttributeFlags.Border, b);
		}

		/// <summary>
		/// draw border in place specified by r
		/// </summary>
		internal void draw(System.Drawing.Graphics g, System.Drawing.Rectangle r)
		{
			Styles.Borders.BorderBase border = getBorder();
			if (border != null)
			{
				border.Paint(g, r);
			}
		}

		/// <summary>
		/// Reads the style's border once and reuses it until _createBorder clears the cache. It
		/// returns null only if the style holds no border, which draw checks for.
		/// </summary>
		internal Styles.Borders.BorderBase getBorder()
		{
			if (m_border == null)
			{
				m_border = (Styles.Borders.BorderBase)m_style.GetAttribute(Styles.AttributeFlags.Border);
			}

			return m_border;
		}

		/// <summary>
		/// With nothing cached, this first rebuilds the style's border with its current settings,
		/// so the setters below modify that newly built object.
		/// </summary>
		private Styles.Borders.BorderBase MaybeGetBorder()
		{
			if (m_border == null)
				_createBorder();

			return getBorder();
		}

		[C1Description("Sets or retrieves the type of border.")]
		public BorderTypeEnum BorderType
		{
			get 
			{
				return getBorder().BorderType;
			}
			// Changing the type rebuilds the border and carries over margins and colour; setting
			// the same type does nothing and raises no event.
			set
			{
				Styles.Borders.BorderBase b = getBorder();
				if (b.BorderType != value)
				{
					_createBorder(b, value);
					OnChanged();
				}
			}
		}

		[C1Description("Sets or retrieves the width of the left border.")]
		public int Left
		{
			get
			{
				return getBorder().GetMargins().Left;
			}
			// Widths are ignored while the type is None. For example, with a Flat border whose
			// Left is 1, setting 3 writes the changed margins back through SetMargins and raises
			// BorderChanged; setting 1 again does nothing.
			set
			{
				Styles.Borders.BorderBase b = MaybeGetBorder();
				System.Drawing.Printing.Margins m = b.GetMargins();
				if (m.Left != value && b.BorderType != BorderTypeEnum.None)
				{			
					m.Left = value;
					getBorder().SetMargins(m);
					OnChanged();
				}
			}
		}

		[C1Description("Sets or retrieves the width of the right border.")]
		public int Right
		{
			get
			{
				return getBorder().GetMargins().Right;
			}
			// Follows the same rule as Left, as do Top and Bottom below.
			set
			{
				Styles.Borders.BorderBase b = MaybeGetBorder();
				System.Drawing.Printing.Margins m = b.GetMargins();
				if (m.Right != value && b.BorderType != BorderTypeEnum.None)
				{					
					m.Right = value;
					getBorder().SetMargins(m);
					OnChanged();
				}
			}
		}

		[C1Description("Sets or retrieves the width of the top border.")]
		public int Top
		{
			get
			{
				return getBorder().GetMargins().Top;
			}
			set
			{
				Styles.Borders.BorderBase b = MaybeGetBorder();
				System.Drawing.Printing.Margins m = b.GetMargins();
				if (m.Top != value && b.BorderType != BorderTypeEnum.None)
				{				
					m.Top = value;
					getBorder().SetMargins(m);
					OnChanged();
				}
			}
		}
		

		[C1Description("Sets or retrieves the width of the bottom border.")]
		public int Bottom
		{
			get
			{
				return getBorder().GetMargins().Bottom;
			}
			set
			{

				Styles.Borders.BorderBase b = MaybeGetBorder();
				System.Drawing.Printing.Margins m = b.GetMargins();
				if (m.Bottom != value && b.BorderType != BorderTypeEnum.None)
				{						
					m.Bottom = value;
					getBorder().SetMargins(m);
					OnChanged();
				}
			}
		}

		[C1Description("Sets or retrieves the color of the border.")]
		public System.Drawing.Color Color
		{
			get
			{
				return getBorder().GetBrushColor();
			}
			// Changes the colour in place via SetColor rather than rebuilding, and raises
			// BorderChanged only on a real change.
			set
			{
				Styles.Borders.BorderBase b = MaybeGetBorder();
				if (b.GetBrushColor() != value)
				{			
					b.SetColor(value);
					OnChanged();
				}
			}
		}
	}
}
