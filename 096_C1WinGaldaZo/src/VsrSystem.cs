/*
 * Supplies the renderers for the System visual style, one nested class per kind of control. A
 * styled control can ask each renderer which of its properties the style governs, push or reset
 * the style's values on itself, and test whether a value already equals the style's value. Base
 * provides do-nothing defaults and holds a VsdSystem descriptor plus an XpTheme that ThemeChanged
 * replaces with a fresh one; the other renderers derive from it directly or through TextBox and
 * Label. Painting uses system colors, ControlPaint, ButtonRenderer and the theme, while the static
 * DrawUtil paints a border into a control's whole window DC and draws the three-dot modal glyph.
 */
namespace C1.Win.GaldaZo
{
    #region using

    using System;
    using System.Security;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;
    using System.Windows.Forms.VisualStyles;

    using C1.Win.GaldaZo.Design;

    #endregion //using

    /// <summary>
    /// Holds no state of its own and only groups the System-style renderer classes, which the
    /// renderer interfaces reach by their nested names.
    /// </summary>
    internal class VsrSystem
    {
        /// <summary>
        /// Default renderer: no styled properties, Update and Reset do nothing, and no value counts
        /// as a style value. Derived renderers override only the parts their control needs and
        /// inherit the rest.
        /// </summary>
        internal class Base : IVisualStyleRenderer
        {
            /// <summary>
            /// Descriptor that supplies style defaults; MonthCalendar reads all of its calendar
            /// colors, fonts and sizes through it.
            /// </summary>
            protected VsdSystem Vsd
            {
                get { return _vsd; }
            }

            public VisualStyle VisualStyle
            {
                get { return VisualStyle.System; }
            }

            /// <summary>
            /// Linear search over StyledProperties with ordinal, case-sensitive string equality, so
            /// for TextBox "BackColor" matches but "backcolor" does not. When StyledProperties is
            /// null, as in Base, Toolbar and Calculator, every name gives false. Derived getters
            /// build a new array on every access, so each call allocates one.
            /// </summary>
            public bool IsStyledProperty(string propName)
            {
                if (this.StyledProperties != null)
                {
                    foreach (string prop in this.StyledProperties)
                    {
                        if (prop == propName)
                            return true;
                    }
                }

                return false;
            }

            /// <summary>
            /// Left empty so renderers with nothing to apply, such as Toolbar and Calculator, can
            /// be updated without effect.
            /// </summary>
            public virtual void UpdateProperties(object target)
            {
            }

            public virtual void ResetProperties(object target)
            {
            }

            /// <summary>
            /// False means the value is not treated as coming from the style; overrides answer per
            /// property name.
            /// </summary>
            public virtual bool PropertyHasStyleValue(object target, string name, object value)
            {
                return false;
            }

            /// <summary>
            /// Null here, not an empty array; IsStyledProperty checks for null before looping.
            /// </summary>
            public virtual string[] StyledProperties
            {
                get { return null; }
            }

            /// <summary>
            /// The old theme is disposed before the field is replaced, so its resources are
            /// released and later drawing through _xpTheme, such as the month calendar arrows, uses
            /// the new instance.
            /// </summary>
            public void ThemeChanged()
            {
                // refresh XP theme styles
                ((IDisposable)_xpTheme).Dispose();
                _xpTheme = new XpTheme(null, false);
            }

            /// <summary>
            /// Captured from VsdSystem.System when the renderer is constructed and never reassigned
            /// afterwards.
            /// </summary>
            private VsdSystem _vsd = VsdSystem.System;
            /// <summary>
            /// Protected so derived renderers draw through it; ThemeChanged is the only code here
            /// that replaces it.
            /// </summary>
            protected XpTheme _xpTheme = new XpTheme(null, false);
        }

        /// <summary>
        /// Text box renderer built from the system palette: window background, window text, gray
        /// disabled text and a frame-colored border. DropDownControl derives from it and inherits
        /// its border drawing and property handling.
        /// </summary>
        internal class TextBox : Base, IVsrTextBox
        {
            /// <summary>
            /// These four defaults are the same colors that UpdateProperties and ResetProperties
            /// write to the BackColor, ForeColor, DisabledForeColor and BorderColor properties.
            /// </summary>
            Color IVsrTextBox.DefaultBackground
            {
                get { return SystemColors.Window; }
            }

            Color IVsrTextBox.DefaultForeground
            {
                get { return SystemColors.WindowText; }
            }

            Color IVsrTextBox.DefaultDisabledForeground
            {
                get { return SystemColors.GrayText; }
            }

            Color IVsrTextBox.DefaultBorderColor
            {
                get { return SystemColors.WindowFrame; }
            }

            #region Implementation (VS-like)
            public void SetCustomBackColor(Color color)
            { }

            /// <summary>
            /// Answers true for every text box and leaves the choice to DrawBorder, which draws
            /// nothing when BorderStyle is None.
            /// </summary>
            public bool CanDrawBorder(C1TextBox tbox)
            {
                return true;
            }

            /// <summary>
            /// FixedSingle gets a one-pixel solid line in the control's BorderColor. Fixed3D gets a
            /// sunken edge: ControlPaint takes the left, top, right and bottom sides in that order,
            /// so left and top use the dark color and right and bottom use the light one.
            /// </summary>
            public void DrawBorder(C1TextBox tbox, Graphics g, Rectangle rect)
            {
                if (tbox.BorderStyle == BorderStyle.FixedSingle)
                {
                    ControlPaint.DrawBorder(g, rect, tbox.BorderColor, ButtonBorderStyle.Solid);
                }
                else if (tbox.BorderStyle == BorderStyle.Fixed3D)
                {
                    Color cColor = SystemColors.ControlDark;

                    // GetBrightness returns a lightness from 0 to 1. When the edge color's
                    // lightness is within 0.05 of the back color's, the edge would nearly vanish,
                    // so a darker shade is used instead.
                    if (Math.Abs(cColor.GetBrightness() - tbox.BackColor.GetBrightness()) < 0.05)
                    {
                        cColor = SystemColors.ControlDarkDark;
                    }

                    Color cColor1 = SystemColors.ControlLightLight;

                    // Same check for the light edge. For example, if the back color and
                    // ControlLightLight both have lightness 1.0, the difference is 0, which is
                    // below 0.05, so ControlLight is used.
                    if (Math.Abs(cColor1.GetBrightness() - tbox.BackColor.GetBrightness()) < 0.05)
                    {
                        cColor1 = SystemColors.ControlLight;
                    }

                    ControlPaint.DrawBorder(g, rect,
                        cColor,
                        1,
                        ButtonBorderStyle.Solid,
                        cColor,
                        1,
                        ButtonBorderStyle.Solid,
                        cColor1,
                        1,
                        ButtonBorderStyle.Solid,
                        cColor1,
                        1,
                        ButtonBorderStyle.Solid);
                }

            }

            /// <summary>
            /// Hover and focus changes do not alter the System look, so these four handlers are
            /// empty.
            /// </summary>
            public void MouseEnter(C1TextBox tbox)
            { }

            public void MouseLeave(C1TextBox tbox)
            { }

            public void FocusEnter(C1TextBox tbox)
            { }

            public void FocusLeave(C1TextBox tbox)
            { }
            #endregion //Implementation
            public bool IsStyledDisabledColor
            {
                get { return true; }
            }

            /// <summary>
            /// Five names; they are the same five that UpdateProperties writes and that
            /// PropertyHasStyleValue recognizes.
            /// </summary>
            public override string[] StyledProperties
            {
                get
                {
                    return new string[] 
                    { 
                        "BorderColor", 
                        "BorderStyle", 
                        "BackColor", 
                        "ForeColor",
                        "DisabledForeColor"
                    };
                }
            }

