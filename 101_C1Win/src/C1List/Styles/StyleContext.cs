using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Collections;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using C1.Win.C1List.Styles.Borders;
using C1.Util.Localization;

namespace C1.Win.C1List.Styles
{
	/// <summary>
	/// Holds the named styles and draws cells using them.
	/// </summary>
	internal class StyleContext
	{
		/// <summary>
		/// A StringFormat for drawing context
		/// </summary>
		protected static StringFormat DefaultStringFormat = new StringFormat();

		/// <summary>
		/// Base style
		/// </summary>
		internal Style2 BaseStyle;

		/// <summary>
		/// Styles
		/// </summary>
		internal Hashtable styles;

		/// <summary>
		/// StyleChanged handlers
		/// </summary>
		private StyleUpdatedHandler _StyleChanged;

		/// <summary>
		/// new StyleContext
		/// </summary>
		internal StyleContext()
		{
			// create style hash
			styles = new Hashtable ();

			// create Base style
			BaseStyle = new Style2 (this, "Base",  (Style2)null);

			// set Base style properties
			InitializeDefaults ();
		}

		/// <summary>
		/// Set properties in Base Style to minimal attributes required by the spec.
		/// </summary>
		internal virtual void InitializeDefaults ()
		{
			// BackColor
			BaseStyle.AttributeValues.Add (AttributeFlags.BackColor, SystemBrushes.Window);

			// ForeColor
			BaseStyle.AttributeValues.Add (AttributeFlags.ForeColor, SystemBrushes.WindowText);

			// Opaque
			BaseStyle.AttributeValues.Add (AttributeFlags.Opaque, true);

			// Font
			BaseStyle.AttributeValues.Add (AttributeFlags.Font, Control.DefaultFont);

			// Trimming
			BaseStyle.AttributeValues.Add (AttributeFlags.Trimming, StringTrimming.Character);

			// Wrap
			BaseStyle.AttributeValues.Add (AttributeFlags.Wrap, false);

			// Margins
			BaseStyle.AttributeValues.Add (AttributeFlags.Margins, new Margins (0, 0, 0, 0));

			// Padding
			BaseStyle.AttributeValues.Add (AttributeFlags.Padding, new Margins (0, 0, 0, 0));

			// Border
			BaseStyle.AttributeValues.Add (AttributeFlags.Border, new BorderBase ());

			// AlignHorz
			BaseStyle.AttributeValues.Add (AttributeFlags.AlignHorz, AlignHorzEnum.General);

			// AlignVert
			BaseStyle.AttributeValues.Add (AttributeFlags.AlignVert, AlignVertEnum.Top);

			// AlignImage
			BaseStyle.AttributeValues.Add (AttributeFlags.AlignImage, AlignImageEnum.Stretch);

			// Spacing
			BaseStyle.AttributeValues.Add (AttributeFlags.Spacing, 2);

			// Picture
			BaseStyle.AttributeValues.Add (AttributeFlags.BackgroundImage, null);
			// A null image means that no background image and no foreground image are drawn.
			BaseStyle.AttributeValues.Add (AttributeFlags.ForegroundImage, null);
			BaseStyle.AttributeValues.Add (AttributeFlags.ForegroundImagePos, ForeGroundPicturePositionEnum.LeftOfText);

			// Locked
			BaseStyle.AttributeValues.Add (AttributeFlags.Locked, false);

			// ConditionRule
			BaseStyle.AttributeValues.Add (AttributeFlags.CellCondition, new ArrayList());

			// BackColor2
			BaseStyle.AttributeValues.Add (AttributeFlags.BackColor2, SystemBrushes.Window);

			// GammaCorrection
			BaseStyle.AttributeValues.Add (AttributeFlags.GammaCorrection, false);

			// GradientMode
			BaseStyle.AttributeValues.Add (AttributeFlags.GradientMode, GradientModeEnum.None);

			// Alpha
			BaseStyle.AttributeValues.Add (AttributeFlags.Alpha, (int)255);
		}

		/// <summary>
		/// StyleChanged
		/// </summary>
		internal event StyleUpdatedHandler StyleChanged
		{
			// Synchronized accessors lock on this instance while handlers are added or removed.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				_StyleChanged += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				_StyleChanged -= value;
			}
		}

		/// <summary>
		/// RaiseStyleChanged
		/// </summary>
		internal virtual void RaiseStyleChanged (StyleEventArgs e)
		{
			if (_StyleChanged != null)
			{
				_StyleChanged(this, e);
			}
		}

		/// <summary>
		/// NotifyStyleChanged
		/// </summary>
		internal virtual void NotifyStyleChanged (Style2 style)
		{
			StyleEventArgs args = new StyleEventArgs (style);
			RaiseStyleChanged(args);
		}

		/// <summary>
		/// Creates new style
		/// </summary>
		internal Style2 CreateStyle(string name, Style2 basestyle)
		{
			// Null or whitespace-only names get a generated "StyleN" name and never cause a
			// duplicate error.
			if (name == null || name.Trim().Length == 0)
			{
				name = GenerateUniqueStyleName();
			}
			else if (ContainsStyle(name))
			{
				// Names are Hashtable keys and are compared case-sensitively.
				throw (new Exception (Localizer.GetString("Duplicate name detected.")));
			}

			Style2 newStyle = new Style2 (this, name , basestyle);

			styles.Add(name, newStyle);

			return newStyle;
		}

		/// <summary>
		/// Creates new style inherited from other style
		/// </summary>
		internal Style2 CopyStyle(string name, Style2 basestyle, Style2 parentstyle)
		{
			// The new name must be unused, or CreateStyle throws before any copying.
			Style2 newstyle = CreateStyle (name, parentstyle);

			// The clone is shallow, so attribute objects such as the Border or the condition list
			// are shared with the source style.
			newstyle.AttributeValues = (Hashtable)basestyle.AttributeValues.Clone(); 
			// The attributes come from basestyle, while the inheritance parent is parentstyle.
			newstyle.SetFlags = basestyle.SetFlags;

			return newstyle;
		}

		/// <summary>
		/// Create a new style.
		/// </summary>
		/// <param name="name">Name of the style.  If null then give the style a unique name.</param>
		/// <param name="styleDesctiptor">Name of the parent style.</param>
		internal Style2 CreateStyleFromParent(string name, string styleDesctiptor)
		{
			Style2 parent = GetOrCreateStyle (styleDesctiptor);

			return CreateStyle(name, parent);
		}

