using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Text;
using System.Drawing.Text;
using System.Threading;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using C1.Win.C1List.Styles.Borders;
using C1.Util.Localization;

namespace C1.Win.C1List.Styles
{
	/// <summary>
	/// Holds a named collection of styles and renders content with them.
	/// </summary>
	internal class StyleContext
	{
		/// <summary>
		/// This single StringFormat is shared by every context and is mutated by UpdateStringFormat
		/// before each measure or draw. Callers must update it right before use, and concurrent
		/// painting from several threads would interfere.
		/// </summary>
		protected static StringFormat _stringFormat = new StringFormat();

		// ** fields
		internal BaseStyle _baseStyle;
		internal Hashtable _styles;

		// ** initializing

		internal StyleContext()
		{
			_styles = new Hashtable();
			_baseStyle = new BaseStyle(this, "Base", null);
			SetBaseAttributes();
		}

		/// <summary>
		/// The base style must define every attribute, because style lookups fall back to it. Each
		/// Add throws if a key is already present, so this runs only once per base style.
		/// </summary>
		internal virtual void SetBaseAttributes()
		{
			// set the base attribute values
			_baseStyle._atts.Add(AttributeFlags.BackColor, SystemBrushes.Window);
			_baseStyle._atts.Add(AttributeFlags.ForeColor, SystemBrushes.WindowText);
			_baseStyle._atts.Add(AttributeFlags.Opaque, true);
			_baseStyle._atts.Add(AttributeFlags.Font, Control.DefaultFont);
			_baseStyle._atts.Add(AttributeFlags.Trimming, StringTrimming.Character);
			_baseStyle._atts.Add(AttributeFlags.Wrap, false);
			_baseStyle._atts.Add(AttributeFlags.Margins, new Margins(0, 0, 0, 0));
			_baseStyle._atts.Add(AttributeFlags.Padding, new Margins(0, 0, 0, 0));
			_baseStyle._atts.Add(AttributeFlags.Border, new Border());
			_baseStyle._atts.Add(AttributeFlags.AlignHorz, AlignHorzEnum.General);
			_baseStyle._atts.Add(AttributeFlags.AlignVert, AlignVertEnum.Top);
			_baseStyle._atts.Add(AttributeFlags.AlignImage, AlignImageEnum.Stretch);
			_baseStyle._atts.Add(AttributeFlags.Spacing, 2);
			_baseStyle._atts.Add(AttributeFlags.BackgroundImage, null);
			_baseStyle._atts.Add(AttributeFlags.ForegroundImage, null);
			_baseStyle._atts.Add(AttributeFlags.ForegroundImagePos, ForeGroundPicturePositionEnum.LeftOfText);
			_baseStyle._atts.Add(AttributeFlags.Locked, false);
			_baseStyle._atts.Add(AttributeFlags.CellCondition, new ArrayList());
			_baseStyle._atts.Add(AttributeFlags.BackColor2, SystemBrushes.Window);
			_baseStyle._atts.Add(AttributeFlags.GammaCorrection, false);
			_baseStyle._atts.Add(AttributeFlags.GradientMode, GradientModeEnum.None);
			// Alpha 255 is fully opaque. GetBrush rebuilds the back brushes whenever their alpha
			// differs from this value.
			_baseStyle._atts.Add(AttributeFlags.Alpha, 255);
		}

		// ** event plumbing

		private BaseStyleEventHandler _styleChanged;

		internal event BaseStyleEventHandler StyleChanged
		{
			// Lock-free add: retry the combine until no other thread has swapped the delegate
			// between the read and the CompareExchange.
			add
			{
				BaseStyleEventHandler prev;
				BaseStyleEventHandler next = _styleChanged;
				do
				{
					prev = next;
					BaseStyleEventHandler newval = (BaseStyleEventHandler)
						Delegate.Combine(prev, value);
					next = Interlocked.CompareExchange(ref _styleChanged, newval, prev);
				}
				while ((object)prev != (object)next);
			}

			remove
			{
				BaseStyleEventHandler prev;
				BaseStyleEventHandler next = _styleChanged;
				do
				{
					prev = next;
					BaseStyleEventHandler newval = (BaseStyleEventHandler)
						Delegate.Remove(prev, value);
					next = Interlocked.CompareExchange(ref _styleChanged, newval, prev);
				}
				while ((object)prev != (object)next);
			}
		}

		internal virtual void OnStyleChanged(BaseStyleEventArgs e)
		{
			// The delegate is read twice, so a concurrent remove between the test and the call
			// could leave it null.
			if (_styleChanged != null)
				_styleChanged((object)this, e);
		}

		// ** methods

		internal virtual void NotifyChange(BaseStyle style)
		{
			BaseStyleEventArgs e = new BaseStyleEventArgs(style);
			this.OnStyleChanged(e);
		}

		internal BaseStyle AddStyle(string name, BaseStyle parent)
		{
			// A null or blank name gets a generated "StyleN" name. An existing name throws instead
			// of replacing the style.
			if (name == null || name.Trim().Length == 0)
				name = this.CreateUniqueName();
			else if (HasStyle(name))
				throw new Exception(C1Localizer.GetString("Duplicate name detected."));

			BaseStyle style = new BaseStyle(this, name, parent);
			_styles.Add(name, style);
			return style;
		}

