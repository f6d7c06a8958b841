using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Globalization;
using System.Windows.Forms;
using System.Collections;
#if DEBUG
#endif

namespace C1.Win.TalleRen.Util.Styles
{
	internal class StyleContext
	{
		internal Style _baseStyle;
		private Hashtable _styles;
		private StringFormat _fmt;
		private static Brush _shadowBrush = new SolidBrush(Color.FromArgb(90, Color.Black));
		private static Brush _lightBrush = new SolidBrush(Color.FromArgb(90, Color.White));
		private Brush _skipBrush;

		private event StyleEventHandler StyleChanged;

		//
		// constructors
		//////////////////////////////////////////////////////////////////
		//
		internal StyleContext() : this(StringFormat.GenericDefault)
		{
		}
		internal StyleContext(StringFormat fmt)
		{
			_fmt = new StringFormat(fmt);
			_fmt.SetTabStops(0, new float[] { 150, 150, 150, 150, 150, 150, 150, 150 });

			_styles = new Hashtable(CaseInsensitiveHashCodeProvider.Default, CaseInsensitiveComparer.Default);
			_baseStyle = new Style(this, "Base", null);
			SetBaseAttributes();
		}
		private void SetSkipBrush(Brush brush)
		{
			_skipBrush = brush;
		}
		private void SetBaseAttributes()
		{
			Hashtable h = _baseStyle._atts;
			h.Add("BackColor", SystemBrushes.Window);
			h.Add("ForeColor", SystemBrushes.WindowText);
			h.Add("Opaque", true);
			h.Add("Font", System.Windows.Forms.Control.DefaultFont);
			h.Add("Trimming", StringTrimming.None);
			h.Add("Wrap", true);
			h.Add("Margins", new Margins(0, 0, 0, 0));
			h.Add("Padding", new Margins(0, 0, 0, 0));
			h.Add("Border", new Border());
			h.Add("AlignHorz", AlignHorzEnum.General);
			h.Add("AlignVert", AlignVertEnum.Top);
			h.Add("AlignImage", AlignImageEnum.LeftCenter);
			h.Add("Spacing", 2);
			h.Add("Display", DisplayEnum.Stack);
			h.Add("Direction", TextDirEnum.Normal);
			h.Add("Rtf", false);
		}
		private RtfHelper _rtfHelper;
		private RtfHelper RtfHelper
		{
			get
			{
				if(_rtfHelper == null)
				{
					_rtfHelper = new RtfHelper();
				}
				return _rtfHelper;
			}
		}
		
		//
		// event stuff
		//////////////////////////////////////////////////////////////////
		//
		private void OnStyleChanged(StyleEventArgs e)
		{
            if (StyleChanged != null)
                StyleChanged(this, e);
		}
		internal void NotifyChange(Style s)
		{
			StyleEventArgs e = new StyleEventArgs(s);
			OnStyleChanged(e);
		}

		//
		// access & find
		//////////////////////////////////////////////////////////////////
		//
		internal Style AddStyle(string name, Style parent)
		{
			if(name == null)
			{
				name = CreateUniqueStyleName();
			}
			Style s = new Style(this, name, parent);
			_styles.Add(name, s);
			return s;
		}
		internal Style AddStyle(string name, string parent)
		{
			Style p = GetStyle(parent);
			return AddStyle(name, p);
		}
		//
		internal Style AddStyle(string name)
		{
			return AddStyle(name, null);
		}
		internal Style AddStyle()
		{
			return AddStyle(null, null);
		}
		//
		internal void RemoveStyle(string name)
		{
			Style s = GetStyle(name);
			RemoveStyle(s);
		}
		internal void RemoveStyle(Style s)
		{
			Style p = s.GetParent();
			foreach(Style x in GetStyles())
			{
				if(x.GetParent() == s)
				{
					x.SetParent(p);
				}
			}
			_styles.Remove(s.GetName());
			NotifyChange(null);
		}
		//
		internal bool RenameStyle(Style s, string newName)
		{
			Style n = (Style)_styles[newName];
			if(n != null && n != s)
			{
				return false;
			}
			else
			{
				_styles.Remove(s.GetName());
				s._name = newName;
				_styles.Add(newName, s);
				return true;
			}
		}
		//
		internal void Clear()
		{
			_styles.Clear();
			NotifyChange(null);
		}
		internal int Count()
		{
			return _styles.Count;
		}
		//
		internal Style GetBaseStyle()
		{
			return _baseStyle;
		}
		internal Style GetStyle(string name)
		{
			Style s = (Style) _styles[name];
			if(s == null)
			{
				throw new ArgumentException("Style '" + name + "' not defined");
			}
			return (Style) _styles[name];
		}
		internal bool HasStyle(string name)
		{
			return _styles.Contains(name);
		}
		internal System.Collections.ICollection GetStyles()
		{
			return _styles.Values;
		}