		/// <summary>
		/// Creates new style with specified name
		/// </summary>
		internal Style2 AddNewStyle(string name)
		{
			return CreateStyle (name, (Style2)null);
		}

		/// <summary>
		/// Adds style from scratch
		/// </summary>
		internal void AddStyle (Style2 style)
		{
			style.Context = this;
			// Hashtable.Add throws if the name is already present.
			styles.Add (style.Name, style);
		}

		/// <summary>
		/// Creates a new style with name = null.  Resolves to a unique id.
		/// </summary>
		internal Style2 CreateAnonymousStyle()
		{
			return CreateStyle(null, (Style2)null);
		}

		/// <summary>
		/// Remove a style from the context by name.
		/// </summary>
		internal void RemoveStyleByName(string name)
		{
			// A name that does not exist is created first and then removed.
			Style2 cs = GetOrCreateStyle (name);
			RemoveStyle (cs);
		}

		/// <summary>
		/// Remove a style from the context by reference.
		/// </summary>
		internal void RemoveStyle(Style2 cs)
		{
			//remove all self references
			Style2 parent = cs.GetParent();

			// Children are moved to the removed style's parent before removal, so that no style is
			// left pointing at a style outside the context.
			foreach (Style2 s in GetStyles())
			{
				if (s.GetParent() == cs)
				{
					s.SetParentAndNotify(parent);
				}
			}

			// remove from context list
			styles.Remove (cs.Name2);

			// A null style in the event means the set of styles changed, rather than a single
			// style.
			NotifyStyleChanged (null);
		}

		/// <summary>
		/// Remove all styles from context.
		/// </summary>
		internal void RemoveAllStyles()
		{
			// The base style is not stored in the table and survives Clear.
			styles.Clear ();

			NotifyStyleChanged (null);
		}

		/// <summary>
		/// Changes the style's name
		/// </summary>
		/// <param name="cs">Style</param>
		/// <param name="newname">Name</param>
		/// <returns>False if name is already taken.</returns>
		internal bool RenameStyle(Style2 cs, string newname)
		{
			Style2	temp = (Style2)styles[newname];

			// Renaming a style to its own current name succeeds.
			if (temp != null && temp != cs)
				return false;

			// The old key is removed before the name changes, so that the table never holds the
			// style under two names.
			styles.Remove (cs.Name2);
			cs.Name = newname;
			styles.Add (newname, cs);

			return true;
		}

		/// <summary>
		/// Get the number of styles in the StyleContext.
		/// </summary>
		internal int GetStyleCount()
		{
			return styles.Count;
		}

		/// <summary>
		/// Reference to the Base style of the StyleContext.
		/// </summary>
		internal Style2 GetBaseStyle()
		{
			return BaseStyle;
		}

		/// <summary>
		/// Returns the style with the given name, creating it if it does not exist.
		/// </summary>
		internal Style2 GetOrCreateStyle (string name)
		{
			// An empty name is also rejected with ArgumentNullException.
			if (name == null || name.Length <= 0) 
			{
				throw (new ArgumentNullException ());
			}

			Style2 result = (Style2)styles[name];

			if (result == null)
			{
				// "Normal" is created without a parent. This ends the recursion below, which gives
				// every other auto-created style Normal as its parent.
				if (name == "Normal")
				{
					result = new Style2 (this, "Normal", (Style2)null);
					styles.Add ("Normal", result);
					return result;
				}

				// statement: new style must be based on Normal style
				Style2 normalStyle = GetOrCreateStyle ("Normal");

				Style2 style = new Style2 (this, name, normalStyle);

				styles.Add (name, style);
				return style;
			}

			// Returns the same object as result.
			return (Style2)styles[name];
		}

		/// <summary>
		/// Returns whether the style name exists in the StyleContext.
		/// </summary>
		/// <param name="name">Name of the style.</param>
		internal bool ContainsStyle(string name)
		{
			return styles.Contains (name);
		}

		/// <summary>
		/// Returns all styles of the context.
		/// </summary>
		internal ICollection GetStyles()
		{
			return styles.Values;
		}


		/// <summary>
		/// Converts the style gradient mode to a LinearGradientMode.
		/// </summary>
		private LinearGradientMode ConvertStyleLGM (GradientModeEnum gradientMode)
		{
			// Any mode not listed falls back to Horizontal.
			LinearGradientMode GradientModeConvert = LinearGradientMode.Horizontal;

			switch (gradientMode)
			{
				case GradientModeEnum.BackwardDiagonal:
					GradientModeConvert = LinearGradientMode.BackwardDiagonal;
					break;
				case GradientModeEnum.ForwardDiagonal:
					GradientModeConvert = LinearGradientMode.ForwardDiagonal;
					break;
				case GradientModeEnum.Vertical:
					GradientModeConvert = LinearGradientMode.Vertical;
					break;
			}
			return GradientModeConvert;
		}

		/// <summary>
		/// Gets a new brush instance of the proper type, depending on the style format
		/// </summary>
		internal Brush CreateBackgroundBrush (Style2 cs, Rectangle boundingRect)
		{
			// Don't draw 0 width/height rectangle
			if (boundingRect.Width < 1 || boundingRect.Height < 1)
			{
				return SystemBrushes.Control;
			}

			Brush backBrush = (Brush)cs.GetAttribute(AttributeFlags.BackColor);
			int alpha = (int)cs.GetAttribute(AttributeFlags.Alpha);
			// BackColor and BackColor2 must hold SolidBrush values, because they are cast without
			// a check. The default SystemBrushes.Window satisfies this.
			if( ((SolidBrush)backBrush).Color.A != alpha )
			{
				// A new brush is built only when Alpha differs. For example, Alpha 128 on an
				// opaque colour gives a half-transparent copy, and the stored brush is left
				// unchanged.
				backBrush = new SolidBrush( Color.FromArgb(alpha, ((SolidBrush)backBrush).Color));
			}

			GradientModeEnum gradientMode = (GradientModeEnum)cs.GetAttribute(AttributeFlags.GradientMode);

			if (gradientMode != GradientModeEnum.None)
			{
				SolidBrush bendBrush = (SolidBrush)cs.GetAttribute(AttributeFlags.BackColor2);
				if( bendBrush.Color.A != alpha )
				{
					bendBrush = new SolidBrush( Color.FromArgb(alpha, bendBrush.Color));
				}

				LinearGradientBrush gb = new LinearGradientBrush (
					boundingRect, ((SolidBrush)backBrush).Color, bendBrush.Color, ConvertStyleLGM(gradientMode));

				gb.GammaCorrection = (bool)cs.GetAttribute(AttributeFlags.GammaCorrection);

				return gb;
			}

			return backBrush;
		}