            /// <summary>
            /// Writes the style values through VsrHelper by property name, with BorderStyle set
            /// back to Fixed3D and the four colors set to their system defaults.
            /// </summary>
            public override void ResetProperties(object target)
            {
                VsrHelper.UpdateProperties(
                    target,
                    new VsrHelper.NameValue("BorderColor", SystemColors.WindowFrame),
                    new VsrHelper.NameValue("BorderStyle", BorderStyle.Fixed3D),
                    new VsrHelper.NameValue("BackColor", SystemColors.Window),
                    new VsrHelper.NameValue("ForeColor", SystemColors.WindowText),
                    new VsrHelper.NameValue("DisabledForeColor", SystemColors.GrayText)
                );
            }

            /// <summary>
            /// Requires a C1TextBox; any other target throws InvalidCastException at the cast.
            /// Nothing changes when the box's VisualStyle is Off. Otherwise each property is
            /// assigned only when it differs, so a box that already matches receives no
            /// assignments.
            /// </summary>
            public override void UpdateProperties(object target)
            {
                C1TextBox c1tb = (C1TextBox)target;
                if (c1tb.VisualStyle == VisualStyle.Off)
                    return;
                if (c1tb.BorderStyle != BorderStyle.Fixed3D)
                    c1tb.BorderStyle = BorderStyle.Fixed3D;
                if (c1tb.BackColor != SystemColors.Window)
                    c1tb.BackColor = SystemColors.Window;
                if (c1tb.ForeColor != SystemColors.WindowText)
                    c1tb.ForeColor = SystemColors.WindowText;
                if (c1tb.DisabledForeColor != SystemColors.GrayText)
                    c1tb.DisabledForeColor = SystemColors.GrayText;
                if (c1tb.BorderColor != SystemColors.WindowFrame)
                    c1tb.BorderColor = SystemColors.WindowFrame;
            }

            /// <summary>
            /// The value is unboxed to the type expected for the name, so a wrongly typed value
            /// throws InvalidCastException and a null one throws NullReferenceException. Color
            /// equality also compares the color's known-color identity, so a color built with
            /// FromArgb that has the same ARGB as SystemColors.Window still returns false.
            /// </summary>
            public override bool PropertyHasStyleValue(object target, string name, object value)
            {
                switch (name)
                {
                    case "BorderStyle":
                        return (BorderStyle)value == BorderStyle.Fixed3D;
                    case "BackColor":
                        return (Color)value == SystemColors.Window;
                    case "ForeColor":
                        return (Color)value == SystemColors.WindowText;
                    case "DisabledForeColor":
                        return (Color)value == SystemColors.GrayText;
                    case "BorderColor":
                        return (Color)value == SystemColors.WindowFrame;
                    default:
                        return false;
                }
            }

            /// <summary>
            /// Result is cleared and true returned so the caller treats the enable message as
            /// already handled.
            /// </summary>
            public bool OnWmEnable(C1TextBox tbox, ref Message m)
            {
                m.Result = IntPtr.Zero;
                return true; // message was processed
            }
        }

        /// <summary>
        /// Adds button painting to the text box renderer; the borders, default colors and styled
        /// properties all come from TextBox.
        /// </summary>
        internal class DropDownControl : TextBox, IVsrDropDownControl
        {
            /// <summary>
            /// Returns the user-supplied image for a button kind, or null for None or any other
            /// value. A null result makes DrawButton fall back to a drawn glyph.
            /// </summary>
            internal static Image GetButtonImage(C1DropDownControl c1dd, DropDownButton btn)
            {
                switch (btn)
                {
                    case DropDownButton.SpinUp: return c1dd.ButtonImages.UpImage;
                    case DropDownButton.SpinDown: return c1dd.ButtonImages.DownImage;
                    case DropDownButton.DropDown: return c1dd.ButtonImages.DropImage;
                    case DropDownButton.Modal: return c1dd.ButtonImages.ModalImage;
                    case DropDownButton.Custom: return c1dd.ButtonImages.CustomImage;
                }

                return null;
            }

            /// <summary>
            /// Paints one button in three layers: a themed push-button face, then a border, then an
            /// image or glyph. It works inside a temporary clip and puts the caller's clip back at
            /// the end.
            /// </summary>
            private void DrawButton(C1DropDownControl c1dd, DropDownButton btn,
                Graphics g, Rectangle rc, bool hot, bool pressed)
            {
                // Glyph colors: ControlText arrows with a transparent shadow, so the shared Office
                // 2007 glyph helpers draw without a visible shadow.
                VsdOffice2007.BtnColors btnColors = new VsdOffice2007.BtnColors();
                btnColors.ArrowShadow = Color.Transparent;
                btnColors.Arrow = SystemColors.ControlText;

                // Hot is tested first, so a button that is both hot and pressed gets the hot
                // border color. Each state uses its own fixed RGB color, and ControlDark is used
                // otherwise.
                Color borderColor = SystemColors.ControlDark;
                if (hot)
                {
                    borderColor = Color.FromArgb(60, 127, 177);
                }
                else if (pressed)
                {
                    borderColor = Color.FromArgb(44, 98, 139);
                }

                // The button state follows the same priority, with hot winning over pressed.
                PushButtonState state = PushButtonState.Normal;

                if (hot)
                {
                    state = PushButtonState.Hot;
                }
                else if (pressed)
                {
                    state = PushButtonState.Pressed;
                }

                // Saved so the clip changed below can be restored once the button is painted.
                Region oldClip = g.Clip;

                Rectangle rect = rc;
                // The themed face is drawn 4 pixels larger on every side. For a button rectangle
                // at (100,2) of size 16x20, the face covers (96,-2) at size 24x28, so its own
                // edges fall outside the clip and only the face shows inside the button.
                rect.Inflate(4, 4);

                Rectangle r = rc;
                // ControlPaint.DrawBorder puts the right and bottom edges on the last pixel of its
                // rectangle. Shrinking r by one pixel keeps the border drawn on r inside the clip
                // region built from r.
                --r.Width; --r.Height;  // clip area should go beyond border
                g.Clip = new Region(r);

                ButtonRenderer.DrawButton(g, rect, false, state);

                // Under Aero the button gets a one-pixel outline in the state color. Otherwise its
                // border follows the control's own border style.
                if (XpTheme.IsAero)
                    ControlPaint.DrawBorder(g, r, borderColor, ButtonBorderStyle.Solid);
                else
                {
                    if (c1dd.BorderStyle == BorderStyle.FixedSingle)
                    {
                        ControlPaint.DrawBorder(g, r, c1dd.BorderColor, ButtonBorderStyle.Solid);
                    }
                    else if (c1dd.BorderStyle == BorderStyle.Fixed3D)
                    {
                        // Same closeness-of-lightness rule as TextBox.DrawBorder, but the sides
                        // are swapped for a raised look: light on the left and top, and dark at
                        // two pixels on the right and bottom.
                        Color cColor = SystemColors.ControlDark;
                        if (Math.Abs(cColor.GetBrightness() - c1dd.BackColor.GetBrightness()) < 0.05)
                        {
                            cColor = SystemColors.ControlDarkDark;
                        }

                        Color cColor1 = SystemColors.ControlLightLight;
                        if (Math.Abs(cColor1.GetBrightness() - c1dd.BackColor.GetBrightness()) < 0.05)
                        {
                            cColor1 = SystemColors.ControlLight;
                        }

                        ControlPaint.DrawBorder(g, r,
                            cColor1,
                            1,
                            ButtonBorderStyle.Solid,
                            cColor1,
                            1,
                            ButtonBorderStyle.Solid,
                            cColor,
                            2,
                            ButtonBorderStyle.Solid,
                            cColor,
                            2,
                            ButtonBorderStyle.Solid);
                    }
                }

                // A user image takes precedence over any glyph. Without one, the glyph depends on
                // the button and the up-down alignment: SpinUp draws an up arrow when the buttons
                // are right-aligned and a plus sign otherwise, while SpinDown draws a down arrow
                // or a minus sign. A Custom button with no image gets no glyph.
                Image img = GetButtonImage(c1dd, btn);

                if (img != null)
                    VsrOffice2007.DrawUtil.DrawImage(g, img, rc, c1dd.Enabled, false);
                else if (btn == DropDownButton.DropDown || (btn == DropDownButton.SpinDown && c1dd.UpDownButtonAlignment == UpDownAlignment.RightAlignment))
                    VsrOffice2007.DrawUtil.DrawDownArrow(g, rc, btnColors, false);
                else if (btn == DropDownButton.SpinUp && c1dd.UpDownButtonAlignment == UpDownAlignment.RightAlignment)
                    VsrOffice2007.DrawUtil.DrawUpArrow(g, rc, btnColors, false);
                else if (btn == DropDownButton.Modal)
                    VsrOffice2007.DrawUtil.DrawModalDots(g, rc, btnColors, false);
                else if (btn == DropDownButton.SpinUp && c1dd.UpDownButtonAlignment != UpDownAlignment.RightAlignment)
                    VsrOffice2007.DrawUtil.DrawPlus(g, rc, btnColors, false);
                else if (btn == DropDownButton.SpinDown && c1dd.UpDownButtonAlignment != UpDownAlignment.RightAlignment)
                    VsrOffice2007.DrawUtil.DrawMinus(g, rc, btnColors, false);

                // Restores the clip saved at entry, so the next button and the caller draw
                // unclipped.
                g.Clip = oldClip;
            }