		//
		// render
		//////////////////////////////////////////////////////////////////
		//
		#region ** render
		internal void Render(Style s, Graphics g, Rectangle r, string str, int startIndex, Image img, RenderFlags flags)
		{
			// background
			if((flags & RenderFlags.Background) != 0)
			{
				if((bool) s.GetAttribute("Opaque"))
				{
					Brush b = (Brush) s.GetAttribute("BackColor");
					if(b != _skipBrush)
					{
						g.FillRectangle(b, r);
					}
				}
			}

			// margins
			Margins m = (Margins) s.GetAttribute("Margins");
			r = InnerRect(r, m);

			// border
			Border border = (Border) s.GetAttribute("Border");
			if((flags & RenderFlags.Border) != 0)
			{
				border.Render(g, r);
			}
			r = border.InnerRect(r);

			// padding
			m = (Margins) s.GetAttribute("Padding");
			r = InnerRect(r, m);

			// content
			if((flags & RenderFlags.Content) != 0)
			{
				RenderContent(s, g, r, str, startIndex, img);
			}
		}
		//
		internal int GetWidth(Style s, Graphics g, string str, Image img)
		{
			Rectangle r = new Rectangle(0, 0, 0, 0);
			r = GetContentRectangle(s, r);
			Margins m = (Margins) s.GetAttribute("Padding");
			r = InnerRect(r, m);
			int width = -r.Width;

			DisplayEnum d = (DisplayEnum) s.GetAttribute("Display");
			switch(d)
			{
				case DisplayEnum.None:
					str = null;
					img = null;
					break;
				case DisplayEnum.ImageOnly:
					str = null;
					break;
				case DisplayEnum.TextOnly:
					img = null;
					break;
			}

			TextDirEnum td = (TextDirEnum) s.GetAttribute("Direction");

			int textWid = td == TextDirEnum.Normal ? GetStringWidth(s, g, str, 0) : GetStringHeight(s, g, str, 0);

			width += textWid;
			if(img != null)
			{
				AlignImageEnum ai = (AlignImageEnum) s.GetAttribute("AlignImage");
				if(d == DisplayEnum.Stack && (ImageOnLeft(ai) || ImageOnRight(ai)))
				{
					width += img.Width + (int) s.GetAttribute("Spacing");
				}
				else if(img.Width > textWid)
				{
					width += img.Width - textWid;
				}
			}
			return width;
		}
		internal int GetHeight(Style s, Graphics g, int wid, string str, int startIndex, Image img)
		{
			Rectangle r = new Rectangle(0, 0, wid, 0);
			r = GetContentRectangle(s, r);
			Margins m = (Margins) s.GetAttribute("Padding");
			r = InnerRect(r, m);
			int height = -r.Height;
			wid = r.Width;

			DisplayEnum d = (DisplayEnum) s.GetAttribute("Display");
			switch(d)
			{
				case DisplayEnum.None:
					str = null;
					img = null;
					break;
				case DisplayEnum.ImageOnly:
					str = null;
					break;
				case DisplayEnum.TextOnly:
					img = null;
					break;
			}

			TextDirEnum td = (TextDirEnum) s.GetAttribute("Direction");

			int textHei = td == TextDirEnum.Normal ? GetStringHeight(s, g, wid, str, startIndex) : GetStringWidth(s, g, str, startIndex);

			height += textHei;
			if(img != null)
			{
				AlignImageEnum ai = (AlignImageEnum) s.GetAttribute("AlignImage");
				if(d == DisplayEnum.Stack && (ImageOnTop(ai) || ImageOnBottom(ai)))
				{
					height += img.Height + (int) s.GetAttribute("Spacing");
				}
				else if(img.Height > textHei)
				{
					height += img.Height - textHei;
				}
			}
			return height;
		}

