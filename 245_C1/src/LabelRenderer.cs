/*
 * Paints a C1Label from a C1Label.ThemeStyle in two passes. PaintLabel2 fills and borders the
 * whole control through the inherited BorderRenderer.Paint. PaintLabel draws the text inside the
 * label padding and the border thickness. The enabled and disabled states read different style
 * members, and when the label's p_f is true its own BackColor and ForeColor are used instead.
 * ApplyTheme and TryGetThemeValue pin BorderStyle, BackColor and ForeColor to system defaults.
 */
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using C1.Win.GaldaZo;
using BorderStyle = System.Windows.Forms.BorderStyle;

internal class LabelRenderer : BorderRenderer, IControlRenderer, IThemeAware
{
	private readonly C1Label.ThemeStyle _style;

	/// <summary>
	/// Near/Near alignment, right-to-left direction when the control is RTL, ellipsis trimming
	/// limited to whole lines, no hotkey prefix, and trailing spaces measured for AutoSize
	/// controls.
	/// </summary>
	private static StringFormat GetTextFormat(Control ctl, ContentAlignment textAlign, bool ellipsis, bool shed)
	{
		StringFormat stringFormat = new StringFormat();
		stringFormat.Alignment = StringAlignment.Near;
		stringFormat.LineAlignment = StringAlignment.Near;
		if (ctl.RightToLeft == RightToLeft.Yes)
		{
			stringFormat.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
		}
		if (ellipsis)
		{
			stringFormat.Trimming = StringTrimming.EllipsisCharacter;
			stringFormat.FormatFlags |= StringFormatFlags.LineLimit;
		}
		stringFormat.HotkeyPrefix = HotkeyPrefix.None;
		if (ctl.AutoSize)
		{
			stringFormat.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
		}
		return stringFormat;
	}

	public LabelRenderer(C1Label.ThemeStyle painter)
	{
		_style = painter;
	}

	public VisualStyle ThemeVisualStyle
	{
		get
		{
			return VisualStyle.Custom;
		}
	}

	public virtual void RemoveTheme(object cnt)
	{
	}

	public bool IsThemeProperty(string propertyName)
	{
		if (ThemeNames != null)
		{
			string[] array = ThemeNames;
			foreach (string text in array)
			{
				if (text == propertyName)
				{
					return true;
				}
			}
		}
		return false;
	}

	Color IControlRenderer.BorderColorValue
	{
		get
		{
			return Color.Empty;
		}
	}

	public void PaintLabel2(C1Label lbl, Graphics g)
	{
		// Uses control coordinates from 0,0 over the full size; _style.p_b is passed as the corner
		// diameter.
		Rectangle rectangle = new Rectangle(Point.Empty, lbl.Bounds.Size);
		Brush brush;
		BoxStyle painter2;
		if (lbl.Enabled)
		{
			painter2 = _style.p_e;
		}
		else
		{
			painter2 = _style.p_f;
		}
		if (lbl.p_f)
		{
			brush = new SolidBrush(lbl.BackColor);
		}
		else if (lbl.Enabled)
		{
			brush = _style.p_c.m_b(rectangle);
		}
		else
		{
			brush = _style.p_d.m_b(rectangle);
		}
		Paint(g, rectangle, brush, painter2, _style.p_b);
	}

	public void PaintLabel(C1Label lbl, Graphics g)
	{
		// The text area is the client rectangle minus the label's padding, then minus the enabled
		// style's thickness. For example, a 100x30 label with padding 2 and thickness 1 on every
		// side gives (3,3,94,24).
		Rectangle rectangle = ContentLayout.InsetByPadding(lbl.ClientRectangle, lbl.Padding);
		Brush brush;
		if (lbl.p_f)
		{
			brush = new SolidBrush(lbl.ForeColor);
		}
		else if (lbl.Enabled)
		{
			brush = _style.p_g;
		}
		else
		{
			brush = _style.p_h;
		}
		rectangle = ContentLayout.InsetByPadding(rectangle, _style.p_e.Thickness);
		// Without a brush no text is drawn.
		if (brush == null)
		{
			return;
		}
		if (lbl.UseCompatibleTextRendering)
		{
			using (StringFormat format = TextHelper.CreateConfiguredStringFormat(lbl, lbl.TextAlign, lbl.AutoEllipsis, lbl.UseMnemonic, lbl.p_a))
			{
				g.DrawString(lbl.Text, lbl.Font, brush, rectangle, format);
			}
		}
		else
		{
			// TextRenderer takes a color, so the brush must be a SolidBrush on this path.
			TextFormatFlags flags = TextHelper.CreateTextBoxFormatFlags(lbl, lbl.TextAlign, lbl.AutoEllipsis, lbl.UseMnemonic, lbl.p_a);
			TextRenderer.DrawText(g, lbl.Text, lbl.Font, rectangle, ((SolidBrush)brush).Color, flags);
		}
	}

	public virtual bool IsHotControl(Control parent)
	{
		return true;
	}

	public virtual void PaintControl(Control parent, Graphics gr, Rectangle ctlRect)
	{
	}

	public bool IsControlRightToLeft
	{
		get
		{
			return false;
		}
	}

	public bool ProcessControlMessage(Control nativeCtl, ref Message m)
	{
		return false;
	}

	public string[] ThemeNames
	{
		get
		{
			return new string[4] { "BorderStyle", "BackColor", "ForeColor", "BorderColor" };
		}
	}

	/// <summary>
	/// Each property is assigned only when it differs from its system default.
	/// </summary>
	public void ApplyTheme(object cnt)
	{
		C1Label c1Label = (C1Label)cnt;
		if (c1Label.BorderStyle != BorderStyle.None)
		{
			c1Label.BorderStyle = BorderStyle.None;
		}
		if (c1Label.BackColor != SystemColors.Control)
		{
			c1Label.BackColor = SystemColors.Control;
		}
		if (c1Label.ForeColor != SystemColors.ControlText)
		{
			c1Label.ForeColor = SystemColors.ControlText;
		}
		if (c1Label.BorderColor != Color.Empty)
		{
			c1Label.BorderColor = Color.Empty;
		}
	}

	/// <summary>
	/// True when propValue already equals the themed default; BorderColor, though listed in
	/// ThemeNames, always returns false.
	/// </summary>
	public bool TryGetThemeValue(object cnt, string propertyName, object propValue)
	{
		switch (propertyName)
		{
		case "BorderStyle":
			return (BorderStyle)propValue == BorderStyle.None;
		case "BackColor":
			return (Color)propValue == SystemColors.Control;
		case "ForeColor":
			return (Color)propValue == SystemColors.ControlText;
		default:
			return false;
		}
	}
}