		/// <summary>
		/// Takes the given main client rect drawn into by the given graphics and draws a border and fills the client rect.
		/// Returns the available space not involved in the Margin/Border.
		/// </summary>
		/// <param name="cs">SellaRex</param>
		/// <param name="graphics">graphics</param>
		/// <param name="clientRect">client rect</param>
		/// <param name="drawFlags">flags</param>
		/// <returns>available space</returns>
		internal Rectangle DrawCellFrame (Style2 cs, Graphics graphics, Rectangle clientRect, DrawCellFlags drawFlags)
		{
			// Redraw the background if OPAQUE
			if ((drawFlags & DrawCellFlags.Background) != 0)
			{
				bool opaque = (bool)cs.GetAttribute(AttributeFlags.Opaque);
				if (opaque)
				{
					Brush backBrush = CreateBackgroundBrush(cs, clientRect);
					graphics.FillRectangle(backBrush, clientRect);
				}
			}

			Margins marg = (Margins)cs.GetAttribute(AttributeFlags.Margins);
			clientRect = ApplyMargins (clientRect, marg);

			// Draw the border
			BorderBase border = (BorderBase)cs.GetAttribute(AttributeFlags.Border);
			if ((drawFlags & DrawCellFlags.Border) != 0)
			{
				border.Paint(graphics, clientRect);
			}

			// The border is painted on the margin-inset rectangle, and the space inside the border
			// is returned for the content.
			return border.InsetRectangle (clientRect);
		}

		/// <summary>
		/// Draws the contents of the style (background image, foreground image and text)
		/// into the given rectangle.
		/// </summary>
		internal virtual void DrawCell (Style2 cs, Graphics graphics, Rectangle boundingRect, string str)
		{
			DrawCellContent (cs, graphics, boundingRect, str);
		}

		/// <summary>
		/// Draws the background and border of the style and, if requested, its contents with the given text.
		/// </summary>
		internal virtual void DrawCellWithFlags (Style2 cs, Graphics graphics, Rectangle boundingRect, string str, DrawCellFlags drawFlags)
		{
			boundingRect = DrawCellFrame (cs, graphics, boundingRect, drawFlags);

			if ((drawFlags & DrawCellFlags.Content) != 0)
			{ 
				DrawCellContent (cs, graphics, boundingRect, str);
			}
		}

		/// <summary>
		/// Draws the background and border of the style and, if requested, the given image.
		/// </summary>
		internal virtual void DrawCellWithImage (Style2 cs, Graphics graphics, Rectangle boundingRect, Image img, DrawCellFlags drawFlags)
		{
			boundingRect = DrawCellFrame (cs, graphics, boundingRect, drawFlags);

			if ((drawFlags & DrawCellFlags.Content) != 0)
			{ 
				DrawImageAndTextContent (cs, graphics, boundingRect, null, img);
			}
		}

		/// <summary>
		/// Draws the image in the Style.  Image is drawn according what is set in AlignImage;
		/// </summary>
		internal virtual void DrawImageInCell (Style2 _cs, Graphics graphics, Rectangle boundingRect, Image backgroundImage)
		{
			AlignImageEnum imageAlignment = (AlignImageEnum)_cs.GetAttribute(AttributeFlags.AlignImage);

			switch (imageAlignment)
			{
				case AlignImageEnum.Stretch:
				{
					graphics.DrawImage(backgroundImage, boundingRect);
					break;
				}
				case AlignImageEnum.Tile:
				{
					// A tiling brush is created for each call and disposed right away.
					TextureBrush brush = new TextureBrush(backgroundImage);
					graphics.FillRectangle(brush, boundingRect);
					brush.Dispose();
					break;
				}
				default:
				{
					Rectangle rect = GetImageRectangle(_cs, boundingRect, backgroundImage);

					if (rect.Width > 0 && rect.Height > 0)
					{
						if (imageAlignment == AlignImageEnum.Scale)
						{
							graphics.DrawImage(backgroundImage, rect);
						}
						else
						{
							// The source rectangle has the same size as the destination, so the
							// image is drawn unscaled, cut from its top-left corner.
							Rectangle src = new Rectangle (0, 0, rect.Width, rect.Height);
							graphics.DrawImage(backgroundImage,	rect, src, GraphicsUnit.Pixel);
						}
					}
					break;
				}
				case AlignImageEnum.Hide:
					break;			
			}
		}

		/// <summary>
		/// Draws the text in the Style using the text
		/// </summary>
		internal virtual void DrawTextInCell (Style2 _cs, Graphics graphics, Rectangle boundingRect, string str)
		{
			// nothing to draw
			if (str.Length == 0 || boundingRect.Width <= 0 || boundingRect.Height <= 0)
			{
				return;
			}

			// Grab the font to use for drawing the text
			Font cellFont = (Font)_cs.GetAttribute(AttributeFlags.Font);

			// Grab the text brush
			Brush textBrush = (Brush)_cs.GetAttribute(AttributeFlags.ForeColor);

			// Set the DefaultStringFormat properties correctly
			ApplyTextFormat (_cs, str);

			// Draw the text string.
			graphics.DrawString(str, cellFont, textBrush, boundingRect, DefaultStringFormat);
		}