            #region IVsrDropDownControl
            /// <summary>
            /// The renderer paints the buttons itself, does not ask for a repaint when the
            /// drop-down closes, and InterButtonGap reports zero pixels between buttons.
            /// </summary>
            public bool CanDrawButtons
            {
                get { return true; }
            }

            public bool RedrawButtonsOnDropDownClosed
            {
                get { return false; }
            }

            /// <summary>
            /// Collects only the buttons the control shows, in a fixed order: spin up, spin down,
            /// drop-down, modal, custom. Hover and push state comes from the control's button-state
            /// flags, and the drop-down button also counts as pressed for as long as its list is
            /// open. Each collected button is then painted through DrawButton.
            /// </summary>
            public void DrawButtons(C1DropDownControl c1dd, Graphics g,
                Rectangle upBtnRc, Rectangle downBtnRc,
                Rectangle comboBtnRc, Rectangle modalBtnRc, Rectangle customBtnRc)
            {
                List<BtnDesc> btns = new List<BtnDesc>();

                if (c1dd.ShowUpDownButtons)
                {
                    btns.Add(new BtnDesc(DropDownButton.SpinUp, upBtnRc,
                        c1dd.TestButtonStateAny(ButtonStateFlags.UpHovered),
                        c1dd.TestButtonStateAny(ButtonStateFlags.UpPushed)));

                    btns.Add(new BtnDesc(DropDownButton.SpinDown, downBtnRc,
                        c1dd.TestButtonStateAny(ButtonStateFlags.DownHovered),
                        c1dd.TestButtonStateAny(ButtonStateFlags.DownPushed)));
                }

                if (c1dd.ShowDropDownButton)
                {
                    btns.Add(new BtnDesc(DropDownButton.DropDown, comboBtnRc,
                        c1dd.TestButtonStateAny(ButtonStateFlags.ComboHovered),
                        c1dd.TestButtonStateAny(ButtonStateFlags.ComboPushed) || c1dd.DroppedDown));
                }

                if (c1dd.ShowModalButton)
                {
                    btns.Add(new BtnDesc(DropDownButton.Modal, modalBtnRc,
                        c1dd.TestButtonStateAny(ButtonStateFlags.ModalHovered),
                        c1dd.TestButtonStateAny(ButtonStateFlags.ModalPushed)));
                }

                if (c1dd.ShowCustomButton)
                {
                    btns.Add(new BtnDesc(DropDownButton.Custom, customBtnRc,
                        c1dd.TestButtonStateAny(ButtonStateFlags.CustomHovered),
                        c1dd.TestButtonStateAny(ButtonStateFlags.CustomPushed)));
                }

                foreach (BtnDesc btn in btns)
                {
                    // Descriptors with no button kind are skipped instead of painted.
                    if (btn.Btn == DropDownButton.None)
                        continue;

                    DrawButton(c1dd, btn.Btn, g, btn.Rc, btn.Hot, btn.Pressed);
                }
            }

            public int InterButtonGap
            {
                get { return 0; }
            }
            #endregion //IVsrDropDownControl

            public enum DropDownButton
            {
                None,
                SpinUp,
                SpinDown,
                DropDown,
                Modal,
                Custom
            }

            /// <summary>
            /// Value type carrying one button's kind, bounds and state; the rectangle is copied in,
            /// so later changes to the caller's rectangle do not affect it.
            /// </summary>
            private struct BtnDesc
            {
                public DropDownButton Btn;
                public Rectangle Rc;
                public bool Hot;
                public bool Pressed;

                public BtnDesc(DropDownButton btn, Rectangle rc, bool hot, bool pressed)
                {
                    Btn = btn;
                    Rc = rc;
                    Hot = hot;
                    Pressed = pressed;
                }
            }
        }

        /// <summary>
        /// Navigator renderer that clears the border style and colors, turns on ColorWhenHover, and
        /// paints Fixed3D borders in the window DC.
        /// </summary>
        internal class DbNavigator : Base, IVsrDbNavigator
        {
            /// <summary>
            /// Passes the four values to VsrHelper by name; BackColor and ForeColor are set to
            /// Color.Empty, not to a system color.
            /// </summary>
            public override void UpdateProperties(object target)
            {
                VsrHelper.UpdateProperties(target,
                    new VsrHelper.NameValue("BorderStyle", BorderStyle.None),
                    new VsrHelper.NameValue("ColorWhenHover", true),
                    new VsrHelper.NameValue("BackColor", Color.Empty),
                    new VsrHelper.NameValue("ForeColor", Color.Empty));
            }

            public override string[] StyledProperties
            {
                get
                {
                    return new string[] 
                    { 
                        "BorderStyle", 
                        "ColorWhenHover",
                        "BackColor",
                        "ForeColor"
                    };
                }
            }

            /// <summary>
            /// For BackColor and ForeColor the passed value is ignored: the target, which must be a
            /// C1DbNavigator, is read and its current color compared with Control or ControlText.
            /// BorderStyle and ColorWhenHover unbox the passed value.
            /// </summary>
            public override bool PropertyHasStyleValue(object target, string name, object value)
            {
                switch (name)
                {
                    case "BorderStyle":
                        return (BorderStyle)value == BorderStyle.None;
                    case "ColorWhenHover":
                        return (bool)value == true;
                    case "BackColor":
                        return ((C1DbNavigator)target).BackColor == SystemColors.Control;
                    case "ForeColor":
                        return ((C1DbNavigator)target).ForeColor == SystemColors.ControlText;
                    default:
                        return false;
                }
            }

