/*
 * Keeps a base style holding default attributes and a name-keyed table of derived styles, and
 * draws and measures text and images with them. A Style2 resolves an attribute by looking at its
 * own table, then its parent chain, then the base style. DrawStyled fills the background, insets
 * by margins, paints the border, insets by padding and passes the rest to DrawContent, which
 * places the image first and gives the text what remains. MeasureWidth and MeasureHeight add up
 * the same insets. One static StringFormat is reset from the style by ApplyStringFormat before
 * each text measure or draw.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Windows.Forms;
using Microsoft.Win32;

using C1.Util;
using C1.Util.Localization;
namespace C1.C1PrintDocument.Util
{
	/// <summary>
	/// Carries the style that changed; RemoveStyleInstance and ClearStyles pass null to signal a
	/// change to the context as a whole.
	/// </summary>
	internal class StyleChangedEventArgs : System.EventArgs
	{
		public readonly Style2 Style;
		public StyleChangedEventArgs( Style2 style )
		{
			Style = style;
		}
	}


	internal class StyleContext
	{
		/// <summary>
		/// Kept outside the styles table, so GetStyle cannot find it by name, and GetStyleCount and
		/// GetStyleNames leave it out. It is the last fallback for every attribute lookup.
		/// </summary>
		protected Style2 baseStyle;
		protected System.Collections.Hashtable styles;
		private int styleCounter = 0;
		/// <summary>
		/// Declared types from RegisterAttribute; an attribute without an entry is typed by the
		/// runtime type of its default value.
		/// </summary>
		private System.Collections.Specialized.ListDictionary attributeTypes = new System.Collections.Specialized.ListDictionary();
		/// <summary>
		/// Shared by every context and every call; each text measure or draw calls
		/// ApplyStringFormat first to load trimming, wrapping and alignment from the current style.
		/// </summary>
		protected static System.Drawing.StringFormat stringFormat = new StringFormat();

		private StyleChangedHandler styleChanged = null;

		public StyleContext()
		{
			styles = new System.Collections.Hashtable();
			// The base style must exist before InitializeDefaults, which fills its attribute
			// table.
			baseStyle = new Style2(this, "Base", null);
			InitializeDefaults();
		}

		/// <summary>
		/// Hashtable.Add throws on a key that is already present, so an override must not add any
		/// of these names again.
		/// </summary>
		public virtual void InitializeDefaults()
		{
			baseStyle.attributes.Add("BackColor",		System.Drawing.SystemBrushes.Window);
			baseStyle.attributes.Add("ForeColor",		System.Drawing.SystemBrushes.WindowText);
			baseStyle.attributes.Add("Opaque",			true);
			baseStyle.attributes.Add("Font",				new System.Drawing.Font(Localizer.GetString("Arial"),12));
			baseStyle.attributes.Add("Trimming",			StringTrimming.Character);
			baseStyle.attributes.Add("Wrap",				true);
			baseStyle.attributes.Add("Margins",			new Margins(0,0,0,0));
			baseStyle.attributes.Add("Padding",			new Margins(0,0,0,0));
			baseStyle.attributes.Add("Border",			new SolidBorder());
			// Inherit makes ApplyStringFormat choose the alignment from the text itself, putting
			// numbers on the right.
			baseStyle.attributes.Add("AlignHorz",		HorizontalAlignment2.Inherit);
			baseStyle.attributes.Add("AlignVert",		VerticalAlignment.Top);
			baseStyle.attributes.Add("AlignImage",		ImageAlignment.LeftCenter);
			baseStyle.attributes.Add("Spacing",			2);
		}

		/// <summary>
		/// A null default is rejected because a null in the base table would read as a missing
		/// attribute. The type is optional; when given, the default must fit it. A duplicate name
		/// throws from either table.
		/// </summary>
		protected void RegisterAttribute(string name, System.Type type, object defaultValue)
		{
			if (defaultValue == null)
				throw new ArgumentNullException();
			if (type != null)
			{
				if (!type.IsAssignableFrom(defaultValue.GetType()))
					throw new ArgumentException(Localizer.GetString("Invalid type of attribute's default value."));
				attributeTypes.Add(name, type);
			}
			baseStyle.attributes.Add(name, defaultValue);
		}

		/// <summary>
		/// Example: "Spacing" has no registered type, so the boxed default 2 gives typeof(int).
		/// </summary>
		public System.Type GetAttributeType(string name)
		{
			object o = attributeTypes[name];
			if (o != null)
				return (System.Type)o;

			o = baseStyle.attributes[name];
			if (o != null)
				return o.GetType();

			return null;
		}

		/// <summary>
		/// A null value is never valid, and an unknown name throws instead of returning false. A
		/// subclass instance passes for a registered base type.
		/// </summary>
		public bool IsValidAttributeValue(string name, object value)
		{
			if (value == null)
				return false;

			System.Type t = GetAttributeType(name);
			if (t == null)
				throw new System.ArgumentException(Localizer.GetString("There is no such attribute."));

			return t.IsAssignableFrom(value.GetType());
		}

		public void ValidateAttributeValue(string name, object value)
		{
			if(!IsValidAttributeValue(name, value))
				throw new ArgumentException(string.Format(Localizer.GetString("Incompatible attribute value for '{0}'."), name));
		}


		public event StyleChangedHandler StyleChanged
		{
			// Synchronized accessors lock on the context instance while the handler list is
			// changed.
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				styleChanged += value;
			}
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				styleChanged -= value;
			}
		}

		public virtual void OnStyleChanged( StyleChangedEventArgs e )
		{
			if (styleChanged != null)
				styleChanged(this, e);
		}

		public virtual void RaiseStyleChanged( Style2 style )
		{
			OnStyleChanged(new StyleChangedEventArgs(style));
		}

		/// <summary>
		/// A null name gets a generated one. The Style2 constructor throws on an empty, taken or
		/// foreign-parent case before anything is added. A null parent means lookups fall straight
		/// through to the base style.
		/// </summary>
		public Style2 CreateStyle(string name, Style2 parent)
		{
			if (name == null)
				name = GenerateStyleName();

			Style2 style = new Style2(this, name, parent);
			styles.Add(name, style);
			return style;
		}

		public Style2 CreateStyleFromParentName(string name, string parentName)
		{
			// GetStyle throws if parentName is not defined, so no style is created then.
			return CreateStyle(name, GetStyle(parentName));
		}
		
		public Style2 CreateStyleNamed(string name)
		{
			return CreateStyle(name, null);
		}

		public Style2 CreateAnonymousStyle()
		{
			return CreateStyle(null, null);
		}
			
		public void RemoveStyle(string name)
		{
			RemoveStyleInstance(GetStyle(name));
		}

		/// <summary>
		/// Children of the removed style are moved to its parent so they keep inheriting. Example:
		/// with C under B under A, removing B leaves C under A. Each move raises a change for that
		/// child, and a final null change follows.
		/// </summary>
		public void RemoveStyleInstance(Style2 style)
		{
			Style2 parent = style.GetParent();

			foreach (Style2 child in styles.Values)
				if (child.GetParent() == style)
					child.SetParentAndNotify(parent);

			styles.Remove(style.GetName());
			RaiseStyleChanged(null);
		}
		
		public void ClearStyles()
		{
			// Only derived styles are dropped; the base style and its defaults stay.
			styles.Clear();
			RaiseStyleChanged(null);
		}

		public int GetStyleCount()
		{
			return styles.Count;
		}

		public Style2 GetBaseStyle()
		{
			return baseStyle;
		}
		
		/// <summary>
		/// Throws ArgumentException for an unknown name rather than returning null.
		/// </summary>
		public Style2 GetStyle(string name)
		{
			Style2 style = (Style2)styles[name];
			if (style == null)
				throw new ArgumentException(string.Format(Localizer.GetString("Style '{0}' not defined"),name));
			return (Style2)styles[name];
		}

		public bool HasStyle(string name)
		{
			return styles.Contains(name);
		}

		public System.Collections.ICollection GetStyleNames()
		{
			return styles.Keys;
		}

		/// <summary>
		/// The background fills the full bounds, margins included. The border is painted inside the
		/// margins and content sits inside border and padding. Example: bounds (0,0,100,50),
		/// margins 5 and padding 2 on each side, and a border whose inner rectangle is 1 px in give
		/// content (8,8,84,34).
		/// </summary>
		public virtual void DrawStyled(Style2 style, System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, string text, System.Drawing.Image image)
		{
			bool opaque = (bool)style.GetAttribute("Opaque");
			if (opaque)
			{
				System.Drawing.Brush brush = (System.Drawing.Brush)style.GetAttribute("BackColor");
				graphics.FillRectangle(brush, bounds);
			}

			System.Drawing.Printing.Margins margins = (System.Drawing.Printing.Margins)style.GetAttribute("Margins");
			bounds = (Rectangle)InsetRectangle(bounds, margins);
			SolidBorder border = (SolidBorder)style.GetAttribute("Border");
			border.Paint(graphics, bounds);
			bounds = border.GetInnerRectangle(bounds);

			margins = (System.Drawing.Printing.Margins)style.GetAttribute("Padding");
			bounds = (Rectangle)InsetRectangle(bounds, margins);

			System.Drawing.Image contentImage = image;
			System.Drawing.Rectangle contentBounds = bounds;
			DrawContent(style, graphics, contentBounds, text, contentImage);
		}

		public virtual void DrawText(Style2 style, System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, string text)
		{
			DrawStyled(style, graphics, bounds, text, null);
		}

		public virtual void DrawImage(Style2 style, System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, System.Drawing.Image image)
		{
			DrawStyled(style, graphics, bounds, null, image);
		}

		/// <summary>
		/// The width is the horizontal margins, padding and border margins plus the text and image.
		/// Example: border margins 1 each, text measured 40.3 and a LeftCenter image 16 wide with
		/// spacing 2 give 2+41+18=61. CenterTop, CenterBottom and Zoom images add only the part
		/// wider than the text; other alignments add nothing for the image.
		/// </summary>
		public virtual int MeasureWidth(Style2 style, System.Drawing.Graphics graphics, string text, System.Drawing.Image image)
		{
			int width = 0;	

			System.Drawing.Printing.Margins margins = (System.Drawing.Printing.Margins)style.GetAttribute("Margins");
			width += margins.Left + margins.Right;
			margins = (System.Drawing.Printing.Margins)style.GetAttribute("Padding");
			width += margins.Left + margins.Right;
			SolidBorder border = (SolidBorder)style.GetAttribute("Border");
			margins = border.GetMargins();
			width += margins.Left + margins.Right;

			int textWidth = 0;
			if (text != null && text.Length > 0)
			{
				System.Drawing.Font font = (Font)style.GetAttribute("Font");
				// The cast truncates, so 1 is added to keep the measured text from being clipped.
				textWidth = (int)graphics.MeasureString(text, font).Width+1;
				width += textWidth;
			}

			if (image != null)
			{
				ImageAlignment alignment = (ImageAlignment)style.GetAttribute("AlignImage");
				int spacing = (int)style.GetAttribute("Spacing");
				if (alignment == ImageAlignment.LeftCenter || alignment == ImageAlignment.LeftBottom)
				{
					width += image.Width + spacing;
				}
				if (alignment == ImageAlignment.CenterTop || alignment == ImageAlignment.CenterBottom || alignment == ImageAlignment.Zoom)
				{
					if (image.Width > textWidth)
						width += image.Width - textWidth;
				}
			}

			return width;
		}

		/// <summary>
		/// width is the outer width; the same insets are taken from it to get the width the text
		/// wraps in. Images above or below add their height plus spacing; side and Zoom images add
		/// only the part taller than the text.
		/// </summary>
		public virtual int MeasureHeight(Style2 style, System.Drawing.Graphics graphics, int width, string text, System.Drawing.Image image)
		{
			int height = 0;
			int textWidth = width;

			System.Drawing.Printing.Margins margins = (System.Drawing.Printing.Margins)style.GetAttribute("Margins");
			height += margins.Top + margins.Bottom;
			textWidth -= margins.Left + margins.Right;
			margins = (System.Drawing.Printing.Margins)style.GetAttribute("Padding");
			height += margins.Top + margins.Bottom;
			textWidth -= margins.Left + margins.Right;
			SolidBorder border = (SolidBorder)style.GetAttribute("Border");
			margins = border.GetMargins();
			height += margins.Top + margins.Bottom;
			textWidth -= margins.Left + margins.Right;

			int textHeight = 0;
			if (text != null && text.Length > 0)
			{
				// Loads Wrap and Trimming into the shared format so the measured height matches
				// what DrawTextContent will draw.
				this.ApplyStringFormat(style, text);
				System.Drawing.Font font = (Font)style.GetAttribute("Font");
				// An image beside the text narrows it as in DrawContent; other alignments keep the width.
				if (image != null)
					textWidth = this.ReserveImageSpace(style, new Rectangle(0, 0, textWidth, 0), image).Width;
				// Passing a width lets MeasureString break lines unless the format has NoWrap set.
				textHeight = (int)graphics.MeasureString(text, font, textWidth, stringFormat).Height;
				height += textHeight;
			}

			if (image != null)
			{
				ImageAlignment alignment = (ImageAlignment)style.GetAttribute("AlignImage");
				int spacing = (int)style.GetAttribute("Spacing");
				if (alignment == ImageAlignment.CenterTop || alignment == ImageAlignment.CenterBottom)
				{
					height += image.Height + spacing;
				}
				if (alignment == ImageAlignment.LeftCenter || alignment == ImageAlignment.LeftBottom || alignment == ImageAlignment.Zoom)
				{
					if (image.Height > textHeight)
						height += image.Height - textHeight;
				}
			}

			return height;
		}

		/// <summary>
		/// The image gets the whole content area. When both are present, the text gets the area
		/// left after ReserveImageSpace. Empty bounds or no content draw nothing.
		/// </summary>
		public virtual void DrawContent(Style2 style, System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, string text, System.Drawing.Image image)
		{
			if (bounds.Width <= 0 || bounds.Height <= 0)
				return;

			bool hasImage = image != null;
			bool hasText = text != null && text.Length > 0;

			if (!hasImage && !hasText)
				return;

			if (hasImage)
				this.DrawImageContent(style, graphics, bounds, image);

			if (hasImage && hasText)
				bounds = (Rectangle)this.ReserveImageSpace(style, bounds, image);
			if (hasText)
				this.DrawTextContent(style, graphics, bounds, text);
		}

		/// <summary>
		/// Hide draws nothing. NoAlign stretches the image over the bounds. StretchToFill tiles it
		/// with a TextureBrush, whose default wrap mode repeats the image. Other alignments draw
		/// into the rectangle from GetImageBounds.
		/// </summary>
		public virtual void DrawImageContent(Style2 style, System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, System.Drawing.Image image)
		{
			System.Drawing.GraphicsUnit unit = System.Drawing.GraphicsUnit.Pixel;
			ImageAlignment alignment = (ImageAlignment)style.GetAttribute("AlignImage");
			switch (alignment)
			{
				case ImageAlignment.Hide:
					break;
				case ImageAlignment.NoAlign:
					graphics.DrawImage(image, bounds);
					break;
				case ImageAlignment.StretchToFill:
					System.Drawing.TextureBrush brush = new System.Drawing.TextureBrush(image);
					graphics.FillRectangle(brush,bounds);
					break;
				default:
					System.Drawing.Rectangle imageBounds = (System.Drawing.Rectangle)this.GetImageBounds(style, bounds, image);
					if (imageBounds.Width > 0 && imageBounds.Height > 0)
					{
						if (alignment == ImageAlignment.Zoom)
						{
							graphics.DrawImage(image, imageBounds);
						}
						else
						{
							// The source rectangle starts at the image origin and has the target
							// size, so an image larger than its bounds is cut at the right and
							// bottom instead of scaled.
							System.Drawing.Rectangle source = new System.Drawing.Rectangle(0,0,imageBounds.Width,imageBounds.Height);
							graphics.DrawImage(image, imageBounds, source, unit);
						}
					}
					break;
			}
		}

		/// <summary>
		/// text must not be null, since its Length is read first.
		/// </summary>
		public virtual void DrawTextContent(Style2 style, System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, string text)
		{
			if(text.Length == 0 || bounds.Width <= 0 || bounds.Height <= 0)
				return;
			
			System.Drawing.Font font = (Font)style.GetAttribute("Font");
			System.Drawing.Brush brush = (Brush)style.GetAttribute("ForeColor");

			this.ApplyStringFormat(style, text);

			graphics.DrawString(text,font,brush,(System.Drawing.RectangleF)bounds,stringFormat);
		}

		/// <summary>
		/// The counter only rises, so names are not reused. Example: if "Style0" was created by
		/// hand and the counter is 0, the loop skips to "Style1".
		/// </summary>
		protected virtual string GenerateStyleName()
		{
			int number;
			string name;
			do
			{
				name = "Style" + ((number = styleCounter++).ToString());
			}
			while (this.HasStyle(name));
			return name;
		}

		/// <summary>
		/// The rectangle is first cut to the image's natural size in each direction, then moved by
		/// the space left over. Example: CenterCenter with bounds 100x50 and a 20x10 image moves it
		/// by (40,20).
		/// </summary>
		protected virtual System.Drawing.Rectangle GetImageBounds(Style2 style, System.Drawing.Rectangle bounds, System.Drawing.Image image)
		{
			ImageAlignment alignment = (ImageAlignment)style.GetAttribute("AlignImage");
			switch (alignment)
			{
				case ImageAlignment.Hide:
				case ImageAlignment.NoAlign:
				case ImageAlignment.StretchToFill:
					return bounds;
			}

			System.Drawing.Rectangle imageBounds = bounds;
			System.Drawing.Size size = image.Size;
			if (size.Width < imageBounds.Width)
				imageBounds.Width = size.Width;
			if (size.Height < imageBounds.Height)
				imageBounds.Height = size.Height;
			
			// Leftover space in each direction, used as offsets by the alignments below.
			int dy = bounds.Height - imageBounds.Height;
			int dx = bounds.Width - imageBounds.Width;
			switch (alignment)
			{
				case ImageAlignment.LeftCenter:
					imageBounds.Offset(0, dy / 2);
					break;
				case ImageAlignment.CenterTop:
					imageBounds.Offset(dx / 2, 0);
					break;
				case ImageAlignment.LeftBottom:
					imageBounds.Offset(dx, dy / 2);
					break;
				case ImageAlignment.CenterBottom:
					imageBounds.Offset(dx / 2, dy);
					break;
				case ImageAlignment.CenterCenter:
					imageBounds.Offset(dx / 2, dy / 2);
					break;
				case ImageAlignment.Zoom:
					// Cross-multiplication compares aspect ratios without division. Since the
					// start size is already cut to the natural size, Zoom shrinks an image but
					// never enlarges it. Example: bounds (0,0,100,50) and a 200x50 image give
					// height 100*50/200=25, then offset (0,12), result (0,12,100,25).
					if(imageBounds.Width * size.Height > imageBounds.Height * size.Width)
						imageBounds.Width = imageBounds.Height * size.Width / size.Height;
					else
						imageBounds.Height = imageBounds.Width * size.Height / size.Width;
					dy = bounds.Height - imageBounds.Height;
					dx = bounds.Width - imageBounds.Width;
					imageBounds.Offset(dx / 2, dy / 2);
					break;
			}

			return imageBounds;
		}


		/// <summary>
		/// Returns the area left for text once the image plus spacing is taken out. Example: bounds
		/// (0,0,100,40), image 16 wide, spacing 2 and LeftCenter give (18,0,82,40). NoAlign,
		/// StretchToFill and alignments not listed leave the bounds whole, so text overlaps the
		/// image. A result with no width or height makes DrawTextContent draw nothing.
		/// </summary>
		protected virtual System.Drawing.Rectangle ReserveImageSpace(Style2 style, System.Drawing.Rectangle bounds, System.Drawing.Image image)
		{
			ImageAlignment alignment = (ImageAlignment)style.GetAttribute("AlignImage");
			if (alignment == ImageAlignment.NoAlign || alignment == ImageAlignment.StretchToFill)
				return bounds;

			int spacing = (int)style.GetAttribute("Spacing");
			int width = image.Width + spacing;
			int height = image.Height + spacing;

			switch (alignment)
			{
				case ImageAlignment.LeftCenter:
					bounds.X += width;
					bounds.Width -= width;
					break;
				case ImageAlignment.CenterTop:
					bounds.Y += height;
					bounds.Height -= height;
					break;
				case ImageAlignment.LeftBottom:
					bounds.Width -= width;
					break;
				case ImageAlignment.CenterBottom:
					bounds.Height -= height;
					break;
			}

			return bounds;
		}

		/// <summary>
		/// This changes the static format that every context shares.
		/// </summary>
		protected virtual void ApplyStringFormat(Style2 style, string text)
		{
			stringFormat.Trimming = (System.Drawing.StringTrimming)style.GetAttribute("Trimming");

			if((bool)style.GetAttribute("Wrap"))
				stringFormat.FormatFlags &= ~StringFormatFlags.NoWrap;
			else
				stringFormat.FormatFlags |= StringFormatFlags.NoWrap;

			HorizontalAlignment2 horizontal = (HorizontalAlignment2)style.GetAttribute("AlignHorz");
			switch (horizontal)
			{
				case HorizontalAlignment2.Left:
					stringFormat.Alignment = StringAlignment.Near;
					break;
				case HorizontalAlignment2.Right:
					stringFormat.Alignment = StringAlignment.Far;
					break;
				case HorizontalAlignment2.Center:
					stringFormat.Alignment = StringAlignment.Center;
					break;
				// Justify has no StringAlignment counterpart and is drawn left-aligned.
				case HorizontalAlignment2.Justify:
					stringFormat.Alignment = StringAlignment.Near;
					break;
				case HorizontalAlignment2.Inherit:
					stringFormat.Alignment = this.GetStringAlignment(text);
					break;
			}

			VerticalAlignment vertical = (VerticalAlignment)style.GetAttribute("AlignVert");
			switch (vertical)
			{
				case VerticalAlignment.Top:
					stringFormat.LineAlignment = StringAlignment.Near;
					break;
				case VerticalAlignment.Middle:
					stringFormat.LineAlignment = StringAlignment.Center;
					break;
				case VerticalAlignment.Bottom:
					stringFormat.LineAlignment = StringAlignment.Far;
					break;
			}
		}

		/// <summary>
		/// Text that parses as a double or a decimal in the current culture is right-aligned.
		/// Example: "12.5" gives Far and "abc" gives Near.
		/// </summary>
		protected virtual StringAlignment GetStringAlignment(string text)
		{
			try
			{
				System.Convert.ToDouble(text);
				return StringAlignment.Far;
			}
			catch(System.FormatException)
			{
			}

			try
			{
				decimal.Parse(text);
				return StringAlignment.Far;
			}
			catch (System.FormatException)
			{
			}

			return StringAlignment.Near;
		}

		/// <summary>
		/// Example: (0,0,100,50) with left 5, right 3, top 2 and bottom 4 gives (5,2,92,44). Large
		/// margins can leave a negative width or height.
		/// </summary>
		public static System.Drawing.Rectangle InsetRectangle(System.Drawing.Rectangle rect, Margins margins)
		{
			rect.X += margins.Left;
			rect.Y += margins.Top;
			rect.Width -= (margins.Left + margins.Right);
			rect.Height -= (margins.Top + margins.Bottom);
			return rect;
		}

		/// <summary>
		/// Writes the base style and then every named style, with only their own attributes, to the
		/// console.
		/// </summary>
		public void PrintStyleDump()
		{
			Console.WriteLine("=============================================");
			Console.WriteLine("Style Context with {0} styles", styles.Count);
			Console.WriteLine("=============================================");
			GetBaseStyle().Dump();
			Console.WriteLine("=============================================");
			foreach (Style2 style in styles.Values)
			{
				style.Dump();
			}
			Console.WriteLine("=============================================\n\n");
		}
	}



	/// <summary>
	/// One named node in an inheritance chain. The attributes table holds only the values set on
	/// this style.
	/// </summary>
	internal class Style2
	{
		internal StyleContext context;
		internal string name;
		internal Style2 parent;
		internal System.Collections.Hashtable attributes;

		/// <summary>
		/// The constructor checks for a name clash but does not register the style; CreateStyle
		/// adds it to the table.
		/// </summary>
		public Style2(StyleContext context, string name, Style2 parent)
		{
			if (context == null)
				throw new ArgumentException(Localizer.GetString("Invalid style context"));
			if (name == null || name.Length == 0 || context.HasStyle(name) == true)
				throw new ArgumentException(Localizer.GetString("Invalid style name"));
			if (parent != null && parent.GetContext() != context)
				throw new ArgumentException(Localizer.GetString("Invalid parent style"));

			this.context = context;
			attributes = new System.Collections.Hashtable(10);
			this.name = name;
			this.parent = parent;
		}

		public string GetName()
		{
			return name;
		}

		public Style2 GetParent()
		{
			return parent;
		}

		/// <summary>
		/// Setting the same parent is a no-op and raises no event. The base style is stored as
		/// null, because a null parent already falls back to it.
		/// </summary>
		public void SetParent(Style2 newParent, bool notify)
		{
			if (newParent == parent)
				return;

			if (newParent == context.GetBaseStyle())
				newParent = null;

			parent = newParent;
			if (notify == true)
				context.RaiseStyleChanged(this);
		}
		
		public void SetParentAndNotify(Style2 newParent)
		{
			this.SetParent(newParent, true);
		}
		
		public StyleContext GetContext()
		{
			return context;
		}

		/// <summary>
		/// Only the name is checked, against the base style's table. Storing null makes
		/// GetAttribute treat the attribute as unset.
		/// </summary>
		public void SetAttribute(string attributeName, object value)
		{
			object o = context.GetBaseStyle().GetAttribute(attributeName);
			if (o == null)
				throw new ArgumentException(Localizer.GetString("Invalid attribute name"));

			attributes[attributeName] = value;
		}

		/// <summary>
		/// Lookup is recursive up the parent chain. Example: if C inherits from B and only B sets
		/// Font, C gets B's font. A name the base style lacks gives null.
		/// </summary>
		public object GetAttribute(string attributeName)
		{
			object value = attributes[attributeName];
			if (value != null)
				return value;

			if (parent != null)
				return parent.GetAttribute(attributeName);

			return context.GetBaseStyle().attributes[attributeName];
		}

		/// <summary>
		/// Reads no parent or base value.
		/// </summary>
		public object GetLocalAttribute(string attributeName)
		{
			return attributes[attributeName];
		}

		public bool HasLocalAttribute(string attributeName)
		{
			// True even when the stored value is null, because Contains tests the key only.
			return attributes.Contains(attributeName);
		}

		public void RemoveAttribute(string attributeName)
		{
			attributes.Remove(attributeName);
			context.RaiseStyleChanged(this);
		}

		public void ClearAttributes()
		{
			attributes.Clear();
			context.RaiseStyleChanged(this);
		}

		public System.Collections.ICollection GetAttributeNames()
		{
			return attributes.Keys;
		}

		public System.Collections.IDictionaryEnumerator GetAttributeEnumerator()
		{
			return attributes.GetEnumerator();
		}

		/// <summary>
		/// These wrappers route through the context so that its virtual overrides decide drawing
		/// and measuring.
		/// </summary>
		public void DrawText(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, string text)
		{
			context.DrawText(this, graphics, bounds, text);
		}
		
		public void DrawImage(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, System.Drawing.Image image)
		{
			context.DrawImage(this, graphics, bounds, image);
		}
		
		public void Draw(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, string text, System.Drawing.Image image)
		{
			context.DrawStyled(this, graphics, bounds, text, image);
		}

		public virtual int MeasureWidth(System.Drawing.Graphics graphics, string text, System.Drawing.Image image)
		{
			return context.MeasureWidth(this, graphics, text, image);
		}

		public virtual int MeasureTextWidth(System.Drawing.Graphics graphics, string text)
		{
			return context.MeasureWidth(this, graphics, text, null);
		}

		public virtual int MeasureImageWidth(System.Drawing.Graphics graphics, System.Drawing.Image image)
		{
			return context.MeasureWidth(this, graphics, null, image);
		}

		public virtual int MeasureHeight(System.Drawing.Graphics graphics, int width, string text, System.Drawing.Image image)
		{
			return context.MeasureHeight(this, graphics, width, text, image);
		}

		public virtual int MeasureTextHeight(System.Drawing.Graphics graphics, int width, string text)
		{
			return context.MeasureHeight(this, graphics, width, text, null);
		}
		
		public virtual int MeasureImageHeight(System.Drawing.Graphics graphics, int width, System.Drawing.Image image)
		{
			return context.MeasureHeight(this, graphics, width, null, image);
		}

		public override string ToString()
		{
			return "{Style: " + GetName() +"}";
		}

		public void Dump()
		{
			Console.WriteLine("Style: {0}", GetName());
			Style2 parentStyle = GetParent();
			if (parentStyle != null)
				Console.WriteLine(" (inherits from {0})", parentStyle.GetName());
			foreach (string key in GetAttributeNames())
				Console.WriteLine(" {0} {1}", key, attributes[key].ToString());
		}
	}
}