		/// <summary>
		/// Draws the BackgroundImage of the Style, then the ForegroundImage
		/// along with the given text, laid out according to the ForegroundImagePos.
		/// </summary>
		internal virtual void DrawCellContent (Style2 cs, Graphics graphics, Rectangle boundingRect, string str)
		{
			// Draw only if the width and height are not 0
			if (boundingRect.Width <= 0 || boundingRect.Height <= 0)
			{
				return;
			}

			// Get the Background image and if it is not null then draw the Background image.
			Image img = (Image)cs.GetAttribute(AttributeFlags.BackgroundImage);
			if (img != null) 
			{
				DrawImageInCell (cs, graphics, boundingRect, img);
			}

			// Check to see if we have a Foreground image
			img = (Image)cs.GetAttribute(AttributeFlags.ForegroundImage);
			ForeGroundPicturePositionEnum pos = (ForeGroundPicturePositionEnum)cs.GetAttribute(AttributeFlags.ForegroundImagePos);

			bool drawString = str != null && str.Length > 0;

			// If there is text but no foreground image to place beside it, just draw the text, otherwise, let the rest of this function deal with formatting both image and text.
			if (drawString && (img == null || pos == ForeGroundPicturePositionEnum.TextOnly)) 
			{
				DrawTextInCell (cs, graphics, boundingRect, str);
				return;
			}

			// get image size
			Size imageSize = Size.Empty;
			Size textSize = Size.Empty;
			if(img != null)
			{
				textSize = img.Size;
			}

			// get content rect
			Rectangle content = GetCellContentRect (cs, boundingRect);

			// When passed to LayoutForegroundImage, imageSize holds the measured text size and
			// textSize holds the image size. The text rectangle therefore comes back in imageRect,
			// and the image rectangle in textRect.
			Rectangle imageRect, textRect;
			Rectangle content2 = content;
			imageRect = content;
			if (pos != ForeGroundPicturePositionEnum.TopOfText && pos != ForeGroundPicturePositionEnum.BottomOfText)
			{
				// For side-by-side positions, the text is measured in the width left after the
				// image, so that wrapping matches the space it will get.
				imageRect.Width -= textSize.Width;
			}

			if (drawString)
			{ 
				ApplyTextFormat(cs, str);

				Font cellFont = (Font)cs.GetAttribute(AttributeFlags.Font);
				SizeF size = imageRect.Size;
				SizeF realsize = graphics.MeasureString(str, cellFont, size, DefaultStringFormat);
				// The measured text size is rounded up so that integer layout never clips the last
				// partial pixel.
				imageSize = Size.Ceiling(realsize);
			}
				
			LayoutForegroundImage (cs, content2, pos, imageSize, textSize, out imageRect, out textRect);

			// draw image
			if (img != null && textRect.Left != textRect.Right && textRect.Top != textRect.Bottom)
			{
				graphics.DrawImage(img, textRect);
			}

			// draw string
			if (drawString && imageRect.Left != imageRect.Right && imageRect.Top != imageRect.Bottom)
			{
				DrawTextInCell (cs, graphics, imageRect, str);
			}
		}

		/// <summary>
		///  Draws the given image and the given text of the Style.
		/// </summary>
		internal virtual void DrawImageAndTextContent (Style2 cs, Graphics graphics, Rectangle boundingRect, string str, Image contentImage)
		{
			// Draw only if the width and height are not 0
			if (boundingRect.Width <= 0 || boundingRect.Height <= 0)
			{
				return;
			}

			// Check to see if we have an image to draw.
			bool hasImage = !(contentImage == null);
			bool hasString = str != null && str.Length > 0;

			// Exit if there isn't either an image or a string
			if (!hasImage && !hasString) 
			{
				return;
			}

			// Draw the image first if it exists
			if (hasImage)
			{
				DrawImageInCell (cs, graphics, boundingRect, contentImage);
			}

			// adjust boundingRect if we have both an image and a string, buy only
			// if the image align is not stretched
			if (hasImage)
			{
				if (hasString)
				{
					boundingRect = ShrinkRectForImage (cs, boundingRect, contentImage);
				}
			}

			// Draw the text information as well
			if (hasString)
			{
				DrawTextInCell (cs, graphics, boundingRect, str);
			}
		}

		/// <summary>
		/// Measures the string and adds the horizontal margins, padding and border widths.
		/// </summary>
		internal virtual SizeF MeasureContentSize(Style2 cs, Graphics graphics, SizeF area, string str, Image aImage)
		{
			SizeF areaSize = SizeF.Empty;
			int	sizeToAdd = 0;
			Margins marg;

			// Add in the margins for the ContentBox
			marg = (Margins)cs.GetAttribute(AttributeFlags.Margins);
			sizeToAdd += marg.Left + marg.Right;

			// Add in padding
			marg = (Margins)cs.GetAttribute(AttributeFlags.Padding);
			sizeToAdd += marg.Left + marg.Right;

			// Now the border stuff..
			BorderBase border = (BorderBase)cs.GetAttribute(AttributeFlags.Border);
			marg = border.GetMargins();
			sizeToAdd += marg.Left + marg.Right;

			if (str != null && str.Length > 0) 
			{
				// Set the format for this amount of string measure.
				ApplyTextFormat(cs, str);
				
				// Grab the font to use for drawing the text
				Font cellFont = (Font)cs.GetAttribute(AttributeFlags.Font);
				
				areaSize = graphics.MeasureString(str, cellFont, area, DefaultStringFormat);
			}

			// Add in margins to the mix
			areaSize.Width += sizeToAdd;

			return areaSize;
		}