            /// <summary>
            /// Inside VsrSystem the name DrawUtil resolves to the nested helper below. The call
            /// uses the navigator's own XpTheme, not this renderer's _xpTheme.
            /// </summary>
            public void DrawBorder(C1DbNavigator dbnav)
            {
                DrawUtil.DrawBorder(dbnav, dbnav.BorderStyle, dbnav.XpTheme);
            }

            public Padding TextboxPadding
            {
                get { return new Padding(0, 0, 0, 0); }
            }
        }

        /// <summary>
        /// Toolbar renderer that leaves painting to the standard toolbar: not owner-drawn, no extra
        /// width, and an empty DrawButton.
        /// </summary>
        internal class Toolbar : Base, IVsrToolBar
        {
            public bool IsOwnerDraw
            {
                get { return false; }
            }

            public int AdditionalWidth
            {
                get { return 0; }
            }

            public void DrawButton(Graphics g, ToolBarButton btn, bool hot, bool pressed)
            {
            }
        }

        /// <summary>
        /// Label renderer with no default border color and no styled disabled color. Enable
        /// messages are reported as not handled, and DrawThemedText draws nothing.
        /// </summary>
        internal class Label : Base, IVsrLabel
        {
            Color IVsrLabel.DefaultBorderColor
            {
                get { return Color.Empty; }
            }

            public void DrawThemedText(C1Label lbl, Graphics g)
            {
            }

            /// <summary>
            /// Only FixedSingle counts as drawable here, although DrawBorder itself draws a solid
            /// line for any style other than None. CheckBox overrides both.
            /// </summary>
            public virtual bool CanDrawBorder(Control lbl)
            {
                return ((C1Label)lbl).BorderStyle == BorderStyle.FixedSingle;
            }

            public virtual void DrawBorder(Control lbl, Graphics g, Rectangle rect)
            {
                if (((C1Label)lbl).BorderStyle != BorderStyle.None)
                {
                    ControlPaint.DrawBorder(g, rect,
                        ((C1Label)lbl).BorderColor,
                        ButtonBorderStyle.Solid);
                }
            }

            public bool IsStyledDisabledColor
            {
                get { return false; }
            }

            public bool OnWmEnable(Control lbl, ref Message m)
            {
                return false;
            }

            public override string[] StyledProperties
            {
                get
                {
                    return new string[] 
                    { 
                        "BorderStyle", 
                        "BackColor", 
                        "ForeColor",
                        "BorderColor"
                    };
                }
            }

            /// <summary>
            /// BackColor, ForeColor and BorderColor are written as Color.Empty and BorderStyle as
            /// None. PropertyHasStyleValue, however, compares colors with Control and ControlText,
            /// and names it does not handle, such as BorderColor, return false.
            /// </summary>
            public override void UpdateProperties(object target)
            {
                VsrHelper.UpdateProperties(target,
                    new VsrHelper.NameValue("BackColor", Color.Empty),
                    new VsrHelper.NameValue("ForeColor", Color.Empty),
                    new VsrHelper.NameValue("BorderStyle", BorderStyle.None),
                    new VsrHelper.NameValue("BorderColor", Color.Empty));
            }