		//
		internal Rectangle GetContentRectangle(Style s, Rectangle r)
		{
			// margins
			Margins m = (Margins) s.GetAttribute("Margins");
			r = InnerRect(r, m);

			// border
			Border border = (Border) s.GetAttribute("Border");
			m = border.GetInsets();
			r = InnerRect(r, m);

			return r;
		}
		//
		private bool UseRtf(Style s)
		{
			return (bool) s.GetAttribute("Rtf") || (AlignHorzEnum) s.GetAttribute("AlignHorz") == AlignHorzEnum.Justify;
		}
		//
		private int GetStringWidth(Style s, Graphics g, string str, int startIndex)
		{
			if(str == null || str.Length == 0)
			{
				return 0;
			}
			SizeF size = SizeF.Empty;
			if(UseRtf(s))
			{
				size = RtfHelper.MeasureString(g, s, str, startIndex);
			}
			else
			{
				Font f = (Font) s.GetAttribute("Font");
				str = str.Substring(startIndex);
				size = g.MeasureString(str, f);
			}
			return (int) size.Width + 1;
		}
		//
		private int GetStringHeight(Style s, Graphics g, string str, int startIndex)
		{
			if(str == null || str.Length == 0)
			{
				return 0;
			}
			SizeF size = SizeF.Empty;
			if(UseRtf(s))
			{
				size = RtfHelper.MeasureString(g, s, str, startIndex);
			}
			else
			{
				Font f = (Font) s.GetAttribute("Font");
				str = str.Substring(startIndex);
				size = g.MeasureString(str, f);
			}
			return (int) size.Height;
		}
		//
		private int GetStringHeight(Style s, Graphics g, int wid, string str, int startIndex)
		{
			if(str == null || str.Length == 0)
			{
				return 0;
			}
			SizeF size = SizeF.Empty;
			if(UseRtf(s))
			{
				size = RtfHelper.MeasureString(g, s, str, startIndex, wid);
			}
			else
			{
				Font f = (Font) s.GetAttribute("Font");
				str = str.Substring(startIndex);
				UpdateStringFormat(s, str, false);
				size = g.MeasureString(str, f, wid, _fmt);
			}
			return (int) size.Height + 1;
		}
		internal int GetFittedChars(Style s, Graphics g, string str, int startIndex, Rectangle r)
		{
			r = GetContentRectangle(s, r);
			Margins m = (Margins) s.GetAttribute("Padding");
			r = InnerRect(r, m);
			if(UseRtf(s))
			{
				return RtfHelper.GetFittedChars(g, s, str, startIndex, r);
			}
			else
			{
				int chars, lines;
				Font f = (Font) s.GetAttribute("Font");
				str = str.Substring(startIndex);
				r.Width -= 2;
				g.MeasureString(str, f, r.Size, StringFormat.GenericTypographic, out chars, out lines);
				return chars;
			}
		}