		/// <summary>
		/// Calculates the width taken by the string and image including Margins / Padding and Border.
		/// </summary>
		internal virtual int MeasureContentWidth (Style2 cs, Graphics graphics, string str, Image aImage)
		{
			int	sizeToAdd = 0;
			Margins marg;

			// Add in the margins for the ContentBox
			marg = (Margins)cs.GetAttribute(AttributeFlags.Margins);
			sizeToAdd += marg.Left + marg.Right;

			// Add in padding
			marg = (Margins)cs.GetAttribute(AttributeFlags.Padding);
			sizeToAdd += marg.Left + marg.Right;

			// Now the border stuff..
			BorderBase border = (BorderBase)cs.GetAttribute(AttributeFlags.Border);
			marg = border.GetMargins();
			sizeToAdd += marg.Left + marg.Right;

			int textWidth = 0;
 
			if (str != null && str.Length > 0) 
			{
				Font cellFont = (Font)cs.GetAttribute(AttributeFlags.Font);

				// The width is truncated to an int and then given 1 pixel to make up for the
				// dropped fraction.
				textWidth = (int)graphics.MeasureString(str, cellFont).Width + 1;

				sizeToAdd += textWidth;
			}

			// A null image means the style's own foreground image is used. A passed image is
			// placed according to AlignImage.
			if (aImage == null)
			{
				aImage = (Image)cs.GetAttribute(AttributeFlags.ForegroundImage);

				if (aImage == null) 
				{
					return sizeToAdd;
				}

				ForeGroundPicturePositionEnum pos = (ForeGroundPicturePositionEnum)cs.GetAttribute(AttributeFlags.ForegroundImagePos);

				// Images above or below the text add no width.
				if (pos == ForeGroundPicturePositionEnum.TopOfText || pos == ForeGroundPicturePositionEnum.BottomOfText)
				{
					return sizeToAdd;
				}

				sizeToAdd += aImage.Width + 1;
			}
			else
			{
				AlignImageEnum imageAlignment = (AlignImageEnum)cs.GetAttribute(AttributeFlags.AlignImage);
				int space = (int)cs.GetAttribute(AttributeFlags.Spacing);

				if (imageAlignment == AlignImageEnum.Left || imageAlignment == AlignImageEnum.Right)
				{
					sizeToAdd += aImage.Width + space;
				}

				if (imageAlignment == AlignImageEnum.Top || imageAlignment == AlignImageEnum.Bottom 
					|| imageAlignment == AlignImageEnum.Scale)
				{
					// An image stacked with the text, or scaled, adds only the amount by which it
					// is wider than the text. For example, a 50-pixel image with 30-pixel text
					// adds 20.
					if (aImage.Width > textWidth)
					{
						sizeToAdd += aImage.Width - textWidth;
					}
				}
			}

			return sizeToAdd;
		}

		/// <summary>
		/// Calculates the height taken by the string including Margins / Padding and Border.
		/// </summary>
		internal virtual int MeasureContentHeight (Style2 cs, Graphics graphics, int width, string str, Image aImage)
		{
			int sizeToAdd = 0;
			Margins marg;

			// Add in the margins for the ContentBox
			marg = (Margins)cs.GetAttribute(AttributeFlags.Margins);
			sizeToAdd += marg.Top + marg.Bottom;

			// Add in padding
			marg = (Margins)cs.GetAttribute(AttributeFlags.Padding);
			sizeToAdd += marg.Top + marg.Bottom;

			// Now the border stuff..
			BorderBase border = (BorderBase)cs.GetAttribute(AttributeFlags.Border);
			marg = border.GetMargins();
			sizeToAdd += marg.Top + marg.Bottom;

			int textHeight = 0;

			if (str != null && str.Length > 0) 
			{
				// Set the format for this amount of string measure.
				ApplyTextFormat(cs, str);
				
				// Grab the font to use for drawing the text
				Font cellFont = (Font)cs.GetAttribute(AttributeFlags.Font);
				
				textHeight = (int)graphics.MeasureString(str, cellFont, width, DefaultStringFormat).Height;

				sizeToAdd += textHeight;		
			}

			if (aImage != null)
			{
				AlignImageEnum imageAlignment = (AlignImageEnum)cs.GetAttribute(AttributeFlags.AlignImage);
				int space = (int)cs.GetAttribute(AttributeFlags.Spacing);

				if (imageAlignment == AlignImageEnum.Top || imageAlignment == AlignImageEnum.Bottom)
				{
					sizeToAdd += aImage.Height + space;
				}

				if (imageAlignment == AlignImageEnum.Left || imageAlignment == AlignImageEnum.Right 
					|| imageAlignment == AlignImageEnum.Scale)
				{
					// The image adds only the height by which it exceeds the text.
					if (aImage.Height > textHeight)
					{
						sizeToAdd += aImage.Height - textHeight;
					}
				}	
			}

			return sizeToAdd;
		}

		/// <summary>
		/// Shrinks the rectangle by the given margins.
		/// </summary>
		internal static Rectangle ApplyMargins (Rectangle aRect, Margins marg)
		{
			aRect.X += marg.Left;
			aRect.Y += marg.Top;
			// Margins larger than the rectangle give a negative width or height. The drawing
			// methods treat that as nothing to draw.
			aRect.Width -= (marg.Left + marg.Right);
			aRect.Height -= (marg.Top + marg.Bottom);

			return aRect;
		}

		/// <summary>
		/// Returns the rect where the content can be drawn.
		/// </summary>
		internal Rectangle InsetByMargins (Style2 _cs, Rectangle bounds, bool includePadding)
		{
			Margins marg = (Margins)_cs.GetAttribute(AttributeFlags.Margins);
			bounds = ApplyMargins (bounds, marg);
			
			// Padding?
			if (includePadding)
			{
				marg = (Margins)_cs.GetAttribute(AttributeFlags.Padding);
				bounds = ApplyMargins (bounds, marg);
			}

			// Border
			BorderBase border = (BorderBase)_cs.GetAttribute(AttributeFlags.Border);
			marg = border.GetMargins();
			bounds = ApplyMargins (bounds, marg);

			return bounds;
		}

		/// <summary>
		/// Returns the rect where the content can be drawn.
		/// </summary>
		internal virtual Rectangle GetCellContentRect (Style2 _cs, Rectangle bounds)
		{
			return InsetByMargins (_cs, bounds, true);
		}

		/// <summary>
		/// Returns the rect where the content can be drawn.
		/// </summary>
		internal virtual Rectangle GetCellRect (Style2 _cs, Graphics graphics, Rectangle bounds)
		{
			return GetCellContentRect (_cs, bounds);
		}

		/// <summary>
		/// Narrows the range [boundingHorzMin, boundingHorzMax] to an item of the given width on the base of alignment
		/// </summary>
		internal void AlignRange (AlignHorzEnum align, ref int boundingHorzMin, ref int boundingHorzMax, int itemWidth)
		{
			int min = boundingHorzMin;
			int max = boundingHorzMax;

			int tempValue = 0;
			
			switch (align)
			{
				case AlignHorzEnum.Near:
				{
					tempValue = min + itemWidth;
					// The range is only ever narrowed, never widened. An item larger than the
					// range keeps the full range.
					if (tempValue < max)
					{
						max = tempValue;
					}
					break;
				}
				case AlignHorzEnum.Center:
				{
					// Centre places the item in the middle. For example, min 0, max 100 and width
					// 30 give min 35 and max 65. If the item is wider than the range, min and max
					// stay as they are.
					tempValue = min + (max - min - itemWidth) / 2;
					if (tempValue > min)
					{
						min = tempValue;
					}

					tempValue = min + itemWidth;
					if (tempValue < max)
					{
						max = tempValue;
					}

					break;
				}
				case AlignHorzEnum.Far:
				{
					tempValue = max - itemWidth;
					if (tempValue > min)
					{
						min = tempValue;
					}
					break;
				}
			}

			boundingHorzMin = min;
			boundingHorzMax = max;
		}

