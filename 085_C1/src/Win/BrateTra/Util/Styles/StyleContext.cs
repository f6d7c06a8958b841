/*
 * Measures and draws styled cell content with GDI+ or TextRenderer, and keeps a table of named
 * styles (case-insensitive names) beside a separate root style whose defaults come from
 * SetBaseAttributes. Render peels the cell rectangle from the outside in: background, margins,
 * border, background image, padding, then image and text. GetWidth and GetHeight mirror that
 * peeling in reverse to turn content size into cell size. All text calls share one StringFormat,
 * which UpdateStringFormat and SetFormatFlag rewrite before each GDI+ measure or draw. Adding
 * listeners to StyleChanged lets clients hear about removals, clears and renderer switches.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Drawing.Text;
using System.Globalization;
using System.Windows.Forms;
using C1.Util.Localization;

namespace C1.Win.BrateTra.Util.Styles
{
	/// <summary>
	/// Event data for StyleChanged; style is null when the change is not tied to a single style, as
	/// with Clear, RemoveStyle or a UseTextRenderer switch.
	/// </summary>
	internal class StyleEventArgs : EventArgs {
		internal StyleEventArgs(Style s) {
			style = s;
		}
		internal readonly Style style;
	}
	
	internal class StyleContext {

		// base style of the grid
		internal Style _baseStyle;		

		// name to style mapping
		internal Hashtable _styles; 
		/// <summary>
		/// Shared StringFormat copied in Init; its alignment, trimming and flags are overwritten on
		/// every GDI+ text measurement or draw, so it holds no lasting per-style state.
		/// </summary>
		internal StringFormat _format;

		// event the notifies clients about style changes
		StyleEventHandler onstylechanged;
	
		/// <summary>
		/// When true, text with Normal direction is measured and drawn with TextRenderer; rotated
		/// text still goes through Graphics.MeasureString and DrawString.
		/// </summary>
		internal bool _useTextRenderer;

		// for optimization, skip this background when rendering
		internal Brush _skipBrush;

		internal StyleContext() {
			Init(StringFormat.GenericDefault);
		}

		internal StyleContext(StringFormat fmt) {
			Init(fmt);
		}

		/// <summary>
		/// Copies fmt so later flag changes don't touch the caller's object, then sets eight tab
		/// stops of 40 units each starting at offset 0. The style table is created before the base
		/// style so the Style constructor sees a ready context.
		/// </summary>
		internal void Init(StringFormat fmt) {
			_format = new StringFormat(fmt);
			_format.SetTabStops(0f, new float[] {40, 40, 40, 40, 40, 40, 40, 40});
			_styles = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
			_baseStyle = new Style(this, "Base", null);
			SetBaseAttributes();
		}

		internal bool UseTextRenderer {
			get {
				return _useTextRenderer;
			}
			set {
				// Only a real change raises StyleChanged, with a null style because every style's
				// text output may change.
				if (value != _useTextRenderer) {
					_useTextRenderer = value;
					NotifyChange(null);
				}
			}
		}
		
		internal void SetSkipBrush(Brush brush) {
			_skipBrush = brush;
		}

		internal Brush GetSkipBrush() {
			return _skipBrush;
		}

		/// <summary>
		/// Semi-transparent black and white brushes (alpha 90 of 255) used for the offset copy
		/// drawn under non-flat text effects: the black one for Raised, the white one for any other
		/// effect.
		/// </summary>
		static internal SolidBrush _shadowBrush = new SolidBrush(Color.FromArgb(90, Color.Black));
		static internal SolidBrush _lightBrush = new SolidBrush(Color.FromArgb(90, Color.White));

		/// <summary>
		/// Root defaults that other styles can fall back on. BackColor and ForeColor are stored as
		/// Brush objects, not Colors, because Render and RenderString cast them to Brush.
		/// </summary>
		internal void SetBaseAttributes() {
			Hashtable atts = _baseStyle._atts;
			atts["BackColor"] = SystemBrushes.Window;
			atts["ForeColor"] = SystemBrushes.WindowText;
			atts["Opaque"] = true;
			atts["Font"] = System.Windows.Forms.Control.DefaultFont;
			atts["Trimming"] = StringTrimming.None;
			atts["Wrap"] = true;
			atts["Margins"] = new Margins(0, 0, 0, 0);
			atts["Padding"] = new Margins(0, 0, 0, 0);
			atts["Border"] = new Border();
			atts["AlignHorz"] = AlignHorzEnum.General;
			atts["AlignVert"] = AlignVertEnum.Top;
			atts["TextEffect"] = TextEffectEnum.Flat;
			atts["AlignImage"] = AlignImageEnum.LeftCenter;
			atts["Spacing"] = 2;

			// default to stack display, text and image displayed separately
			atts["Display"] = DisplayEnum.Stack;
			atts["Direction"] = TextDirEnum.Normal;

			// background image
			atts["BackImage"] = null;
			atts["BackImageLayout"] = AlignImageEnum.Hide;
		}
		
		/// <summary>
		/// Raises StyleChanged only if at least one handler is attached.
		/// </summary>
		internal void OnStyleChanged(StyleEventArgs e) {
			if (onstylechanged != null) {
				onstylechanged(this, e);
			}
		}

		// notifies clients about a style change (if onstylechanged is set)
		internal void NotifyChange(Style s) {
			StyleEventArgs e = new StyleEventArgs(s);
			OnStyleChanged(e);
		}

		/// <summary>
		/// The add and remove accessors are marked Synchronized, so they lock on this instance
		/// while changing the delegate.
		/// </summary>
		internal event StyleEventHandler StyleChanged {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add {
				onstylechanged += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove {
				onstylechanged -= value;
			}
		}

		// name must be unique, creates a default name if you don't supply one
		internal Style AddStyle(string name, Style parent) {
			// A null name gets a generated "{n}" name. Hashtable.Add throws ArgumentException if
			// the name already exists, compared without regard to case.
			if (name == null) name = CreateUniqueStyleName();
			Style s = new Style(this, name, parent);
			_styles.Add(name, s);
			return s;
		}
		/// <summary>
		/// The parent is looked up by name through GetStyle, which throws if no style has that
		/// name.
		/// </summary>
		internal Style AddStyle(string name, string parent) {
			return AddStyle(name, GetStyle(parent));
		}
		internal Style AddStyle(string name) {
			return AddStyle(name, (Style)null);
		}
		internal Style AddStyle() {
			return AddStyle(null, (Style)null);
		}

		internal void RemoveStyle(string name) {
			RemoveStyle(GetStyle(name));
		}
		/// <summary>
		/// Children of the removed style are moved to its parent, one level up, so their inherited
		/// chain stays unbroken; if s had no parent they become parentless. The table entry is
		/// removed only after the loop, because changing a Hashtable while enumerating its Values
		/// throws.
		/// </summary>
		internal void RemoveStyle(Style s) {
			Style parent = s.GetParent();
			
			// reparent any children
			foreach (Style child in GetStyles()) {
				if (child.GetParent() == s) {
					child.SetParent(parent);
				}
			}
			_styles.Remove(s.GetName());
			NotifyChange(null);
		}

		internal bool RenameStyle(Style s, string newName) {
			// The indexer returns null for a missing key. A style may be renamed to its own name,
			// even with a different case, because existing is then s itself. The old key is
			// removed before the new one is added so a case-only rename does not collide with
			// itself.
			Style existing = (Style)_styles[newName];
			if (existing != null && existing != s) return false;
			_styles.Remove(s.GetName());
			s._name = newName;
			_styles.Add(newName, s);
			return true;
		}

		internal void Clear() {
			_styles.Clear();
			NotifyChange(null);
		}

		internal int Count() {
			return _styles.Count;
		}

		// return the base (root) style of the hierarchy
		internal Style GetBaseStyle() {
			return _baseStyle;
		}

		/// <summary>
		/// Throws ArgumentException, with the missing name as the parameter name, instead of
		/// returning null.
		/// </summary>
		internal Style GetStyle(string name) {
			Style s = (Style)_styles[name];
			if (s == null) {
				throw new ArgumentException(C1Localizer.GetString("Style not defined."), name);
			}
			return (Style)_styles[name];
		}

		internal bool HasStyle(string name) {
			return _styles.Contains(name);
		}

		internal ICollection GetStyles() {
			return _styles.Values;
		}

		/// <summary>
		/// Order matters: the background fills the whole rectangle including the margins, the
		/// border is drawn inside the margins, the background image inside the border, and content
		/// inside the padding. With flags you can draw any subset of these, while the rectangle is
		/// still shrunk the same way.
		/// </summary>
		internal void Render(Style s, Graphics g, Rectangle r, string str, Image img, RenderFlags flags) {

			// background
			if ((flags & RenderFlags.Background) != 0) {
				// A non-opaque style leaves the background as it is; a brush equal by reference to
				// _skipBrush is also not painted.
				if ((bool)s.GetAttribute("Opaque")) {
					Brush b = (Brush)s.GetAttribute("BackColor");
					if (b != _skipBrush) {
						g.FillRectangle(b, r);
					}
				}
			}

			// margins
			Margins m = (Margins)s.GetAttribute("Margins");
			// Example: a 100x20 rectangle at 0,0 with margins of 1 on each side becomes 98x18 at
			// 1,1.
			r = InnerRect(r, m);

			// border
			Border b2 = (Border)s.GetAttribute("Border");
			if ((flags & RenderFlags.Border) != 0) {
				b2.Render(g, r);
			}
			r = b2.InnerRect(r);

			// render background image
			if ((flags & RenderFlags.Background) != 0) {
				AlignImageEnum ai2 = (AlignImageEnum)s.GetAttribute("BackImageLayout");
				if (ai2 != AlignImageEnum.Hide) {
					Image bimg = (Image)s.GetAttribute("BackImage");
					// Images no larger than 1x1 are skipped as background.
					if (bimg != null && (bimg.Width > 1 || bimg.Height > 1)) {
						RenderImage(s, g, r, bimg, ai2);
					}
				}
			}

			// cell padding
			m = (Margins)s.GetAttribute("Padding");
			r = InnerRect(r, m);

			// now we're ready to render content
			if ((flags & RenderFlags.Content) != 0) {
				RenderContent(s, g, r, str, img);
			}
		}

		// note: text may not be set (if some client doesn't care)
		internal int GetWidth(Style s, Graphics g, string str, Image img) {

			// position and size
			Rectangle r = new Rectangle(0, 0, 0, 0);
			// Starting from an empty rectangle, removing margins, border insets and padding leaves
			// a negative width equal to the total horizontal insets. Example: margins 1+1, border
			// 1+1 and padding 2+2 give r.Width = -8, so wd starts at 8.
			r = GetContentRectangle(s, r);

			// subtract cell padding
			Margins m = (Margins)s.GetAttribute("Padding");
			r = InnerRect(r, m);

			int wd = -r.Width;

			// Display decides which parts are measured; Stack and Overlay keep both text and
			// image.
			DisplayEnum disp = (DisplayEnum)s.GetAttribute("Display");
			switch (disp) {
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

			// add text size
			TextDirEnum dir = (TextDirEnum)s.GetAttribute("Direction");
			// For rotated text the horizontal extent is the string's height.
			int tw = (dir == TextDirEnum.Normal) ? GetStringWidth(s, g, str) : GetStringHeight(s, g, str);
			wd += tw;

			// add image, ignore if stack and not left/right
			if (img != null) {
				AlignImageEnum ai = (AlignImageEnum)s.GetAttribute("AlignImage");
				// Example: text 50 wide with a 16-wide image and spacing 2. LeftCenter in Stack
				// mode adds 18. CenterTop adds nothing, because the image fits within the text
				// width.
				if (disp == DisplayEnum.Stack && (ImageOnLeft(ai) || ImageOnRight(ai))) {
					wd += img.Width + (int)s.GetAttribute("Spacing");
				} else if (img.Width > tw) wd += (img.Width - tw);
			}

			return wd;
		}		
		// hgt returns a hint on what height is, but it could be computed from wid
		internal int GetHeight(Style s, Graphics g, int wid, string str, Image img) {

			// subtract margins
			Rectangle r = new Rectangle(0, 0, wid, 0);
			// The rectangle starts at the given width, so after insets r.Width is the width left
			// for content and -r.Height is the total vertical inset.
			r = GetContentRectangle(s, r);

			// subtract cell padding
			Margins m = (Margins)s.GetAttribute("Padding");
			r = InnerRect(r, m);

			int hgt = -r.Height;
			wid = r.Width;
								
			DisplayEnum disp = (DisplayEnum)s.GetAttribute("Display");
			switch (disp) {
				case DisplayEnum.None:
					img = null;
					str = null;
					break;
				case DisplayEnum.ImageOnly:
					str = null;
					break;
				case DisplayEnum.TextOnly:
					img = null;
					break;
			}

			// track image height and stacking alignment
			int imghgt = 0;
			int spacing = (int)s.GetAttribute("Spacing");
			AlignImageEnum ai = (AlignImageEnum)s.GetAttribute("AlignImage");

			if (img != null) {
				imghgt = img.Height;
				if (disp == DisplayEnum.Stack && (ImageOnLeft(ai) || ImageOnRight(ai))) {
					// Example: 100 px left for content with a 16-px image on the left and spacing
					// 2 leaves 82 px for the text to wrap in.
					wid -= (img.Width + spacing); // image takes away from avail space
				}
			}
			
			// measure text with fixed width
			TextDirEnum dir = (TextDirEnum)s.GetAttribute("Direction");
			// Normal text is wrapped to the remaining width. Rotated text is measured unwrapped,
			// and its width becomes its height.
			int texthgt = (dir == TextDirEnum.Normal) ? GetStringHeight(s, g, wid, str) : GetStringWidth(s, g, str);

			// add into result
			if (disp == DisplayEnum.Stack && (ImageOnTop(ai) || ImageOnBottom(ai))) {
				// Both parts must be present for the stacked sum with spacing; if either is missing,
				// only the part that is present is added.
				if (imghgt > 0 && texthgt > 0) 
					hgt += (imghgt + spacing + texthgt);
				else
					hgt += imghgt + texthgt;
			} else {
				// With Overlay, or with the image to the side, the taller of the image and the
				// text sets the height.
				hgt += Math.Max(imghgt, texthgt);
			}

			return hgt;
		}

		// figure out content rectangle: from bounds remove margins and borders
		// (not padding, since that belongs to the render phase)
		internal Rectangle GetContentRectangle(Style s, Rectangle r) {
			// Removes margins, then the border's own insets, giving the area that Render later
			// shrinks further by padding.
			Margins m = (Margins)s.GetAttribute("Margins");
			r = InnerRect(r, m);
			Border b = (Border)s.GetAttribute("Border");
			m = b.GetInsets();
			r = InnerRect(r, m);
			return r;
		}

		// note: might be scaled for printing
		internal int GetStringWidth(Style s, Graphics g, string str) {
			// Null or empty text measures 0, so callers can pass text or not.
			if (str == null || str.Length == 0) return 0;

			Font font = (Font)s.GetAttribute("Font");
			if (_useTextRenderer) {
				TextDirEnum dir = (TextDirEnum)s.GetAttribute("Direction");
				if (dir == TextDirEnum.Normal) {
					// TextRenderer is used only for Normal direction; other directions fall
					// through to GDI+.
					return TextRenderer.MeasureText((IDeviceContext)g, str, font).Width;
				}
			}
			SizeF size = g.MeasureString(str, font);
			// The float width is truncated and then 1 is added, so the result is never below the
			// measured width. Example: 37.4 gives 38.
			return ((int)size.Width) + 1;
		}
		
		// note: might be scaled for printing
		internal int GetStringHeight(Style s, Graphics g, string str) {
			if (str == null || str.Length == 0) return 0;

			Font font = (Font)s.GetAttribute("Font");
			if (_useTextRenderer) {
				TextDirEnum dir = (TextDirEnum)s.GetAttribute("Direction");
				if (dir == TextDirEnum.Normal) {
					return TextRenderer.MeasureText((IDeviceContext)g, str, font).Height;
				}
			}
			// Same truncate-plus-one rounding as GetStringWidth, without a width limit, so the
			// text is not wrapped.
			return ((int)g.MeasureString(str, font).Height) + 1;
		}
		/// <summary>
		/// Height of text wrapped to wid. For TextRenderer a zero max height leaves the height
		/// open. For GDI+ the shared format is updated first, with shortBox false, so wrap,
		/// trimming and alignment match the style before MeasureString uses it.
		/// </summary>
		internal int GetStringHeight(Style s, Graphics g, int wid, string str) {
			if (str == null || str.Length == 0) return 0;

			Font font = (Font)s.GetAttribute("Font");
			
			if (_useTextRenderer) {
				TextDirEnum dir = (TextDirEnum)s.GetAttribute("Direction");
				if (dir == TextDirEnum.Normal) {
					TextFormatFlags fmtFlags = GetTextFormatFlags(s, str);
					Size maxSize = new Size(wid, 0);
					return TextRenderer.MeasureText((IDeviceContext)g, str, font, maxSize, fmtFlags).Height;
				}
			}
			UpdateStringFormat(s, str, false);
			return ((int)g.MeasureString(str, font, wid, _format).Height) + 1;
		}

		/// <summary>
		/// Returns at once for an empty or inverted rectangle, or when Display is None.
		/// </summary>
		internal void RenderContent(Style s, Graphics g, Rectangle r, string str, Image img) {
			// sanity check
			if (r.Width <= 0 || r.Height <= 0) return;

			DisplayEnum disp = (DisplayEnum)s.GetAttribute("Display");
			switch (disp) {
				case DisplayEnum.None:
					return;
				case DisplayEnum.ImageOnly:
					str = null;
					break;
				case DisplayEnum.TextOnly:
					img = null;
					break;
			}

			// render image and text
			bool hasImg = img != null;
			bool hasText = str != null && str.Length > 0;
			if (hasImg || hasText) {
				if (hasImg) RenderImage(s, g, r, img);
				// Only Stack gives the text the space beside or below the image. Overlay draws the
				// text over the image, which is painted first so the text ends up on top.
				if (hasImg && hasText && disp == DisplayEnum.Stack) { // text w/o image does not get adjusted
					r = GetTextRectangle(s, r, img);
				}
				if (hasText) RenderString(s, g, r, str);
			}
		}

		// for rendering an image, just figure out where it goes and send it to
		// the graphics
		internal void RenderImage(Style s, Graphics g, Rectangle r, Image img) {
			RenderImage(s, g, r, img, (AlignImageEnum)s.GetAttribute("AlignImage"));
		}

		// renders image with specified alignment
		internal void RenderImage(Style s, Graphics g, Rectangle r, Image img, AlignImageEnum ai) {
			// got alignment
			switch (ai) {
				// Stretch scales the image to the whole rectangle.
				case AlignImageEnum.Stretch:
					g.DrawImage(img, r);
					return;
				case AlignImageEnum.Tile:
					using (TextureBrush tb = new TextureBrush(img)) {
						// Moving the brush to the rectangle's corner makes tiles start at r rather
						// than at the device origin; the using block disposes the brush.
						tb.TranslateTransform(r.X, r.Y);
						g.FillRectangle(tb, r);
					}
					break;
				case AlignImageEnum.TileStretch:
					TileStretchImage(g, img, r);
					break;
				case AlignImageEnum.Hide:
					break;
				default:
					// Scale draws the image scaled into its fitted rectangle. Other alignments
					// draw it unscaled, taking a source rectangle the size of imgr from the
					// image's top-left, so an image larger than the cell is cropped, not shrunk.
					Rectangle imgr = GetImageRectangle(s, r, img, ai);
					if (imgr.Width > 0 && imgr.Height > 0) {
						if (ai == AlignImageEnum.Scale) {
							g.DrawImage(img, imgr);
						} else {
							Image tmpBmp = null;
							// A metafile larger than the target is first turned into a temporary
							// Bitmap, which is disposed right after drawing.
							if (img is Metafile) {
								if (img.Width > imgr.Width || img.Height > imgr.Height) {
									img = tmpBmp = new Bitmap(img);
								}
							}
							Rectangle srcRect = new Rectangle(0, 0, imgr.Width, imgr.Height);
							g.DrawImage(img, imgr, srcRect, GraphicsUnit.Pixel);
							if (tmpBmp != null) tmpBmp.Dispose();
						}
					}
					break;
			}
		}

		// for tile-stretch, we divide the image up into 9 regions, stretch the inner ones
		internal void TileStretchImage(Graphics g, Image img, Rectangle r) {

			// When the target is smaller than the image in both directions, the whole image is
			// simply scaled down.
			if (r.Width < img.Width && r.Height < img.Height) {
				g.DrawImage(img, r);
				return;
			}
			
			// create rectangles for indicated region
			Size sz = new Size(Math.Min(img.Width / 3, r.Width / 3), Math.Min(img.Height / 3, r.Height / 3));
			// r_r is the destination rectangle and r_i the matching source rectangle in the image.
			Rectangle r_r, r_i;

			// draw four corners
			if (sz.Height > 0 && sz.Width > 0) {
				r_r = new Rectangle(r.Location, sz);
				r_i = new Rectangle(Point.Empty, sz);
				// Corners are copied 1:1, edge strips are stretched along their length, and the
				// center is stretched both ways.
				g.DrawImage(img, r_r, r_i, GraphicsUnit.Pixel);

				r_r.X = r.Right - sz.Width;
				r_i.X = img.Width - sz.Width;
				g.DrawImage(img, r_r, r_i, GraphicsUnit.Pixel);

				r_r = new Rectangle(new Point(r.X, r.Bottom - sz.Height), sz);
				r_i = new Rectangle(new Point(0, img.Height - sz.Height), sz);
				g.DrawImage(img, r_r, r_i, GraphicsUnit.Pixel);

				r_r.X = r.Right - sz.Width;
				r_i.X = img.Width - sz.Width;
				g.DrawImage(img, r_r, r_i, GraphicsUnit.Pixel);
			}

			// straight stretch the borders
			if (sz.Height > 0) {
				r_r = new Rectangle(r.X + sz.Width, r.Y, r.Width - 2 * sz.Width, sz.Height);
				r_i = new Rectangle(sz.Width, 0, img.Width - 2 * sz.Width, sz.Height);
				g.DrawImage(img, r_r, r_i, GraphicsUnit.Pixel);

				r_r.Y = r.Bottom - sz.Height;
				r_i.Y = img.Height - sz.Height;
				g.DrawImage(img, r_r, r_i, GraphicsUnit.Pixel);
			}

			if (sz.Width > 0) {
				r_r = new Rectangle(r.X, r.Y + sz.Height, sz.Width, r.Height - 2 * sz.Height);
				r_i = new Rectangle(0, sz.Height, sz.Width, img.Height - 2 * sz.Height);
				g.DrawImage(img, r_r, r_i, GraphicsUnit.Pixel);

				r_r.X = r.Right - sz.Width;
				r_i.X = img.Width - sz.Width;
				g.DrawImage(img, r_r, r_i, GraphicsUnit.Pixel);
			}

			// stretch center
			r_r = new Rectangle(r.X + sz.Width, r.Y + sz.Height, r.Width - 2 * sz.Width, r.Height - 2 * sz.Height);
			r_i = new Rectangle(sz.Width, sz.Height, img.Width - 2 * sz.Width, img.Height - 2 * sz.Height);
			g.DrawImage(img, r_r, r_i, GraphicsUnit.Pixel);
		}

		// for rendering a string, pick function by options, position, then call gdi
		internal void RenderString(Style s, Graphics g, Rectangle r, string str) {
			// sanity test
			if (str.Length == 0 || r.Width <= 0 || r.Height <= 0) return;

			Font font = (Font)s.GetAttribute("Font");
			Brush fgbr = (Brush)s.GetAttribute("ForeColor");
			TextEffectEnum ef = (TextEffectEnum)s.GetAttribute("TextEffect");
			TextDirEnum dir;
			Matrix mx = null;
			GraphicsState gstate = null;

			if (_useTextRenderer) {
				dir = (TextDirEnum)s.GetAttribute("Direction");
				if (dir == TextDirEnum.Normal) {
					// TextRenderer takes a Color, so ForeColor must hold a SolidBrush on this
					// path.
					Color foreColor = ((SolidBrush)fgbr).Color;
					TextFormatFlags tff = GetTextFormatFlags(s, str);
					if (ef != TextEffectEnum.Flat) { // draw text effect
						int tedir = ef == TextEffectEnum.Raised ? 1 : -1;
						SolidBrush b2 = ef == TextEffectEnum.Raised ? _shadowBrush : _lightBrush;
						// The effect copy is shifted by one pixel, down-right for Raised and
						// up-left otherwise, then the rectangle is moved back before the main text
						// is drawn.
						r.Offset(tedir, tedir);
						TextRenderer.DrawText(g, str, font, r, b2.Color, tff);
						r.Offset(-tedir, -tedir);
					}
					TextRenderer.DrawText(g, str, font, r, foreColor, tff);
					return;
				}
			}
			// A box no taller than one line of "A" in this font counts as short, which changes the
			// clipping and vertical alignment that UpdateStringFormat sets.
			bool shortBox = r.Height <= g.MeasureString("A", font).Height;
			UpdateStringFormat(s, str, shortBox);

			dir = (TextDirEnum)s.GetAttribute("Direction");

			// 4-way rotation
			switch (dir) {
				// Up uses vertical layout plus a 180 degree rotation about the rectangle's center;
				// the graphics state is saved so the rotation can be undone after drawing.
				case TextDirEnum.Up:
					SetFormatFlag(StringFormatFlags.DirectionVertical, true);
					SetFormatFlag(StringFormatFlags.DirectionRightToLeft, true);
					gstate = g.Save();
					mx = new Matrix();
					mx.RotateAt(180, new Point(r.X + r.Width / 2, r.Y + r.Height / 2));
					g.Transform = mx;
					break;

				// Down uses the vertical flags only, with no transform.
				case TextDirEnum.Down:
					SetFormatFlag(StringFormatFlags.DirectionVertical, true);
					SetFormatFlag(StringFormatFlags.DirectionRightToLeft, true);
					break;
				
				default:
					SetFormatFlag(StringFormatFlags.DirectionVertical, false);
					SetFormatFlag(StringFormatFlags.DirectionRightToLeft, false);
					break;
			}

			// check for text effect
			if (ef != TextEffectEnum.Flat) {
				int tedir = ef == TextEffectEnum.Raised ? 1 : -1;
				SolidBrush b2 = ef == TextEffectEnum.Raised ? _shadowBrush : _lightBrush;
				r.Offset(tedir, tedir);
				g.DrawString(str, font, b2, r, _format);
				r.Offset(-tedir, -tedir);
			}

			// do text
			g.DrawString(str, font, fgbr, r, _format);

			// restore rotation state
			if (gstate != null) {
				g.Restore(gstate);
				mx.Dispose();
			}
			// The direction flags are cleared because _format is shared; otherwise the next
			// measurement would inherit vertical layout.
			SetFormatFlag(StringFormatFlags.DirectionVertical, false);
			SetFormatFlag(StringFormatFlags.DirectionRightToLeft, false);
		}

		// given current styles alignment settings, figure out the rectangle
		// into which to draw the image
		internal Rectangle GetImageRectangle(Style s, Rectangle r, Image img) {
			// adjust rectangle to alignment
			AlignImageEnum ai = (AlignImageEnum)s.GetAttribute("AlignImage");
			return GetImageRectangle(s, r, img, ai);
		}
		
		// alter an image rectangle to provide required alignment
		internal Rectangle GetImageRectangle(Style s, Rectangle r, Image img, AlignImageEnum ai) {
			// these are drawn into same rectangle
			if (ai == AlignImageEnum.Hide ||
				ai == AlignImageEnum.Stretch ||
				ai == AlignImageEnum.Tile) return r;

			Rectangle rimg = r;
			Size isz = img.Size;
			if (isz.Width < rimg.Width) rimg.Width = isz.Width;
			if (isz.Height < rimg.Height) rimg.Height = isz.Height;
			int extrah = r.Height - rimg.Height; // extra height
			int extraw = r.Width - rimg.Width;
			
			// got alignment
			switch (ai) {
				case AlignImageEnum.LeftCenter:
					rimg.Offset(0, extrah / 2);
					break;
				case AlignImageEnum.LeftBottom:
					rimg.Offset(0, extrah);
					break;
				case AlignImageEnum.RightTop:
					rimg.Offset(extraw, 0);
					break;
				case AlignImageEnum.RightCenter:
					rimg.Offset(extraw, extrah / 2);
					break;
				case AlignImageEnum.RightBottom:
					rimg.Offset(extraw, extrah);
					break;
				case AlignImageEnum.CenterTop:
					rimg.Offset(extraw / 2, 0);
					break;
				case AlignImageEnum.CenterCenter:
					// Example: r 100x20 at 0,0 with a 16x16 image gives extraw 84 and extrah 4, so
					// the image sits at 42,2.
					rimg.Offset(extraw / 2, extrah / 2);
					break;
				case AlignImageEnum.CenterBottom:
					rimg.Offset(extraw / 2, extrah);
					break;
				case AlignImageEnum.Scale:
					rimg = r;
					// Compares aspect ratios by cross-multiplying. Example: r 100x20 and image
					// 40x20 gives 2000 > 800, so width = 20*40/20 = 40, and the 40x20 result is
					// centered at 30,0.
					if (rimg.Width * isz.Height > rimg.Height * isz.Width)
						rimg.Width = rimg.Height * isz.Width / isz.Height;
					else
						rimg.Height = rimg.Width * isz.Height / isz.Width;
					int eh = r.Height - rimg.Height;
					int ew = r.Width - rimg.Width;
					rimg.Offset(ew / 2, eh / 2);
					break;
			}

			// Keeps the result inside r, even after offsets or rounding.
			rimg.Intersect(r);
			return rimg;
		}

		// given image layout and text and image rectangles, if image and text
		// displayed side-by-side, position text in remaining space
		internal Rectangle GetTextRectangle(Style s, Rectangle r, Image img) {
			DisplayEnum disp = (DisplayEnum)s.GetAttribute("Display");
			if (disp == DisplayEnum.Overlay) return r; // overlaid

			AlignImageEnum ai = (AlignImageEnum)s.GetAttribute("AlignImage");
			if (ai == AlignImageEnum.Stretch ||
				ai == AlignImageEnum.Tile ||
				img == null) return r; // cover full rectangle

			Rectangle rt = r;

			int spacing = (int)s.GetAttribute("Spacing");
			int tw = img.Width + spacing;
			int th = img.Height + spacing;
			if (ImageOnLeft(ai)) {
				// Example: r at X 0 and 100 wide, a 16-wide image and spacing 2 give the text X 18
				// and width 82.
				rt.X += tw;
				rt.Width -= tw;
			} else if (ImageOnRight(ai)) {
				rt.Width -= tw;
			} else if (ImageOnTop(ai)) {
				rt.Y += th;
				rt.Height -= th;
			} else if (ImageOnBottom(ai)) {
				rt.Height -= th;
			}

			// An image wider or taller than r makes the text width or height negative; the
			// intersection turns that into an empty rectangle.
			rt.Intersect(r);
			return rt;
		}

		/// <summary>
		/// A color whose ARGB value is 0, such as Color.Empty or transparent black, is replaced
		/// with opaque black.
		/// </summary>
		static internal Color ValidColor(Color clr) {
			return (clr.ToArgb() == 0) ? Color.Black : clr;
		}

		// convenience methods
		static private bool ImageOnLeft(AlignImageEnum ai) {
			switch (ai) {
				case AlignImageEnum.LeftTop:
				case AlignImageEnum.LeftCenter:
				case AlignImageEnum.LeftBottom:
					return true;
			}
			return false;
		}
		static private bool ImageOnRight(AlignImageEnum ai) {
			switch (ai) {
				case AlignImageEnum.RightTop:
				case AlignImageEnum.RightCenter:
				case AlignImageEnum.RightBottom:
					return true;
			}
			return false;
		}
		static private bool ImageOnTop(AlignImageEnum ai) {
			// Only CenterTop counts as above and only CenterBottom as below, so CenterCenter is
			// measured and laid out like an overlay.
			return ai == AlignImageEnum.CenterTop;
		}
		static private bool ImageOnBottom(AlignImageEnum ai) {
			return ai == AlignImageEnum.CenterBottom;
		}


		private string CreateUniqueStyleName() {
			// Starts at the current count and counts up until a "{n}" name is free. Example: with
			// three styles and "{3}" already taken, the result is "{4}".
			int i = _styles.Count;
			while (true) {
				string s = "{" + i.ToString(CultureInfo.InvariantCulture) + "}";
				if (!HasStyle(s)) return s;
				i++;
			}
		}

		// using TextRenderer.DrawText
		private TextFormatFlags GetTextFormatFlags(Style s, string str) {
			// NoPrefix shows '&' literally, TextBoxControl lays text out as an edit box would, and
			// PreserveGraphicsClipping keeps the caller's clip region.
			TextFormatFlags tff = TextFormatFlags.NoPrefix | TextFormatFlags.TextBoxControl | TextFormatFlags.PreserveGraphicsClipping;
			StringTrimming strim = (StringTrimming)s.GetAttribute("Trimming");

			// trimming
			switch (strim) {
				// EllipsisCharacter and EllipsisWord both map to WordEllipsis; other trimming
				// modes add no flag.
				case StringTrimming.EllipsisPath: tff |= TextFormatFlags.PathEllipsis; break;
				case StringTrimming.EllipsisCharacter:
				case StringTrimming.EllipsisWord: tff |= TextFormatFlags.WordEllipsis; break;
			}

			// wrap (aka wordbreak)
			bool wrap = (bool)s.GetAttribute("Wrap");
			if (wrap) tff |= TextFormatFlags.WordBreak;
			
			// horizontal alignment
			AlignHorzEnum ha = (AlignHorzEnum)s.GetAttribute("AlignHorz");
			switch (ha) {
				case AlignHorzEnum.Near:
				case AlignHorzEnum.Justify: // ignore Justify
					break;
				case AlignHorzEnum.Far:
					tff |= TextFormatFlags.Right;
					break;
				case AlignHorzEnum.Center:
					tff |= TextFormatFlags.HorizontalCenter;
					break;
				case AlignHorzEnum.General:
					// General alignment right-aligns text that Types.IsNumeric accepts and leaves
					// other text left-aligned.
					tff |= Types.IsNumeric(str) ? TextFormatFlags.Right : 0;
					break;
			}

			// vertical alignment
			AlignVertEnum av = (AlignVertEnum)s.GetAttribute("AlignVert");
			switch (av) {
				case AlignVertEnum.Top: break;
				case AlignVertEnum.Center: tff |= TextFormatFlags.VerticalCenter; break;
				case AlignVertEnum.Bottom: tff |= TextFormatFlags.Bottom; break;
			}

			return tff;
		}
		
		// sets stringformat up for current style settings
		// shortBox is used to indicate that there's only room for
		// one line of text, combined with LeftCenter alignment,
		// to avoid clipping to the text box (looks bad)
		private void UpdateStringFormat(Style s, string str, bool shortBox) {

			// trimming
			_format.Trimming = (StringTrimming)s.GetAttribute("Trimming");

			// wrap
			bool wrap = (bool)s.GetAttribute("Wrap");
			// NoWrap is the inverse of the style's Wrap attribute.
			SetFormatFlag(StringFormatFlags.NoWrap, !wrap);

			// horizontal alignment
			AlignHorzEnum ha = (AlignHorzEnum)s.GetAttribute("AlignHorz");
			switch (ha) {
				case AlignHorzEnum.Near:
					_format.Alignment = StringAlignment.Near;
					break;
				case AlignHorzEnum.Far:
					_format.Alignment = StringAlignment.Far;
					break;
				case AlignHorzEnum.Center:
					_format.Alignment = StringAlignment.Center;
					break;
				case AlignHorzEnum.Justify:
					_format.Alignment = StringAlignment.Near;
					break;
				case AlignHorzEnum.General:
					_format.Alignment = GetGeneralAlignment(str);
					break;
			}
		
			// Trailing spaces are measured only for Far alignment when the Format attribute ends
			// with a blank, so those blanks count toward width and push right-aligned text left.
			if (ha == AlignHorzEnum.Far) {
				string strfmt = s.GetAttribute("Format") as string;
				bool blanks = strfmt != null && strfmt.EndsWith(" ");
				SetFormatFlag(StringFormatFlags.MeasureTrailingSpaces, blanks);
			} else {
				SetFormatFlag(StringFormatFlags.MeasureTrailingSpaces, false);
			}
			
			// fudges to improve StringFormat's performance
			if (shortBox) {
				SetFormatFlag(StringFormatFlags.LineLimit, false);
				SetFormatFlag(StringFormatFlags.NoClip, false);
				_format.LineAlignment = StringAlignment.Near; // Center causes clipping
			} else {
				SetFormatFlag(StringFormatFlags.LineLimit, true);
				// Clipping is turned off only when a trimming mode is set; with no trimming, text
				// is clipped to the layout box.
				SetFormatFlag(StringFormatFlags.NoClip, _format.Trimming != StringTrimming.None);

				// vertical alignment
				AlignVertEnum av = (AlignVertEnum)s.GetAttribute("AlignVert");
				switch (av) {
					case AlignVertEnum.Top:
						_format.LineAlignment = StringAlignment.Near;
						break;
					case AlignVertEnum.Center:
						_format.LineAlignment = StringAlignment.Center;
						break;
					case AlignVertEnum.Bottom:
						_format.LineAlignment = StringAlignment.Far;
						break;
				}
			}
		}

		// handy update routine
		private void SetFormatFlag(StringFormatFlags f, bool value) {
			// Sets or clears one bit of the shared format's flags without changing the others.
			if (value) {
				_format.FormatFlags |= f;
			} else {
				_format.FormatFlags &= ~f;
			}
		}
		
		// return a reasonable StringAlignment for given string content
		private StringAlignment GetGeneralAlignment(string s) {
			// Numeric strings get Far alignment, everything else Near.
			return Types.IsNumeric(s) ? StringAlignment.Far : StringAlignment.Near;
		}

		/// <summary>
		/// No clamping is done, so the result can have negative size. GetWidth and GetHeight rely
		/// on this to read inset totals. Example: 0x0 with margins 2 on each side gives -4x-4.
		/// </summary>
		static public Rectangle InnerRect(Rectangle r, Margins m) {
			r.X += m.Left;
			r.Y += m.Top;
			r.Width -= m.Left + m.Right;
			r.Height -= m.Top + m.Bottom;
			return r;
		}
	}
}