		internal BaseStyle AddStyle(string name, BaseStyle src, BaseStyle parent)
		{
			BaseStyle style = AddStyle(name, parent);
			// The attribute table is a shallow copy. Reference values such as Border, Margins and
			// the CellCondition list stay shared with src.
			style._atts = (Hashtable)src._atts.Clone();
			style._mask = src._mask;
			return style;
		}

		internal BaseStyle AddStyle(string name, string parent)
		{
			return AddStyle(name, GetStyle(parent));
		}

		internal BaseStyle AddStyle(string name)
		{
			return AddStyle(name, (BaseStyle)null);
		}

		/// <summary>
		/// No duplicate check here, so Hashtable.Add throws if the name is already taken.
		/// </summary>
		internal void AddStyle(BaseStyle other)
		{
			other._context = this;
			_styles.Add(other._name, other);
		}

		internal BaseStyle AddStyle()
		{
			return AddStyle((string)null, (BaseStyle)null);
		}

		internal void RemoveStyle(string name)
		{
			RemoveStyle(GetStyle(name));
		}

		internal void RemoveStyle(BaseStyle style)
		{
			// update any children
			BaseStyle parent = style.GetParent();
			// Children are re-parented to the removed style's own parent, so the inheritance chain
			// is kept.
			foreach (BaseStyle s in GetStyles())
				if (s.GetParent() == style)
					s.SetParent(parent);

			// remove it
			_styles.Remove(style.Name);
			// A null style in the notice means many styles may have changed.
			NotifyChange(null);
		}

		internal void ClearAllStyles()
		{
			_styles.Clear();
			NotifyChange(null);
		}


		// renames the style, returns true if successful
		internal bool RenameStyle(BaseStyle style, string name)
		{
			// Renaming to the style's current name is allowed, because other == style.
			BaseStyle other = (BaseStyle)_styles[name];

			// can't rename if there is another style with that name
			if (other != null && other != style)
				return false;

			// rename
			_styles.Remove(style.Name);
			style._name = name;
			_styles.Add(name, style);

			// success
			return true;
		}

		internal int Count()
		{
			return _styles.Count;
		}

		internal BaseStyle GetBaseStyle()
		{
			return _baseStyle;
		}

		internal BaseStyle GetStyle(string name)
		{
			// The null and empty cases both throw ArgumentNullException.
			if (name == null || name.Length <= 0)
				throw new ArgumentNullException();

			BaseStyle style = (BaseStyle)_styles[name];
			// Unknown names are never returned as null: a style is created and registered under
			// that name, parented to Normal. This means a lookup mutates the collection.
			if (style == null)
			{
				// repair Normal style if it ever gets deleted
				if (name == "Normal")
				{
					// Normal is recreated without a parent, which breaks the recursion in the line
					// below.
					BaseStyle normalStyle = new BaseStyle(this, "Normal", null);
					_styles.Add("Normal", normalStyle);
					return normalStyle;
				}

				// lost someone again, send back a default one
				BaseStyle parent = GetStyle("Normal");
				BaseStyle newstyle = new BaseStyle(this, name, parent);
				_styles.Add(name, newstyle);

				return newstyle;
			}

			return (BaseStyle)_styles[name];
		}

		internal bool HasStyle(string name)
		{
			return _styles.Contains(name);
		}

		internal ICollection GetStyles()
		{
			return _styles.Values;
		}

		// ** rendering

		// helper to map enum
		private LinearGradientMode mapGradientMode(GradientModeEnum mode)
		{
			// Any value not listed here, including None, maps to Horizontal. GetBrush calls this
			// only when the mode is not None.
			LinearGradientMode lgm = LinearGradientMode.Horizontal;
			switch (mode)
			{
				case GradientModeEnum.BackwardDiagonal: lgm = LinearGradientMode.BackwardDiagonal; break;
				case GradientModeEnum.ForwardDiagonal: lgm = LinearGradientMode.ForwardDiagonal; break;
				case GradientModeEnum.Vertical: lgm= LinearGradientMode.Vertical; break;
			}
			return lgm;
		}

		internal Brush GetBrush(BaseStyle s, Rectangle r)
		{
			// return a pitiful brush?
			if (r.Width < 1 || r.Height < 1)
				return SystemBrushes.Control;

			// set up brush
			Brush b = (Brush)s.GetAttribute(AttributeFlags.BackColor);
			int nAlpha = (int)s.GetAttribute(AttributeFlags.Alpha);
			// This assumes BackColor always holds a SolidBrush, and the cast throws otherwise. A
			// new brush is created on each call when alpha differs, and it is disposed after use.
			if (((SolidBrush)b).Color.A != nAlpha)
				b = new SolidBrush(Color.FromArgb(nAlpha, ((SolidBrush)b).Color));
			GradientModeEnum gm = (GradientModeEnum)s.GetAttribute(AttributeFlags.GradientMode);
			if (gm != GradientModeEnum.None)
			{
				SolidBrush b1 = (SolidBrush)s.GetAttribute(AttributeFlags.BackColor2);
				if (b1.Color.A != nAlpha)
					b1 = new SolidBrush(Color.FromArgb(nAlpha, b1.Color));
				Brush lgb = new LinearGradientBrush(r, ((SolidBrush)b).Color, b1.Color, mapGradientMode(gm))
				{
					GammaCorrection = (bool)s.GetAttribute(AttributeFlags.GammaCorrection)
				};
				if (b != s.GetAttribute(AttributeFlags.BackColor))
					b.Dispose();
				if (b1 != s.GetAttribute(AttributeFlags.BackColor2))
					b1.Dispose();
				return lgb;
			}
			return b;
		}

