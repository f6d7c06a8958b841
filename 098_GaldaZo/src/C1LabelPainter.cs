/*
 * Paints a C1Label from a shared theme render state. The background and border go through the
 * inherited DrawBorder, and the text is drawn inside the label's padding and the default border
 * thickness. Enabled and disabled labels use separate borders, backgrounds and brushes. An
 * explicitly assigned BackColor switches both the background and the text to the label's own
 * colors. The remaining members tell the label which properties the painter manages and which
 * values count as their defaults.
 */
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using C1.Win.GaldaZo;

internal class C1LabelPainter : LabelPainterBase, IBorderColorProvider, IThemeCore
{
    readonly C1Label.ThemeRenderState _renderState;

    #region Private helper
    /// <summary>
    /// Starts from top-left alignment. Right-to-left controls get right-to-left direction. Trimming
    /// adds an ellipsis and LineLimit so that only whole lines are shown. Hotkey prefixes are never
    /// drawn as underlines, and AutoSize controls also measure trailing spaces.
    /// </summary>
    private static StringFormat CreateStringFormat(Control control,
                                         ContentAlignment align,
                                         bool bTrim, bool bShowCue)
    {
        StringFormat sFormat = new StringFormat();
        sFormat.Alignment = StringAlignment.Near;
        sFormat.LineAlignment = StringAlignment.Near;

        if (control.RightToLeft == RightToLeft.Yes)
        {
            sFormat.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
        }

        if (bTrim)
        {
            sFormat.Trimming = StringTrimming.EllipsisCharacter;
            sFormat.FormatFlags |= StringFormatFlags.LineLimit;
        }

        sFormat.HotkeyPrefix = HotkeyPrefix.None;

        if (control.AutoSize)
        {
            sFormat.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
        }

        return sFormat;
    }
    #endregion Private helper

    #region Construction
    /// <summary>
    /// Инициализирует новый экземпляр <see cref="C1LabelPainter"/>.
    /// </summary>
    public C1LabelPainter(C1Label.ThemeRenderState renderState)
    {
        this._renderState = renderState;
    }
    #endregion Construction

    public VisualStyle VisualStyleKind
    {
        get
        {
            return VisualStyle.Custom;
        }
    }

    public virtual void ClearStyle(object /* C1Label */ label)
    {
    }

    /// <summary>
    /// Uses an exact, case-sensitive match against ManagedProperties, which builds a new array on
    /// each call; for example "BackColor" matches but "backcolor" does not.
    /// </summary>
    public bool ContainsManagedProperty(string propertyName)
    {
        if (this.ManagedProperties != null)
        {
            foreach (string name in this.ManagedProperties)
            {
                if (name == propertyName)
                {
                    return true;
                }
            }
        }

        return false;
    }

    Color IBorderColorProvider.BorderColor
    {
        get
        {
            return Color.Empty;
        }
    }

    public void PaintBackground(C1.Win.GaldaZo.C1Label label, Graphics graphics)
    {
        // The rectangle starts at the origin and has the label's full size, matching the control's
        // own drawing surface.
        Rectangle rc = new Rectangle(Point.Empty, label.Bounds.Size);

        Brush brushBg;
        BorderAppearance borders;

        if (label.Enabled)
        {
            borders = this._renderState.DefaultBorder;
        }
        else
        {
            borders = this._renderState.DisabledBorder;
        }

        // An assigned BackColor overrides only the themed background; the border still comes from
        // the enabled or disabled choice above.
        if (label.BackColorAssigned)
        {
            brushBg = new SolidBrush(label.BackColor);
        }
        else
        {
            if (label.Enabled)
                brushBg = this._renderState.DefaultBackground.b(rc);
            else
                brushBg = this._renderState.DisabledBackground.b(rc);
        }

        // Corners from the render state is passed as the corner radius.
        this.DrawBorder(graphics, rc, brushBg, borders, this._renderState.Corners);
    }

    public void PaintText(C1.Win.GaldaZo.C1Label label, Graphics graphics)
    {
        Rectangle rcText = LabelPainterBase.PaddingHelper.Inset(label.ClientRectangle, label.Padding);
        Brush brushText;

        // An assigned BackColor also switches the text to the label's ForeColor, so both colors
        // come from the label together.
        if (label.BackColorAssigned)
        {
            brushText = new SolidBrush(label.ForeColor);
        }
        else
        {
            if (label.Enabled)
            {
                brushText = this._renderState.ForegroundBrush;
            }
            else
            {
                brushText = this._renderState.DisabledForegroundBrush;
            }
        }
        // The text rectangle is inset twice: first by the label's Padding, then by the default
        // border's thickness, even for a disabled label whose border may differ. Example: a 100x30
        // client area with padding 2 and a border of 1 leaves a 94x24 rectangle at (3,3).
        rcText = LabelPainterBase.PaddingHelper.Inset(rcText, this._renderState.DefaultBorder.BorderThickness);
        if (brushText != null)
        {
            if (label.UseCompatibleTextRendering)
            {
                using (StringFormat sFormat = StringHelper.f(label, label.TextAlign,
                        label.AutoEllipsis, label.UseMnemonic, label.KeyboardCuesVisible))
                {
                    graphics.DrawString(label.Text, label.Font,
                                         brushText, rcText, sFormat);
                }
            }
            else
            {
                // TextRenderer takes a color rather than a brush, so the brush is cast to
                // SolidBrush; the render state's foreground brushes must be solid for this path.
                TextFormatFlags flags = StringHelper.j(label, label.TextAlign,
                            label.AutoEllipsis, label.UseMnemonic, label.KeyboardCuesVisible);

                TextRenderer.DrawText(graphics, label.Text, label.Font,
                     rcText, ((SolidBrush)brushText).Color, flags);
            }
        }
    }

    public virtual bool CanPaint(Control control)
    {
        return true;
    }

    public virtual void PaintOverlay(Control control, Graphics graphics, Rectangle bounds)
    {
    }

    public bool RequiresFullRedraw
    {
        get
        {
            return false;
        }
    }

    public bool PreFilterMessage(Control control, ref Message message)
    {
        return false;
    }

    public string[] ManagedProperties
    {
        get
        {
            return new string[] { "BorderStyle",
                                    "BackColor",
                                    "ForeColor",
                                    "BorderColor" };
        }
    }

    public void ResetLabelDefaults(object label)
    {
        // Each property is assigned only when it differs, so setters run only for values that
        // actually change.
        C1Label ctl = (C1Label)label;
        if (ctl.BorderStyle != BorderStyle.None)
            ctl.BorderStyle = BorderStyle.None;
        if (ctl.BackColor != SystemColors.Control)
            ctl.BackColor = SystemColors.Control;
        if (ctl.ForeColor != SystemColors.ControlText)
            ctl.ForeColor = SystemColors.ControlText;
        if (ctl.BorderColor != Color.Empty)
            ctl.BorderColor = Color.Empty;
    }

    public bool IsDefaultValue(object /* C1.Win.GaldaZo.C1Label */ label, string propertyName, object value)
    {
        // Unknown names, including the managed "BorderColor", never count as defaults. value must
        // be of the property's type or the cast fails. For example, "BackColor" with
        // SystemColors.Control returns true.
        switch (propertyName)
        {
            case "BorderStyle":
                return ((BorderStyle)value == BorderStyle.None);
            case "BackColor":
                return ((Color)value == SystemColors.Control);
            case "ForeColor":
                return ((Color)value == SystemColors.ControlText);

            default:
                return false;
        }
    }
}
