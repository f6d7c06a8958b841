namespace C1.Win.GaldaZo
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Text;
    using System.Windows.Forms;

    /// <summary>
    /// Renders C1Label using colors, borders and brushes from a theme descriptor instead of the
    /// built-in label drawing.
    /// </summary>
    internal class C1LabelThemeRenderer : GaldaZoThemeRenderer, IVsrLabel
    {
        private readonly C1Label.ThemeDescriptor md;

        public C1LabelThemeRenderer(C1Label.ThemeDescriptor themeDescriptor)
        {
            this.md = themeDescriptor;
        }

        #region IVsrLabel Members

        /// <summary>
        /// The VisualStyle of this renderer.
        /// </summary>
        public VisualStyle VisualStyle
        {
            get
            {
                // Always reports Custom, whatever descriptor it was built with.
                return VisualStyle.Custom;
            }
        }

        /// <summary>
        /// Resets the properties of the label to their information.
        /// This is called before a property is styled or when
        /// the visual style changes.
        /// </summary>
        /// <example>
        /// 	<code lang="CS">private void ResetProperties(object target)
        /// {
        ///    Label lbl = target as Label;
        /// 	if(lbl == null)
        /// 		return;
        /// 
        /// 	lbl.BorderStyle = BorderStyle.FixedSingle;
        /// 	lbl.FlatStyle = FlatStyle.Flat;
        /// }</code>
        /// </example>
        /// <seealso cref="IVsrLabel.UpdateProperties">IVsrLabel.UpdateProperties</seealso>
        public virtual void ResetProperties(object target)
        {
        }

        /// <summary>
        /// Checked whether a certain property is styleable.
        /// If your render can style a certain property, return
        /// true when it's the given propName.
        /// </summary>
        /// <param name="propName">The name of the property.</param>
        /// <returns>True if propName is styleable, false otherwise.</returns>
        /// <seealso cref="IVsrLabel.UpdateProperties">IVsrLabel.UpdateProperties</seealso>
        /// <seealso cref="IVsrLabel.PropertyHasStyleValue">IVsrLabel.PropertyHasStyleValue</seealso>
        public bool IsStyledProperty(string propName)
        {
            // StyledProperties builds a new array on every access; matching is case-sensitive
            // ordinal.
            if (this.StyledProperties != null)
            {
                foreach (string prop in this.StyledProperties)
                {
                    if (prop == propName)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        Color IVsrLabel.DefaultBorderColor
        {
            get { return Color.Empty; }
        }

        /// <summary>
        /// Draws the border and backcolor on a label.
        /// </summary>
        /// <param name="lbl">Label to draw on.</param>
        /// <param name="g">Graphics object to draw with.</param>
        /// <seealso cref="IVsrLabel.CanDrawBorder">IVsrLabel.CanDrawBorder</seealso>
        public void DrawThemedLabelBox(C1Label lbl, Graphics g)
        {
            // Drawn in client-origin coordinates using the full bounds size, so the non-client
            // area is not accounted for.
            Rectangle rect = new Rectangle(Point.Empty, lbl.Bounds.Size);

            // Setup brush and border for this label
            Brush brush;
            ThemedBorder border;

            if (lbl.Enabled)
            {
                border = this.md.DefaultBorder;
            }
            else
            {
                border = this.md.DisabledBorder;
            }

            // A user-set back color takes priority over the themed brushes in both the enabled and
            // disabled states.
            if (lbl.CustomBackColor)
            {
                brush = new SolidBrush(lbl.BackColor);
            }
            else if (lbl.Enabled)
            {
                brush = this.md.DefaultBrushHelper.GetBrush(rect);
            }
            else
            {
                brush = this.md.DisabledBrushHelper.GetBrush(rect);
            }

            // Draw using the custom border
            this.DrawThemedBox(g, rect, brush, border, this.md.Corners);
        }


        /// <summary>
        /// Alignment is always Near, whatever textAlign is passed, and mnemonics are never shown
        /// even when useMnemonic is true.
        /// </summary>
        private static StringFormat CreateStringFormat(Control ctrl, ContentAlignment textAlign, bool useEllipsis, bool useMnemonic)
        {
            StringFormat sf = new StringFormat();
            
            sf.Alignment = StringAlignment.Near;
            sf.LineAlignment = StringAlignment.Near;

            if (ctrl.RightToLeft == RightToLeft.Yes)
            {
                sf.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
            }

            if (useEllipsis)
            {
                sf.Trimming = StringTrimming.EllipsisCharacter;
                sf.FormatFlags |= StringFormatFlags.LineLimit;
            }
            sf.HotkeyPrefix = HotkeyPrefix.None;

            // Trailing spaces are measured only for auto-sized labels, so their measured width
            // includes them.
            if (ctrl.AutoSize)
            {
                sf.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
            }

            return sf;
        }

        /// <summary>
        /// Draws the text on the C1Label.
        /// </summary>
        /// <param name="lbl">Label to draw on.</param>
        /// <param name="g">Graphics object to draw with.</param>
        /// <seealso cref="IVsrLabel.IsStyledDisabledColor">IVsrLabel.IsStyledDisabledColor</seealso>
        public void DrawThemedText(C1Label lbl, Graphics g)
        {
            // Padding is removed first, then the border thickness, so text never overlaps either.
            Rectangle rect = LayoutUtil.DeflateRect(lbl.ClientRectangle, lbl.Padding);

            // Setup brush and border for this label
            Brush brush;

            if (lbl.Enabled)
            {
                brush = this.md.DefaultForeColorBrush;
                rect = LayoutUtil.DeflateRect(rect, this.md.DefaultBorder.Thickness);
            }
            else
            {
                brush = this.md.DisabledForeColorBrush;
                // The disabled state also deflates by DefaultBorder thickness, not DisabledBorder,
                // so text does not shift when the enabled state changes.
                rect = LayoutUtil.DeflateRect(rect, this.md.DefaultBorder.Thickness);
            }

            // Draw text
            if (brush != null)
            {
                // Draw using the custom font if exists or Label.font otherwise
                // Draw using the custom forecolor

                if (lbl.UseCompatibleTextRendering)
                {
                    // GDI+ text path, used when compatible text rendering is on.
                    using (StringFormat sf = Util.CreateStringFormat(lbl, lbl.TextAlign, lbl.AutoEllipsis, lbl.UseMnemonic))
                    {
                        g.DrawString(lbl.Text, lbl.Font, brush, rect, sf);
                    }
                }
                else
                {
                    TextFormatFlags flags = Util.CreateTextFormatFlags(lbl, lbl.TextAlign, lbl.AutoEllipsis, lbl.UseMnemonic);
                    // TextRenderer takes a color, so this cast requires the themed fore color
                    // brush to be a SolidBrush; any other brush type throws InvalidCastException.
                    TextRenderer.DrawText(g, lbl.Text, lbl.Font, rect, ((SolidBrush)brush).Color, flags);
                }
            }
        }

        /// <summary>
        /// Determines whether the label can be drawn on. This is showed
        /// in the designer.
        /// </summary>
        /// <param name="lbl">Label to draw on</param>
        /// <returns>true if lbl can accept draw, false otherwise</returns>
        /// <seealso cref="IVsrLabel.DrawBorder">IVsrLabel.DrawBorder</seealso>
        public virtual bool CanDrawBorder(Control lbl)
        {
            return true;
        }

        /// <summary>
        /// Draws the border of a label.
        /// </summary>
        /// <param name="lbl">Label that is being drawn on.</param>
        /// <param name="g">Graphics objects to draw with.</param>
        /// <param name="rect">The border area.</param>
        /// <seealso cref="IVsrLabel.CanDrawBorder">IVsrLabel.CanDrawBorder</seealso>
        public virtual void DrawBorder(Control lbl, Graphics g, Rectangle rect)
        {
        }

        /// <summary>
        /// Determines whether the disabledColor is themed. If these is
        /// true, then UpdateProperties will be called with ForeColor.
        /// </summary>
        /// <seealso cref="IVsrLabel.UpdateProperties">IVsrLabel.UpdateProperties</seealso>
        public bool IsStyledDisabledColor
        {
            get { return false; }
        }

        /// <summary>
        /// Draws background on Enable.
        /// </summary>
        /// <param name="lbl">Control enabled.</param>
        /// <param name="m">WM_Enable Message.</param>
        /// <seealso cref="IVsrLabel.UpdateProperties">IVsrLabel.UpdateProperties</seealso>
        public bool OnWmEnable(Control lbl, ref Message m)
        {
            return false;
        }


        /// <summary>
        /// Gets the list of properties being themed.
        /// </summary>
        /// <value>The ThemedProperties.</value>
        /// <seealso cref="IVsrLabel.SupportedStyleSetProperties">IVsrLabel.SupportedStyleSetProperties</seealso>
        public string[] StyledProperties
        {
            get
            {
                // These four names must match the cases handled in UpdateProperties and
                // PropertyHasStyleValue.
                return new String[] { "BorderStyle", "BackColor", "ForeColor", "BorderColor" };
            }
        }


        /// <summary>
        /// UpdateProperties is called when the visual style
        /// is changed to this renderer. Some properties are
        /// only styleable with certain edit models (such as
        /// IntegerEdit.BackColor).
        /// </summary>
        /// <example>
        /// <code lang="CS">private void UpdateProperties(object target)
        /// {
        /// 	Label lbl = target as Label;
        /// 	if(lbl != null)
        /// 	{ 
        /// 		if(lbl.BorderStyle != BorderStyle.None)
        /// 			lbl.BorderStyle = BorderStyle.None;
        /// 		if(lbl.BackColor != SystemColors.Control)
        /// 			lbl.BackColor = SystemColors.Control;
        /// 		if(lbl.ForeColor != SystemColors.ControlText)
        /// 			lbl.ForeColor = SystemColors.ControlText;
        /// 	}
        /// }</code>
        /// </example>
        /// <param name="target">Object that needs the properties changed.</param>
        /// <seealso cref="IVsrLabel.SupportedStyleSetProperties">IVsrLabel.SupportedStyleSetProperties</seealso>
        public void UpdateProperties(object target)
        {
            // A direct cast, so any target that is not a C1Label throws InvalidCastException.
            C1Label lbl = (C1Label)target;

            // We don't want to use the built in borders
            if (lbl.BorderStyle != BorderStyle.None)
            {
                // The built-in border is turned off because the renderer draws its own through
                // DrawThemedLabelBox.
                lbl.BorderStyle = BorderStyle.None;
            }

            // Make sure they are system colors
            if (lbl.BackColor != SystemColors.Control)
            {
                // Each property is assigned only when it differs, which avoids raising change
                // events needlessly.
                lbl.BackColor = SystemColors.Control;
            }
            if (lbl.ForeColor != SystemColors.ControlText)
            {
                lbl.ForeColor = SystemColors.ControlText;
            }

            // BorderColor is reset to Empty, but PropertyHasStyleValue has no case for it and so
            // reports false for any value.
            if (lbl.BorderColor != Color.Empty)
            {
                lbl.BorderColor = Color.Empty;
            }
        }


        /// <summary>
        /// Called when a particular property is being styled.
        /// This method should return true if the property,
        /// under the current renderer, is using desired value.
        /// </summary>
        /// <example><code lang="CS">public bool PropertyHasStyleValue(object target, string name, object value)
        /// {
        /// 	switch(name)
        /// 	{
        /// 		case "BorderStyle":
        /// 			return ((BorderStyle) value == BorderStyle.None);
        /// 		case "BackColor":
        /// 			return ((Color) value == SystemColors.Control);
        /// 		case "ForeColor":
        /// 			return ((Color) value == SystemColors.ControlText);
        /// 		default:
        /// 			return false;
        /// 	}
        /// }</code></example>
        /// <param name="target">The object that contains the properties.</param>
        /// <param name="name">The name of the property.</param>
        /// <param name="value">The value of the property.</param>
        /// <returns>A Boolean value that determines whether the property is using
        /// the desired value.</returns>
        public bool PropertyHasStyleValue(object target, string name, object value)
        {
            // Unlisted property names, and BorderColor, fall to the default and return false.
            switch (name)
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

        #endregion
    }
}