		// fills the rectangle and computes
		// the rectangle available for render
		internal Rectangle RenderBorders(BaseStyle s,
			Graphics g, Rectangle r, DrawCellFlags flags)
		{
			////////////////////////////////////////////////////////////////////
			// first, fill opaque backcolor
			if ((flags & DrawCellFlags.Background) != 0)
			{
				bool opaque = (bool)s.GetAttribute(AttributeFlags.Opaque);
				if (opaque)
				{
					Brush b = GetBrush(s, r);
					g.FillRectangle(b, r);
					if (b != s.GetAttribute(AttributeFlags.BackColor) && b != SystemBrushes.Control)
						b.Dispose();
				}
			}

			// then shrink rc by margins...
			Margins m = (Margins)s.GetAttribute(AttributeFlags.Margins);
			// Margins are read from s, like GetContentRectangle.
			r = InnerRect(r, m);

			// now the border...
			Border border = (Border)s.GetAttribute(AttributeFlags.Border);
			if ((flags & DrawCellFlags.Border) != 0)
				border.Render(g, r);

			// shrink the rc again
			r = border.InnerRect(r);
			// and now we know where the content should be.
			////////////////////////////////////////////////////////////////////
			
			return r;
		}

		// render cell w/no bdr
		internal virtual void RenderNoBDR(BaseStyle style,
			Graphics g, Rectangle r, string str)
		{
			RenderContent(style, g, r, str);
		}

		/// <summary>
		/// Renders the cell style given DC with content
		/// </summary>
		/// <param name="s">BaseStyle which supplies visual attributes to be rendered.</param>
		/// <param name="g">Graphics object.</param>
		/// <param name="r">Rectangle in which to draw.</param>
		/// <param name="str">(Optional) String to draw.</param>
		internal virtual void Render(BaseStyle s,
			Graphics g, Rectangle r, string str, DrawCellFlags flags)
		{
			// render bdr
			r = RenderBorders(s, g, r, flags);
			if ((flags & DrawCellFlags.Content)!= 0)
				RenderContent(s, g, r, str);
		}

		/// <summary>
		/// Renders the cell style given DC with content
		/// </summary>
		/// <param name="s">BaseStyle which supplies visual attributes to be rendered.</param>
		/// <param name="g">Graphics object.</param>
		/// <param name="r">Rectangle in which to draw.</param>
		/// <param name="img">(Optional) Image to draw.</param>
		internal virtual void Render(BaseStyle s,
			Graphics g, Rectangle r,
			Image img, DrawCellFlags flags)
		{
			// render bdr
			r = RenderBorders(s,g,r, flags);
			if ((flags & DrawCellFlags.Content)!= 0)
				RenderContent(s, g, r, null, img);	
		}

		internal virtual void RenderImage(BaseStyle style,
			Graphics g, Rectangle r,
			Image img)
		{
			// if the bitmap will be the same size or bigger, don't
			// align it, just draw it stretched to fit rectangle
			AlignImageEnum alignImage = (AlignImageEnum)
				style.GetAttribute(AttributeFlags.AlignImage);
			switch (alignImage)
			{
				case AlignImageEnum.Stretch:
					g.DrawImage(img, r);
					return;

				case AlignImageEnum.Tile:
					TextureBrush tb = new TextureBrush(img);
					g.FillRectangle(tb, r);
					tb.Dispose();
					return;

				case AlignImageEnum.Hide:
					break;

				default:
					{
						Rectangle rc = GetImageRectangle(style, r, img);
						// For alignments other than Scale, the source rectangle is the top-left
						// part of the image at 1:1 size, so images larger than the cell are
						// cropped, not shrunk.
						if (rc.Width > 0 && rc.Height > 0)
							if (alignImage == AlignImageEnum.Scale)
								g.DrawImage(img, rc);
							else
							{
								Rectangle rcImage = new Rectangle(0,0,rc.Width, rc.Height);
								g.DrawImage(img, rc, rcImage, GraphicsUnit.Pixel);
							}
					}
					break;
			}
		}

		internal virtual void RenderString(BaseStyle style,
			Graphics g, Rectangle r,
			string str)
		{
			// suppress empty
			if (str.Length == 0 || r.Width <= 0 || r.Height <= 0)
				return;

			// update string format
			UpdateStringFormat(style, str);

			// extract attributes we may have...
			Font f = (Font)style.GetAttribute(AttributeFlags.Font);
			Brush b = (Brush)style.GetAttribute(AttributeFlags.ForeColor);

			// now the strings text...
			g.DrawString(str, f, b, r, _stringFormat);
		}