		internal void AlignRectHorizontally (AlignHorzEnum align, ref Rectangle bounds, int itemWidth)
		{
			int min = bounds.Left;
			int max = bounds.Right;

			AlignRange (align, ref min, ref max, itemWidth);

			bounds.X = min;
			bounds.Width = max - min;
		}

		/// <summary>
		/// Vertical alignment is mapped onto the horizontal enum so that AlignRange can serve both
		/// axes: Top maps to Near, Center to Center and Bottom to Far.
		/// </summary>
		internal AlignHorzEnum ToHorzAlignment (AlignVertEnum align)
		{
			AlignHorzEnum res = AlignHorzEnum.Near;

			switch(align)
			{
				case AlignVertEnum.Center:
					res = AlignHorzEnum.Center;
					break;

				case AlignVertEnum.Bottom:
					res = AlignHorzEnum.Far;
					break;
			}
			return res;
		}

		internal void AlignRectVertically (AlignVertEnum align, ref Rectangle bounds, int itemHeight)
		{
			int min = bounds.Top;
			int max = bounds.Bottom;

			AlignRange (ToHorzAlignment(align), ref min, ref max, itemHeight);

			bounds.Y = min;
			bounds.Height = max - min;
		}

		/// <summary>
		/// Lays out the text rectangle (bounds) and the foreground image rectangle (bounds1)
		/// within the bounding rectangle according to the image position and the alignment of the style.
		/// </summary>
		internal void LayoutForegroundImage (Style2 _cs, Rectangle boundingRect, ForeGroundPicturePositionEnum _iTxtIcon, 
			Size _Txtsize,  Size _IconSize, out Rectangle bounds, out Rectangle bounds1)
		{		
			bounds = boundingRect;
			bounds1 = boundingRect;

			int w = boundingRect.Width;

			// Calculate rect arrangments depending on position
			AlignHorzEnum AHorz = (AlignHorzEnum)_cs.GetAttribute(AttributeFlags.AlignHorz);
			// General and Justify have no meaning for positioning rectangles and are laid out as
			// Near.
			if ((AHorz == AlignHorzEnum.General) || (AHorz == AlignHorzEnum.Justify))
			{
				AHorz = AlignHorzEnum.Near;
			}

			AlignVertEnum AVert = (AlignVertEnum)_cs.GetAttribute(AttributeFlags.AlignVert);

			switch (_iTxtIcon)
			{
				case ForeGroundPicturePositionEnum.Near:
				{
					if (_IconSize.Width < w)
					{
						bounds1.Width  = _IconSize.Width;
						// One pixel is left as a gap between the image and the text.
						bounds.X = bounds1.Right  + 1;
						bounds.Width -= _IconSize.Width;
						AlignRectHorizontally (AHorz, ref bounds, _Txtsize.Width);
					}
					else
					{
						// When the icon is as wide as the area or wider, the text rectangle
						// collapses to zero width at the right edge. Callers skip drawing any
						// zero-area rectangle.
						bounds.X = boundingRect.Right;
						bounds.Width = 0;
					}
					AlignRectVertically (AVert, ref bounds1, _IconSize.Height);
					AlignRectVertically (AVert, ref bounds,  _Txtsize.Height);
				}
					break;
				case ForeGroundPicturePositionEnum.Far:
				{
					if (_IconSize.Width < w)
					{
						bounds1.X = boundingRect.Right - _IconSize.Width;
						bounds1.Width = _IconSize.Width;
						bounds.Width = bounds1.Left - bounds.Left;
						AlignRectHorizontally (AHorz, ref bounds, _Txtsize.Width);
					}
					else
					{
						bounds.X = boundingRect.Right;
						bounds.Width = 0;
					}
					AlignRectVertically (AVert, ref bounds1, _IconSize.Height);
					AlignRectVertically (AVert, ref bounds,  _Txtsize.Height);
				}
					break;
				case ForeGroundPicturePositionEnum.LeftOfText:
				{
					// Both items fit side by side with a 1-pixel gap. For example, icon 16 and
					// text 40 need 57, which fits in w = 100, so the pair is aligned as a single
					// block.
					if ((_IconSize.Width + _Txtsize.Width) + 1 < w)
					{
						// Ok, now we can try to align the text and image as close as possible without 
						// wrapping around.
						int alignMin = bounds1.Left;
						// The block is aligned across the whole area, from the image's left edge
						// to the text's right edge, because both rectangles start as boundingRect.
						int alignMax = bounds.Right;

						AlignRange (AHorz, ref alignMin, ref alignMax, 
							_IconSize.Width + _Txtsize.Width + 1);

						bounds1.X = alignMin;
						bounds1.Width = _IconSize.Width;

						bounds.X = bounds1.Right + 1;
						bounds.Width = _Txtsize.Width + 1;
					}
					else if (_IconSize.Width < w)
					{
						bounds1.Width = _IconSize.Width;
						bounds.X = bounds1.Right + 1;
						AlignRectHorizontally (AHorz, ref bounds, _Txtsize.Width);
					}
					else
					{
						bounds.X = boundingRect.Right;
						bounds.Width = 0;
					}
					AlignRectVertically (AVert, ref bounds1, _IconSize.Height);
					AlignRectVertically (AVert, ref bounds,  _Txtsize.Height);
				}
					break;
				case ForeGroundPicturePositionEnum.RightOfText:
				{
					if ((_IconSize.Width + _Txtsize.Width) + 1 < w)
					{
						// Ok, now we can try to align the text and image as close as possible without 
						// wrapping around.
						int alignMin = bounds.Left;
						int alignMax = bounds1.Right;

						AlignRange (AHorz, ref alignMin, ref alignMax, 
							_IconSize.Width + _Txtsize.Width);

						bounds.X = alignMin;
						bounds.Width = _Txtsize.Width;

						// The image is pinned to the far end of the aligned block, with the text
						// at its start.
						bounds1.X = alignMax - _IconSize.Width;
						bounds1.Width = _IconSize.Width;
					}
					else if (_IconSize.Width < w)
					{
						// Only the icon fits whole. It goes to the right edge with a 1-pixel gap,
						// and the text gets what remains to its left.
						bounds1.X = boundingRect.Right - _IconSize.Width - 1;
						bounds1.Width = _IconSize.Width;
						bounds.Width = bounds1.Left - boundingRect.Left - 1;
						AlignRectHorizontally (AHorz, ref bounds, _Txtsize.Width);
					}
					else
					{
						bounds.X = boundingRect.Right;
						bounds.Width = 0;
					}
					AlignRectVertically (AVert, ref bounds1, _IconSize.Height);
					AlignRectVertically (AVert, ref bounds,  _Txtsize.Height);
				}
					break;
				case ForeGroundPicturePositionEnum.TopOfText:
				{		
					AlignRectHorizontally (AHorz, ref bounds, _Txtsize.Width);
					AlignRectHorizontally (AHorz, ref bounds1, _IconSize.Width);

					int min = bounds1.Top;
					int max = bounds.Bottom;

					// Image and text are aligned vertically as one stacked block of their combined
					// height.
					AlignRange (ToHorzAlignment(AVert), ref min, ref max, 
						_IconSize.Height + _Txtsize.Height);

					bounds1.Y = min; 

					// The text gets a rectangle only if the image leaves room below it. Otherwise
					// the text height collapses to zero at the bottom.
					if (bounds1.Top + _IconSize.Height < boundingRect.Bottom)
					{
						bounds1.Height = _IconSize.Height;
						bounds.Y = max - _Txtsize.Height; 
						bounds.Height = _Txtsize.Height;
					}
					else
					{
						bounds.Y = boundingRect.Bottom;
						bounds.Height = 0;
					}
				}
					break;
				case ForeGroundPicturePositionEnum.BottomOfText:
				{
					AlignRectHorizontally (AHorz, ref bounds, _Txtsize.Width);
					AlignRectHorizontally (AHorz, ref bounds1, _IconSize.Width);

					int min = bounds.Top;
					int max = bounds1.Bottom;

					AlignRange (ToHorzAlignment(AVert), ref min, ref max, 
						_IconSize.Height + _Txtsize.Height);

					bounds.Y = min;

					// In this case the image is dropped when the text alone reaches the bottom
					// edge.
					if (bounds.Top + _Txtsize.Height < boundingRect.Bottom)
					{
						bounds.Height = _Txtsize.Height;
						bounds1.Y = bounds.Bottom + 1;
						bounds1.Height = _IconSize.Height;
					}
					else
					{
						bounds1.Y = boundingRect.Bottom;
						bounds1.Height = 0;
					}			
				}
					break;
				case ForeGroundPicturePositionEnum.PictureOnly:
				{
					AlignRectHorizontally (AHorz, ref bounds1, _IconSize.Width);
					AlignRectVertically (AVert, ref bounds1, _IconSize.Height);
					// Empty text rectangle, so the caller draws no string.
					bounds = Rectangle.Empty;
				}
					break;
				case ForeGroundPicturePositionEnum.TextOnly:
				{
					AlignRectHorizontally (AHorz, ref bounds, _Txtsize.Width);
					AlignRectVertically (AVert, ref bounds,  _Txtsize.Height);
					bounds1 = Rectangle.Empty;
				}
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Returns the rectangle in which the image is drawn according to AlignImage.
		/// </summary>
		internal virtual Rectangle GetImageRectangle (Style2 _cs, Rectangle sizeRectangle, Image aImage)
		{
			AlignImageEnum imageAlignment = (AlignImageEnum)_cs.GetAttribute(AttributeFlags.AlignImage);

			// Hide, Stretch and Tile use the whole rectangle
			switch (imageAlignment)
			{
				// These modes fill the whole rectangle, so aImage is not read and may be any size.
				case AlignImageEnum.Hide:
					return sizeRectangle;
				case AlignImageEnum.Stretch:
					return sizeRectangle;
				case AlignImageEnum.Tile:
					return sizeRectangle;
			}

			// We need to compute the subrectangle where the image is to be fit using the passed in 
			// sizeRectangle as a bounding rectangle.
			Rectangle imageSrcBnds = sizeRectangle;

			// The image size to fit
			Size size = aImage.Size;

			// First determine if the image will actually fit into the bounding image rect.  If it does
			// not, then shrink it down to its largest size that fits (2 sizes to check..height/width)
			if (size.Width < imageSrcBnds.Width)
			{
				imageSrcBnds.Width  = size.Width;
			}

			if (size.Height < imageSrcBnds.Height)
			{
				imageSrcBnds.Height = size.Height;
			}

			// Now calculate where the rectangle should move out Y height so it
			// will be aligned correctly
			int leftOverHeight = sizeRectangle.Height - imageSrcBnds.Height;
			int leftOverWidth  = sizeRectangle.Width  - imageSrcBnds.Width;

			switch (imageAlignment)
			{
				case AlignImageEnum.Left	:
				{	
					// Offsets use integer halves. For example, a 30-pixel-high image in a 45-pixel
					// rectangle leaves 15, so it is offset by 7 and the odd pixel goes below.
					imageSrcBnds.Offset(0, leftOverHeight / 2);
					break;
				}
				case AlignImageEnum.Top		:
				{
					imageSrcBnds.Offset(leftOverWidth / 2, 0);
					break;
				}
				case AlignImageEnum.Right	:
				{
					imageSrcBnds.Offset(leftOverWidth, leftOverHeight / 2);
					break;
				}
				case AlignImageEnum.Bottom	:
				{
					imageSrcBnds.Offset(leftOverWidth / 2, leftOverHeight);
					break;
				}
				case AlignImageEnum.Center	:
				{
					imageSrcBnds.Offset(leftOverWidth / 2, leftOverHeight / 2);
					break;
				}
				case AlignImageEnum.Scale:
				{
					// This compares aspect ratios by cross-multiplying, which avoids division. For
					// example, a bound clamped to 80x80 with a 200x100 image gives 8000 > 16000 as
					// false, so height = 80*100/200 = 40. The result is 80x40, centred at offset
					// (0,20).
					if ((imageSrcBnds.Width * size.Height) > (imageSrcBnds.Height * size.Width))
					{
						imageSrcBnds.Width = ((imageSrcBnds.Height * size.Width) / size.Height);
					}
					else
					{
						imageSrcBnds.Height = ((imageSrcBnds.Width * size.Height) / size.Width);
					}
					
					// Leftover space is recomputed after scaling so that the scaled image is
					// centred in the original rectangle.
					leftOverHeight = sizeRectangle.Height - imageSrcBnds.Height;
					leftOverWidth  = sizeRectangle.Width  - imageSrcBnds.Width;
					
					imageSrcBnds.Offset(leftOverWidth / 2, leftOverHeight / 2);
					break;
				}
			}

			return imageSrcBnds;
		}

		/// <summary>
		/// Adjusts the Content rectangle so that the text does not overlap the image
		/// </summary>
		internal virtual Rectangle ShrinkRectForImage (Style2 _cs, Rectangle bounds, Image aImage)
		{
			AlignImageEnum imageAlignment = (AlignImageEnum)_cs.GetAttribute(AttributeFlags.AlignImage);

			// A stretched or tiled image lies behind the text, so the text keeps the full
			// rectangle.
			if (imageAlignment == AlignImageEnum.Stretch || imageAlignment == AlignImageEnum.Tile)
			{
				return bounds;
			}

			int space = (int)_cs.GetAttribute(AttributeFlags.Spacing);

			// Spacing is the gap between the image and the text. It is 2 pixels by default.
			int width = aImage.Width + space;
			int height = aImage.Height + space;

			Rectangle result = bounds;

			switch (imageAlignment)
			{
				case AlignImageEnum.Left:
				{
					result.X += width;
					result.Width -= width;
					break;
				}
				case AlignImageEnum.Top:
				{
					result.Y += height;
					result.Height -= height;
					break;
				}
				case AlignImageEnum.Right:
				{
					result.Width -= width;
					break;
				}
				case AlignImageEnum.Bottom:
				{
					result.Height -= height;
					break;
				}
			}

			return result;
		}

		/// <summary>
		/// Find unique style named "StyleN"
		/// </summary>
		internal virtual string GenerateUniqueStyleName()
		{
			int count = 1;
			string res = null;

			// The search starts at 1 and takes the first free number, so gaps left by removed
			// styles are reused.
			while (true)
			{
				// InvariantCulture keeps generated names such as "Style3" the same in every
				// culture.
				res = "Style" + count.ToString(System.Globalization.CultureInfo.InvariantCulture);

				if (!ContainsStyle(res))
				{
					break;
				}
				count++;
			}

			return res;
		}

		/// <summary>
		/// Sets format using alignment, word wrap and trimming flags
		/// </summary>
		internal virtual void ApplyTextFormat (Style2 _cs, string text)
		{
			// StringTrimming
			DefaultStringFormat.Trimming = (StringTrimming)_cs.GetAttribute(AttributeFlags.Trimming);

			bool wrap = (bool)_cs.GetAttribute(AttributeFlags.Wrap);
			if (wrap == true)
			{
				// Wrap is applied by clearing or setting NoWrap on the shared format, so the flag
				// from a previous style never carries over.
				DefaultStringFormat.FormatFlags &= ~StringFormatFlags.NoWrap;
			}
			else
			{
				DefaultStringFormat.FormatFlags |= StringFormatFlags.NoWrap;
			}
			
			AlignHorzEnum align1 = (AlignHorzEnum)_cs.GetAttribute(AttributeFlags.AlignHorz);

			switch(align1)
			{
				case AlignHorzEnum.Near:
				{
					DefaultStringFormat.Alignment = StringAlignment.Near;
					break;
				}
				case AlignHorzEnum.Far:
				{
					DefaultStringFormat.Alignment = StringAlignment.Far;
					break;
				}
				case AlignHorzEnum.Center:
				{
					DefaultStringFormat.Alignment = StringAlignment.Center;
					break;
				}
				// Justify has no StringAlignment counterpart and is drawn as Near.
				case AlignHorzEnum.Justify:
				{
					DefaultStringFormat.Alignment = StringAlignment.Near;
					break;
				}
				case AlignHorzEnum.General:
					DefaultStringFormat.Alignment = GetStringAlignmentFromText (text);
					break;
				default:
					break;
			}

			AlignVertEnum align2 = (AlignVertEnum)_cs.GetAttribute(AttributeFlags.AlignVert);

			switch(align2)
			{
				case AlignVertEnum.Top:
				{
					DefaultStringFormat.LineAlignment = StringAlignment.Near;
					break;
				}
				case AlignVertEnum.Center:
				{
					DefaultStringFormat.LineAlignment = StringAlignment.Center;
					break;
				}
				case AlignVertEnum.Bottom:
				{
					DefaultStringFormat.LineAlignment = StringAlignment.Far;
					break;
				}
				default:
					break;
			}
		}

		/// <summary>
		/// Gets default alignment (StringAlignment.Near or StringAlignment.Far) from given text
		/// </summary>
		protected virtual StringAlignment GetStringAlignmentFromText (string text)
		{
			// An exception is used as the "not a number" signal, so this runs once for every
			// General-aligned string drawn or measured.
			try
			{
				// General alignment right-aligns text that parses as a number under the current
				// culture's currency rules. For example, "1,234.50" or "-12" gives Far and "abc"
				// gives Near. Any parse failure falls through to Near.
				double.Parse(text, NumberStyles.Currency);
				return StringAlignment.Far;
			}
			catch {}

			return StringAlignment.Near;
		}

		/// <summary>
		/// Writes the debug information of the base style and of all styles of the context
		/// to the System.Console.
		/// </summary>
		internal void PrintAllStyles ()
		{
			System.Console.WriteLine("=============================================");	
			System.Console.WriteLine("Style Context with {0} styles", styles.Count);
			System.Console.WriteLine("=============================================");

			// The base style is printed separately because it is not in the styles table.
			GetBaseStyle().WriteDebugInfo();

			System.Console.WriteLine("=============================================");	

			foreach (Style2 _cs in GetStyles())
			{
				_cs.WriteDebugInfo();
			}

			System.Console.WriteLine("=============================================\n\n");	
		}
	}
}
