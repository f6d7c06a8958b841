/*
 * Keeps a set of named styles in a Hashtable keyed by name, plus a separate base style that holds
 * the default value of every attribute, and draws and measures cells from a style's attributes.
 * Styles can be added, copied, renamed and removed; removing one re-parents its children, and
 * removal or clearing raises StyleChanged. Render calls RenderBorders, which fills the background
 * and peels off margins, border and padding, and then RenderContent, which lays out the background
 * image, foreground image and text in the rectangle that is left. GetWidth, GetHeight and
 * GetTextSize add the same margin, padding and border insets to the measured text and image. Text
 * is always drawn and measured through the single static m_Format, which UpdateStringFormat
 * reconfigures from the current style just before each use.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Windows.Forms;
using C1.Win.C1List.Styles.Borders;

namespace C1.Win.C1List.Styles
{
	/// <summary>
	/// Base class for defining and maintaining styles.
	/// </summary>
	internal class StyleContext
	{
		/// <summary>
		/// Built by the constructor with the name "Base" and no parent, but never added to
		/// m_Styles, so Count, GetStyles and CreateUniqueName do not see it.
		/// </summary>
		internal BaseStyle	m_BaseStyle;
		/// <summary>
		/// Maps style name to BaseStyle; Hashtable.Add throws ArgumentException on a duplicate
		/// name, so names are unique within a context.
		/// </summary>
		internal Hashtable	m_Styles;
		
		/// <summary>
		/// Instantiates an empty BaseStyle.
		/// </summary>
		internal StyleContext()
		{
			m_Styles = new Hashtable();
			m_BaseStyle = new BaseStyle(this, "Base", null);
			// SetBaseAttributes is virtual and called from this constructor, so an override runs
			// before the derived class's own constructor body has run.
			SetBaseAttributes();
		}

		/// <summary>
		/// Set all the attributes to their default values for the base style.
		/// </summary>
		internal virtual void SetBaseAttributes()
		{
			// Colors are stored as Brush objects, not Color values, because RenderBorders and
			// RenderString cast these attributes straight to Brush. Hashtable.Add throws if a key
			// already exists, so this method can only fill a base style whose table is still
			// empty.
			m_BaseStyle.m_Atts.Add(AttributeFlags.BackColor, SystemBrushes.Window);				// Color
			m_BaseStyle.m_Atts.Add(AttributeFlags.ForeColor, SystemBrushes.WindowText);			// Color
			m_BaseStyle.m_Atts.Add(AttributeFlags.Opaque, true);									// bool
			m_BaseStyle.m_Atts.Add(AttributeFlags.Font, Control.DefaultFont);						// Font
			m_BaseStyle.m_Atts.Add(AttributeFlags.Trimming, StringTrimming.Character);				// StringTrimming
			m_BaseStyle.m_Atts.Add(AttributeFlags.Wrap, false);										// bool
			m_BaseStyle.m_Atts.Add(AttributeFlags.Margins, new Margins(0,0,0,0));					// Margins
			m_BaseStyle.m_Atts.Add(AttributeFlags.Padding, new Margins(0,0,0,0));					// Margins
			m_BaseStyle.m_Atts.Add(AttributeFlags.Border, new Border());							// Border
			m_BaseStyle.m_Atts.Add(AttributeFlags.AlignHorz, AlignHorzEnum.General); 				// AlignHorzEnum
			m_BaseStyle.m_Atts.Add(AttributeFlags.AlignVert, AlignVertEnum.Top);					// AlignVertEnum
			m_BaseStyle.m_Atts.Add(AttributeFlags.AlignImage, AlignImageEnum.Stretch);				// AlignImageEnum
			// Pixel gap between an explicitly passed image and the text, used by GetWidth,
			// GetHeight and GetTextRectangle.
			m_BaseStyle.m_Atts.Add(AttributeFlags.Spacing, 2);										// int
			m_BaseStyle.m_Atts.Add(AttributeFlags.BackgroundImage, null);							// Image
			m_BaseStyle.m_Atts.Add(AttributeFlags.ForegroundImage, null);							// Image
			m_BaseStyle.m_Atts.Add(AttributeFlags.ForegroundImagePos, ForeGroundPicturePositionEnum.LeftOfText); // ForeGroundPicturePositionEnum
			m_BaseStyle.m_Atts.Add(AttributeFlags.Locked, false);									// bool
			// One ArrayList instance is stored here, so anything that reads this attribute from
			// the base style gets that same list.
			m_BaseStyle.m_Atts.Add(AttributeFlags.CellCondition, new ArrayList()); 					// ArrayList
		}


		#region Styles
		
		internal event StyleEventHandler StyleChanged;
		
		/// <summary>
		/// Raise the event.
		/// </summary>
		internal virtual void OnStyleChanged(StyleEventArgs e)
		{
			// Copying the delegate is not done; the event is invoked only when at least one
			// handler is attached.
			if (StyleChanged != null)
				StyleChanged(this, e);
		}

		/// <summary>
		/// s may be null; RemoveStyle and Clear pass null to signal that the whole collection
		/// changed rather than one style.
		/// </summary>
		internal virtual void NotifyChange(BaseStyle s)
		{
			StyleEventArgs e = new StyleEventArgs(s);
			OnStyleChanged(e);
		}
		
		/// <summary>
		/// Copy attributes from "src" into a new unnamed style "name".
		/// </summary>
		internal BaseStyle AddStyle(string name, BaseStyle src, BaseStyle parent)
		{
			// The new style is created and registered first, then given a shallow Hashtable clone
			// of src's attributes, so reference-type values such as Border and Margins objects are
			// shared with src. The mask is copied too, and no StyleChanged event is raised.
			BaseStyle s = AddStyle(name, parent);
			s.m_Atts = (Hashtable)src.m_Atts.Clone();
			s.m_mask = src.m_mask;
			return s;			
		}

		/// <summary>
		/// Create a new unnamed style.
		/// </summary>
		internal BaseStyle AddStyle(string name, BaseStyle parent)
		{
			// A null name is replaced by the first free "StyleN" name from CreateUniqueName.
			if (name == null)
				 name = CreateUniqueName();
			 
			BaseStyle s = new BaseStyle(this, name, parent);
			// Throws ArgumentException if the name is already used; the style is not registered in
			// that case.
			m_Styles.Add(name, s);
			return s;
		}

		/// <summary>
		/// Create a new unnamend style.
		/// </summary>
		internal BaseStyle AddStyle(string name, string parent)
		{
			// GetStyle throws ArgumentException when the parent name is not defined, so the parent
			// must already be in this context.
			return AddStyle(name, GetStyle(parent));
		}

		/// <summary>
		/// Create a new unnamend style.
		/// </summary>
		internal BaseStyle AddStyle(string name)
		{
			return AddStyle(name, (BaseStyle)null);
		}

		/// <summary>
		/// Create a new style.
		/// </summary>
		internal void AddStyle(BaseStyle other)
		{
			// Moves an existing style into this context under its current name; a name clash
			// throws from Hashtable.Add.
			other.m_Context = this;
			m_Styles.Add(other.m_Name, other);
		}
		
		/// <summary>
		/// Create a new unnamend style.
		/// </summary>
		internal BaseStyle AddStyle()
		{
			return AddStyle(null, (BaseStyle)null);
		}

		/// <summary>
		/// Remove specified style.
		/// </summary>
		internal void RemoveStyle(string name)
		{
			RemoveStyle(GetStyle(name));
		}

		/// <summary>
		/// Remove specified style.
		/// </summary>
		internal void RemoveStyle(BaseStyle s)
		{
			// Children of s are re-pointed to s's own parent before s is removed. For example,
			// with chain A <- s <- C, C ends up with parent A, so C keeps the attributes it was
			// inheriting along that chain.
			BaseStyle parent = s.GetParent();
			// first update all styles that are children of "s"
			ICollection	styles = GetStyles();
			foreach (BaseStyle bs in styles)
				if (bs.GetParent() == s)
					bs.SetParent(parent);

			// Hashtable.Remove does nothing for a name that is not present.
			m_Styles.Remove(s.GetName());
			NotifyChange(null);
		}

		/// <summary>
		/// Rename an existing style.
		/// </summary>
		internal bool RenameStyle(BaseStyle s, string newName)
		{
			// The Hashtable indexer returns null for a missing key. Renaming a style to its
			// current name passes the check because tmp == s; a name held by another style returns
			// false and leaves everything unchanged. No change event is raised.
			BaseStyle tmp = (BaseStyle)m_Styles[newName];
			if (tmp != null && tmp != s)
				return false;
			m_Styles.Remove(s.GetName());
			s.m_Name = newName;
			m_Styles.Add(newName, s);
			return true;
		}

		/// <summary>
		/// Clear all styles.
		/// </summary>
		internal void Clear()
		{
			// Only the named styles are dropped; m_BaseStyle and its default attributes stay.
			m_Styles.Clear();
			NotifyChange(null);
		}

		/// <summary>
		/// Number of styles in this context.
		/// </summary>
		internal int Count()
		{
			return m_Styles.Count;
		}

		/// <summary>
		/// Gets base style instance defined for this context.
		/// </summary>
		internal BaseStyle GetBaseStyle()
		{
			return m_BaseStyle;
		}

		/// <summary>
		/// Returns specified style.
		/// </summary>
		internal BaseStyle GetStyle(string name)
		{
			// An unknown name throws ArgumentException instead of returning null; use HasStyle to
			// test first.
			BaseStyle s = (BaseStyle)m_Styles[name];
			if (s == null)
				throw new ArgumentException("Style '" + name + "' not defined");
			return (BaseStyle)m_Styles[name];
		}

		/// <summary>
		/// Does specified style exist?.
		/// </summary>
		internal bool HasStyle(string name)
		{
			return m_Styles.Contains(name);
		}

		/// <summary>
		/// Return a collection of styles.
		/// </summary>
		internal ICollection GetStyles()
		{
			// Hashtable.Values is a live view: it reflects later adds and removes, and changing
			// m_Styles while enumerating it invalidates the enumerator.
			return m_Styles.Values;
		}
		
		#endregion
		#region Rendering
		/// <summary>
		/// 	Draw the border, fill the background, and return the rest of the rectangle.
		/// </summary>
		/// <returns>
		/// Inner rectangle
		/// </returns>
		internal Rectangle RenderBorders(BaseStyle s, Graphics g, Rectangle r)
		{
			// When Opaque is false, nothing is painted here and whatever lies underneath shows
			// through. The fill covers the whole rectangle, including the margins.
			if ((bool)s.GetAttribute(AttributeFlags.Opaque))
			{
				Brush bgColor = (Brush)s.GetAttribute(AttributeFlags.BackColor);
				g.FillRectangle(bgColor, r);
			}

			// Order is margins, then border, then padding. With r = (0,0,100,20), margins of 2 on
			// each side and padding of 3 on each side, and a border whose InnerRect removes 1 per
			// side, the border is drawn at (2,2,96,16) and the result is (6,6,88,8).
			Margins margins = (Margins)s.GetAttribute(AttributeFlags.Margins);
			r = InnerRect(r, margins);

			Border border = (Border)s.GetAttribute(AttributeFlags.Border);
			border.Render(g, r);

			r = border.InnerRect(r);

			margins = (Margins)s.GetAttribute(AttributeFlags.Padding);
			r = InnerRect(r, margins);

			return r;
		}

		/// <summary>
		/// Renders without drawing the borders.
		/// </summary>
		internal virtual void RenderNoBDR(BaseStyle s, Graphics g, Rectangle r, string str)
		{
			// No background fill is done and no margins, padding or border insets are removed, so
			// the caller passes the content rectangle directly.
			RenderContent(s, g, r, str);
		}
		
		/// <summary>
		/// Renders current style within rectangle r with text str.
		/// </summary>
		internal virtual void Render(BaseStyle s, Graphics g, Rectangle r, string str)
		{
			// RenderBorders returns the inner rectangle, which is what RenderContent expects;
			// RenderContent does not subtract the insets again.
			r = RenderBorders(s, g, r);
			RenderContent(s, g, r, str);
		}

		/// <summary>
		/// Renders specified style, borders, and bitmap.
		/// </summary>
		internal virtual void Render(BaseStyle s, Graphics g, Rectangle r, Image img)
		{
			// The explicit image goes through the image overload of RenderContent, which ignores
			// the ForegroundImage attribute.
			r = RenderBorders(s, g, r);
			RenderContent(s, g, r, null, img);
		}

		/// <summary>
		/// Calculates the best fitting size for the given text in the given layout..
		/// </summary>
		/// <returns>
		/// The size.
		/// </returns>
		internal virtual SizeF GetTextSize(BaseStyle s, Graphics g, SizeF layout, string str, Image img)
		{
			// Only the width gains the horizontal margin, padding and border insets; the height is
			// the measured text height alone. An empty or null string gives a size whose height is
			// 0 and whose width is just those insets.
			SizeF sz = SizeF.Empty;
			int wid = 0;

			Margins margins = (Margins)s.GetAttribute(AttributeFlags.Margins);
			wid += margins.Left + margins.Right;
			
			margins = (Margins)s.GetAttribute(AttributeFlags.Padding);
			wid += margins.Left + margins.Right;

			Border border = (Border)s.GetAttribute(AttributeFlags.Border);
			margins = border.GetInsets();
			wid += margins.Left + margins.Right;

			if (str != null && str.Length > 0)
			{
				UpdateStringFormat(s, str);
				Font font = (Font)s.GetAttribute(AttributeFlags.Font);
				// Text is measured against the caller's full layout size, which is not reduced by
				// the insets added to wid.
				sz = g.MeasureString(str, font, layout, m_Format);
			}
			sz.Width += wid;

			return sz;
		}

		/// <summary>
		/// Get preferred width.
		/// </summary>
		internal virtual int GetWidth(BaseStyle s, Graphics g, string str, Image img)
		{
			int wid = 0;

			Margins margins = (Margins)s.GetAttribute(AttributeFlags.Margins);
			wid += margins.Left + margins.Right;

			margins = (Margins)s.GetAttribute(AttributeFlags.Padding);
			wid += margins.Left + margins.Right;

			Border border = (Border)s.GetAttribute(AttributeFlags.Border);
			margins = border.GetInsets();
			wid += margins.Left + margins.Right;

			int tWid = 0;
			if (str != null && str.Length > 0)
			{
				Font font = (Font)s.GetAttribute(AttributeFlags.Font);
				// Measured without m_Format, so on a single line with no wrapping; the + 1 adds
				// back part of the fraction lost by the int cast.
				tWid = (int) g.MeasureString(str, font).Width+1;
				wid += tWid;
			}

			// With no explicit image, the ForegroundImage attribute is used instead. It adds
			// nothing when placed above or below the text, and otherwise adds its width plus 1.
			if (img == null)
			{
				img = (Image)s.GetAttribute(AttributeFlags.ForegroundImage);
				if (img == null) 
					return wid;
				ForeGroundPicturePositionEnum pos = (ForeGroundPicturePositionEnum)s.GetAttribute(AttributeFlags.ForegroundImagePos);
				if (pos == ForeGroundPicturePositionEnum.TopOfText || pos == ForeGroundPicturePositionEnum.BottomOfText)
					return wid;
				wid += img.Width + 1;
			}
			else if (img != null)
			{
				// Left and Right place the image beside the text, adding its width plus spacing.
				// Top, Bottom and Scale add only the part of the image that is wider than the
				// text: text 40 and image 50 with Top adds 10. Other alignments add nothing.
				AlignImageEnum pos = (AlignImageEnum)s.GetAttribute(AttributeFlags.AlignImage);
				int spacing = (int)s.GetAttribute(AttributeFlags.Spacing);
				if (pos == AlignImageEnum.Left || pos == AlignImageEnum.Right)
					wid += img.Width + spacing;
				switch (pos)
				{
					case AlignImageEnum.Top:
					case AlignImageEnum.Bottom:
					case AlignImageEnum.Scale:
						if (img.Width > tWid) wid += img.Width - tWid;
						break;
				}
			}

			return wid;
		}

		/// <summary>
		/// Get preferred height.
		/// </summary>
		internal virtual int GetHeight(BaseStyle s, Graphics g, int wid, string str, Image img)
		{
			// Vertical counterpart of GetWidth. wid is used as the text layout width as given,
			// without subtracting the insets. Only an explicitly passed image is considered here;
			// the ForegroundImage attribute is not.
			int hgt = 0;

			Margins margins = (Margins)s.GetAttribute(AttributeFlags.Margins);
			hgt += margins.Top + margins.Bottom;

			margins = (Margins)s.GetAttribute(AttributeFlags.Padding);
			hgt += margins.Top + margins.Bottom;

			Border border = (Border)s.GetAttribute(AttributeFlags.Border);
			margins = border.GetInsets();
			hgt += margins.Top + margins.Bottom;

			int tHgt = 0;
			if (str != null && str.Length > 0)
			{
				// Wrapping and trimming from the style apply, so a wrapped string with a narrow
				// wid yields several lines of height.
				UpdateStringFormat(s, str);
				Font font = (Font)s.GetAttribute(AttributeFlags.Font);
				tHgt = (int) g.MeasureString(str, font, wid, m_Format).Height;
				hgt += tHgt;
			}

			if (img != null)
			{
				AlignImageEnum pos = (AlignImageEnum)s.GetAttribute(AttributeFlags.AlignImage);
				int spacing = (int)s.GetAttribute(AttributeFlags.Spacing);
				// Top and Bottom stack the image with the text, adding its height plus spacing.
				// Left, Right and Scale add only the excess: text height 13 and image height 16
				// with Left adds 3.
				if (pos == AlignImageEnum.Top || pos == AlignImageEnum.Bottom)
					hgt += img.Height + spacing;
				switch (pos)
				{
					case AlignImageEnum.Left:
					case AlignImageEnum.Right:
					case AlignImageEnum.Scale:
						if (img.Height > tHgt) hgt += img.Height - tHgt;
						break;
				}
			}

			return hgt;
		}

		/*
		Determines the area within the margin, padding, and border insets -- available for content
		*/
		internal virtual Rectangle GetContentRectangle(BaseStyle s, Rectangle r)
		{
			// Each InnerRect step subtracts without clamping, so large insets can yield a
			// rectangle with zero or negative width or height.
			Margins margins = (Margins)s.GetAttribute(AttributeFlags.Margins);
			r = InnerRect(r, margins);
			
			margins = (Margins)s.GetAttribute(AttributeFlags.Padding);
			r = InnerRect(r, margins);

			Border border = (Border)s.GetAttribute(AttributeFlags.Border);
			margins = border.GetInsets();
			r = InnerRect(r, margins);

			return r;
		}
		
		/*
		Determines the area within the margin, padding, and border insets -- available for content
		*/
		internal virtual Rectangle GetContentRectangle(BaseStyle s, Graphics g, Rectangle r)
		{
			// The Graphics argument is not used; the result depends only on the style and r.
			return GetContentRectangle(s, r);
		}

		/*
		 Find the most appropriate position for a foreground picture, given its relative position, and the size requirements
		 of the accompanying text and picture (they must fit within cRect).  Return the rectangles that correspond to the
		 final text and image rectangles.
		 */
		internal void _alignRect(AlignHorzEnum opt, ref int min, ref int max, int span) 
		{
			// Narrows [min, max] to a span-wide range placed by opt, and never widens it. With min
			// 0, max 100 and span 30: Near gives 0..30, Center gives tmp = 0 + 70/2 = 35 and so
			// 35..65, and Far gives 70..100. When span is larger than the range, all three keep
			// the original range. Values not listed, such as General, leave it unchanged.
			int a = min, b = max;
			int tmp = 0;
			switch (opt) 
			{
				case AlignHorzEnum.Near:
					tmp = a + span;
					if (tmp < b) b = tmp;
					break;
				case AlignHorzEnum.Center:
					tmp = a + (b - a - span) / 2;
					if (tmp > a) a = tmp;
					tmp = a + span;
					if (tmp < b) b = tmp;
					break;
				case AlignHorzEnum.Far:
					tmp = b - span;
					if (tmp > a) a = tmp;
					break;
			}
			min = a;
			max = b;
		}
		
		/// <summary>
		/// Applies _alignRect to the rectangle's horizontal extent; Y and Height are left alone.
		/// </summary>
		internal void _alignRectHorz(AlignHorzEnum opt, ref Rectangle rect, int span) 
		{
			int min, max;

			min = rect.Left;
			max = rect.Right;

			_alignRect(opt, ref min, ref max, span);

			rect.X = min;
			rect.Width = max - min;
		}
		
		/// <summary>
		/// Maps Top, Center and Bottom to Near, Center and Far so the one-dimensional _alignRect
		/// can also be used vertically; any other value maps to Near.
		/// </summary>
		internal AlignHorzEnum _mapToHorzAlignment(AlignVertEnum opt) 
		{
			AlignHorzEnum ret = AlignHorzEnum.Near;
			switch (opt) 
			{
				case AlignVertEnum.Center:
					ret = AlignHorzEnum.Center;
					break;
				case AlignVertEnum.Bottom:
					ret = AlignHorzEnum.Far;
					break;
				case AlignVertEnum.Top:
				default:
					break;
			}
			return ret;
		}

		/// <summary>
		/// Vertical counterpart of _alignRectHorz; X and Width are left alone.
		/// </summary>
		internal void _alignRectVert(AlignVertEnum opt, ref Rectangle rect, int span) 
		{
			int min, max;

			min = rect.Top;
			max = rect.Bottom;

			_alignRect(_mapToHorzAlignment(opt), ref min, ref max, span);

			rect.Y = min;
			rect.Height = max - min;
		}

		/// <summary>
		/// Both output rectangles start as cRect and are cut down per position. Where the image is
		/// too wide to leave room, the text rectangle collapses to zero width at cRect's right
		/// edge, which RenderContent then skips drawing. A position not handled by the switch
		/// leaves both outputs equal to cRect.
		/// </summary>
		internal void _computeTextBitmapRect(BaseStyle s, Rectangle cRect, ForeGroundPicturePositionEnum bitmapPosition, Size textsz, Size imgsz, out Rectangle tRect, out Rectangle bRect)
		{
			tRect = cRect;
			bRect = cRect;
			int cw = cRect.Width;

			AlignHorzEnum textAlignH = (AlignHorzEnum)s.GetAttribute(AttributeFlags.AlignHorz);
			// General and Justify have no meaning for block placement, so they are laid out as
			// Near here; UpdateStringFormat still applies the real text alignment when drawing.
			if (textAlignH == AlignHorzEnum.General || textAlignH == AlignHorzEnum.Justify) textAlignH = AlignHorzEnum.Near;
			AlignVertEnum textAlignV = (AlignVertEnum)s.GetAttribute(AttributeFlags.AlignVert);

			switch (bitmapPosition) 
			{
				case ForeGroundPicturePositionEnum.Near:
					// Image pinned to the left edge at its own width; the text starts one pixel to
					// its right and is then aligned within what remains.
					if (imgsz.Width < cw) 
					{
						bRect.Width = imgsz.Width;
						tRect.X = bRect.Right + 1;
						tRect.Width -= imgsz.Width;
						_alignRectHorz(textAlignH, ref tRect, textsz.Width);
					}
					else 
					{
						tRect.X = cRect.Right;
						tRect.Width = 0;
					}
					_alignRectVert(textAlignV, ref bRect, imgsz.Height);
					_alignRectVert(textAlignV, ref tRect, textsz.Height);
					break;	
				case ForeGroundPicturePositionEnum.Far:
					if (imgsz.Width < cw) 
					{
						// Image pinned to the right edge; the text gets the space between cRect's
						// left edge and the image.
						bRect.X = cRect.Right - imgsz.Width;
						bRect.Width = imgsz.Width;
						tRect.Width = bRect.Left - tRect.Left;
						_alignRectHorz(textAlignH, ref tRect, textsz.Width);
					}
					else 
					{
						tRect.X = cRect.Right;
						tRect.Width = 0;
					}
					_alignRectVert(textAlignV, ref bRect, imgsz.Height);
					_alignRectVert(textAlignV, ref tRect, textsz.Height);
					break;	
				case ForeGroundPicturePositionEnum.LeftOfText:
					// When image, text and a one-pixel gap all fit, they are aligned as one block.
					// With X 0, width 100, image 16, text 40 and Center: span 57, start (100-57)/2
					// = 21, so the image is at 21..37 and the text starts at 38 with width 41.
					if (imgsz.Width + textsz.Width + 1 < cw) 
					{
						int min = bRect.Left;
						int max = tRect.Right;
						_alignRect(textAlignH, ref min, ref max, imgsz.Width + textsz.Width + 1); //preset the desired margins in the alignment
						bRect.X = min;
						bRect.Width = imgsz.Width;
						tRect.X = bRect.Right + 1;
						tRect.Width = textsz.Width + 1;
					}
					else if (imgsz.Width < cw) 
					{
						bRect.Width = imgsz.Width;
						tRect.X = bRect.Right + 1;
						tRect.Width = cRect.Right - tRect.X;
						_alignRectHorz(textAlignH, ref tRect, textsz.Width);
					}
					else 
					{
						tRect.X = cRect.Right;
						tRect.Width = 0;
					}
					_alignRectVert(textAlignV, ref bRect, imgsz.Height);
					_alignRectVert(textAlignV, ref tRect, textsz.Height);
					break;
				case ForeGroundPicturePositionEnum.RightOfText:
					// The block here is image plus text with no added gap; the text goes at the
					// block's start and the image ends at its end.
					if (imgsz.Width + textsz.Width + 1 < cw) 
					{ //no need to clipToRect
						int min = tRect.Left;
						int max = bRect.Right;
						_alignRect(textAlignH, ref min, ref max, imgsz.Width + textsz.Width); 
						tRect.X = min;
						tRect.Width = textsz.Width;
						bRect.X = max - imgsz.Width;
						bRect.Width = imgsz.Width;
					}
					else if (imgsz.Width < cw) 
					{
						// The fallback keeps a one-pixel gap between the text and the image, which
						// sits at the right edge.
						bRect.X = cRect.Right - imgsz.Width - 1;
						bRect.Width = imgsz.Width;
						tRect.Width = bRect.Left - cRect.Left - 1;
						_alignRectHorz(textAlignH, ref tRect, textsz.Width);
					}
					else 
					{
						tRect.X = cRect.Right;
						tRect.Width = 0;
					}
					_alignRectVert(textAlignV, ref bRect, imgsz.Height);
					_alignRectVert(textAlignV, ref tRect, textsz.Height);
					break;
				case ForeGroundPicturePositionEnum.TopOfText:
					// Text and image are aligned horizontally each on their own, then placed
					// vertically as one stack of combined height, image on top and text at the
					// bottom of the aligned range.
					_alignRectHorz(textAlignH, ref tRect, textsz.Width);
					_alignRectHorz(textAlignH, ref bRect, imgsz.Width);
					{ // computing vertical layout
						int min = bRect.Top;
						int max = tRect.Bottom;
						_alignRect(_mapToHorzAlignment(textAlignV), ref min, ref max, imgsz.Height + textsz.Height);
						bRect.Y = min;
						// If the image reaches cRect's bottom, the text gets zero height and is
						// not drawn.
						if (bRect.Top + imgsz.Height < cRect.Bottom) 
						{
							bRect.Height = imgsz.Height;
							tRect.Y = max - textsz.Height;
							tRect.Height = textsz.Height;
						}
						else 
						{
							tRect.Y = cRect.Bottom;
							tRect.Height = 0;
						}
					}
					break;
				case ForeGroundPicturePositionEnum.BottomOfText:
					_alignRectHorz(textAlignH, ref tRect, textsz.Width);
					_alignRectHorz(textAlignH, ref bRect, imgsz.Width);
					{	// computing vertical layout
						// Mirror of TopOfText: the text is at the top of the aligned stack and the
						// image one pixel below it, or collapsed to zero height at the bottom if
						// the text already fills cRect.
						int min = tRect.Top;
						int max = bRect.Bottom;
						_alignRect(_mapToHorzAlignment(textAlignV), ref min, ref max, imgsz.Height + textsz.Height);
						tRect.Y = min;
					}
					if (tRect.Top + textsz.Height < cRect.Bottom) 
					{
						tRect.Height = textsz.Height;
						bRect.Y = tRect.Bottom + 1;
						bRect.Height = imgsz.Height;
					}
					else 
					{
						bRect.Y = cRect.Bottom;
						bRect.Height = 0;
					}
					break;
				case ForeGroundPicturePositionEnum.PictureOnly:
					_alignRectHorz(textAlignH, ref bRect, imgsz.Width);
					_alignRectVert(textAlignV, ref bRect, imgsz.Height);
					// Rectangle.Empty has equal left and right edges, so RenderContent draws no
					// text.
					tRect = Rectangle.Empty;
					break;
				case ForeGroundPicturePositionEnum.TextOnly:
					_alignRectHorz(textAlignH, ref tRect, textsz.Width);
					_alignRectVert(textAlignV, ref tRect, textsz.Height);
					bRect = Rectangle.Empty;
					break;
			}
		}

		/// <summary>
		/// Renders content.
		/// </summary>
		internal virtual void RenderContent(BaseStyle s, Graphics g, Rectangle r, string str)
		{
			// A zero or negative area, for example from insets larger than the cell, draws
			// nothing.
			if (r.Width <= 0 || r.Height <= 0)
				return;

			// The background image is drawn first across the whole content rectangle, following
			// the AlignImage rule, so the foreground image and text paint over it.
			Image img = (Image)s.GetAttribute(AttributeFlags.BackgroundImage);
			if (img != null)
				RenderImage(s, g, r, img);

			Rectangle cRect;

			img = (Image)s.GetAttribute(AttributeFlags.ForegroundImage);
			ForeGroundPicturePositionEnum pos = (ForeGroundPicturePositionEnum)s.GetAttribute(AttributeFlags.ForegroundImagePos);

			bool hasText = str != null && str.Length > 0;
			// Text with no foreground image is drawn over the whole rectangle with no layout pass.
			// Every other case, including no text and no image, goes through
			// _computeTextBitmapRect.
			if (hasText && img == null)
				RenderString(s, g, r, str);
			else
			{
				Size sz = new Size(0, 0);
				Size sz2 = new Size(0, 0);
				
				if (img != null)
					sz2 = img.Size;

				// Margins, padding and border insets are not taken off r again. Render
				// already removed them in RenderBorders.
				cRect = r;

				Rectangle tRect, iRect;
				Rectangle tmpRect;

				// Calculate largest allowable rectangle for text
				tmpRect = cRect;
				iRect = cRect;
				tRect = cRect;
				switch (pos)
				{
					case ForeGroundPicturePositionEnum.TopOfText:
					case ForeGroundPicturePositionEnum.BottomOfText:
						break;
					default:
						// For side-by-side positions the measuring width is reduced by the image
						// width so wrapping accounts for the image; above and below positions keep
						// the full width.
						tRect.Width -= sz2.Width;
						break;
				}

				if (hasText) 
				{
					UpdateStringFormat(s, str);
					Font font = (Font)s.GetAttribute(AttributeFlags.Font);
					SizeF layout = (SizeF)tRect.Size;
				  	SizeF size = g.MeasureString(str, font, layout, m_Format);

					// Size.Ceiling rounds the fractional measurement up, so 40.2 becomes 41 and
					// the final glyphs are not cut off by the layout.
					sz = Size.Ceiling(size);
				}

				// tRect and iRect are recomputed from tmpRect; their earlier values were only used
				// for measuring.
				_computeTextBitmapRect(s, tmpRect, pos, sz, sz2, out tRect, out iRect);

				// only draw in bounds
				if (img != null && iRect.Left != iRect.Right && iRect.Top != iRect.Bottom)
					g.DrawImage(img, iRect);

				if (hasText && tRect.Left != tRect.Right && tRect.Top != tRect.Bottom)
				{
					RenderString(s, g, tRect, str);
				}
			}
		}

		/// <summary>
		/// Renders content and specific bitmap.
		/// </summary>
		internal virtual void RenderContent(BaseStyle s, Graphics g, Rectangle r, string str, Image img)
		{
			// This overload uses only the image passed in; the BackgroundImage, ForegroundImage
			// and ForegroundImagePos attributes are ignored.
			if (r.Width <= 0 || r.Height <= 0) 
				return;

			bool hasImage = img != null;
			bool hasText = str != null && str.Length > 0;
			if (!hasImage && !hasText) return;

			// The image is positioned by the AlignImage rule, then the text rectangle is shrunk by
			// GetTextRectangle so the text sits beside, above or below it.
			if (hasImage)
				RenderImage(s, g, r, img);

			if (hasImage)
			{
				if (hasText)
					r = GetTextRectangle(s, r, img);
			}

			if (hasText)
				RenderString(s, g, r, str);
		}

		/// <summary>
		/// Renders the image according to "align" rule.
		/// </summary>
		internal virtual void RenderImage(BaseStyle s, Graphics g, Rectangle r, Image img)
		{				
			// Hide draws nothing, Stretch fills r and ignores the aspect ratio, and Tile repeats
			// the image through a TextureBrush. All other alignments position a rectangle from
			// GetImageRectangle.
			AlignImageEnum align = (AlignImageEnum)s.GetAttribute(AttributeFlags.AlignImage);
			switch (align)
			{
				case AlignImageEnum.Hide:
					break;
				case AlignImageEnum.Stretch:
					g.DrawImage(img, r);
					break;
				case AlignImageEnum.Tile:
					TextureBrush brush = new TextureBrush(img);
					g.FillRectangle(brush, r);
					break;
				default:
					Rectangle rect = GetImageRectangle(s, r, img);
					if (rect.Width > 0 && rect.Height > 0)
						if (align == AlignImageEnum.Scale)
							g.DrawImage(img, rect);
						else
						{ 
							// Background images wider than the cell are not clipped otherwise. This causes odd repaint of adjacent cells.
							Rectangle srcRect = new Rectangle(0,0, rect.Width, rect.Height);
							// Unscaled alignments copy only the top-left rect-sized part of the
							// image, so an image larger than r is cropped rather than spilling
							// into neighbouring cells.
							g.DrawImage(img, rect, srcRect, GraphicsUnit.Pixel); 
						}
					break;
			}
		}

		/// <summary>
		/// Renders the string according to "align" rule.
		/// </summary>
		internal virtual void RenderString(BaseStyle s, Graphics g, Rectangle r, string str)
		{					
			// str must not be null, because str.Length is read first; the RenderContent overloads
			// check hasText before calling.
			if (str.Length == 0 || r.Width <= 0 || r.Height <= 0) 
				return;

			Font font = (Font)s.GetAttribute(AttributeFlags.Font);
			Brush brush = (Brush)s.GetAttribute(AttributeFlags.ForeColor);
			// Must run before DrawString because m_Format is shared and may still hold another
			// style's settings.
			UpdateStringFormat(s, str);
			g.DrawString(str, font, brush, (RectangleF)r, m_Format);
		}
		
		#endregion
		
		#region utilities

		/// <summary>
		/// Generates a unique style name.
		/// </summary>
		internal virtual string CreateUniqueName()
		{
			// Returns the first free "StyleN" name, counting from 1: with Style1 and Style3
			// defined it returns Style2. The invariant culture keeps the digits independent of the
			// current locale.
			int i = 1;
			string name;
			while (true)
			{
				name = "Style" + i.ToString(System.Globalization.CultureInfo.InvariantCulture);
				if (!HasStyle(name))
					break;
				i++;
			}
			return name;
		}

		/// <summary>
		/// Gets the image rectangle (computed from "r" and intern img's) dimesions.
		/// </summary>
		internal virtual Rectangle GetImageRectangle(BaseStyle s, Rectangle r, Image img)
		{		
			// Hide, Stretch and Tile use the full rectangle. Other alignments first clamp the
			// image size to r, then offset it; Left and Right center vertically, and Top and
			// Bottom center horizontally.
			AlignImageEnum align = (AlignImageEnum)s.GetAttribute(AttributeFlags.AlignImage);
			switch (align)
			{
				case AlignImageEnum.Hide:
				case AlignImageEnum.Stretch:
				case AlignImageEnum.Tile:
					return r;
			}
			
			Rectangle dim = r;
			Size imgDim = img.Size;

			if (imgDim.Width < dim.Width)
				dim.Width = imgDim.Width;

			if (imgDim.Height < dim.Height)
				dim.Height = imgDim.Height;

			int dy = r.Height - dim.Height;
			int dx = r.Width - dim.Width;

			switch (align)
			{
				case AlignImageEnum.Left:
					dim.Offset(0, dy/2);
					break;
				case AlignImageEnum.Top:
					dim.Offset(dx/2, 0);
					break;
				case AlignImageEnum.Right:
					dim.Offset(dx, dy/2);
					break;
				case AlignImageEnum.Bottom:
					dim.Offset(dx/2, dy);
					break;
				case AlignImageEnum.Center:
					dim.Offset(dx/2, dy/2);
					break;
				case AlignImageEnum.Scale:
					// Scale fits the clamped size to the image aspect ratio, so it never enlarges
					// the image beyond its own size. With r 100x20 and image 50x50, the clamp
					// gives 50x20, the width becomes 20*50/50 = 20, and the 20x20 box is offset by
					// 40 to center it.
					if (dim.Width * imgDim.Height > dim.Height * imgDim.Width)
						 dim.Width = dim.Height * imgDim.Width / imgDim.Height;
					else dim.Height = dim.Width * imgDim.Height / imgDim.Width;

					dy = r.Height - dim.Height;
					dx = r.Width - dim.Width;
					dim.Offset(dx/2, dy/2);
					break;
			}

			return dim;
		}

		/// <summary>
		/// Gets the text rectangle (computed from "r" and intern img's) dimesions, given a bitmap image, and the alignment rules of the image
		/// </summary>
		/// <param name="img">Image used to add an offset to the text.</param>
		/// <param name="s">Style used to alignment.</param>
		/// <param name="r">Rectangle</param>
		/// <returns>Rectangle </returns>
		internal virtual Rectangle GetTextRectangle(BaseStyle s, Rectangle r, Image img)
		{
			// Stretch and Tile return r, so the text is drawn over the image. Every alignment not
			// listed in the next switch, such as Center or Scale, also returns r unchanged.
			AlignImageEnum align = (AlignImageEnum)s.GetAttribute(AttributeFlags.AlignImage);
			switch (align)
			{
				case AlignImageEnum.Stretch:
				case AlignImageEnum.Tile:
					return r;
			}
			
			int spacing = (int)s.GetAttribute(AttributeFlags.Spacing);
			int hx = img.Width + spacing;
			int hy = img.Height + spacing;

			switch (align)
			{
				case AlignImageEnum.Left:
					// With X 0, width 100, image width 16 and spacing 2, the text rectangle
					// becomes X 18, width 82.
					r.X += hx;
					r.Width -= hx;
					break;
				case AlignImageEnum.Top:
					r.Y += hy;
					r.Height -= hy;
					break;
				case AlignImageEnum.Right:
					r.Width -= hx;
					break;
				case AlignImageEnum.Bottom:
					r.Height -= hy;
					break;
			}

			return r;
		}

		internal virtual void UpdateStringFormat(BaseStyle s, string str)
		{			
			// Rewrites the static m_Format in place for this style, so it must be called right
			// before each MeasureString or DrawString that uses m_Format.
			m_Format.Trimming = (StringTrimming)s.GetAttribute(AttributeFlags.Trimming);

			// Only the NoWrap flag is toggled; other format flags already set are kept.
			if ((bool)s.GetAttribute(AttributeFlags.Wrap))
				m_Format.FormatFlags &= ~StringFormatFlags.NoWrap;
			else
				m_Format.FormatFlags |= StringFormatFlags.NoWrap;

			switch ((AlignHorzEnum)(s.GetAttribute(AttributeFlags.AlignHorz)))
			{		
				case AlignHorzEnum.Near:
					m_Format.Alignment = StringAlignment.Near;
					break;
				case AlignHorzEnum.Far:
					m_Format.Alignment = StringAlignment.Far;
					break;
				case AlignHorzEnum.Center:
					m_Format.Alignment = StringAlignment.Center;
					break;
				case AlignHorzEnum.Justify: 
					m_Format.Alignment = StringAlignment.Near;
					break;
				case AlignHorzEnum.General:
					// General picks the alignment from the string itself: numeric text goes right
					// and other text goes left.
					m_Format.Alignment = GetGeneralAlignment(str);
					break;
			}
			switch ((AlignVertEnum)s.GetAttribute(AttributeFlags.AlignVert))
			{
				case AlignVertEnum.Top:
					m_Format.LineAlignment = StringAlignment.Near;
					break;
				case AlignVertEnum.Center:
					m_Format.LineAlignment = StringAlignment.Center;
					break;
				case AlignVertEnum.Bottom:
					m_Format.LineAlignment = StringAlignment.Far;
					break;
				// Any vertical value not listed leaves LineAlignment as the previous call set it.
				default:
					break;
			}
		}

		protected virtual StringAlignment GetGeneralAlignment(string s)
		{
			StringAlignment ret;
			try
			{
				// Parsed with the current culture and Currency number styles, which allow a
				// currency symbol, thousands separators and a decimal point. Text that fails to
				// parse reaches the catch and is aligned Near.
				Double.Parse(s, System.Globalization.NumberStyles.Currency);
				ret = StringAlignment.Far;
			}
			catch
			{
				ret = StringAlignment.Near;
			}
			return ret;
		}
		
		internal static Rectangle InnerRect(Rectangle r, Margins m)
		{			
			// No clamping is done: r = (0,0,10,10) with margins of 6 on each side gives width -2,
			// and the render methods then return early on the non-positive size.
			r.X += m.Left;
			r.Y += m.Top;
			r.Width -= m.Left + m.Right;
			r.Height -= m.Top + m.Bottom;

			return r;
		}
		#endregion
		
		internal void Dump()
		{
			// Writes to the console; the base style is printed on its own because it is not in
			// m_Styles.
			System.Console.WriteLine("=============================================");
			System.Console.WriteLine("Style Context with {0} styles", m_Styles.Count);
			System.Console.WriteLine("=============================================");
			GetBaseStyle().Dump();
			System.Console.WriteLine("=============================================");
			foreach (BaseStyle s in GetStyles())
				s.Dump();
			System.Console.WriteLine("=============================================\n\n");
		}

		/// <summary>
		/// Static, so one StringFormat is shared by every StyleContext instance and subclass; its
		/// state is whatever the last UpdateStringFormat call left.
		/// </summary>
		static protected StringFormat m_Format = new StringFormat();
	}
}