		/// <summary>
		/// Renders the cell style given DC with content
		/// </summary>
		/// <param name="style">BaseStyle which supplies visual attributes to be rendered.</param>
		/// <param name="g">Graphics object.</param>
		/// <param name="r">Rectangle in which to draw.</param>
		/// <param name="str">(Optional) String to draw.</param>
		internal virtual void RenderContent(BaseStyle style,
			Graphics g, Rectangle r,
			string str)
		{
			if (r.Width <= 0 || r.Height <= 0)
				return;

			// render the background image, if any
			Image img = (Image)style.GetAttribute(AttributeFlags.BackgroundImage);
			if (img != null)
				RenderImage(style, g, r, img);

			// foreground image
			img = (Image)style.GetAttribute(AttributeFlags.ForegroundImage);

			{				
				// fall out with text at full size if no bitmap and no text
				ForeGroundPicturePositionEnum fgpe = (ForeGroundPicturePositionEnum)
					style.GetAttribute(AttributeFlags.ForegroundImagePos);
				bool hasString = str != null && str.Length > 0;
				// If there is text and either no image or TextOnly, the whole rectangle goes to
				// the text and the layout below is skipped.
				if (hasString && (img == null || fgpe == ForeGroundPicturePositionEnum.TextOnly))
				{
					RenderString(style, g, r, str);
					return;
				}

				// compute text rect first.  First we must position text if
				// we're going handle multi-lines.
				Size textsz = Size.Empty, pixsz = Size.Empty;
				if (img != null)
					pixsz = img.Size;
				Rectangle tRect, bRect, cRect = r;
				tRect = bRect = cRect;

				// Side-by-side positions measure the text in the width left after the image.
				// Top/Bottom positions keep the full width.
				if (fgpe != ForeGroundPicturePositionEnum.TopOfText &&
					fgpe != ForeGroundPicturePositionEnum.BottomOfText)
					tRect.Width -= pixsz.Width;
		
				// get size of text...
				if (hasString)
				{
					UpdateStringFormat(style, str);
					Font f = (Font)style.GetAttribute(AttributeFlags.Font);
					SizeF sizef = tRect.Size,
						szRet = g.MeasureString(str, f, sizef, _stringFormat);
					textsz = Size.Ceiling(szRet);
				}
	
				// do layout
				_computeTextBitmapRect(style,
					cRect, //cellRect,		  
					fgpe,	//bitmapPosition, 
					textsz,	//ptForeGround, 
					pixsz,	//pixelSize,
					out tRect, out bRect);

				// render picture
				if (img != null && 
					bRect.Left != bRect.Right && 
					bRect.Top != bRect.Bottom)					
					g.DrawImage(img, bRect);

				// render strings
				if (hasString && 
					tRect.Left != tRect.Right && tRect.Top != tRect.Bottom)
					RenderString(style, g, tRect, str);
			}
		}

		/// <summary>
		/// Renders the cell style given DC with content
		/// </summary>
		/// <param name="style">BaseStyle which supplies visual attributes to be rendered.</param>
		/// <param name="g">Graphics object.</param>
		/// <param name="r">Rectangle in which to draw.</param>
		/// <param name="str">(Optional) String to draw.</param>
		/// <param name="img">(Optional) Image to draw.</param>
		internal virtual void RenderContent(BaseStyle style,
			Graphics g, Rectangle r,
			string str,
			Image img)
		{
			if (r.Width <= 0 || r.Height <= 0)
				return;

			// test
			bool image = img != null;
			bool text = str != null && str.Length > 0;
			if (!image && !text)
				return;

			if (image)
				RenderImage(style, g, r, img);
			// The text rectangle is narrowed around the image only when both are drawn. Stretch
			// and Tile leave the text over the image.
			if (image && text)
				r = GetTextRectangle(style, r, img);
			if (text)
				RenderString(style, g, r, str);
		}

		// ** metrics

		/// <summary>
		/// Calculates the size needed for the given text
		/// </summary>
		/// <param name="style">BaseStyle which supplies character attributes.</param>
		/// <param name="g">Graphics object.</param>
		/// <param name="layout">SizeF which holds the maximum layout area for the text.</param>
		/// <param name="str">(Optional) the text string be rendered.</param>
		/// <param name="img">(Optional) Image which will be rendered in connection with this text.</param>
		/// <returns>Size of cell</returns>
		internal virtual SizeF GetTextSize(BaseStyle style,
			Graphics g, SizeF layout,
			string str, 
			Image img)
		{
			// start by calculating size giving per margins, etc.
			SizeF sz = SizeF.Empty;
			int wid = 0;
			Margins m = (Margins)style.GetAttribute(AttributeFlags.Margins);
			wid += m.Left + m.Right;
			m = (Margins)style.GetAttribute(AttributeFlags.Padding);
			wid += m.Left + m.Right;
			Border b = (Border)style.GetAttribute(AttributeFlags.Border);
			m = b.GetInsets();
			wid += m.Left + m.Right;
			
			// use graphics.measurement object to calulate text size...
			if (str != null && str.Length > 0)
			{
				UpdateStringFormat(style, str);
				Font f = (Font) style.GetAttribute(AttributeFlags.Font);
				sz = g.MeasureString(str, f, layout, _stringFormat);
			}

			sz.Width += wid;
			return sz;
		}		