            public override bool PropertyHasStyleValue(object target, string name, object value)
            {
                switch (name)
                {
                    case "BorderStyle":
                        return (BorderStyle)value == BorderStyle.None;
                    case "BackColor":
                        return (Color)value == SystemColors.Control;
                    case "ForeColor":
                        return (Color)value == SystemColors.ControlText;
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// Checkbox renderer built on Label: the check glyph is not styled, but borders and Padding
        /// are. UpdateProperties sets values directly instead of going through VsrHelper.
        /// </summary>
        internal class CheckBox : Label, IVsrCheckBox
        {
            public bool StyledButtons { get { return false; } }

            public void DrawButton(Graphics g, ButtonBase btn, bool hot, CheckState state, IVsrButton btnRenderer)
            { }

            /// <summary>
            /// Any style other than None can be drawn; DrawBorder uses a solid line for FixedSingle
            /// and an outset edge for every other style.
            /// </summary>
            public override bool CanDrawBorder(Control lbl)
            {
                return ((C1CheckBox)lbl).BorderStyle != BorderStyle.None;
            }

            public override void DrawBorder(Control lbl, Graphics g, Rectangle rect)
            {
                ButtonBorderStyle bbs = ((C1CheckBox)lbl).BorderStyle == BorderStyle.FixedSingle ?
                    ButtonBorderStyle.Solid : ButtonBorderStyle.Outset;
                if (((C1CheckBox)lbl).BorderStyle != BorderStyle.None)
                {
                    ControlPaint.DrawBorder(g, rect,
                        ((C1CheckBox)lbl).BorderColor,
                        bbs);
                }
            }

            public override string[] StyledProperties
            {
                get
                {
                    return new string[] 
                    { 
                        "BorderStyle", 
                        "BackColor", 
                        "ForeColor",
                        "BorderColor",
                        "Padding"
                    };
                }
            }

            /// <summary>
            /// Each property is assigned only when it differs. Padding.All returns -1 when the four
            /// sides differ, so a padding of (0,0,0,2) gives -1, which is not 0, and is reset to
            /// all zeros just like a padding of 3.
            /// </summary>
            public override void UpdateProperties(object target)
            {
                C1CheckBox lbl = (C1CheckBox)target;
                if (lbl.BorderStyle != BorderStyle.None)
                    lbl.BorderStyle = BorderStyle.None;
                if (lbl.BackColor != SystemColors.Control)
                    lbl.BackColor = SystemColors.Control;
                if (lbl.ForeColor != SystemColors.ControlText)
                    lbl.ForeColor = SystemColors.ControlText;
                if (lbl.BorderColor != Color.Empty)
                    lbl.BorderColor = Color.Empty;
                if (lbl.Padding.All != 0)
                {
                    lbl.Padding = new Padding();
                }
            }

            /// <summary>
            /// Padding counts as the style value only when all four sides are zero, since All
            /// returns -1 for mixed sides and the side value for equal ones.
            /// </summary>
            public override bool PropertyHasStyleValue(object target, string name, object value)
            {
                switch (name)
                {
                    case "BorderStyle":
                        return (BorderStyle)value == BorderStyle.None;
                    case "BackColor":
                        return (Color)value == SystemColors.Control;
                    case "ForeColor":
                        return (Color)value == SystemColors.ControlText;
                    case "Padding":
                        return ((Padding)value).All == 0;
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// Button renderer that clears the colors to Color.Empty and turns on
        /// UseVisualStyleBackColor; ResetProperties and UpdateProperties write the same three
        /// values.
        /// </summary>
        internal class StyledButton : Base, IVsrButton
        {
            public override void ResetProperties(object target)
            {
                VsrHelper.UpdateProperties(target,
                    new VsrHelper.NameValue("BackColor", Color.Empty),
                    new VsrHelper.NameValue("ForeColor", Color.Empty),
                    new VsrHelper.NameValue("UseVisualStyleBackColor", true));
            }

            public override void UpdateProperties(object target)
            {
                VsrHelper.UpdateProperties(target,
                    new VsrHelper.NameValue("BackColor", Color.Empty),
                    new VsrHelper.NameValue("ForeColor", Color.Empty),
                    new VsrHelper.NameValue("UseVisualStyleBackColor", true));
            }

            public override string[] StyledProperties
            {
                get
                {
                    return new string[] 
                    { 
                        "BackColor", 
                        "ForeColor", 
                        "UseVisualStyleBackColor" 
                    };
                }
            }

            /// <summary>
            /// The passed value is ignored: the target, which must be a Windows Forms Button, is
            /// read and its current colors compared with Control and ControlText, and its
            /// UseVisualStyleBackColor checked for true.
            /// </summary>
            public override bool PropertyHasStyleValue(object target, string name, object value)
            {
                switch (name)
                {
                    case "BackColor":
                        return ((Button)target).BackColor == SystemColors.Control;
                    case "ForeColor":
                        return ((Button)target).ForeColor == SystemColors.ControlText;
                    case "UseVisualStyleBackColor":
                        return ((Button)target).UseVisualStyleBackColor == true;
                    default:
                        return false;
                }
            }

            public bool IsOwnerDraw { get { return false; } }

            public void DrawButton(Graphics g, ButtonBase btn, bool hot, bool pressed)
            {
            }

            /// <summary>
            /// Draws the split part of a split button: a vertical ControlDark separator line and an
            /// optional unscaled image. The hot, pressed and enabled flags do not change the
            /// result.
            /// </summary>
            public void DrawDropDownPortion(Graphics g, Image img,
                Rectangle dropDownBounds, bool buttonHot, bool dropDownHot, bool pressed,
                bool enabled, bool rightToLeft)
            {
                // Works on a copy of the bounds shrunk by 2 on every side. Bounds (80,0,20,24)
                // become (82,2,16,20), so the separator sits at x=80 for left-to-right layout,
                // x=96 for right-to-left, and runs from y=4 to y=19.
                dropDownBounds.Inflate(-2, -2);

                int splitterX = rightToLeft ? (dropDownBounds.Right - 2) : (dropDownBounds.Left - 2);
                using (Pen p = new Pen(SystemColors.ControlDark))
                {
                    g.DrawLine(p,
                        new Point(splitterX, dropDownBounds.Top + 2),
                        new Point(splitterX, dropDownBounds.Bottom - 3));
                }

                // The image's top-left corner is placed at the center of the shrunken bounds
                // shifted by (-4,-2); in the example above that is (86,10).
                if (img != null)
                {
                    g.DrawImageUnscaled(img,
                        dropDownBounds.Left + dropDownBounds.Width / 2 - 4,
                        dropDownBounds.Top + dropDownBounds.Height / 2 - 2);
                }
            }

            /// <summary>
            /// Fixed width in pixels reported for the drop-down part of a split button.
            /// </summary>
            public int DropDownButtonWidth
            {
                get { return 20; }
            }
        }

        /// <summary>
        /// Calendar renderer whose values all come from the descriptor's MonthCalendarProperties,
        /// read again on every call.
        /// </summary>
        internal class MonthCalendar : Base, IVsrMonthCalendar
        {
            /// <summary>
            /// Requires a DateEditMonthCalendar. All assignments sit between SuspendAllLayout and
            /// ResumeAllLayout so they are applied as one batch. Font is assigned only when the
            /// reference differs; Font does not overload ==, so the comparison is by reference.
            /// </summary>
            public override void UpdateProperties(object target)
            {
                DateEditMonthCalendar c1mc = (DateEditMonthCalendar)target;

                VisualStyleDescriptor.MonthCalendarProps mcProps = this.Vsd.MonthCalendarProperties;

                c1mc.SuspendAllLayout();

                c1mc.BackColor = mcProps.Background;
                c1mc.ForeColor = mcProps.Foreground;
                c1mc.TitleFont = mcProps.TitleFont;
                c1mc.DayNamesFont = mcProps.DayNamesFont;
                if (c1mc.Font != mcProps.DaysFont)
                    c1mc.Font = mcProps.DaysFont;
                c1mc.LineColor = mcProps.LineColor;
                c1mc.SelectionBackColor = mcProps.SelectedBackground;
                c1mc.SelectionForeColor = mcProps.SelectedForeground;
                c1mc.TitleBackColor = mcProps.TitleBackColor;
                c1mc.TitleForeColor = mcProps.TitleForeColor;
                c1mc.TodayBorderColor = mcProps.TodayBorder;
                c1mc.ArrowColor = mcProps.ArrowColor;
                c1mc.TrailingForeColor = mcProps.OtherMonthForeground;
                c1mc.DayNamesColor = mcProps.DayNamesColor;
                c1mc.TitleHeight = mcProps.TitleHeight;
                c1mc.DayNameLength = mcProps.DayNameLength;

                c1mc.ResumeAllLayout(false);
            }

            /// <summary>
            /// Goes through VsrHelper by name for twelve properties; Font, LineColor, ArrowColor
            /// and DayNameLength are not part of this list, though UpdateProperties sets them.
            /// </summary>
            public override void ResetProperties(object target)
            {
                DateEditMonthCalendar c1mc = (DateEditMonthCalendar)target;

                VisualStyleDescriptor.MonthCalendarProps mcProps = this.Vsd.MonthCalendarProperties;

                c1mc.SuspendAllLayout();

                VsrHelper.UpdateProperties(target,
                    new VsrHelper.NameValue("BackColor", mcProps.Background),
                    new VsrHelper.NameValue("ForeColor", mcProps.Foreground),
                    new VsrHelper.NameValue("TitleFont", mcProps.TitleFont),
                    new VsrHelper.NameValue("DayNamesFont", mcProps.DayNamesFont),
                    new VsrHelper.NameValue("SelectionBackColor", mcProps.SelectedBackground),
                    new VsrHelper.NameValue("SelectionForeColor", mcProps.SelectedForeground),
                    new VsrHelper.NameValue("TitleBackColor", mcProps.TitleBackColor),
                    new VsrHelper.NameValue("TitleForeColor", mcProps.TitleForeColor),
                    new VsrHelper.NameValue("TodayBorderColor", mcProps.TodayBorder),
                    new VsrHelper.NameValue("TrailingForeColor", mcProps.OtherMonthForeground),
                    new VsrHelper.NameValue("DayNamesColor", mcProps.DayNamesColor),
                    new VsrHelper.NameValue("TitleHeight", mcProps.TitleHeight)
                );

                c1mc.ResumeAllLayout(false);
            }

            #region IVsrMonthCalendar

            /// <summary>
            /// Interface defaults mirror the descriptor values, except that ArrowColor is
            /// Color.Empty, ArrowOnCaption is true and PageByOneMonth is false regardless of the
            /// descriptor.
            /// </summary>
            Color IVsrMonthCalendar.DefaultBackground
            {
                get { return this.Vsd.MonthCalendarProperties.Background; }
            }

            Color IVsrMonthCalendar.DefaultForeground
            {
                get { return this.Vsd.MonthCalendarProperties.Foreground; }
            }

            Color IVsrMonthCalendar.DefaultTitleBackColor
            {
                get { return this.Vsd.MonthCalendarProperties.TitleBackColor; }
            }

            Color IVsrMonthCalendar.DefaultTitleForeColor
            {
                get { return this.Vsd.MonthCalendarProperties.TitleForeColor; }
            }

            Font IVsrMonthCalendar.DefaultTitleFont
            {
                get { return this.Vsd.MonthCalendarProperties.TitleFont; }
            }

            Font IVsrMonthCalendar.DefaultDayNamesFont
            {
                get { return this.Vsd.MonthCalendarProperties.DayNamesFont; }
            }

            Font IVsrMonthCalendar.DefaultDaysFont
            {
                get { return this.Vsd.MonthCalendarProperties.DaysFont; }
            }

            Color IVsrMonthCalendar.DefaultLineColor
            {
                get { return this.Vsd.MonthCalendarProperties.LineColor; }
            }

            Color IVsrMonthCalendar.DefaultOtherMonthForeground
            {
                get { return this.Vsd.MonthCalendarProperties.OtherMonthForeground; }
            }

            Color IVsrMonthCalendar.DefaultSelectedBackground
            {
                get { return this.Vsd.MonthCalendarProperties.SelectedBackground; }
            }

            Color IVsrMonthCalendar.DefaultSelectedForeground
            {
                get { return this.Vsd.MonthCalendarProperties.SelectedForeground; }
            }

            Color IVsrMonthCalendar.DefaultTodayBorder
            {
                get { return this.Vsd.MonthCalendarProperties.TodayBorder; }
            }

            Color IVsrMonthCalendar.DefaultArrowColor
            {
                get { return Color.Empty; }
            }

            Color IVsrMonthCalendar.DefaultDayNamesColor
            {
                get { return this.Vsd.MonthCalendarProperties.DayNamesColor; }
            }

            int IVsrMonthCalendar.DefaultDayNameLength
            {
                get { return this.Vsd.MonthCalendarProperties.DayNameLength; }
            }

            int IVsrMonthCalendar.DefaultTitleHeight
            {
                get { return this.Vsd.MonthCalendarProperties.TitleHeight; }
            }

            bool IVsrMonthCalendar.DefaultArrowOnCaption
            {
                get { return true; }
            }

            bool IVsrMonthCalendar.DefaultPageByOneMonth
            {
                get { return false; }
            }

            /// <summary>
            /// Fifteen property names of the calendar control; several map to descriptor fields
            /// with other names, for example Font to DaysFont and TrailingForeColor to
            /// OtherMonthForeground.
            /// </summary>
            public override string[] StyledProperties
            {
                get
                {
                    return new string[] 
                    { 
                        "BackColor",
                        "ForeColor",
                        "TitleBackColor",
                        "TitleForeColor",
                        "TitleFont",
                        "TitleHeight",
                        "DayNamesFont",
                        "Font",
                        "LineColor",
                        "SelectionBackColor",
                        "SelectionForeColor",
                        "TodayBorderColor",
                        "TrailingForeColor",
                        "DayNamesColor",
                        "DayNameLength"
                    };
                }
            }

            /// <summary>
            /// Fonts are compared by reference, so a new Font equal in family and size to TitleFont
            /// still returns false. Colors follow Color equality, and ints compare by value.
            /// </summary>
            public override bool PropertyHasStyleValue(object target, string name, object value)
            {
                switch (name)
                {
                    case "BackColor":
                        return (Color)value == this.Vsd.MonthCalendarProperties.Background;
                    case "ForeColor":
                        return (Color)value == this.Vsd.MonthCalendarProperties.Foreground;
                    case "TitleBackColor":
                        return (Color)value == this.Vsd.MonthCalendarProperties.TitleBackColor;
                    case "TitleForeColor":
                        return (Color)value == this.Vsd.MonthCalendarProperties.TitleForeColor;
                    case "TitleFont":
                        return (Font)value == this.Vsd.MonthCalendarProperties.TitleFont;
                    case "TitleHeight":
                        return (int)value == this.Vsd.MonthCalendarProperties.TitleHeight;
                    case "DayNamesFont":
                        return (Font)value == this.Vsd.MonthCalendarProperties.DayNamesFont;
                    case "DayNameLength":
                        return (int)value == this.Vsd.MonthCalendarProperties.DayNameLength;
                    case "Font":
                        return (Font)value == this.Vsd.MonthCalendarProperties.DaysFont;
                    case "LineColor":
                        return (Color)value == this.Vsd.MonthCalendarProperties.LineColor;
                    case "SelectionBackColor":
                        return (Color)value == this.Vsd.MonthCalendarProperties.SelectedBackground;
                    case "SelectionForeColor":
                        return (Color)value == this.Vsd.MonthCalendarProperties.SelectedForeground;
                    case "TodayBorderColor":
                        return (Color)value == this.Vsd.MonthCalendarProperties.TodayBorder;
                    case "ArrowColor":
                        return (Color)value == this.Vsd.MonthCalendarProperties.ArrowColor;
                    case "TrailingForeColor":
                        return (Color)value == this.Vsd.MonthCalendarProperties.OtherMonthForeground;
                    case "DayNamesColor":
                        return (Color)value == this.Vsd.MonthCalendarProperties.DayNamesColor;
                   default:
                        return false;
                }
            }

            /// <summary>
            /// Paints into the given image through a Graphics from Graphics.FromImage, which is
            /// disposed afterwards; an image with an indexed pixel format makes FromImage throw.
            /// Drawing goes through _xpTheme, so it reflects the last ThemeChanged.
            /// </summary>
            public void DrawLeftArrow(Image image, Rectangle rect,
                bool pressed, bool enabled)
            {
                using (Graphics g = Graphics.FromImage(image))
                {
                    _xpTheme.DrawScrollLeftArrowButton(g, rect,
                        GetArrowState(pressed, enabled), true);
                }
            }

            public void DrawRightArrow(Image image, Rectangle rect,
                bool pressed, bool enabled)
            {
                using (Graphics g = Graphics.FromImage(image))
                {
                    _xpTheme.DrawScrollRightArrowButton(g, rect,
                        GetArrowState(pressed, enabled), true);
                }
            }

            /// <summary>
            /// Disabled wins over pressed: enabled false with pressed true gives Disabled, enabled
            /// with pressed gives Pressed, and anything else gives Normal.
            /// </summary>
            ThemeItemState GetArrowState(bool pressed, bool enabled)
            {
                ThemeItemState state = ThemeItemState.Normal;

                if (!enabled)
                    state = ThemeItemState.Disabled;
                else if (pressed)
                    state = ThemeItemState.Pressed;

                return state;
            }
            #endregion //IVsrMonthCalendar
        }

        /// <summary>
        /// Has no members of its own; every behavior, including null StyledProperties, comes from
        /// Base.
        /// </summary>
        internal class Calculator : Base, IVsrCalculator
        {

        }

        /// <summary>
        /// Range slider renderer with fixed system colors for the bar and thumb, no corner radius
        /// and zero thumb padding. The same property values feed SetRangeSliderStyle, the
        /// name-based update and reset, and PropertyHasStyleValue.
        /// </summary>
        internal class RangeSlider : Base, IVsrRangeSlider
        {
            public Color BarBackColor
            {
                get { return SystemColors.Control; }
            }

            public Color BarBorderColor
            {
                get { return SystemColors.WindowFrame; }
            }

            public Color BarDisabledBackColor
            {
                get { return SystemColors.InactiveCaption; }
            }

            public Color BarDisabledBorderColor
            {
                get { return SystemColors.WindowFrame; }
            }

            public Color BarSelectedAreaColor
            {
                get { return Color.Empty; }
            }

            public Color ThumbBackColor
            {
                get { return SystemColors.Control; }
            }

            public Color ThumbBorderColor
            {
                get { return SystemColors.WindowFrame; }
            }

            public Color ThumbHotBackColor
            {
                get { return SystemColors.ControlLightLight; }
            }

            public Color ThumbHotBorderColor
            {
                get { return SystemColors.WindowFrame; }
            }

            public Color ThumbPressedBackColor
            {
                get { return SystemColors.ControlDarkDark; }
            }

            public Color ThumbPressedBorderColor
            {
                get { return SystemColors.WindowFrame; }
            }

            public Color ThumbDisabledBackColor
            {
                get { return SystemColors.InactiveCaption; }
            }

            public Color ThumbDisabledBorderColor
            {
                get { return SystemColors.WindowFrame; }
            }

            public int ThumbCornerRadius
            {
                get { return 0; }
            }

            public Padding ThumbPadding
            {
                get { return new Padding(0); }
            }

            /// <summary>
            /// Writes the colors directly onto the bar and thumb style objects and clears the six
            /// _useVisualStyle fields that accompany the back colors.
            /// </summary>
            public void SetRangeSliderStyle(C1RangeSlider rangeSlider)
            {
                rangeSlider.Styles.BarStyle.BackColor = this.BarBackColor;
                rangeSlider.Styles.BarStyle.BorderColor = this.BarBorderColor;
                rangeSlider.Styles.BarStyle._useVisualStyleBackColor = false;
                rangeSlider.Styles.BarStyle.DisabledBackColor = this.BarDisabledBackColor;
                rangeSlider.Styles.BarStyle.DisabledBorderColor = this.BarDisabledBorderColor;
                rangeSlider.Styles.BarStyle._useVisualStyleDisabledBackColor = false;
                rangeSlider.Styles.BarStyle.SelectedAreaColor = this.BarSelectedAreaColor;

                rangeSlider.Styles.ThumbStyle.BackColor = this.ThumbBackColor;
                rangeSlider.Styles.ThumbStyle.BorderColor = this.ThumbBorderColor;
                rangeSlider.Styles.ThumbStyle._useVisualStyleBackColor = false;
                rangeSlider.Styles.ThumbStyle.HotBackColor = this.ThumbHotBackColor;
                rangeSlider.Styles.ThumbStyle.HotBorderColor = this.ThumbHotBorderColor;
                rangeSlider.Styles.ThumbStyle._useVisualStyleHotBackColor = false;
                rangeSlider.Styles.ThumbStyle.PressedBackColor = this.ThumbPressedBackColor;
                rangeSlider.Styles.ThumbStyle.PressedBorderColor = this.ThumbPressedBorderColor;
                rangeSlider.Styles.ThumbStyle._useVisualStylePressedBackColor = false;
                rangeSlider.Styles.ThumbStyle.DisabledBackColor = this.ThumbDisabledBackColor;
                rangeSlider.Styles.ThumbStyle.DisabledBorderColor = this.ThumbDisabledBorderColor;
                rangeSlider.Styles.ThumbStyle._useVisualStyleDisabledBackColor = false;
                rangeSlider.Styles.ThumbStyle.CornerRadius = this.ThumbCornerRadius;
                rangeSlider.Styles.ThumbStyle.Padding = this.ThumbPadding;
            }

            /// <summary>
            /// Rectangle and angle do not affect the choice. The brushes come from SystemBrushes,
            /// which the framework owns, so callers should not dispose them.
            /// </summary>
            public Brush GetRangeSliderBarBrush(Rectangle rect,
                bool enabled,
                int angle)
            {
                if (!enabled)
                    return SystemBrushes.InactiveCaption;

                return SystemBrushes.Control;
            }

            /// <summary>
            /// Priority is pressed, then hot, then disabled, then normal; a thumb that is both
            /// pressed and disabled gets ControlDarkDark.
            /// </summary>
            public Brush GetRangeSliderThumbBrush(Rectangle rect,
                bool hot,
                bool pressed,
                bool enabled,
                int angle)
            {
                if (pressed)
                    return SystemBrushes.ControlDarkDark;

                if (hot)
                    return SystemBrushes.ControlLightLight;

                if (!enabled)
                    return SystemBrushes.InactiveCaption;

                return SystemBrushes.Control;
            }

            #region override

            /// <summary>
            /// Passes fifteen dotted property paths with this renderer's values to VsrHelper;
            /// UpdateProperties below sends the same list.
            /// </summary>
            public override void ResetProperties(object target)
            {
                VsrHelper.UpdateProperties(target,
                    new VsrHelper.NameValue("Styles.BarStyle.BackColor", BarBackColor),
                    new VsrHelper.NameValue("Styles.BarStyle.BorderColor", BarBorderColor),
                    new VsrHelper.NameValue("Styles.BarStyle.DisabledBackColor", BarDisabledBackColor),
                    new VsrHelper.NameValue("Styles.BarStyle.DisabledBorderColor", BarDisabledBorderColor),
                    new VsrHelper.NameValue("Styles.BarStyle.SelectedAreaColor", BarSelectedAreaColor),

                    new VsrHelper.NameValue("Styles.ThumbStyle.BackColor", ThumbBackColor),
                    new VsrHelper.NameValue("Styles.ThumbStyle.BorderColor", ThumbBorderColor),
                    new VsrHelper.NameValue("Styles.ThumbStyle.HotBackColor", ThumbHotBackColor),
                    new VsrHelper.NameValue("Styles.ThumbStyle.HotBorderColor", ThumbHotBorderColor),
                    new VsrHelper.NameValue("Styles.ThumbStyle.PressedBackColor", ThumbPressedBackColor),
                    new VsrHelper.NameValue("Styles.ThumbStyle.PressedBorderColor", ThumbPressedBorderColor),
                    new VsrHelper.NameValue("Styles.ThumbStyle.DisabledBackColor", ThumbDisabledBackColor),
                    new VsrHelper.NameValue("Styles.ThumbStyle.DisabledBorderColor", ThumbDisabledBorderColor),
                    new VsrHelper.NameValue("Styles.ThumbStyle.CornerRadius", ThumbCornerRadius),
                    new VsrHelper.NameValue("Styles.ThumbStyle.Padding", ThumbPadding)
                    );
            }


            public override void UpdateProperties(object target)
            {
                VsrHelper.UpdateProperties(target,
                    new VsrHelper.NameValue("Styles.BarStyle.BackColor", BarBackColor),
                    new VsrHelper.NameValue("Styles.BarStyle.BorderColor", BarBorderColor),
                    new VsrHelper.NameValue("Styles.BarStyle.DisabledBackColor", BarDisabledBackColor),
                    new VsrHelper.NameValue("Styles.BarStyle.DisabledBorderColor", BarDisabledBorderColor),
                    new VsrHelper.NameValue("Styles.BarStyle.SelectedAreaColor", BarSelectedAreaColor),

                    new VsrHelper.NameValue("Styles.ThumbStyle.BackColor", ThumbBackColor),
                    new VsrHelper.NameValue("Styles.ThumbStyle.BorderColor", ThumbBorderColor),
                    new VsrHelper.NameValue("Styles.ThumbStyle.HotBackColor", ThumbHotBackColor),
                    new VsrHelper.NameValue("Styles.ThumbStyle.HotBorderColor", ThumbHotBorderColor),
                    new VsrHelper.NameValue("Styles.ThumbStyle.PressedBackColor", ThumbPressedBackColor),
                    new VsrHelper.NameValue("Styles.ThumbStyle.PressedBorderColor", ThumbPressedBorderColor),
                    new VsrHelper.NameValue("Styles.ThumbStyle.DisabledBackColor", ThumbDisabledBackColor),
                    new VsrHelper.NameValue("Styles.ThumbStyle.DisabledBorderColor", ThumbDisabledBorderColor),
                    new VsrHelper.NameValue("Styles.ThumbStyle.CornerRadius", ThumbCornerRadius),
                    new VsrHelper.NameValue("Styles.ThumbStyle.Padding", ThumbPadding)
                    );
            }

            /// <summary>
            /// Names are full dotted paths, so IsStyledProperty matches "Styles.ThumbStyle.Padding"
            /// but not "Padding".
            /// </summary>
            public override string[] StyledProperties
            {
                get
                {
                    return new string[] 
                    { 
                        "Styles.BarStyle.BackColor", 
                        "Styles.BarStyle.BorderColor", 
                        "Styles.BarStyle.DisabledBackColor", 
                        "Styles.BarStyle.DisabledBorderColor", 
                        "Styles.BarStyle.SelectedAreaColor", 

                        "Styles.ThumbStyle.BackColor", 
                        "Styles.ThumbStyle.BorderColor", 
                        "Styles.ThumbStyle.HotBackColor", 
                        "Styles.ThumbStyle.HotBorderColor", 
                        "Styles.ThumbStyle.PressedBackColor", 
                        "Styles.ThumbStyle.PressedBorderColor", 
                        "Styles.ThumbStyle.DisabledBackColor", 
                        "Styles.ThumbStyle.DisabledBorderColor", 
                        "Styles.ThumbStyle.CornerRadius", 
                        "Styles.ThumbStyle.Padding"
                    };
                }
            }

            /// <summary>
            /// Padding uses its own == operator, which compares all four sides, so only a padding
            /// with every side 0 matches ThumbPadding.
            /// </summary>
            public override bool PropertyHasStyleValue(object target, string name, object value)
            {
                switch (name)
                {
                    case "Styles.BarStyle.BackColor":
                        return (Color)value == BarBackColor;
                    case "Styles.BarStyle.BorderColor":
                        return (Color)value == BarBorderColor;
                    case "Styles.BarStyle.DisabledBackColor":
                        return (Color)value == BarDisabledBackColor;
                    case "Styles.BarStyle.DisabledBorderColor":
                        return (Color)value == BarDisabledBorderColor;
                    case "Styles.BarStyle.SelectedAreaColor":
                        return (Color)value == BarSelectedAreaColor;

                    case "Styles.ThumbStyle.BackColor":
                        return (Color)value == ThumbBackColor;
                    case "Styles.ThumbStyle.BorderColor":
                        return (Color)value == ThumbBorderColor;
                    case "Styles.ThumbStyle.HotBackColor":
                        return (Color)value == ThumbHotBackColor;
                    case "Styles.ThumbStyle.HotBorderColor":
                        return (Color)value == ThumbHotBorderColor;
                    case "Styles.ThumbStyle.PressedBackColor":
                        return (Color)value == ThumbPressedBackColor;
                    case "Styles.ThumbStyle.PressedBorderColor":
                        return (Color)value == ThumbPressedBorderColor;
                    case "Styles.ThumbStyle.DisabledBackColor":
                        return (Color)value == ThumbDisabledBackColor;
                    case "Styles.ThumbStyle.DisabledBorderColor":
                        return (Color)value == ThumbDisabledBorderColor;
                    case "Styles.ThumbStyle.CornerRadius":
                        return (int)value == ThumbCornerRadius;
                    case "Styles.ThumbStyle.Padding":
                        return (Padding)value == ThumbPadding;
                    default:
                        return false;
                }
            }
            #endregion //override
        }

        /// <summary>
        /// Static painting helpers used by the renderers above.
        /// </summary>
        internal static class DrawUtil
        {
            /// <summary>
            /// Paints the border into the window DC, which covers the whole window including the
            /// non-client area, so the rectangle starts at (0,0) with the control's full width and
            /// height. BorderStyle None returns before any DC is taken.
            /// </summary>
            public static void DrawBorder(
                Control ctrl,
                BorderStyle borderStyle,
                XpTheme xpTheme)
            {
                if (borderStyle == BorderStyle.None)
                    return;

                // The DC is obtained before the try so the finally block can always release it;
                // the Graphics is disposed first, then the DC is released.
                IntPtr hdc = Win32.GetWindowDC(ctrl.Handle);
                Graphics g = null;

                try
                {
                    g = Graphics.FromHdc(hdc);
                    Rectangle rect = new Rectangle(0, 0, ctrl.Bounds.Width, ctrl.Bounds.Height);

                    if (borderStyle == BorderStyle.FixedSingle)
                    {
                        ControlPaint.DrawBorder(g, rect, SystemColors.WindowFrame, ButtonBorderStyle.Solid);
                    }
                    else if (borderStyle == BorderStyle.Fixed3D)
                    {
                        // The outer rectangle XOR the inner rectangle, deflated by the border
                        // size, leaves only the border ring. That ring is selected as the DC's
                        // clip region before either drawing path runs.
                        Win32.RECT r = new Win32.RECT(rect);
                        IntPtr hRgn = Win32.CreateRectRgnIndirect(ref r);

                        Win32.RECT r1 = r;
                        Size sz = C1.Win.GaldaZo.DrawUtil.GetBorderSize(borderStyle);
                        r1.Deflate(sz.Width, sz.Height);
                        IntPtr hRgn1 = Win32.CreateRectRgnIndirect(ref r1);

                        Win32.CombineRgn(hRgn, hRgn, hRgn1, 3); // RGN_XOR
                        Win32.SelectClipRgn(hdc, hRgn);

                        // Falls back to drawn lines when the theme reports that it did not draw
                        // the group box.
                        if (!xpTheme.DrawGroupBox(hdc, rect))
                        {
                            // Corner points, in order: bottom-left, top-left, top-right,
                            // bottom-right. The left and top edges get ControlDark and the right
                            // and bottom edges get ControlLightLight, which gives a sunken edge.
                            Point[] pts = 
							{
								new Point(0, ctrl.Height - 1),
								new Point(0, 0),
								new Point(ctrl.Width - 1, 0),
								new Point(ctrl.Width - 1, ctrl.Height - 1)
							};

                            g.DrawLines(SystemPens.ControlDark, new Point[] { pts[0], pts[1], pts[2] });
                            g.DrawLines(SystemPens.ControlLightLight, new Point[] { pts[2], pts[3], pts[0] });
                        }

                        // SelectClipRgn keeps its own copy of the region, so both region handles
                        // can be deleted once drawing is done.
                        Win32.DeleteObject(hRgn);
                        Win32.DeleteObject(hRgn1);
                    }
                }
                finally
                {
                    if (g != null)
                        g.Dispose();

                    Win32.ReleaseDC(ctrl.Handle, hdc);
                }
            }
            /// <summary>
            /// Draws "..." centered and unwrapped, in the arrow color and the system menu font,
            /// inside the middle third of the button rectangle. NoClip lets the glyphs extend past
            /// that band.
            /// </summary>
            public static void DrawModalDots(Graphics g, Rectangle rc, VsdOffice2007.BtnColors btnColors, bool shadow)
            {
                using (SolidBrush sbrush = new SolidBrush(btnColors.Arrow))
                using (StringFormat fmt = new StringFormat())
                {
                    fmt.LineAlignment = StringAlignment.Center;
                    fmt.Alignment = StringAlignment.Center;
                    fmt.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.NoClip;
                    // The offset must be applied before the height shrinks. For a height of 21,
                    // the band moves down 7 and becomes 7 tall, covering y=7 to 14; in the reverse
                    // order the offset would be only 2.
                    rc.Offset(0, rc.Height / 3);
                    rc.Height = rc.Height / 3;
                    // The font from SystemFonts is disposed after the string is drawn by the using
                    // block.
                    using (Font cffont = System.Drawing.SystemFonts.MenuFont)
                    {
                        g.DrawString("...", cffont, sbrush, rc, fmt);
                    }
                }
            }
        }
    }
}
