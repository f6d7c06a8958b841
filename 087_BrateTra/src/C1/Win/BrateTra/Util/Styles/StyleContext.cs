using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Drawing.Printing;
using C1.Win.Drawing;

namespace C1.Win.BrateTra.Util.Styles
{
	/// <summary>
	/// Maintains a set of named cell styles and defines methods to draw stylized cells onto a graphics context.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class StyleContext : IDisposable
	{
		#region ** private fields

		private bool disposed = false;

		private Font fBaseFont;         // Default font of this context.
		internal Style baseStyle;       // The base style of this context.  This is what all top-level parentless styles will resolve to if they don't have an attribute themselves.
		internal Hashtable styles;      // This is the main collection of registered styles.
		internal StringFormat stringFormat;     // StringFormat object owned and used by this StyleContext instance.
		private bool fRtl;              // RightToLeft flag.
		private Dictionary<Image, Bitmap> _dict_imgGray;  // Cache of grayscale copies of images, used when drawing in grayscale.
		internal bool complexScriptMode = false;
		internal Brush backgroundBrush = null;
		private bool printing;

		#endregion

		#region ** object model

		/// <summary>
		/// Notify subscribers when the style context changes.
		/// </summary>
		internal event StyleChangedHandler StyleChanged2;

		#endregion

		#region ** ctors & dtors

		/// <summary>
		/// Construct a new style context.
		/// </summary>
		public StyleContext()
		{
			fBaseFont = Control.DefaultFont;
			this._dict_imgGray = new Dictionary<Image, Bitmap>();

			Initialize(StringFormat.GenericDefault);
		}
		/// <summary>
		/// The finalizer passes false, so managed objects such as the string format and cached
		/// bitmaps are not touched from the finalizer thread.
		/// </summary>
		~StyleContext()
		{	// finalizer
			Dispose(false);
		}

		/// <summary>
		/// Disposes all resources.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Disposes resources.
		/// </summary>
		/// <param name="disposing">Indicates whether the method call comes from a Dispose method (true),
		/// or from a finalizer (false).</param>
		protected virtual void Dispose(bool disposing)
		{
			if (this.disposed)
				return;

			if (disposing)
			{
				if (stringFormat != null)
					stringFormat.Dispose();
				DisposeBitmaps();
			}

			this.disposed = true;
		}

		internal StyleContext(StringFormat aStringFormat)
		{
			fBaseFont = Control.DefaultFont;
			this._dict_imgGray = new Dictionary<Image, Bitmap>();

			Initialize(aStringFormat);
		}

		#endregion

		#region ** misc. methods

		/// <summary>
		///  Replaces the StringFormat object used to draw strings using this style context and resets the styles.
		/// </summary>
		/// <param name="f">The StringFormat object.</param>
		internal void Initialize(StringFormat f)
		{
			// The caller's format is copied, so later flag changes never reach it. This context
			// owns the copy and disposes it.
			stringFormat = new StringFormat(f);
			// Eight tab stops 40 units apart are set. Wrapped measuring of text with tabs relies
			// on them, since it throws when none are set.
			stringFormat.SetTabStops(0, new float[] { 40, 40, 40, 40, 40, 40, 40, 40 });

			// Style names are keys compared case-insensitively with the invariant culture, so
			// "Normal" and "normal" are the same style. Hashtable.Add throws ArgumentException on
			// a duplicate name.
			styles = new Hashtable((IEqualityComparer)StringComparer.InvariantCultureIgnoreCase);

			// The base style is kept in its own field and never added to the styles table, so
			// ClearStyles, GetStyles and RemoveStyle never reach it.
			baseStyle = new Style(this, "Base", null);
			SetDefaultAttributes();
		}

		/// <summary>  
		/// Retrieve or create the cached grayscale Bitmap based on a source image.</summary>
		/// <param name="imgSrc">Source Image object.</param>
		/// <returns>The grayscale image.</returns>
		private Bitmap GetGrayscaleImage(Image imgSrc)
		{
			if (!this._dict_imgGray.ContainsKey(imgSrc))
			{ 
				// The cache is keyed by image reference. The grayscale bitmaps belong to this
				// context and are released only by DisposeBitmaps or Dispose.
				this._dict_imgGray.Add(imgSrc, CellPainter.ToGrayscaleBitmap(imgSrc));
			}

			return this._dict_imgGray[imgSrc];
		}

		internal bool ComplexScriptMode
		{
			get { return this.complexScriptMode; }
			set 
			{
				if (value != this.complexScriptMode)
				{
					this.complexScriptMode = value;

					// By passing null as the changed style, all
					// cell styles know that they need to do a recalc.
					this.NotifyStyleChanged(null);
				}
			}
		}

		internal void SetBackgroundBrush(Brush os)
		{
			this.backgroundBrush = os;
		}

		internal Brush GetBackgroundBrush()
		{
			return this.backgroundBrush;
		}

		/// <summary>
		/// Sets the initial values for the Base style.
		/// </summary>
		internal void SetDefaultAttributes()
		{
			// Every attribute is set on the base style, so any style chain ends at a defined value
			// for each.
			baseStyle.SetAttribute("BackColor", SystemBrushes.Window, false);
			baseStyle.SetAttribute("ForeColor", SystemBrushes.WindowText, false);
			baseStyle.SetAttribute("SearchBackColor", Brushes.Yellow, false);
			baseStyle.SetAttribute("Opaque", true, false);
			baseStyle.SetAttribute("Trimming", StringTrimming.None, false);
			baseStyle.SetAttribute("Wrap", true, false);
			baseStyle.SetAttribute("Margins", new Margins(0, 0, 0, 0), false);
			baseStyle.SetAttribute("Padding", new Margins(0, 0, 0, 0), false);
			baseStyle.SetAttribute("Border", new StyleBorder(), false);
			baseStyle.SetAttribute("AlignHorz", HorizontalAlignment.General, false);
			baseStyle.SetAttribute("AlignVert", VertAlignment.Top, false);
			baseStyle.SetAttribute("TextEffect", TextEffect.None, false);
			baseStyle.SetAttribute("AlignImage", ImageAlignment.LeftCenter, false);
			baseStyle.SetAttribute("Spacing", 2, false);
			baseStyle.SetAttribute("Display", DisplayMode.ImageAndText, false);
			baseStyle.SetAttribute("Direction", CellContentKind.Horizontal, false);
			baseStyle.SetAttribute("BackImage", null, false);
			baseStyle.SetAttribute("BackImageLayout", ImageAlignment.Hide, false);
		}

		/// <summary>
		/// Gets the font used to render cell styles.
		/// </summary>
		internal Font DefaultFont
		{
			get { return fBaseFont; }
			set { fBaseFont = value; }
		}

		/// <summary>
		/// Notifies subscribers that this style context has changed.
		/// </summary>
		/// <param name="e">The event arguments.</param>
		internal void OnStyleChanged(StyleChangedEventArgs e)
		{
			if (StyleChanged2 != null) StyleChanged2(this, e);
		}

		/// <summary>
		/// Notifies subscribers that the specified style has changed.
		/// </summary>
		/// <param name="aStyle">The style that changed or null if the entire context was reset.</param>
		internal void NotifyStyleChanged(Style aStyle)
		{
			StyleChangedEventArgs e = new StyleChangedEventArgs(aStyle);
			OnStyleChanged(e);
		}

		/// <summary>
		/// Instantiates a new style with the specified style as its parent.
		/// </summary>
		/// <remarks>
		/// The new style is automatically added to this context under the specified name, or under an automatically-generated
		/// name if the name is not specified.
		/// </remarks>
		/// <param name="childName">The name of the new style.</param>
		/// <param name="styParentByRef">The parent style.</param>
		/// <returns>A new style.</returns>
		internal Style CreateStyle(string childName, Style styParentByRef)
		{
			if (childName == null)
				childName = CreateAutoStyleName();

			// A null parent makes the style resolve missing attributes from the base style.
			Style s = new Style(this, childName, styParentByRef);
			styles.Add(childName, s);
			return s;
		}

		/// <summary>
		/// Instantiates a new style with the specified named style as its parent.
		/// </summary>
		/// <remarks>
		/// The new style is automatically added to this context under the specified name, or under an automatically-generated
		/// name if the child name is not specified.</remarks>
		/// <param name="childName">The name of the child style.</param>
		/// <param name="parentName">The name of the parent style.</param>
		/// <returns>A new style.</returns>
		internal Style CreateStyleWithParent(string childName, string parentName)
		{
			return CreateStyle(childName, GetStyle(parentName));
		}

		internal Style CreateStyleNamed(string childName)
		{
			return CreateStyle(childName, null);
		}

		/// <summary>
		/// Creates a new Style with an automatically-generated name.
		/// </summary>
		/// <returns>A new style.</returns>
		public Style AddStyle()
		{
			return CreateStyle(null, null);
		}

		/// <summary>
		/// Removes the style with the specified name from this context.
		/// </summary>
		/// <param name="name">The name of the style to remove.</param>
		public void RemoveStyle(string name)
		{
			// GetStyle throws ArgumentException for an unknown name, so removing a missing style
			// never fails silently.
			RemoveStyle(GetStyle(name));
		}

		/// <summary>
		/// Re-parents any child styles and then removes the specified style from this context.
		/// </summary>
		/// <param name="s">The style to remove.</param>
		public void RemoveStyle(Style s)
		{
			// remove from inheritance
			Style p = s.GetParent();

			// styles that inherit from s now inherit from the parent of s
			foreach (Style c in GetStyles())
			{
				if (c.GetParent() == s)
					c.AssignParent(p);
			}

			// then remove s from this context
			styles.Remove(s.GetName());

			// notify subscribers
			NotifyStyleChanged(null);
		}

		/// <summary>
		/// Renames the specified style.
		/// </summary>
		/// <param name="s">The style to rename.</param>
		/// <param name="name">The new name of the style.</param>
		/// <returns>True, if operation successful.</returns>
		internal bool RenameStyle(Style s, string name)
		{
			// The lookup is case-insensitive, so a style can be renamed to a different casing of
			// its own name. The call returns false only when another style already holds the name.
			Style existingStyle = (Style)styles[name];
			if (existingStyle != null && existingStyle != s)
				return false;

			// The entry is removed under the old name before it is added under the new one. This
			// keeps the same-name case from throwing on Add.
			styles.Remove(s.GetName());
			styles.Add(name, s);
			return true;
		}

		/// <summary>
		/// Removes all styles from this context.
		/// </summary>
		internal void ClearStyles()
		{
			styles.Clear();
			NotifyStyleChanged(null);
		}

		/// <summary>
		/// Returns the number of styles in this context.
		/// </summary>
		/// <returns>The number of styles.</returns>
		internal int GetStyleCount()
		{
			return styles.Count;
		}

		/// <summary>
		/// Returns the style at the base of the style tree.
		/// </summary>
		/// <returns>The base style.</returns>
		internal Style GetBaseStyle()
		{
			return baseStyle;
		}

		/// <summary>
		/// Returns the style with the specified name.
		/// </summary>
		/// <param name="name">The name of the style.</param>
		/// <returns>The style.</returns>
		internal Style GetStyle(string name)
		{
			Style s = (Style)styles[name];
			if (s == null)
				throw new ArgumentException(RuntimeStrings.Errors.StyleNotDefined, name);
			return s;
		}

		/// <summary>
		/// Determines whether the specified style exists in this context.
		/// </summary>
		/// <param name="name">The name of the style.</param>
		/// <returns>True, if the style exists.</returns>
		internal bool ContainsStyle(string name)
		{
			return styles.Contains(name);
		}

		/// <summary>
		/// Returns a collection of the styles in this context.
		/// </summary>
		/// <returns>A collection of styles.</returns>
		internal System.Collections.ICollection GetStyles()
		{
			return styles.Values;
		}

		/// <summary>
		/// Gets or sets a value indicating whether own-drawn cells should be rendered Right-To-Left.
		/// </summary>
		internal bool RightToLeft
		{
			get { return fRtl; }
			set { fRtl = value; }
		}

		/// <summary>
		/// Gets or sets a value passed to borders when they are drawn.
		/// </summary>
		internal bool Printing
		{
			get { return printing; }
			set { printing = value; }
		}

		internal void DisposeBitmaps()
		{
			// Dispose all images of the dictionary
			this._dict_imgGray.Values.ToList().ForEach(x => x?.Dispose());

			// Clear the dictionary
			this._dict_imgGray.Clear();
		}
		#endregion

		#region ** cell drawing

		/// <summary>
		/// Draw a single cell.
		/// </summary>
		/// <param name="s">The style of the cell to draw.</param>
		/// <param name="g">The graphics context used to draw the cell.</param>
		/// <param name="bounds">The bounds of the cell.</param>
		/// <param name="text">The text of the cell.</param>
		/// <param name="characterRanges">Ranges of the text to highlight.</param>
		/// <param name="image">The image of the cell.</param>
		/// <param name="flags">A set of flags that determine which parts of the cell to draw.</param>
		/// <param name="spark">The sparkline to draw, if any.</param>
		/// <param name="isFixedCell">True, if the cell is a fixed cell.</param>
		/// <param name="drawMode">Color or grayscale drawing.</param>
		/// <param name="kwd_image">Optional image drawn behind the content.</param>
		internal void DrawCell(Style s, Graphics g, Rectangle bounds, string text, IList<CharacterRange> characterRanges, Image image, CellDrawOptions flags, Sparkline spark, bool isFixedCell = false, DrawColorMode drawMode = DrawColorMode.Color, Image kwd_image = null)
		{
			// background
			if ((flags & CellDrawOptions.Background) != 0 && (bool)s.GetAttribute("Opaque"))
			{
				// In grayscale mode this brush is replaced by a converted copy that is disposed
				// after the fill.
				Brush aBack = (Brush)s.GetAttribute("BackColor");

				// If we're drawing in grayscale, we only have a copy of the back color, so we'll need to dispose it.
				if (drawMode == DrawColorMode.Grayscale)
					aBack = CellPainter.ToGrayscaleBrush(aBack);

				// Fill only if the brush differs from the background brush
				if (aBack != this.backgroundBrush)
					g.FillRectangle(aBack, bounds);

				// If we were drawing in grayscale, we need to dispose of the copy of the color.
				if (drawMode == DrawColorMode.Grayscale)
					aBack.Dispose();
			}

			// adjust size for margin
			Margins m = (Margins)s.GetAttribute("Margins");
			// Margins are removed before the border is drawn, so the border sits inside the margin
			// area. The border's own widths are removed afterwards at GetInnerRect.
			bounds = StyleContext.InnerRect(bounds, m, RightToLeft);

			// border
			StyleBorder aBorder = (StyleBorder)s.GetAttribute("Border");
			if ((flags & CellDrawOptions.Border) != 0)
				aBorder.DrawBorder(g, bounds, RightToLeft, Printing, isFixedCell, drawMode);
			bounds = aBorder.GetInnerRect(bounds, RightToLeft);

			// background image
			if ((flags & CellDrawOptions.Background) != 0 || s.IsDirty)
			{
				ImageAlignment lay = (ImageAlignment)s.GetAttribute("BackImageLayout");
				if (lay != ImageAlignment.Hide)
				{
					Image imgBack = (Image)s.GetAttribute("BackImage");

					if (imgBack != null)
					{
						if (imgBack.Width > 1 || imgBack.Height > 1)        // skip 1x1 images used to set the background color
						{
							// Convert the background image to grayscale when drawing in grayscale.
							if (drawMode == DrawColorMode.Grayscale)
								imgBack = GetGrayscaleImage(imgBack);

							CellPainter.DrawImageByAlignment(s, g, bounds, imgBack, lay, RightToLeft);
						}
					}
				}
				// The dirty flag is cleared even when no image is drawn. A repaint triggered only
				// by the dirty flag therefore happens once.
				s.IsDirty = false;
			}
			
			// content
			if ((flags & CellDrawOptions.Content) != 0)
			{
				m = (Margins)s.GetAttribute("Padding");
				bounds = StyleContext.InnerRect(bounds, m, RightToLeft);

				// if no sparkline, then draw text and image
				if (spark == null)	DrawContent(s, g, bounds, text, characterRanges, image, drawMode, kwd_image);

				// else (have sparkline) draw that instead of text
				else spark.DrawSparkline(g, bounds, drawMode);
			}
		}

		/// <summary>
		/// Measures the extra width needed by a cell beyond its content area.
		/// </summary>
		internal int MeasureWidth(Style s, Graphics g, bool bGridOrCombo, string aStr, Image imgGridOrCombo)
		{
			Rectangle r = Rectangle.Empty;

			// inner rect
			r = GetContentRectangle(s, r);
			Margins m = (Margins)s.GetAttribute("Padding");
			r = InnerRect(r, m, RightToLeft);

			// available width
			int neededWidth = -r.Width;

			DisplayMode disp = (DisplayMode)s.GetAttribute("Display");
			switch (disp)
			{
				case DisplayMode.None:
					aStr = null;
					imgGridOrCombo = null;
					break;

				case DisplayMode.ImageOnly:
					aStr = null;
					break;

				case DisplayMode.TextOnly:
					imgGridOrCombo = null;
					break;
			}

			// Vertical text lies along the cell's height, so its width is the height of one
			// unwrapped line.
			int textWidth = ((CellContentKind)s.GetAttribute("Direction") == CellContentKind.Horizontal) ? MeasureTextWidth(s, g, bGridOrCombo, aStr) : MeasureSingleLineHeight(s, g, aStr);

			neededWidth += textWidth;

			// image
			if (imgGridOrCombo != null)
			{
				ImageAlignment ai = (ImageAlignment)s.GetAttribute("AlignImage");
				if (disp == DisplayMode.ImageAndText && (CellPainter.IsLeftAligned(ai, RightToLeft) || CellPainter.IsRightAligned(ai, RightToLeft)))
				{
					// A left- or right-aligned image sits beside the text, so its width and the
					// spacing are added. Any other alignment overlaps the text column, so only the
					// part of the image wider than the text counts.
					neededWidth += imgGridOrCombo.Width + (int)s.GetAttribute("Spacing");
				}
				else
				{
					// pad left/right
					if (imgGridOrCombo.Width > textWidth)
					{
						neededWidth += imgGridOrCombo.Width - textWidth;
					}
				}
			}
			return neededWidth;
		}

		/// <summary>
		/// Measures the height needed by a cell.
		/// </summary>
		internal int MeasureHeight(Style s, Graphics g, int neededWidth, string aStr, Image imgGridOrCombo)
		{
			return MeasureHeightInRect(s, g, neededWidth, aStr, imgGridOrCombo, false, out _);
		}

		/// <summary>
		/// Measures the height needed by a cell of the given width.
		/// </summary>
		internal int MeasureHeightInRect(Style s, Graphics g, int neededWidth, string aStr, Image imgGridOrCombo,
			bool always_calculate_if_not_wrap_grid, out int maxChar_X)
		{
			maxChar_X = 0;

			// inner rect
			Rectangle r = new Rectangle(0, 0, neededWidth, 0);
			r = GetContentRectangle(s, r);
			Margins m = (Margins)s.GetAttribute("Padding");
			r = InnerRect(r, m, RightToLeft);

			// neededHeight = difference between styled height and text height
			int neededHeight = -r.Height;

			// the text can use as much width as is left over in the cell once
			// we account for the image and its spacing
			neededWidth = r.Width;

			// image
			DisplayMode disp = (DisplayMode)s.GetAttribute("Display");
			switch (disp)
			{
				case DisplayMode.ImageOnly:
					aStr = null;
					break;

				case DisplayMode.TextOnly:
					imgGridOrCombo = null;
					break;

				case DisplayMode.None:
					imgGridOrCombo = null;
					aStr = null;
					break;
			}

			int imgGridOrComboHt = 0;
			int space = (int)s.GetAttribute("Spacing");
			ImageAlignment ai = (ImageAlignment)s.GetAttribute("AlignImage");
			if (imgGridOrCombo != null)
			{
				imgGridOrComboHt = imgGridOrCombo.Height;
				if (disp == DisplayMode.ImageAndText && (CellPainter.IsLeftAligned(ai, RightToLeft) || CellPainter.IsRightAligned(ai, RightToLeft)))
				{
					// A side image narrows the width left for wrapping the text.
					neededWidth -= imgGridOrCombo.Width + space;
				}

			}

			int maxStringY = ((CellContentKind)s.GetAttribute("Direction") == CellContentKind.Horizontal) ?
				MeasureWrappedHeight(s, g, neededWidth, aStr, always_calculate_if_not_wrap_grid, out maxChar_X) : MeasureTextExtent(s, g, false, aStr, always_calculate_if_not_wrap_grid, out maxChar_X);

			// A stacked image adds image height plus spacing plus text height, but only when both
			// are present. Example: image 16, spacing 2, text 13 gives 31. With no text it gives
			// just 16.
			if (disp == DisplayMode.ImageAndText && (CellPainter.IsTopAligned(ai) || CellPainter.IsBottomAligned(ai)))
			{
				if (imgGridOrComboHt > 0 && maxStringY > 0)
				{
					neededHeight += imgGridOrComboHt + space + maxStringY;
				}
				else
				{
					neededHeight += Math.Max(imgGridOrComboHt, maxStringY);
				}
			}
			else
			{
				neededHeight += Math.Max(imgGridOrComboHt, maxStringY);
			}

			return neededHeight;
		}

		/// <summary>
		/// Removes the margins and the border from the specified rectangle.
		/// </summary>
		/// <param name="s">The style.</param>
		/// <param name="r">The rectangle.</param>
		internal Rectangle GetContentRectangle(Style s, Rectangle r)
		{
			//Margin//
			Margins m = (Margins)s.GetAttribute("Margins");
			r = InnerRect(r, m, RightToLeft);

			//Border//
			StyleBorder aBorder = (StyleBorder)s.GetAttribute("Border");
			r = InnerRect(r, aBorder.GetWidths(), RightToLeft);
			return r;
		}

		/// <summary>
		/// Measures the width of the text, not including the image.
		/// </summary>
		internal int MeasureTextWidth(Style s, Graphics g, bool bGridOrCombo, string aText)
		{
			return MeasureTextExtent(s, g, bGridOrCombo, aText, false, out _);
		}

		internal int MeasureTextExtent(Style s, Graphics g, bool bGridOrCombo, string aText, 
			bool existKeyword_to_measure_correctly, out int maxChar_X)
		{
			maxChar_X = 0;
			if (string.IsNullOrEmpty(aText)) return 0;

			// Text is cut to 32000 characters before measuring, and DrawTextWithEffects cuts at
			// the same length, so measuring and drawing use the same text.
			if (aText.Length > 32000)
				aText = aText.Substring(0, 32000);

			Font aFont = (Font)s.GetAttribute("Font");
			CellContentKind dir = (CellContentKind)s.GetAttribute("Direction");

			// Text with zero-width characters is measured with GDI's TextRenderer, the same path
			// that draws it at DrawTextWithEffects. This keeps the measured and drawn sizes
			// consistent.
			if (!bGridOrCombo && !existKeyword_to_measure_correctly && CellPainter.HasZeroWidthChars(aText, dir, this.complexScriptMode))
			{
				Size sz = TextRenderer.MeasureText(g, aText, aFont);
				return sz.Width;
			}

			try
			{
				if (existKeyword_to_measure_correctly)
				{
					// Only the last character is measured. The bottom of its bounds gives the text
					// extent, and its right edge is returned through maxChar_X.
					var vCharRanges = new CharacterRange[1] { new CharacterRange(aText.Length - 1, 1) };
					
					var rect = new RectangleF(0, 0, float.MaxValue, float.MaxValue);				
					
					ApplyStringFormat(s, aText, false);					
					
					using (var aSf = (StringFormat)stringFormat.Clone())
					{
						aSf.LineAlignment = StringAlignment.Near;
						if (dir != CellContentKind.Horizontal)
						{
							aSf.FormatFlags |= StringFormatFlags.DirectionVertical;
							aSf.FormatFlags &= ~StringFormatFlags.NoWrap;
						}

						aSf.SetMeasurableCharacterRanges(vCharRanges);

						var rgn = g.MeasureCharacterRanges(aText, aFont, rect, aSf)[0];
						RectangleF rect_word = rgn.GetBounds(g);
						maxChar_X = (int)rect_word.Right;

						return (int)rect_word.Bottom + 1;
					}
				}

				return (int)g.MeasureString(aText, aFont).Width + 1;
			}
			catch
			{
				// A failed GDI+ measurement returns a fixed large width instead of throwing, so
				// layout goes on.
				return 2000;
			}
		}

		/// <summary>
		/// Measures the height of unwrapped text, not including the image.
		/// </summary>
		internal int MeasureSingleLineHeight(Style s, Graphics g, string aText)
		{
			return MeasureLineHeight(s, g, -1, aText);
		}

		/// <summary>
		/// Measures the height of the text (wrapped if aWidth is set), not including the image.
		/// aWidth = -1 : not wrap
		/// </summary>
		internal int MeasureLineHeight(Style s, Graphics g, int aWidth, string aText)
		{
			return MeasureWrappedHeight(s, g, aWidth, aText, false, out _);
		}

		internal int MeasureWrappedHeight(Style s, Graphics g, int aWidth, string aText, 
			bool existKeyword_to_measure_correctly, out int maxChar_X)
		{
			maxChar_X = 0;
			if (string.IsNullOrEmpty(aText)) return 0;

			if (aText.Length > 32000)
				aText = aText.Substring(0, 32000);

			Font aFont = (Font)s.GetAttribute("Font");
			CellContentKind dir = (CellContentKind)s.GetAttribute("Direction");

			// A width of -1 means unwrapped. Any width of zero or more wraps the text to that
			// width.
			bool bWrapText = aWidth > -1;
			if (!existKeyword_to_measure_correctly && CellPainter.HasZeroWidthChars(aText, dir, this.complexScriptMode))
			{
				if (!bWrapText)
				{
					Size sz = TextRenderer.MeasureText(g, aText, aFont);
					return sz.Height;
				}
				else
				{
					var sz = new Size(aWidth, 0);
					
					// Use the same flags as when drawing, so the measured height matches the rendered height.
					var aFlags = GetTextFormatFlags(s, aText);	

					var sz1 = TextRenderer.MeasureText(g, aText, aFont, sz, aFlags);
					return sz1.Height;
				}
			}
			try
			{
				if (!bWrapText)
				{
					SizeF sz = g.MeasureString(aText, aFont);
					return (int)sz.Height + 1;
				}

				ApplyStringFormat(s, aText, false);

				if (existKeyword_to_measure_correctly)
				{
					using (var aSf = (StringFormat)stringFormat.Clone())
					{
						aSf.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
						// The right-to-left flag is kept only when the first non-blank character
						// is in the Arabic ranges below.
						string newText = aText.TrimStart();
						if (!(newText.Length > 0 && IsArabicAlphabet(newText[0])))
						{
							aSf.FormatFlags &= ~StringFormatFlags.DirectionRightToLeft;
						}
						aSf.LineAlignment = StringAlignment.Near;
						CharacterRange[] vCharRanges;
						if ((aSf.FormatFlags & StringFormatFlags.NoWrap) == StringFormatFlags.NoWrap)
						{
							// measure from the start of the last line
							int lastEnter = aText.LastIndexOf("\n");
							if (lastEnter >= 0)
							{
								int startIndex = lastEnter + "\n".Length;

								if (startIndex < aText.Length)
									vCharRanges = new CharacterRange[1] { new CharacterRange(startIndex, 1) };
								else
									vCharRanges = new CharacterRange[1] { new CharacterRange(aText.Length - 1, 1) };
							}
							else
							{
								vCharRanges = new CharacterRange[1] { new CharacterRange(0, 1) };

								// Leading carriage returns are dropped so that character 0 is a
								// printable character.
								aText = aText.TrimStart(new char[] { '\r' });
							}
						}
						else
						{
							float firstTabOffset;
							// This exception is caught below, and the method then returns the 500
							// fallback.
							if (aText.Contains("\t") && aSf.GetTabStops(out firstTabOffset).Length == 0)
								throw new Exception("StringFormat did not set TabStops");

							// Trailing carriage returns and spaces are trimmed so the measured
							// last character is visible. Text made only of them becomes empty and
							// returns 0 below.
							aText = aText.TrimEnd(new char[] { '\r', ' ' });
							vCharRanges = new CharacterRange[1] { new CharacterRange(aText.Length - 1, 1) };
						}

						if (aText.Length == 0)
							return 0;

						var layourrect = new RectangleF(0, 0, aWidth, float.MaxValue);

						aSf.SetMeasurableCharacterRanges(vCharRanges);

						var rgn_word = g.MeasureCharacterRanges(aText, aFont, layourrect, aSf)[0];
						RectangleF rect_word = rgn_word.GetBounds(g);
						maxChar_X = (int)rect_word.Right;

						return (int)rect_word.Bottom + 1;
					}
				}
				// Just return the height of text with bounding width.
				return (int)g.MeasureString(aText, aFont, aWidth, stringFormat).Height + 1;
			}
			catch
			{
				// A failed GDI+ measurement returns a fixed large height.
				return 500;
			}
		}

		static bool IsArabicAlphabet(char c)
		{
			// Arabic             0600 — 06FF
			// Supplementary      0750 — 077F
			// Presentation Forms A  FB50 — FDFF
			// Presentation Forms B  FE70 — FEFE
			if (c >= 1536 && c <= 1791 ||
				c >= 1872 && c <= 1919 ||
				c >= 64336 && c <= 65023 ||
				c >= 65136 && c <= 65278
			){
				return true;
			}
			return false;
		}

		/// <summary>
		/// Draws the text and image of a cell.
		/// </summary>
		/// <param name="s">The style of the cell to draw.</param>
		/// <param name="g">The graphics context used to draw the cell.</param>
		/// <param name="bounds">The bounds of the cell.</param>
		/// <param name="text">The text of the cell.</param>
		/// <param name="characterRanges">Ranges of the text to highlight.</param>
		/// <param name="imgCell">The image of the cell.</param>
		/// <param name="drawMode">Color or grayscale drawing.</param>
		/// <param name="kwd_image">Optional image drawn behind the content.</param>
		internal void DrawContent(Style s, Graphics g, Rectangle bounds, string text, IList<CharacterRange> characterRanges, Image imgCell, DrawColorMode drawMode = DrawColorMode.Color, Image kwd_image = null)
		{
			// Empty or inverted bounds, which happen when margins, borders and padding exceed the
			// cell, draw nothing.
			if (bounds.Width <= 0 || bounds.Height <= 0)
				return;

			DisplayMode disp = (DisplayMode)s.GetAttribute("Display");
			switch (disp)
			{
				case DisplayMode.ImageOnly:
					text = null;
					break;

				case DisplayMode.TextOnly:
					imgCell = null;
					break;

				case DisplayMode.None:
					return;
			}

			if (kwd_image != null)
			{
				// Convert the image to grayscale when drawing in grayscale.
				if (drawMode == DrawColorMode.Grayscale)
					kwd_image = GetGrayscaleImage(kwd_image);

				DrawImage(s, g, bounds, kwd_image);
			}

			bool bNoneImage = (imgCell == null);
			bool TextExisted = !string.IsNullOrEmpty(text);
			if (!bNoneImage || TextExisted) 
			{
				// Convert the image to grayscale when drawing in grayscale.
				if (!bNoneImage && drawMode == DrawColorMode.Grayscale)
					imgCell = GetGrayscaleImage(imgCell);

				if (!bNoneImage && kwd_image == null)
				{
					// draw the image
					DrawImage(s, g, bounds, imgCell);
				}
				else if (!bNoneImage && kwd_image != null)
				{
					// When a backdrop image is present, the cell image is laid out together with
					// it.
					CellPainter.DrawCellImage(s, g, bounds, imgCell, (ImageAlignment)s.GetAttribute("AlignImage"), this.RightToLeft, kwd_image);
				}

				// leave room for the image next to the text
				if ((!bNoneImage || kwd_image != null) && TextExisted && disp == DisplayMode.ImageAndText)
				{
					// Text is narrowed to the space left beside the image or images only when both
					// image and text are shown.
					bounds = CellPainter.GetRemainingBounds(s, bounds, imgCell, this.RightToLeft, kwd_image);
				}

				if (TextExisted)
				{
					DrawTextWithEffects(s, g, bounds, text, characterRanges, drawMode);
				}
			}
		}

		/// <summary>
		/// Draws an image aligned as the style specifies.
		/// </summary>
		internal void DrawImage(Style style, Graphics g, Rectangle bounds, Image image)
		{
			CellPainter.DrawImageByAlignment(style, g, bounds, image, (ImageAlignment)style.GetAttribute("AlignImage"), this.RightToLeft);
		}

		/// <summary>
		/// Draws the specified text using the specified graphics context.
		/// </summary>
		/// <param name="s">The style of the cell to draw.</param>
		/// <param name="g">The graphics context used to draw the cell.</param>
		/// <param name="bounds">The bounds of the cell.</param>
		/// <param name="text">The text of the cell.</param>
		/// <param name="characterRanges">Ranges of the text to highlight.</param>
		/// <param name="drawMode">Color or grayscale drawing.</param>
		internal void DrawTextWithEffects(Style s, Graphics g, Rectangle bounds, string text, IList<CharacterRange> characterRanges, DrawColorMode drawMode = DrawColorMode.Color)
		{
			if (text == null || text.Length == 0 || bounds.Width <= 0 || bounds.Height <= 0)
				return;

			if (text.Length > 32000)
				text = text.Substring(0, 32000);

			Font aFont = (Font)s.GetAttribute("Font");

			Brush aBrush = (Brush)s.GetAttribute("ForeColor");
			Brush aBackBrush = (Brush)s.GetAttribute("SearchBackColor");

			// Convert the brushes to grayscale when drawing in grayscale.
			// These copies are created on the fly and disposed below.
			if (drawMode == DrawColorMode.Grayscale)
			{
				aBrush = CellPainter.ToGrayscaleBrush(aBrush);
				aBackBrush = CellPainter.ToGrayscaleBrush(aBackBrush);
			}

			TextEffect effect = (TextEffect)s.GetAttribute("TextEffect");
			CellContentKind dir = (CellContentKind)s.GetAttribute("Direction");

			if (CellPainter.HasZeroWidthChars(text, dir, complexScriptMode))
			{
				// This path casts both brushes to SolidBrush. Any other brush type in ForeColor or
				// SearchBackColor throws InvalidCastException here.
				Color color = ((SolidBrush)aBrush).Color;
				Color backColor = ((SolidBrush)aBackBrush).Color;
				if (drawMode == DrawColorMode.Grayscale)
				{
					color = CellPainter.ToGrayscaleColor(color);
					backColor = CellPainter.ToGrayscaleColor(backColor);
				}
				TextFormatFlags flags = GetTextFormatFlags(s, text);
				int offset;
				switch (effect)
				{
					case TextEffect.Embossed:
						Color shadowColor = ShadowBrush.Color;
						if (drawMode == DrawColorMode.Grayscale)
						{
							shadowColor = CellPainter.ToGrayscaleColor(shadowColor);
						}

						// The shadow copy is drawn one pixel down and right, then the rectangle is
						// moved back so the real text is drawn over it at the original place.
						// Engraved uses -1, which puts the highlight up and left.
						offset = 1;
						bounds.Offset(offset, offset);
						TextRenderer.DrawText(g, text, aFont, bounds, shadowColor, flags);
						bounds.Offset(-offset, -offset);
						break;
					case TextEffect.Engraved:
						offset = -1;

						Color shadowColor2 = HighlightBrush.Color;
						if (drawMode == DrawColorMode.Grayscale)
						{
							shadowColor2 = CellPainter.ToGrayscaleColor(shadowColor2);
						}

						bounds.Offset(offset, offset);
						TextRenderer.DrawText(g, text, aFont, bounds, shadowColor2, flags);
						bounds.Offset(-offset, -offset);
						break;
				}

				// Highlight keywords
				StringRendererGDI.HighlightSubstring(g, aFont, flags, color, bounds, text, backColor, characterRanges);

				return;
			}

			float cellHeight = bounds.Height;
		
			// If the cell is no taller than one line of "A", wrapping is turned off and the text
			// is aligned to the top.
			SizeF szFnt = g.MeasureString("A", aFont);
			bool bNoWrap = (cellHeight <= szFnt.Height); // are we too small to wrap?
			// stringFormat is shared by every draw and measure call, so it must be re-applied for
			// this style before each use.
			ApplyStringFormat(s, text, bNoWrap);

			Matrix mat = null;
			GraphicsState gstate = null;

			switch (dir)
			{
				case CellContentKind.VerticalRightToLeft:
					SetVertFlags(g, bounds, dir, text, out mat, out gstate);
					break;

				case CellContentKind.VerticalLeftToRight:
					SetVertFlags(g, bounds, dir, text, out mat, out gstate);
					break;
			}

			switch (effect)
			{
				case TextEffect.Embossed:
					SolidBrush shadowEmbossedBrush = ShadowBrush;
					if (drawMode == DrawColorMode.Grayscale)
					{
						// The grayscale brush is a converted copy that is disposed right after
						// use, so the static shadow brush is never disposed.
						shadowEmbossedBrush = CellPainter.ConvertBrush(shadowEmbossedBrush);
					}

					int offset = 1;
					bounds.Offset(offset, offset);
					g.DrawString(text, aFont, shadowEmbossedBrush, bounds, stringFormat);
					if (drawMode == DrawColorMode.Grayscale)
						shadowEmbossedBrush.Dispose();
					bounds.Offset(-offset, -offset);
					break;
				case TextEffect.Engraved:
					offset = -1;

					SolidBrush shadowEngravedBrush = HighlightBrush;
					if (drawMode == DrawColorMode.Grayscale)
					{
						shadowEngravedBrush = CellPainter.ConvertBrush(shadowEngravedBrush);
					}

					bounds.Offset(offset, offset);
					g.DrawString(text, aFont, shadowEngravedBrush, bounds, stringFormat);

					if (drawMode == DrawColorMode.Grayscale)
						shadowEngravedBrush.Dispose();

					bounds.Offset(-offset, -offset);
					break;
			}

			StringRendererGDIPlus.HighlightSubstring(g, aFont, stringFormat, aBrush, bounds, text, aBackBrush, characterRanges);

			if (drawMode == DrawColorMode.Grayscale)
			{
				aBrush.Dispose();
				aBackBrush.Dispose();
			}

			// The saved graphics state exists only when SetVertFlags rotated the context.
			// Restoring it undoes the rotation before the caller draws again.
			if (gstate != null)
			{
				g.Restore(gstate);
				mat.Dispose();
			}

			// Direction: HORZ
			SetFlags(StringFormatFlags.DirectionVertical, false);
			SetFlags(StringFormatFlags.DirectionRightToLeft, false);
		}

		private void SetVertFlags(Graphics g, Rectangle aRect, CellContentKind alignDirVert, string str, out Matrix mat, out GraphicsState gstate)
		{
			mat = null;
			gstate = null;

			if (alignDirVert != CellContentKind.Horizontal)
			{
				bool existEAST_Alphabet = false;
				foreach (char z in str)
				{
					if ((z >= 12288 && z <= 12351) || (z >= 12352 && z <= 12447) || (z >= 12448 && z <= 12543) || (z >= 65280 && z <= 65519) || (z >= 19968 && z <= 40959))
					{
						existEAST_Alphabet = true;
						break;
					}
				}

				// When any character falls in the listed ranges, left-to-right vertical text is
				// drawn as right-to-left vertical, without the rotation.
				if (existEAST_Alphabet && alignDirVert == CellContentKind.VerticalLeftToRight)
					alignDirVert = CellContentKind.VerticalRightToLeft;

				// Direction: VERT
				switch (alignDirVert)
				{
					case CellContentKind.VerticalLeftToRight:
						SetFlags(StringFormatFlags.DirectionVertical, true);
						SetFlags(StringFormatFlags.DirectionRightToLeft, true);

						gstate = g.Save();
						mat = new Matrix();
						// Rotating 180 degrees about the cell center turns right-to-left vertical
						// text into left-to-right. Example: a rect of (10,20,100,40) rotates about
						// (60,40), using integer division.
						mat.RotateAt(180, new Point(aRect.X + aRect.Width / 2, aRect.Y + aRect.Height / 2));
						g.Transform = mat;
						break;

					case CellContentKind.VerticalRightToLeft:
						SetFlags(StringFormatFlags.DirectionVertical, true);
						SetFlags(StringFormatFlags.DirectionRightToLeft, true);
						break;
				}
			}
		}

		/// <summary>
		/// Computes the bounding rectangle for the image associated with the specified style.
		/// </summary>
		/// <param name="s">The style of the cell to draw.</param>
		/// <param name="bounds">The bounds of the cell.</param>
		/// <param name="image">The image of the cell.</param>
		/// <param name="kwd_image">Optional image drawn behind the content.</param>
		/// <returns>The image bounding rectangle.</returns>
		internal Rectangle GetImageRectangle(Style s, Rectangle bounds, Image image, Image kwd_image = null)
		{
			ImageAlignment aStyleImageAlign = (ImageAlignment)s.GetAttribute("AlignImage");
			return CellPainter.GetImageBounds(s, bounds, image, aStyleImageAlign, this.RightToLeft, kwd_image);
		}

		internal static Color ColorOrBlack(Color backColor)
		{
			// Only a color whose ARGB value is zero is replaced with black; every other color is
			// returned unchanged.
			bool bDifColor = (backColor.ToArgb() == 0);
			return (bDifColor) ? Color.Black : backColor;
		}

		/// <summary>
		/// Generates a unique style name.
		/// </summary>
		/// <returns>The generated name.</returns>
		private string CreateAutoStyleName()
		{
			int index = styles.Count;
			while (true)
			{
				// Names are a random hexadecimal number in braces, such as "{1a2b3c}". The loop
				// retries until the name is unused, so a collision only costs another draw from
				// the shared Random.
				string aStr = "{" + m_rand.Next().ToString("x") + "}";
				if (!this.ContainsStyle(aStr))
					return aStr;
				index++;
			}
		}

		private TextFormatFlags GetTextFormatFlags(Style s, string text)
		{
			return CellPainter.GetTextFormat(s, null, text, this.RightToLeft);
		}

		/// <summary>
		/// Applies the trimming, wrapping, alignment and direction settings of a style to the string format.
		/// </summary>
		/// <param name="s">The style.</param>
		/// <param name="aStr">The text of the cell.</param>
		/// <param name="bNoWrap">True to disable line limit and clipping and align to the top.</param>
		internal void ApplyStringFormat(Style s, string aStr, bool bNoWrap)
		{
			// After Dispose the string format is disposed, so the method does nothing and leaves
			// the format untouched.
			if (this.disposed)
				return;

			stringFormat.Trimming = (StringTrimming)s.GetAttribute("Trimming");

			bool bWrapText = (bool)s.GetAttribute("Wrap");
			SetFlags(StringFormatFlags.NoWrap, !bWrapText);
			HorizontalAlignment alignHorz = (HorizontalAlignment)s.GetAttribute("AlignHorz");

			switch (alignHorz)
			{
				case HorizontalAlignment.Left:
				case HorizontalAlignment.Justify:
					stringFormat.Alignment = StringAlignment.Near;
					break;

				case HorizontalAlignment.Right:
					stringFormat.Alignment = StringAlignment.Far;
					break;

				case HorizontalAlignment.General:
					// General alignment puts numbers at the right in left-to-right mode and
					// everything else at the left. In right-to-left mode it is always Near.
					stringFormat.Alignment = RightToLeft ? StringAlignment.Near : Types.IsNumeric(aStr) ? StringAlignment.Far : StringAlignment.Near;
					break;

				case HorizontalAlignment.Center:
					stringFormat.Alignment = StringAlignment.Center;
					break;
			}

			// Trailing spaces count only for right-aligned text, so the spaces push the text left.
			// Otherwise the flag is cleared in case an earlier call set it.
			if (aStr.EndsWith(" ") && alignHorz == HorizontalAlignment.Right)
			{
				SetFlags(StringFormatFlags.MeasureTrailingSpaces, true);
			}
			else if ((stringFormat.FormatFlags & StringFormatFlags.MeasureTrailingSpaces) != 0)
			{
				SetFlags(StringFormatFlags.MeasureTrailingSpaces, false);
			}

			if (bNoWrap)
			{
				SetFlags(StringFormatFlags.LineLimit, false);
				SetFlags(StringFormatFlags.NoClip, false);

				stringFormat.LineAlignment = StringAlignment.Near; // vertical
			}
			else
			{
				// must use line limit in order to center-align vertical text
				SetFlags(StringFormatFlags.LineLimit, true);
				// Clipping is turned off only when a trimming mode is set.
				SetFlags(StringFormatFlags.NoClip, stringFormat.Trimming != StringTrimming.None);

				VertAlignment alignVert = (VertAlignment)s.GetAttribute("AlignVert");
				switch (alignVert)
				{
					case VertAlignment.Top:
						stringFormat.LineAlignment = StringAlignment.Near;
						break;

					case VertAlignment.Center:
						stringFormat.LineAlignment = StringAlignment.Center;
						break;

					case VertAlignment.Bottom:
						stringFormat.LineAlignment = StringAlignment.Far;
						break;
				}
			}

			// Numbers stay left-to-right even in right-to-left mode, so the alignment is mirrored
			// to keep them on the same visual side.
			if (RightToLeft && Types.IsNumeric(aStr))
			{
				SetFlags(StringFormatFlags.DirectionRightToLeft, false);
				// Numbers are drawn left-to-right, so flip the horizontal alignment.
				switch (stringFormat.Alignment)
				{
					case StringAlignment.Near:
						stringFormat.Alignment = StringAlignment.Far;
						break;

					case StringAlignment.Far:
						stringFormat.Alignment = StringAlignment.Near;
						break;
				}
			}
			else
			{
				// Support Rtl
				SetFlags(StringFormatFlags.DirectionRightToLeft, RightToLeft);
			}

			// Direction: HORZ
			SetFlags(StringFormatFlags.DirectionVertical, false);
		}

		/// <summary>
		/// Set internal string flags.
		/// </summary>
		/// <param name="sff">Flag to set.</param>
		/// <param name="b">True to set or reset the specified flag.</param>
		private void SetFlags(StringFormatFlags sff, bool b)
		{
			if (this.disposed)
				return;

			stringFormat.FormatFlags = b ? (stringFormat.FormatFlags | sff) : (stringFormat.FormatFlags & ~sff);
		}

		#endregion

		#region ** static stuff

		/// <summary>
		///  Resize (deflate) rectangle to adjust for margins
		/// </summary>
		public static Rectangle InnerRect(Rectangle r, Margins m, bool rtl)
		{
			// In right-to-left mode the right margin is what shifts X, which mirrors the margins.
			// Example: with left 2 and right 5, X moves by 5 instead of 2, and the width shrinks
			// by 7 either way.
			r.X += rtl ? m.Right : m.Left;
			r.Y += m.Top;
			r.Width -= m.Left + m.Right;
			r.Height -= m.Top + m.Bottom;
			return r;
		}

		/// <summary>
		/// These are static brushes shared by all contexts and never disposed; their alpha is 90
		/// out of 255. Grayscale drawing uses converted copies and disposes those.
		/// </summary>
		internal static System.Drawing.SolidBrush ShadowBrush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(90, Color.Black));
		internal static System.Drawing.SolidBrush HighlightBrush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(90, Color.White));
		static private Random m_rand = new Random();

		#endregion
	}
}