		// compute width of text block after margins, padding, etc. are
		// applied.
		internal virtual int GetWidth(BaseStyle style,
			Graphics g,
			string str, 
			Image img)
		{
			int wid = 0;

			// add in cell layout factors
			Margins m = (Margins)style.GetAttribute(AttributeFlags.Margins);
			wid += m.Left + m.Right;
			m = (Margins)style.GetAttribute(AttributeFlags.Padding);
			wid += m.Left + m.Right;
			Border b = (Border)style.GetAttribute(AttributeFlags.Border);
			m = b.GetInsets();
			wid += m.Left + m.Right;
			
			// compute text width first 
			int ctw = 0;
			if (str != null && str.Length > 0)
			{
				Font f = (Font)style.GetAttribute(AttributeFlags.Font);
				// The +1 pixel rounds up the truncated measured width.
				ctw = (int)g.MeasureString(str, f).Width + 1;
				wid += ctw;
			}

			// merge in bitmap width
			if (img == null)
			{
				img = (Image)style.GetAttribute(AttributeFlags.ForegroundImage);
				if (img == null)
					return wid;

				ForeGroundPicturePositionEnum fgpe = (ForeGroundPicturePositionEnum)
					style.GetAttribute(AttributeFlags.ForegroundImagePos);
				if (fgpe == ForeGroundPicturePositionEnum.TopOfText ||
					fgpe == ForeGroundPicturePositionEnum.BottomOfText)
					return wid;

				wid += img.Width + 1;
			}
			else
			{
				// just mixing text with an image...
				AlignImageEnum alignImage = (AlignImageEnum)
					style.GetAttribute(AttributeFlags.AlignImage);
				int spacing = (int)style.GetAttribute(
					AttributeFlags.Spacing);
				if (alignImage == AlignImageEnum.Left || alignImage == AlignImageEnum.Right)
					wid += img.Width + spacing;
				else if ((alignImage == AlignImageEnum.Top || alignImage == AlignImageEnum.Bottom || alignImage == AlignImageEnum.Scale) && (img.Width > ctw))
					wid += img.Width - ctw;
			}
			
			return wid;
		}

		// return a height for the given text, width and attributes.
		// the passed graphics is used to build any fonts that are
		// specified in the context object for this object.
		internal virtual int GetHeight(BaseStyle style,
			Graphics g, int wid,
			string str, 
			Image img)
		{
			int hgt = 0;

			// add in cell layout factors
			Margins m = (Margins)style.GetAttribute(AttributeFlags.Margins);
			hgt += m.Top + m.Bottom;
			m = (Margins)style.GetAttribute(AttributeFlags.Padding);
			hgt += m.Top + m.Bottom;
			Border b = (Border)style.GetAttribute(AttributeFlags.Border);
			m = b.GetInsets();
			hgt += m.Top + m.Bottom;
 
			// first text height...
			int cth = 0;
			if (str != null && str.Length > 0)
			{
				UpdateStringFormat(style, str);
				Font f = (Font)style.GetAttribute(AttributeFlags.Font);
				// Unlike GetWidth, the height is truncated with no +1, and the measure is limited
				// to wid.
				cth = (int)g.MeasureString(str, f, wid, _stringFormat).Height;
				hgt += cth;
			}

			// now bitmap height
			if (img != null)
			{
				AlignImageEnum alignImage = (AlignImageEnum)
					style.GetAttribute(AttributeFlags.AlignImage);
				int spacing = (int)style.GetAttribute(
					AttributeFlags.Spacing);
				if (alignImage == AlignImageEnum.Top || alignImage == AlignImageEnum.Bottom)
					hgt += img.Height + spacing;
				else if ((alignImage == AlignImageEnum.Left || alignImage == AlignImageEnum.Right || alignImage == AlignImageEnum.Scale) && (img.Height > cth))
					hgt += img.Height - cth;
			}

			return hgt;
		}

		// ** geometry

		internal Rectangle GetContentRectangle(BaseStyle s, Rectangle r, bool withPadding)
		{
			//////////////////////////////
			// then shrink rc by margins...
			Margins m = (Margins)s.GetAttribute(AttributeFlags.Margins);
			r = InnerRect(r, m);

			// possibly shrink further by padding
			if (withPadding)
			{
				m = (Margins)s.GetAttribute(AttributeFlags.Padding);
				r = InnerRect(r, m);
			}

			// now the border...
			Border border = (Border)s.GetAttribute(AttributeFlags.Border);
			m = border.GetInsets();
			r = InnerRect(r, m);
			// and now we know where the content should be.
			//////////////////////////////

			return r;
		}

		/// <summary>
		/// Overridable entry point; the default includes padding.
		/// </summary>
		internal virtual Rectangle GetContentRectangle(BaseStyle s, Rectangle r)
		{
			return GetContentRectangle(s, r, true);
		}

		internal virtual Rectangle GetContentRectangle(BaseStyle s, Graphics g, Rectangle r)
		{
			return GetContentRectangle(s, r);
		}

		////////////////////////////////////////////////////////////////////
		// helper computes layout
		internal void _alignRect(AlignHorzEnum opt, ref int min, ref int max, int span)
		{
			// Aligns a span of length span inside [min,max] and never widens the range. If the
			// span is larger than the range, Near and Far leave the range as is, and Center does
			// too because n <= mim. Example: min=0, max=100, span=30 with Center gives n=35, so
			// the result is [35,65].
			int mim = min, mam = max, n = 0;
			switch (opt)
			{
				case AlignHorzEnum.Near:
					n = mim + span;
					if (n < mam)
						mam = n;
					break;

				case AlignHorzEnum.Center:
					n = mim + (mam - mim - span)/2;
					if (n > mim)
						mim = n;
					n = mim + span;
					if (n < mam)
						mam = n;
					break;

				case AlignHorzEnum.Far:
					n = mam - span;
					if (n > mim)
						mim = n;
					break;
			}
			min = mim;
			max = mam;
		}

