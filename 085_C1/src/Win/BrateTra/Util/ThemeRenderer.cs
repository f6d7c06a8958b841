/*
 * Paints check box and tree glyphs, combo and push buttons, header cells and text box borders. It
 * uses visual style renderers when Application.RenderWithVisualStyles is true, and ControlPaint or
 * a plain fill otherwise. The glyph getters return a new bitmap on each call, or null when visual
 * styles are off or the part is not defined. They cache the measured glyph size in static fields,
 * so each size is measured once.
 */
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.BrateTra.Util
{
	internal static class ThemeRenderer
	{

		#region Check mark images

		/// <summary>
		/// A width of -1 marks a size that has not been measured yet. Once set, the size is reused
		/// for the rest of the process.
		/// </summary>
		private static Size s_checkSize = new Size(-1, -1);
		private static Size s_chevronSize = new Size(-1, -1);

		public static bool IsVisualStyleEnabled
		{
			get { return Application.RenderWithVisualStyles; }
		}

		/// <summary>
		/// The caller owns the returned bitmap. A GlyphEnum value other than Checked, Unchecked or
		/// Grayed gives an undrawn bitmap of the check box size.
		/// </summary>
		public static Image GetCheckBoxGlyph(GlyphEnum type)
		{
			if (IsVisualStyleEnabled)
			{
				if (s_checkSize.Width < 0)
				{
					// The 13 by 13 fallback is replaced by the size measured on a throwaway 1x1
					// bitmap, which exists only to supply a Graphics for GetGlyphSize.
					s_checkSize = new Size(13, 13);
					if (IsVisualStyleEnabled)
					{
						using (Bitmap b = new Bitmap(1, 1))
						{
							using (Graphics g = Graphics.FromImage(b))
							{
								s_checkSize = CheckBoxRenderer.GetGlyphSize(g, System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal);
							}
						}
					}
				}
				Bitmap result = new Bitmap(s_checkSize.Width, s_checkSize.Height);
				using (Graphics g = Graphics.FromImage(result))
				{
					switch (type)
					{
						case GlyphEnum.Checked:
							CheckBoxRenderer.DrawCheckBox(g, Point.Empty, System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal);
							break;
						case GlyphEnum.Unchecked:
							CheckBoxRenderer.DrawCheckBox(g, Point.Empty, System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal);
							break;
						case GlyphEnum.Grayed:
							CheckBoxRenderer.DrawCheckBox(g, Point.Empty, System.Windows.Forms.VisualStyles.CheckBoxState.MixedNormal);
							break;
						default:
							break;
					}
				}
				return result;
			}
			return null;
		}

		public static Image GetTreeGlyph(GlyphEnum type)
		{
			if (IsVisualStyleEnabled)
			{
				// Every type except Collapsed draws the opened glyph.
				System.Windows.Forms.VisualStyles.VisualStyleElement element = type == GlyphEnum.Collapsed ?
					System.Windows.Forms.VisualStyles.VisualStyleElement.TreeView.Glyph.Closed
					: System.Windows.Forms.VisualStyles.VisualStyleElement.TreeView.Glyph.Opened;
				if (System.Windows.Forms.VisualStyles.VisualStyleRenderer.IsElementDefined(element))
				{
					System.Windows.Forms.VisualStyles.VisualStyleRenderer r = new System.Windows.Forms.VisualStyles.VisualStyleRenderer(element);
					// One cached size serves both glyphs. It is taken from whichever glyph is
					// drawn first.
					if (s_chevronSize.Width < 0)
					{
						using (Bitmap b = new Bitmap(1, 1))
						{
							using (Graphics g = Graphics.FromImage(b))
							{
								Size v = r.GetPartSize(g, System.Windows.Forms.VisualStyles.ThemeSizeType.True);
								s_chevronSize = new Size(v.Width, v.Height);
							}
						}
					}
					Bitmap result = new Bitmap(s_chevronSize.Width, s_chevronSize.Height);
					using (Graphics g = Graphics.FromImage(result))
					{
						Rectangle rc = new Rectangle(Point.Empty, s_chevronSize);
						r.DrawBackground(g, rc, rc);
					}
					return result;
				}
			}
			return null;
		}

		#endregion

		/// <summary>
		/// On the themed path the button is always drawn in the Normal state, and state is not
		/// used.
		/// </summary>
		public static void DrawComboButton(Graphics g, Rectangle rc, ButtonState state)
		{
			if (IsVisualStyleEnabled && ComboBoxRenderer.IsSupported)
			{
				ComboBoxRenderer.DrawDropDownButton(g, rc, System.Windows.Forms.VisualStyles.ComboBoxState.Normal);
				return;
			}
			ControlPaint.DrawComboButton(g, rc, state);
		}

		/// <summary>
		/// On the themed path the Default state is drawn whatever state is passed.
		/// </summary>
		public static void DrawPushButton(Graphics g, Rectangle rc, ButtonState state)
		{
			if (IsVisualStyleEnabled)
			{
				ButtonRenderer.DrawButton(g, rc, System.Windows.Forms.VisualStyles.PushButtonState.Default);
				return;
			}
			ControlPaint.DrawButton(g, rc, state);
		}

		/// <summary>
		/// A negative header asks for a rotated cell, and its magnitude picks the look: 3 is
		/// pressed, 2 is hot, anything else is normal. So -3 draws a rotated pressed header.
		/// </summary>
		public static void DrawHeaderCell(Graphics g, Rectangle r, Brush brush, Border3DStyle borderStyle, int header, bool rtl)
		{
			bool rotated = false;
			if (header < 0)
			{
				rotated = true;
				header = -header;
			}

			if (IsVisualStyleEnabled)
			{
				System.Windows.Forms.VisualStyles.VisualStyleElement element;
				switch (header)
				{
					case 3: // pressed
						element = System.Windows.Forms.VisualStyles.VisualStyleElement.Header.Item.Pressed;
						break;
					case 2: // hover
						element = System.Windows.Forms.VisualStyles.VisualStyleElement.Header.Item.Hot;
						break;
					default: // normal
						element = System.Windows.Forms.VisualStyles.VisualStyleElement.Header.Item.Normal;
						break;
				}

				if (System.Windows.Forms.VisualStyles.VisualStyleRenderer.IsElementDefined(element))
				{
					System.Windows.Forms.VisualStyles.VisualStyleRenderer renderer = new System.Windows.Forms.VisualStyles.VisualStyleRenderer(element);
					if (rotated)
					{
						// The theme part is drawn into a bitmap with width and height swapped,
						// then turned a quarter turn and mirrored so it covers r. For r 20 wide
						// and 100 high, the bitmap is 100 by 20 before rotation and 20 by 100
						// after.
						using (Bitmap bitmap = new Bitmap(r.Height, r.Width))
						{
							using (Graphics gBuff = Graphics.FromImage(bitmap))
							{
								renderer.DrawBackground(gBuff, new Rectangle(0, 0, bitmap.Width, bitmap.Height));
							}
							bitmap.RotateFlip(rtl ? RotateFlipType.Rotate270FlipX : RotateFlipType.Rotate90FlipX);
							g.DrawImage(bitmap, r.Location);
						}
					}
					else
						renderer.DrawBackground(g, r, Rectangle.Truncate(g.ClipBounds));
				}
			}
			else
			{
				// Without visual styles, rotation and rtl are ignored. The brush fill happens only
				// when a brush is given, and the border is skipped for Adjust and for 0.
				if (brush != null)
					g.FillRectangle(brush, r);

				if (borderStyle != Border3DStyle.Adjust && borderStyle != 0)
					ControlPaint.DrawBorder3D(g, r, borderStyle);
			}
		}

		/// <summary>
		/// With visual styles on but the text box part undefined, nothing is drawn. Otherwise the
		/// border takes the theme's border color.
		/// </summary>
		public static void DrawTextBoxBorder(Graphics g, Rectangle rc, bool enabled)
		{
			if (IsVisualStyleEnabled)
			{
				System.Windows.Forms.VisualStyles.VisualStyleElement element = enabled ? System.Windows.Forms.VisualStyles.VisualStyleElement.TextBox.TextEdit.Normal : System.Windows.Forms.VisualStyles.VisualStyleElement.TextBox.TextEdit.Disabled;
				if (System.Windows.Forms.VisualStyles.VisualStyleRenderer.IsElementDefined(element))
				{
					System.Windows.Forms.VisualStyles.VisualStyleRenderer r = new System.Windows.Forms.VisualStyles.VisualStyleRenderer(element);
					Color c = r.GetColor(System.Windows.Forms.VisualStyles.ColorProperty.BorderColor);
					ControlPaint.DrawBorder(g, rc, c, ButtonBorderStyle.Solid);
				}
			}
			else
				ControlPaint.DrawBorder(g, rc, SystemColors.WindowFrame, ButtonBorderStyle.Solid);
		}
	}
}
