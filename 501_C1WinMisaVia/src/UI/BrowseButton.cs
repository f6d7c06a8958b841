/*
 * Shows a clickable button element whose content is either one text glyph or one image, and whose
 * Increment value is passed to BrowseButtonClick handlers on each click. BrowseButton sizes itself
 * in Layout from a text measurement of its Style, and ShapedBrowseButton replaces that with a
 * square size and draws its own round or rounded background and border. The Text and Image setters
 * switch a button between text and image content by clearing its children. Both types share the
 * _text and _image fields, and at most one of them is non-null after any constructor or setter.
 */
using System;
using System.Drawing;
using C1.Framework;

namespace C1.Win.MisaVia.UI
{
	internal class BrowseButton : ButtonElement
	{
		private TextElement _text;
		internal ImageElement _image;

		internal event EventHandler<BrowseButtonClickEventArgs> BrowseButtonClick;

		/// <summary>
		/// Increment picks the glyph: 0, -1 and 1 each map to a fixed character, and any other
		/// value keeps '?'.
		/// </summary>
		internal BrowseButton(Style style, int increment)
		{
			this.Style = style;
			this.RightToLeft = false;
			this.Increment = increment;
			char c = '?';
			switch (increment)
			{
				case 0:
					c = 'w';
					break;
				case -1:
					c = '3';
					break;
				case 1:
					c = '4';
					break;
			}
			this._text = new TextElement(c.ToString());
			this._text.Style = new C1.Framework.Style();
			// One shared assignment centers the glyph both ways inside the button.
			this._text.Style.HorizontalAlignment = this._text.Style.VerticalAlignment = Alignment.Center;
			this.Children.Add(this._text);
		}

		internal BrowseButton(Style style, char symbol, int increment)
		{
			this.Style = style;
			this.RightToLeft = false;
			this.Increment = increment;
			this._text = new TextElement(symbol.ToString(System.Globalization.CultureInfo.InvariantCulture));
			this._text.Style = new C1.Framework.Style();
			this._text.Style.HorizontalAlignment = this._text.Style.VerticalAlignment = Alignment.Center;
			this.Children.Add(this._text);
		}

		internal BrowseButton(Style style, Image image, int increment)
		{
			this.Style = style;
			this.RightToLeft = false;
			this.Increment = increment;
			this._image = new ImageElement(image);
			this._image.Style = new C1.Framework.Style();
			// The image is clipped and not scaled, so Layout sets the element's size to fit it.
			this._image.Style.ImageAlignment = ImageAlignment.LeftTop;
			this._image.Style.ImageScaling = ImageScaling.Clip;
			this.Children.Add(this._image);
		}

		/// <summary>
		/// Handlers receive this button's Increment, so one handler can serve previous and next
		/// buttons alike.
		/// </summary>
		protected override void OnClick()
		{
			if (this.BrowseButtonClick != null)
				this.BrowseButtonClick(this, new BrowseButtonClickEventArgs(this.Increment));
		}

		public override void Layout(Graphics g)
		{
			// Height comes from measuring "MM" in the button's own Style, not from its content, so
			// text and image buttons with the same Style get equal heights.
			System.Drawing.Size s = new TextElement(this.Style).Measure(g, "MM");
			int h = s.Height + this.Style.Padding.Height + this.Style.Border.Height + this.Style.Margins.Height;
			if (this.Height != h)
				this.Height = h;
			if (this._image != null && this._image.Image != null)
			{
				// The image is resized only when its height differs from the inner height, and its
				// width keeps the image's aspect ratio: with an inner height of 20 and a 32x16
				// image, width is 20*32/16 = 40, and the button becomes 40 plus padding width
				// wide.
				if (this._image.Height != (Height - Style.Padding.Height))
				{
					this._image.Height = Height - Style.Padding.Height;
					this._image.Width = (int)(_image.Height * this._image.Image.Width / this._image.Image.Height);
					this.Width = _image.Width + Style.Padding.Width;
				}
			}

			base.Layout(g);
		}

		/// <summary>
		/// Returns 1 if this button is +/Next button, -1 if this button is -/Previous button.
		/// </summary>
		public int Increment
		{
			get;
			set;
		}

		/// <summary>
		/// Returns null for an image button.
		/// </summary>
		public string Text
		{
			get
			{
				if (this._text == null)
					return null;
				return this._text.Text;
			}
			// A text button updates its text in place, even to null or empty; an image button
			// changes to centered text only for a non-empty value, otherwise it keeps its image.
			set
			{
				if (this._text != null)
				{
					this._text.Text = value;
					return;
				}
				else if (!string.IsNullOrEmpty(value))
				{
					this.Children.Clear();
					this._image = null;
					this._text = new TextElement(value);
					this._text.Style = new C1.Framework.Style();
					this._text.Style.HorizontalAlignment = this._text.Style.VerticalAlignment = Alignment.Center;
					this.Children.Add(this._text);
				}
			}
		}