		internal void _alignRectHorz(AlignHorzEnum opt, ref Rectangle rect, int span)
		{
			int min = rect.Left, max = rect.Right;
			_alignRect(opt, ref min, ref max, span);
			rect.X = min;
			rect.Width = max - min;
		}

		/// <summary>
		/// Vertical alignment is mapped to the horizontal enum so one helper can align both axes:
		/// Top becomes Near, Center stays Center, Bottom becomes Far.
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
			}
			return ret;
		}

		internal void _alignRectVert(AlignVertEnum opt, ref Rectangle rect, int span)
		{
			int min = rect.Top, max = rect.Bottom;
			AlignHorzEnum horz = _mapToHorzAlignment(opt);
			_alignRect(horz, ref min, ref max, span);
			rect.Y = min;
			rect.Height = max - min;
		}

		/// <summary>
		/// Calculates rectangles used to render bitmap & text.
		/// </summary>
		/// <param name="style">BaseStyle.</param>
		/// <param name="cRect">RECT that defines cell.</param>
		/// <param name="bitmapPosition">Forground picture position.</param>
		/// <param name="textsz">Rendered text size.</param>
		/// <param name="imgsz">Size of image.</param>
		/// <param name="tRect">RECT which receives text rect.</param>
		/// <param name="bRect">RECT which receives image rect.</param>
		internal void _computeTextBitmapRect(BaseStyle style,
			Rectangle cRect,
			ForeGroundPicturePositionEnum bitmapPosition,
			Size textsz, Size imgsz,
			out Rectangle tRect, out Rectangle bRect)
		{
			// return text rect...
			tRect = cRect;
			bRect = cRect;
			int wide = cRect.Width;

			// ok, step 1 align the content
			// HORZ align
			AlignHorzEnum horzAlign = (AlignHorzEnum)
				style.GetAttribute(AttributeFlags.AlignHorz);
			// General and Justify have no meaning for picture/text block layout, so they are
			// treated as Near here. UpdateStringFormat still honours General for the text itself.
			if (horzAlign == AlignHorzEnum.General || horzAlign == AlignHorzEnum.Justify)
				horzAlign = AlignHorzEnum.Near;
			AlignVertEnum vertAlign = (AlignVertEnum)
				style.GetAttribute(AttributeFlags.AlignVert);

			// now lets compute the layout...
			Size txts = textsz, pixs = imgsz;
			int l, h, i;
			switch (bitmapPosition)
			{
				// Values not listed here leave both rectangles as the full content rectangle, so
				// the image and the text overlap.
				default: // shouldn't get here....
					break;

				case ForeGroundPicturePositionEnum.Near:
					if (pixs.Width < wide)
					{
						bRect.Width = pixs.Width;
						tRect.X = bRect.Right + 1;
						tRect.Width -= pixs.Width; 

						_alignRectHorz(horzAlign, ref tRect, txts.Width);
					}
					else
					{
						tRect.X = cRect.Right;
						tRect.Width = 0;
					}
					_alignRectVert(vertAlign, ref bRect, pixs.Height);
					_alignRectVert(vertAlign, ref tRect, txts.Height);
					break;

				case ForeGroundPicturePositionEnum.Far:
					if (pixs.Width < wide)
					{
						bRect.X = cRect.Right - pixs.Width;
						bRect.Width = pixs.Width;
						tRect.Width = bRect.Left - tRect.Left;

						_alignRectHorz(horzAlign, ref tRect, txts.Width);
					}
					else
					{
						tRect.X = cRect.Right;
						tRect.Width = 0;
					}
					_alignRectVert(vertAlign, ref bRect, pixs.Height);
					_alignRectVert(vertAlign, ref tRect, txts.Height);
					break;

				case ForeGroundPicturePositionEnum.LeftOfText:
					// The image, a 1-pixel gap and the text are aligned as one block only when all
					// three fit strictly inside the width. Example: a 16px image and 50px text
					// need 67 < wide. Otherwise the image stays at the left edge and the text is
					// aligned within what remains.
					if (pixs.Width + txts.Width + 1 < wide)
					{
						l = bRect.Left;
						h = tRect.Right;
						_alignRect(horzAlign, ref l, ref h,
							pixs.Width + txts.Width + 1);

						bRect.X = l;
						bRect.Width = pixs.Width;
						tRect.X = bRect.Right + 1;
						tRect.Width = txts.Width + 1;
					}
					else if (pixs.Width < wide)
					{
						bRect.Width = pixs.Width;
						tRect.X = bRect.Right + 1;
						tRect.Width = wide - pixs.Width - 1;

						_alignRectHorz(horzAlign, ref tRect, txts.Width);
					}
					else
					{
						tRect.X = cRect.Right;
						tRect.Width = 0;
					}
					_alignRectVert(vertAlign, ref bRect, pixs.Height);
					_alignRectVert(vertAlign, ref tRect, txts.Height);
					break;

				case ForeGroundPicturePositionEnum.RightOfText:
					if (pixs.Width + txts.Width + 1 < wide)
					{
						l = tRect.Left;
						h = bRect.Right;
						// Unlike LeftOfText, the span passed here omits the 1-pixel gap, so with
						// Near alignment the text and image touch. The fit test above still counts
						// the gap.
						_alignRect(horzAlign, ref l, ref h,
							pixs.Width + txts.Width);
						tRect.X = l;
						tRect.Width = txts.Width;
						bRect.X = h - pixs.Width;
						bRect.Width = pixs.Width;
					}
					else if (pixs.Width < wide)
					{
						bRect.X = cRect.Right - pixs.Width - 1;
						bRect.Width = pixs.Width;
						tRect.Width = bRect.Left - cRect.Left - 1;

						_alignRectHorz(horzAlign, ref tRect, txts.Width);
					}
					else
					{
						tRect.X = cRect.Right;
						tRect.Width = 0;
					}
					_alignRectVert(vertAlign, ref bRect, pixs.Height);
					_alignRectVert(vertAlign, ref tRect, txts.Height);
					break;

				case ForeGroundPicturePositionEnum.TopOfText:
					_alignRectHorz(horzAlign, ref tRect, txts.Width);
					_alignRectHorz(horzAlign, ref bRect, pixs.Width);
					l = bRect.Top;
					h = tRect.Bottom;
					// The vertical alignment is mapped onto _alignRect so the image and text are
					// placed as one stacked block of pixs.Height + txts.Height. The image takes
					// the top of that block and the text takes its bottom.
					_alignRect(_mapToHorzAlignment(vertAlign), ref l, ref h, pixs.Height + txts.Height);
					bRect.Y = l;
					// When the image reaches or passes the cell bottom, the text gets a
					// zero-height rectangle at the bottom edge, and RenderContent then skips
					// drawing it.
					if (bRect.Top + pixs.Height < cRect.Bottom)
					{
						bRect.Height = pixs.Height;
						tRect.Y = h - txts.Height;
						tRect.Height = txts.Height;
					}
					else
					{
						tRect.Y = cRect.Bottom;
						tRect.Height = 0;
					}
					break;

				case ForeGroundPicturePositionEnum.BottomOfText:
					_alignRectHorz(horzAlign, ref tRect, txts.Width);
					_alignRectHorz(horzAlign, ref bRect, pixs.Width);
					i = tRect.Top;
					l = bRect.Bottom;
					_alignRect(_mapToHorzAlignment(vertAlign), ref i, ref l,
						pixs.Height + txts.Height);
					tRect.Y = i;
					// This mirrors TopOfText with the text on top. The image is collapsed to zero
					// height when the text alone fills the cell.
					if (tRect.Top + txts.Height < cRect.Bottom)
					{
						tRect.Height = txts.Height;
						bRect.Y = tRect.Bottom + 1;
						bRect.Height = pixs.Height;
					}
					else
					{
						bRect.Y = cRect.Bottom;
						bRect.Height = 0;
					}
					break;

				case ForeGroundPicturePositionEnum.PictureOnly:
					_alignRectHorz(horzAlign, ref bRect, pixs.Width);
					_alignRectVert(vertAlign, ref bRect, pixs.Height);
					tRect = Rectangle.Empty;
					break;

				case ForeGroundPicturePositionEnum.TextOnly:
					_alignRectHorz(horzAlign, ref tRect, txts.Width);
					_alignRectVert(vertAlign, ref tRect, txts.Height);
					bRect = Rectangle.Empty;
					break;
			}
		}

		// helpers

		// b = bitmap rect
		internal virtual Rectangle GetImageRectangle(
			BaseStyle style,
			Rectangle r,
			Image img)
		{			
			AlignImageEnum alignImage = (AlignImageEnum)
				style.GetAttribute(AttributeFlags.AlignImage);
			if (alignImage == AlignImageEnum.Hide || 
				alignImage == AlignImageEnum.Stretch ||
				alignImage == AlignImageEnum.Tile)
				return r;
			
			Rectangle b = r;
			
			Size bmpSize = img.Size;
				
			// The box is clamped to the image size only on axes where the image is smaller, so
			// offsets are never negative.
			if (bmpSize.Width < b.Width)
				b.Width = bmpSize.Width;
			if (bmpSize.Height < b.Height)
				b.Height = bmpSize.Height;			

			int deltaHeight = r.Height - b.Height;
			int deltaWidth = r.Width - b.Width;

			switch (alignImage)
			{
				case AlignImageEnum.Left:
					b.Offset(0, deltaHeight / 2);
					break;

				case AlignImageEnum.Top:
					b.Offset(deltaWidth / 2, 0);
					break;

				case AlignImageEnum.Right:
					b.Offset(deltaWidth, deltaHeight / 2);
					break;

				case AlignImageEnum.Bottom:
					b.Offset(deltaWidth / 2, deltaHeight);
					break;

				case AlignImageEnum.Center:
					b.Offset(deltaWidth / 2, deltaHeight / 2);
					break;

				// Scale keeps the image aspect ratio inside the clamped box. The cross-multiplied
				// test avoids float math. Example: a 100x50 box with a 40x40 image clamps to
				// 40x40, and the comparison is equal, so the height branch keeps 40x40 and the box
				// is centered by (30,5). This divides by bmpSize.Height or bmpSize.Width, so a
				// zero-sized image throws.
				case AlignImageEnum.Scale:
					// compute how much to scale the picture.
					if (b.Width * bmpSize.Height > b.Height * bmpSize.Width)
					{
						// the rectangle is wider relative to the image, so
						// we need to shrink its width
						b.Width = b.Height * bmpSize.Width / bmpSize.Height;
					}
					else
					{
						b.Height = b.Width * bmpSize.Height / bmpSize.Width;
					}

					deltaHeight = r.Height - b.Height;
					deltaWidth = r.Width - b.Width;
					b.Offset(deltaWidth / 2, deltaHeight / 2);
					break;
			}

			return b;
		}

		// return rectangle in which to render text only.  
		// in => enclosing rectangle
		internal virtual Rectangle GetTextRectangle(BaseStyle style,
			Rectangle r,
			Image img)
		{
			AlignImageEnum alignImage = (AlignImageEnum)style.GetAttribute(AttributeFlags.AlignImage);
			if (alignImage == AlignImageEnum.Stretch || alignImage == AlignImageEnum.Tile)
				return r;

			Rectangle rect = r;
			int spacing = (int)style.GetAttribute(AttributeFlags.Spacing);

			Size bmpSize = img.Size;
			// Spacing separates the image from the text. Right and Bottom only shrink the size,
			// because the image sits at the far edge.
			int deltaWidth = bmpSize.Width + spacing;
			int deltaHeight = bmpSize.Height + spacing;

			switch (alignImage)
			{
				case AlignImageEnum.Left:
					rect.X += deltaWidth;
					rect.Width -= deltaWidth;
					break;

				case AlignImageEnum.Top:
					rect.Y += deltaHeight;
					rect.Height -= deltaHeight;
					break;

				case AlignImageEnum.Right:
					rect.Width -= deltaWidth;
					break;

				case AlignImageEnum.Bottom:
					rect.Height -= deltaHeight;
					break;
			}
			return rect;
		}
		// ** tracking name
		virtual internal string CreateUniqueName()
		{
			int ord = 1;
			// Takes the lowest unused "StyleN", starting at 1. This is linear in the number of
			// taken names.
			for (;;)
			{
				string name = "Style" + ord.ToString(CultureInfo.InvariantCulture);
				if (HasStyle(name) == false)
					return name;
				ord++;
			}
		}

		// ** internal support

		virtual internal void UpdateStringFormat(BaseStyle style, string str)
		{
			_stringFormat.Trimming = (StringTrimming)
				style.GetAttribute(AttributeFlags.Trimming);

			// wrapping
			if ((bool)style.GetAttribute(AttributeFlags.Wrap))
				_stringFormat.FormatFlags &= ~StringFormatFlags.NoWrap;
			else
				_stringFormat.FormatFlags |= StringFormatFlags.NoWrap ;

			// horizontal alignment
			AlignHorzEnum horzAlign = (AlignHorzEnum)
				style.GetAttribute(AttributeFlags.AlignHorz);
			switch (horzAlign)
			{
				case AlignHorzEnum.Near:
					_stringFormat.Alignment = StringAlignment.Near;
					break;

				case AlignHorzEnum.Far:
					_stringFormat.Alignment = StringAlignment.Far;
					break;

				case AlignHorzEnum.Center:
					_stringFormat.Alignment = StringAlignment.Center;
					break;

				case AlignHorzEnum.Justify:
					_stringFormat.Alignment = StringAlignment.Near; 
					break;

				case AlignHorzEnum.General:
					_stringFormat.Alignment = GetGeneralAlignment(str);
					break;
			}

			// vertical alignment
			AlignVertEnum vertAlign = (AlignVertEnum)style.GetAttribute(AttributeFlags.AlignVert);
			switch (vertAlign)
			{
				case AlignVertEnum.Top:
					_stringFormat.LineAlignment = StringAlignment.Near;
					break;

				case AlignVertEnum.Center:
					_stringFormat.LineAlignment = StringAlignment.Center;
					break;

				case AlignVertEnum.Bottom:
					_stringFormat.LineAlignment = StringAlignment.Far;
					break;
			}
		}

		/// <summary>
		/// Text that parses as a currency-style number is right-aligned, and anything else is
		/// left-aligned. Parsing uses the current culture, and any exception, including one for
		/// null, means Near.
		/// </summary>
		protected virtual StringAlignment GetGeneralAlignment(string style)
		{
			try
			{
				double.Parse(style, NumberStyles.Currency);
				return StringAlignment.Far;
			}
			catch
			{
			}
			return StringAlignment.Near;
		}

		/// <summary>
		/// Width and height can go negative if the margins exceed the rectangle. Callers check for
		/// Width/Height &lt;= 0.
		/// </summary>
		internal static Rectangle InnerRect(Rectangle r, Margins m)
		{
			r.X		  += m.Left;
			r.Y		  += m.Top;
			r.Width	  -= m.Left + m.Right;
			r.Height  -= m.Top + m.Bottom;
			return r;
		}


		// ** diagnostics
		internal void Dump()
		{
			System.Console.WriteLine("=============================================");
			System.Console.WriteLine("Style Context with {0} styles", _styles.Count);
			System.Console.WriteLine("=============================================");
			GetBaseStyle().Dump();
			System.Console.WriteLine("=============================================");
			foreach (BaseStyle bs in GetStyles())
				bs.Dump();
			System.Console.WriteLine("=============================================\n\n");
		}
	}
}