		//
		internal void RenderContent(Style s, Graphics g, Rectangle r, string str, int startIndex, Image img)
		{
			if(r.Width <= 0 || r.Height <= 0)
			{
				return;
			}
			DisplayEnum d = (DisplayEnum) s.GetAttribute("Display");
			switch(d)
			{
				case DisplayEnum.None:
					str = null;
					img = null;
					break;
				case DisplayEnum.ImageOnly:
					str = null;
					break;
				case DisplayEnum.TextOnly:
					img = null;
					break;
			}
			bool hasImage = img != null;
			bool hasText = str != null && str.Length > 0;
			if(!hasImage && !hasText)
			{
				return;
			}
			if(hasImage)
			{
				RenderImage(s, g, r, img);
			}
			if(hasImage && hasText && d == DisplayEnum.Stack)
			{
				r = GetTextRectangle(s, r, img);
			}
			if(hasText)
			{
				RenderString(s, g, r, str, startIndex);
			}
		}
		private void RenderImage(Style s, Graphics g, Rectangle r, Image img)
		{
			AlignImageEnum ai = (AlignImageEnum) s.GetAttribute("AlignImage");
			switch(ai)
			{
				case AlignImageEnum.Stretch:
					g.DrawImage(img, r);
					break;
				case AlignImageEnum.Tile:
					using(TextureBrush tb = new TextureBrush(img))
					{
						tb.TranslateTransform(r.X, r.Y);
						g.FillRectangle(tb, r);
					}
					break;
				case AlignImageEnum.Hide:
					break;
				default:
					// calclulate rect
					Rectangle rr = GetImageRectangle(s, g, r, img);
					if(rr.Width <= 0 || rr.Height <= 0)
					{
						break;
					}
					System.Drawing.Drawing2D.GraphicsState stt = null;
					Bitmap bmp = null;
					if(ai != AlignImageEnum.Scale)
					{
						if(Rectangle.Intersect(rr, r) != rr)
						{
							if(img is Metafile)
							{
								// get rid of classic SetClip(r) clipping GDI+ bugs
								bmp = new Bitmap(img);
								img = bmp;
							}
							stt = g.Save();
							g.SetClip(r);
						}
					}
					g.DrawImage(img, rr);
					if(bmp != null)
					{
						bmp.Dispose();
					}
					if(stt != null)
					{
						g.Restore(stt);
					}
					break;
			}
		}
		private void RenderString(Style s, Graphics g, Rectangle r, string str, int startIndex)
		{
			if(str.Length == 0 || r.Width <= 0 || r.Height <= 0)
			{
				return;
			}
			Font f = (Font) s.GetAttribute("Font");
			Brush b = (Brush) s.GetAttribute("ForeColor");

			// see if it's one line
			bool shortBox = r.Height <= g.MeasureString("A", f).Height;
			
			// update string format
			UpdateStringFormat(s, str, shortBox);

			// direction / rotation
			TextDirEnum td = (TextDirEnum) s.GetAttribute("Direction");
			System.Drawing.Drawing2D.Matrix mat = null;
			System.Drawing.Drawing2D.GraphicsState stt = null;
			switch(td)
			{
				case TextDirEnum.Up:
					SetFormatFlag(StringFormatFlags.DirectionVertical, true);
					SetFormatFlag(StringFormatFlags.DirectionRightToLeft, true);
					stt = g.Save();
					mat = new System.Drawing.Drawing2D.Matrix();
					mat.RotateAt(180, new Point(r.X + r.Width / 2, r.Y + r.Height / 2));
					g.MultiplyTransform(mat);
					break;
				case TextDirEnum.Down:
					SetFormatFlag(StringFormatFlags.DirectionVertical, true);
					SetFormatFlag(StringFormatFlags.DirectionRightToLeft, true);
					break;
				default:
					SetFormatFlag(StringFormatFlags.DirectionVertical, false);
					SetFormatFlag(StringFormatFlags.DirectionRightToLeft, false);
					break;
			}

			// draw it
			if(UseRtf(s))
			{
			    RtfHelper.DrawString(g, s, str, startIndex, r);
			}
			else
			{
				str = str.Substring(startIndex);
				if(_fmt.Alignment == StringAlignment.Far)
				{
					str += '\n';
				}
				g.DrawString(str, f, b, r, _fmt);
			}

			//
			if(stt != null)
			{
				g.Restore(stt);
				mat.Dispose();
			}

			// return formatting
			SetFormatFlag(StringFormatFlags.DirectionVertical, false);
			SetFormatFlag(StringFormatFlags.DirectionRightToLeft, false);
		}
		#endregion
		//
		//////////////////////////////////////////////////////////////////
		//
		internal Rectangle GetImageRectangle(Style s, Rectangle r, Image img)
		{
			return GetImageRectangle(s, null, r, img);
		}
		// g can be null
		internal Rectangle GetImageRectangle(Style s, Graphics g, Rectangle r, Image img)
		{
			AlignImageEnum ai = (AlignImageEnum) s.GetAttribute("AlignImage");
			if(ai == AlignImageEnum.Hide || ai == AlignImageEnum.Stretch || ai == AlignImageEnum.Tile)
			{
				return r;
			}
			Size imgSize = img.Size;

			if(g != null && img.HorizontalResolution > 0 && img.VerticalResolution > 0)
			{
				imgSize.Width = (int) (imgSize.Width * g.DpiX / img.HorizontalResolution);
				imgSize.Height = (int) (imgSize.Height * g.DpiY / img.VerticalResolution);
			}
			
			Rectangle imgRect = new Rectangle(r.Location, imgSize);
			int hdif = r.Height - imgRect.Height;
			int wdif = r.Width - imgRect.Width;
			switch(ai)
			{
				// scalable
				case AlignImageEnum.Scale:
					imgRect = r;
					if(imgRect.Width * imgSize.Height > imgRect.Height * imgSize.Width)
					{
						imgRect.Width = imgRect.Height * imgSize.Width / imgSize.Height;
					}
					else
					{
						imgRect.Height = imgRect.Width * imgSize.Height / imgSize.Width;
					}
					hdif = r.Height - imgRect.Height;
					wdif = r.Width - imgRect.Width;
					imgRect.Offset(wdif / 2, hdif / 2);
					break;
					// left
				case AlignImageEnum.LeftCenter:
					imgRect.Offset(0, hdif / 2);
					break;
				case AlignImageEnum.LeftBottom:
					imgRect.Offset(0, hdif);
					break;
					// right
				case AlignImageEnum.RightTop:
					imgRect.Offset(wdif, 0);
					break;
				case AlignImageEnum.RightCenter:
					imgRect.Offset(wdif, hdif / 2);
					break;
				case AlignImageEnum.RightBottom:
					imgRect.Offset(wdif, hdif);
					break;
					// center
				case AlignImageEnum.CenterTop:
					imgRect.Offset(wdif / 2, 0);
					break;
				case AlignImageEnum.CenterCenter:
					imgRect.Offset(wdif / 2, hdif / 2);
					break;
				case AlignImageEnum.CenterBottom:
					imgRect.Offset(wdif / 2, hdif);
					break;
			}
			return imgRect;
		}
		//
		///////// utility part //////////////////////////////////////
		//
		internal Rectangle GetTextRectangle(Style s, Rectangle r, Image img)
		{
			DisplayEnum d = (DisplayEnum) s.GetAttribute("Display");
			if(d == DisplayEnum.Overlay)
			{
				return r;
			}
			AlignImageEnum ai = (AlignImageEnum) s.GetAttribute("AlignImage");
			if(ai == AlignImageEnum.Stretch || ai == AlignImageEnum.Tile || img == null)
			{
				return r;
			}

			int space = (int) s.GetAttribute("Spacing");
			int wid = img.Width + space;
			int hei = img.Height + space;
			if(ImageOnLeft(ai))
			{
				r.X		+= wid;
				r.Width	-= wid;
			}
			else if(ImageOnRight(ai))
			{
				r.Width	-= wid;
			}
			else if(ImageOnTop(ai))
			{
				r.Y	+= hei;
				r.Height	-= hei;
			}
			else if(ImageOnBottom(ai))
			{
				r.Height	-= hei;
			}
			return r;
		}
		//
		internal static Color ValidColor(Color clr)
		{
			// hack
			return clr.ToArgb() == 0 ? Color.Black : clr;
		}
		//
		private bool ImageOnLeft(AlignImageEnum ai)
		{
			switch(ai)
			{
				case AlignImageEnum.LeftTop: case AlignImageEnum.LeftCenter: case AlignImageEnum.LeftBottom:
					return true;
			}
			return false;
		}
		private bool ImageOnRight(AlignImageEnum ai)
		{
			switch(ai)
			{
				case AlignImageEnum.RightTop: case AlignImageEnum.RightCenter: case AlignImageEnum.RightBottom:
					return true;
			}
			return false;
		}
		private bool ImageOnTop(AlignImageEnum ai)
		{
			return ai == AlignImageEnum.CenterTop;
		}
		private bool ImageOnBottom(AlignImageEnum ai)
		{
			return ai == AlignImageEnum.CenterBottom;
		}
		private string CreateUniqueStyleName()
		{
			int i = _styles.Count;
			while(true)
			{
				string s = '{' + i.ToString(CultureInfo.InvariantCulture) + '}';
				if(!HasStyle(s))
				{
					return s;
				}
				else
				{
					i++;
				}
			}
		}
		//
		///////// string format part ///////////////////////////////
		//
		private void UpdateStringFormat(Style s, string str, bool shortBox)
		{
			_fmt.Trimming = (StringTrimming) s.GetAttribute("Trimming");
			SetFormatFlag(StringFormatFlags.NoWrap, !(bool) s.GetAttribute("Wrap"));

			AlignHorzEnum ah = (AlignHorzEnum) s.GetAttribute("AlignHorz");
			switch(ah)
			{
				case AlignHorzEnum.Near:
					_fmt.Alignment = StringAlignment.Near;
					break;
				case AlignHorzEnum.Far:
					_fmt.Alignment = StringAlignment.Far;
					break;
				case AlignHorzEnum.Center:
					_fmt.Alignment = StringAlignment.Center;
					break;
				case AlignHorzEnum.Justify:
					_fmt.Alignment = StringAlignment.Near;
					break;
				case AlignHorzEnum.General:
					_fmt.Alignment = GetGeneralAlignment(str);
					break;
			}
			if(shortBox)
			{
				SetFormatFlag(StringFormatFlags.LineLimit, false);
				SetFormatFlag(StringFormatFlags.NoClip, false);
				_fmt.LineAlignment = StringAlignment.Near;
			}
			else
			{
				SetFormatFlag(StringFormatFlags.LineLimit, true);
				SetFormatFlag(StringFormatFlags.NoClip, !(_fmt.Trimming == StringTrimming.None));
				AlignVertEnum av = (AlignVertEnum) s.GetAttribute("AlignVert");
				switch(av)
				{
					case AlignVertEnum.Top:
						_fmt.LineAlignment = StringAlignment.Near;
						break;
					case AlignVertEnum.Center:
						_fmt.LineAlignment = StringAlignment.Center;
						break;
					case AlignVertEnum.Bottom:
						_fmt.LineAlignment = StringAlignment.Far;
						break;
				}
			}
		}
		private void SetFormatFlag(StringFormatFlags f, bool value)
		{
			if(value)
			{
				_fmt.FormatFlags |= f;
			}
			else
			{
				_fmt.FormatFlags &= ~f;
			}
		}
		private StringAlignment GetGeneralAlignment(string s)
		{
			if(Types.IsNumeric(s))
			{
				return StringAlignment.Far;
			}
			else
			{
				return StringAlignment.Near;
			}
		}
		//
		public static Rectangle InnerRect(Rectangle r, Margins m)
		{
			r.X	+= m.Left;
			r.Y		+= m.Top;
			r.Width	-= m.Left + m.Right;
			r.Height	-= m.Top + m.Bottom;
			return r;
		}
	}
}