		public Image Image
		{
			get
			{
				if (this._image == null)
					return null;
				return this._image.Image;
			}
			// An image button swaps the image in place, even to null; a text button changes to an
			// image only for a non-null value.
			set
			{
				if (this._image != null)
				{
					this._image.Image = value;
					return;
				}
				else if (value != null)
				{
					this.Children.Clear();
					this._text = null;
					this._image = new ImageElement(value);
					this._image.Style = new C1.Framework.Style();
					this._image.Style.ImageAlignment = ImageAlignment.LeftTop;
					this._image.Style.ImageScaling = ImageScaling.Clip;
					this.Children.Add(this._image);
				}
			}
		}
	}

	/// <summary>
	/// All three constructors set Round, so by default the button is drawn as an ellipse.
	/// </summary>
	internal class ShapedBrowseButton : BrowseButton
	{
		internal ShapedBrowseButton(Style style, int increment)
			: base(style, increment)
		{
			this.Round = true;
		}

		internal ShapedBrowseButton(Style style, char symbol, int increment)
			: base(style, symbol, increment)
		{
			this.Round = true;
		}

		internal ShapedBrowseButton(Style style, Image image, int increment)
			: base(style, image, increment)
		{
			this.Round = true;
		}

		public override void Layout(Graphics g)
		{
			// Buttons with no text (image buttons) measure "MM" instead.
			string text = string.IsNullOrEmpty(this.Text) ? "MM" : this.Text;
			System.Drawing.Size s = new TextElement(this.Style).Measure(g, text);
			int h = s.Height + this.Style.Padding.Height + this.Style.Border.Height + this.Style.Margins.Height;
			// Width is set together with Height and only when the height changes, which keeps the
			// button square.
			if (this.Height != h)
				this.Height = this.Width = h;
			// The image is only shrunk here, never enlarged: first to the inner height, then, if
			// still too wide, its height becomes -1 and its width is set to the inner width.
			if (this._image != null && this._image.Image != null)
			{
				if (this._image.Height > (Height - Style.Padding.Height))
				{
					this._image.Height = Height - Style.Padding.Height;
				}
				if (this._image.Width > (Width - Style.Padding.Width))
				{
					this._image.Height = -1;
					this._image.Width = Width - Style.Padding.Width;
				}
			}

			// base.Layout is not called, so BrowseButton's sizing does not run; children are laid
			// out and aligned only while dirty.
			if (this.IsDirty)
			{
				LayoutChildren(g);
				AlignChildren(g);
				this.SetDirty(false);
			}
		}

		/// <summary>
		/// Override this member to draw the element content.
		/// </summary>
		/// <param name="g">The <see cref="Graphics"/> to draw with.</param>
		/// <param name="r">The content rectangle.</param>
		public override void RenderContent(Graphics g, Rectangle r)
		{
			// The smoothing mode is saved here and restored at the end, so anti-aliasing does not
			// leak to later drawing on the same Graphics.
			System.Drawing.Drawing2D.SmoothingMode svSmoothingMode = g.SmoothingMode;
			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

			// The background fills the rectangle inside the margins; the border is drawn after a
			// further deflate by the border thickness, with an outset pen.
			r = this.RenderStyle.MarginsRtl.Deflate(r);

			if (r.Width > 0 && r.Height > 0)
			{
				Brush b = this.RenderStyle.BackBrushProvider.GetBrush(r);
				if (b != null)
				{
					if (Round)
						g.FillEllipse(b, r);
					else if (!this.Style.Corners.IsEmpty)
					{
						System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
						BuildRoundRectPath(Style, path, r, Thickness.Empty);
						g.FillPath(b, path);
					}
					else
						g.FillRectangle(b, r);
				}
			}

			r = this.Style.Border.Deflate(r);
			if (!this.Style.Border.IsEmpty && this.Style.BorderColor != Color.Transparent)
			{
				// The border uses the Hot style's color only while hot and a Hot style exists; the
				// pen width comes from the left border thickness alone.
				using (Pen p = new Pen(this.IsHot && this.Style.Hot != null ? this.Style.Hot.BorderColor : this.Style.BorderColor, this.Style.Border.Left))
				{
					p.Alignment = System.Drawing.Drawing2D.PenAlignment.Outset;
					if (Round)
						g.DrawEllipse(p, r);
					else if (!this.Style.Corners.IsEmpty)
					{
						System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
						BuildRoundRectPath(Style, path, r, Thickness.Empty);
						g.DrawPath(p, path);
					}
					else
						g.DrawRectangle(p, r);
				}
			}

			r = this.Style.Padding.Deflate(r);

			g.SmoothingMode = svSmoothingMode;
		}

		public bool Round
		{
			get;
			set;
		}
	}

	/// <summary>
	/// Carries the clicked button's Increment to BrowseButtonClick handlers.
	/// </summary>
	internal class BrowseButtonClickEventArgs : EventArgs
	{
		int _increment;

		public BrowseButtonClickEventArgs(int increment)
		{
			this._increment = increment;
		}

		public int Increment
		{
			get
			{
				return this._increment;
			}
		}
	}
}
