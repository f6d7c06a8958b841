/*
 * Paints a C1Label from a theme descriptor: the background and border go through the base class's
 * DrawThemedBox, then the text is drawn inside the padding and border. The descriptor is set once
 * in the constructor and supplies separate borders and brushes for the enabled and disabled
 * states. UpdateProperties forces BorderStyle, BackColor, ForeColor and BorderColor back to their
 * defaults. StyledProperties, IsStyledProperty and PropertyHasStyleValue report which property
 * names and values the style controls.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.GaldaZo
{
	internal class C1LabelThemeRenderer : GaldaZoThemeRenderer, IVsrLabel, IVisualStyleRenderer
	{
		/// <summary>
		/// Provides the default and disabled borders, background brush helpers, fore-color brushes
		/// and corner size that the draw methods pick from.
		/// </summary>
		private readonly C1Label.ThemeDescriptor _themeDescriptor;

		private static StringFormat CreateStringFormat(Control ctl, ContentAlignment textAlign, bool showEllipsis, bool useMnemonic)
		{
			StringFormat stringFormat = new StringFormat();
			stringFormat.Alignment = StringAlignment.Near;
			stringFormat.LineAlignment = StringAlignment.Near;

			if (ctl.RightToLeft == RightToLeft.Yes)
				stringFormat.FormatFlags = stringFormat.FormatFlags | StringFormatFlags.DirectionRightToLeft;

			if (showEllipsis)
			{
				stringFormat.Trimming = StringTrimming.EllipsisCharacter;
				stringFormat.FormatFlags = stringFormat.FormatFlags | StringFormatFlags.LineLimit;
			}

			stringFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			if (ctl.AutoSize)
				stringFormat.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
			return stringFormat;
		}

		public C1LabelThemeRenderer(C1Label.ThemeDescriptor themeDescriptor)
		{
			_themeDescriptor = themeDescriptor;
		}

		#region IVisualStyleRenderer Members

		/// <summary>
		/// Reports Custom whatever the descriptor holds.
		/// </summary>
		public VisualStyle VisualStyle { get { return C1.Win.GaldaZo.VisualStyle.Custom; } }

		public virtual void ResetProperties(object target)
		{
		}

		/// <summary>
		/// Scans StyledProperties with an ordinal, case-sensitive string comparison; a name such as
		/// "backcolor" does not match.
		/// </summary>
		public bool IsStyledProperty(string propName)
		{
			if (StyledProperties != null)
				foreach (string s in StyledProperties)
					if (s == propName)
						return true;
			return false;
		}
		#endregion

		#region IVsrLabel
		Color IVsrLabel.DefaultBorderColor { get { return Color.Empty; } }

		/// <summary>
		/// The box starts at (0,0) with the label's size, so drawing uses the label's own
		/// coordinates; the border follows Enabled, while CustomBackColor overrides both themed
		/// fills.
		/// </summary>
		public void DrawThemedLabelBox(C1.Win.GaldaZo.C1Label lbl, Graphics g)
		{
			Rectangle rect = new Rectangle(Point.Empty, lbl.Bounds.Size);
			Brush b;
			ThemedBorder border;
			if (lbl.Enabled)
			{
				border = _themeDescriptor.DefaultBorder;
			}
			else
			{
				border = _themeDescriptor.DisabledBorder;
			}
			if( lbl.CustomBackColor)
            {
				b = new SolidBrush(lbl.BackColor);
			}
			else if (lbl.Enabled)
			{
				// The brush helper receives the box rectangle so it can size the brush to the area
				// being filled.
				b = _themeDescriptor.DefaultBrushHelper.GetBrush(rect);
			}
			else
			{
				b = _themeDescriptor.DisabledBrushHelper.GetBrush(rect);
			}
			DrawThemedBox(g, rect, b, border, _themeDescriptor.Corners);
		}

		/// <summary>
		/// The text area is the client rectangle shrunk by Padding and then by the default border
		/// thickness, even when the label is disabled; for example, a 100x20 client with Padding 2
		/// and thickness 1 gives (3,3,94,14).
		/// </summary>
		public void DrawThemedText(C1.Win.GaldaZo.C1Label lbl, Graphics g)
		{
			Rectangle clientRect = C1.Win.GaldaZo.GaldaZoThemeRenderer.LayoutUtil.DeflateRect(lbl.ClientRectangle, lbl.Padding);
			Brush b;

			// The label's own ForeColor is used only when CustomBackColor is set; otherwise the
			// colour comes from the descriptor's brushes.
			if (lbl.CustomBackColor)
			{
				b = new SolidBrush(lbl.ForeColor);
			}
			else if (lbl.Enabled)
			{
				b = _themeDescriptor.DefaultForeColorBrush;
			}
			else
			{
				b = _themeDescriptor.DisabledForeColorBrush;
			}
			clientRect = C1.Win.GaldaZo.GaldaZoThemeRenderer.LayoutUtil.DeflateRect(clientRect, _themeDescriptor.DefaultBorder.Thickness);

			// If the descriptor has no brush for the current state, no text is drawn.
			if (b != null)
			{
				// Compatible rendering draws with GDI+ DrawString; otherwise TextRenderer (GDI)
				// needs a Color, so the colour is read from the brush.
				if (lbl.UseCompatibleTextRendering)
				{
					using (StringFormat stringFormat = Util.CreateStringFormat(lbl, lbl.TextAlign, lbl.AutoEllipsis, lbl.UseMnemonic, lbl.ShowKeyboardCuesInternal))
					{
						g.DrawString(lbl.Text, lbl.Font, b, clientRect, stringFormat);
					}
				}
				else
				{
					TextFormatFlags flags = Util.CreateTextFormatFlags(lbl, lbl.TextAlign, lbl.AutoEllipsis, lbl.UseMnemonic, lbl.ShowKeyboardCuesInternal);
					TextRenderer.DrawText(g, lbl.Text, lbl.Font, clientRect, ((SolidBrush)b).Color, flags);
				}
			}

		}

		public virtual bool CanDrawBorder(Control lbl)
		{
			return true;
		}
		public virtual void DrawBorder(Control lbl, Graphics g, Rectangle rect)
		{ }
		
		public bool IsStyledDisabledColor { get { return false; } }

		public bool OnWmEnable(Control lbl, ref Message m)
		{
			return false;
		}

		public string[] StyledProperties
		{
			get { return new string[] { "BorderStyle", "BackColor", "ForeColor", "BorderColor" }; }
		}

		/// <summary>
		/// Each property is assigned only when it differs from the default, so values that already
		/// match are not set again.
		/// </summary>
		public void UpdateProperties(object target)
		{
			C1Label ctl = (C1Label)target;
			if (ctl.BorderStyle != BorderStyle.None)
				ctl.BorderStyle = BorderStyle.None;
			if (ctl.BackColor != Control.DefaultBackColor)
				ctl.BackColor = Control.DefaultBackColor;
			if (ctl.ForeColor != Control.DefaultForeColor)
				ctl.ForeColor = Control.DefaultForeColor;
			if (ctl.BorderColor != Color.Empty)
				ctl.BorderColor = Color.Empty;
		}

		/// <summary>
		/// Returns true when the value equals what UpdateProperties would force for that property;
		/// for any other name it returns false.
		/// </summary>
		public bool PropertyHasStyleValue(object target, string name, object value)
		{
			switch (name)
			{
				case "BorderStyle":
					return (BorderStyle)value == BorderStyle.None;
				case "BackColor":
					return (Color)value == Control.DefaultBackColor;
				case "ForeColor":
					return (Color)value == Control.DefaultForeColor;
				default:
					return false;
			}
		}

		#endregion
	}
}
