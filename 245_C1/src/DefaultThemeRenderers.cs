/*
 * Supplies fallback renderer objects whose members return neutral answers: false for state
 * queries, zero sizes, Color.Empty or system colors, null fonts, and paint methods that draw
 * nothing. DefaultRendererBase gives every nested renderer a no-op IThemeAware implementation.
 * Some renderers extend others, so drop-down defaults reuse text-box defaults and check-box
 * defaults reuse control defaults. The only renderer method here that calls out is the navigator
 * painter, which hands off to StyleHelper.Navigator.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Win.GaldaZo;

internal class DefaultThemeRenderers
{
    #region IThemeAware
    /// <summary>
    /// Base for all default renderers. It reports VisualStyle.Custom, ignores theme application and
    /// removal, and claims no theme properties, so callers asking it for a theme value always get
    /// false.
    /// </summary>
    internal class DefaultRendererBase : IThemeAware
    {
        #region IThemeAware Members

        public VisualStyle ThemeVisualStyle
        {
            get { return VisualStyle.Custom; }
        }
        #endregion
        #region IThemeAware Members


        public void ApplyTheme(object theme)
        {
        }

        public void RemoveTheme(object theme)
        {
        }

        public bool IsThemeProperty(string propName)
        {
            return false;
        }

        public bool TryGetThemeValue(object theme, string propName, object value)
        {
            return false;
        }

        /// <summary>
        /// Returns null rather than an empty array, so anything iterating the theme names must
        /// check for null first.
        /// </summary>
        public string[] ThemeNames
        {
            get { return null; }
        }
        #endregion


        #region IThemeAware Members


        /// <summary>
        /// Theme change notifications are ignored.
        /// </summary>
        public void ThemeChanged()
        {
        }

        #endregion
    }

    #endregion

    #region ITextBoxRenderer
    /// <summary>
    /// Text-box fallback. Its four colors are explicit interface implementations taken from
    /// SystemColors, so they are reachable only through an ITextBoxRenderer reference and follow
    /// the current Windows color scheme.
    /// </summary>
    internal class TextBoxDefaults : DefaultRendererBase, ITextBoxRenderer
    {

        #region ITextBoxRenderer Members

        Color ITextBoxRenderer.BackgroundColor
        {
            get { return SystemColors.Window; }
        }

        Color ITextBoxRenderer.BorderColor
        {
            get { return SystemColors.WindowText; }
        }

        Color ITextBoxRenderer.TextColor
        {
            get { return SystemColors.GrayText; }
        }

        Color ITextBoxRenderer.DisabledColor
        {
            get { return SystemColors.WindowFrame; }
        }

        public bool IsHotTextBox(C1TextBox sender)
        {
            return false;
        }

        public void SetBorderColor(Color color)
        {
        }

        public void SetFocusColor(Color color)
        {
        }

        public void SetHoverColor(Color color)
        {
        }

        /// <summary>
        /// PaintTextBox and the four Draw methods below all draw nothing.
        /// </summary>
        public void PaintTextBox(C1TextBox sender, Graphics g, Rectangle rect)
        {
        }

        public void DrawTextBorder(C1TextBox sender)
        {
        }

        public void DrawTextFocus(C1TextBox sender)
        {
        }

        public void DrawTextBackground(C1TextBox sender)
        {
        }

        public void DrawTextSelection(C1TextBox sender)
        {
        }

        public bool IsRightToLeft
        {
            get { return false; }
        }

        /// <summary>
        /// Returns false for every message, whatever the sender.
        /// </summary>
        public bool ProcessTextMessage(C1TextBox sender, ref Message msg)
        {
            return false;
        }
        #endregion
    }
    #endregion

    #region IDropDownRenderer
    /// <summary>
    /// Adds drop-down members on top of the text-box defaults: the drop-down is never open or hot,
    /// and its button has zero width.
    /// </summary>
    internal class DropDownDefaults : TextBoxDefaults, IDropDownRenderer
    {
        #region IDropDownRenderer Members

        public bool IsDropDownOpen
        {
            get { return false; }
        }

        public bool IsDropDownHot
        {
            get { return false; }
        }

        public void PaintDropDown(C1DropDownControl sender, Graphics g, Rectangle clientR, Rectangle header, Rectangle panel, Rectangle resizingHandle, Rectangle openCloseButton)
        {
        }

        public int ButtonWidth
        {
            get { return 0; }
        }
        #endregion
    }
    #endregion

    #region INavigatorRenderer
    internal class DbNavigatorDefaults : DefaultRendererBase, INavigatorRenderer
    {
        #region INavigatorRenderer Members

        /// <summary>
        /// The one method here that does something: instead of painting, it passes the navigator's
        /// border style and theme settings to StyleHelper.Navigator.PrepareTheme.
        /// </summary>
        public void PaintNavigator(C1DbNavigator nav)
        {
            StyleHelper.Navigator.PrepareTheme(nav, nav.BorderStyle, nav.ThemeSettings);
        }

        public Padding NavigatorPadding
        {
            get { return new Padding(0); }
        }
        #endregion
    }
    #endregion

    #region IToolStripRenderer
    /// <summary>
    /// Tool-strip fallback: buttons are never hot, have no spacing, and paint as nothing.
    /// </summary>
    internal class ToolStripButtonDefaults : DefaultRendererBase, IToolStripRenderer
    {
        #region IToolStripRenderer Members

        public bool IsButtonHot
        {
            get { return (false); }
        }

        public int ButtonSpacing
        {
            get { return 0; }
        }

        public void PaintToolStripButton(Graphics g, ToolStripButton item, bool vertical, bool rightToLeft)
        {
        }
        #endregion
    }
    #endregion

    #region IControlRenderer
    /// <summary>
    /// Generic control fallback. BorderColorValue is an explicit member returning Color.Empty,
    /// while hot state, right-to-left and message handling all answer false.
    /// </summary>
    internal class ControlDefaults : DefaultRendererBase, IControlRenderer
    {
        #region IControlRenderer Members

        Color IControlRenderer.BorderColorValue
        {
            get { return Color.Empty; }
        }

        public bool IsHotControl(Control ctrl)
        {
            return false;
        }

        public bool IsControlRightToLeft
        {
            get { return false; }
        }

        public bool ProcessControlMessage(Control ctrl, ref Message msg)
        {
            return false;
        }

        public void PaintControl(Control ctrl, Graphics g, Rectangle rect)
        {
        }

        public void PaintLabel(C1Label lbl, Graphics g)
        {
        }

        #endregion
    }
    #endregion

    #region IButtonRenderer
    /// <summary>
    /// Button fallback: never pressed, and both paint methods draw nothing.
    /// </summary>
    internal class ImageButtonDefaults : DefaultRendererBase, IButtonRenderer
    {
        #region IButtonRenderer Members

        public bool IsButtonPressed
        {
            get { return false; }
        }

        public void PaintButton(Graphics g, ButtonPaintInfo info, bool hot, bool pressed)
        {
        }

        public void PaintButtonImage(Graphics g, Image image, Rectangle bounds, bool enabled, bool hot, bool pressed, bool focused, bool rightToLeft)
        {
        }

        public int ButtonImageOffset
        {
            // A fixed offset of 18. Apart from the spin width of 1, it is the only nonzero size
            // among these defaults.
            get { return 18; }
        }

        #endregion
    }
    #endregion

    #region ICheckBoxRenderer
    /// <summary>
    /// Derives from ControlDefaults, so a check-box default also answers every IControlRenderer
    /// member. Checked state is always false, and the buttonRenderer passed to PaintCheckBox is
    /// ignored.
    /// </summary>
    internal class CheckBoxDefaults : ControlDefaults, ICheckBoxRenderer
    {
        #region ICheckBoxRenderer Members

        public bool IsChecked
        {
            get { return false; }
        }

        public void PaintCheckBox(Graphics g, ButtonPaintInfo info, bool hot, CheckState checkState, IButtonRenderer buttonRenderer)
        {
        }

        #endregion
    }
    #endregion

    #region ISpinRenderer
    /// <summary>
    /// Spin fallback built entirely from explicit interface members. Colors are Color.Empty, fonts
    /// are null, height is 0 and width is 1, yet the spin reports itself both enabled and hot.
    /// </summary>
    internal class ImageRenderDefaults : DefaultRendererBase, ISpinRenderer
    {
        #region ISpinRenderer Members

        Color ISpinRenderer.SpinBackColor
        {
            get { return Color.Empty; }
        }

        Color ISpinRenderer.SpinBorderColor
        {
            get { return Color.Empty; }
        }

        Color ISpinRenderer.SpinHoverColor
        {
            get { return Color.Empty; }
        }

        Color ISpinRenderer.SpinPressedColor
        {
            get { return Color.Empty; }
        }

        Font ISpinRenderer.SpinFont
        {
            get { return null; }
        }

        Font ISpinRenderer.SpinDisabledFont
        {
            get { return null; }
        }

        Font ISpinRenderer.SpinHoverFont
        {
            get { return null; }
        }

        Color ISpinRenderer.DownArrowColor
        {
            get { return Color.Empty; }
        }

        Color ISpinRenderer.UpArrowHoverColor
        {
            get { return Color.Empty; }
        }

        Color ISpinRenderer.DownArrowHoverColor
        {
            get { return Color.Empty; }
        }

        Color ISpinRenderer.UpArrowPressedColor
        {
            get { return Color.Empty; }
        }

        Color ISpinRenderer.DownArrowPressedColor
        {
            get { return Color.Empty; }
        }

        Color ISpinRenderer.ArrowDisabledColor
        {
            get { return Color.Empty; }
        }

        Color ISpinRenderer.UpArrowColor
        {
            get { return Color.Empty; }
        }

        int ISpinRenderer.SpinWidth
        {
            get { return 1; }
        }

        int ISpinRenderer.SpinHeight
        {
            get { return 0; }
        }

        bool ISpinRenderer.IsSpinEnabled
        {
            get { return true; }
        }

        bool ISpinRenderer.IsSpinHot
        {
            get { return true; }
        }

        public void PaintSpinUpImage(Image image, Rectangle bounds, bool hot, bool pressed)
        {
        }

        public void PaintSpinDownImage(Image image, Rectangle bounds, bool hot, bool pressed)
        {
        }

        #endregion
    }
    #endregion

    #region IEmptyRenderer
    /// <summary>
    /// Declares no members of its own, so whatever IEmptyRenderer requires is met by what
    /// DefaultRendererBase already provides.
    /// </summary>
    internal class CustomCalculatorRenderer : DefaultRendererBase, IEmptyRenderer
    {
    }
    #endregion

    #region IRangeSliderRenderer
    /// <summary>
    /// Range-slider fallback: every color is Color.Empty, the track is horizontal with zero
    /// padding, and the thumb is a zero-size rectangle.
    /// </summary>
    internal class RangeSliderDefaults : DefaultRendererBase, IRangeSliderRenderer
    {
        #region IRangeSliderRenderer Members

        public bool IsSliderVertical
        {
            get { return false; }
        }
        public Color TrackColor
        {
            get { return Color.Empty; }
        }
        public Color TrackBorderColor
        {
            get { return Color.Empty; }
        }
        public Color TrackFillColor
        {
            get { return Color.Empty; }
        }
        public Color TrackHoverColor
        {
            get { return Color.Empty; }
        }
        public Color TrackPressedColor
        {
            get { return Color.Empty; }
        }

        public Color TrackDisabledColor
        {
            get { return Color.Empty; }
        }
        public Color ThumbColor
        {
            get { return Color.Empty; }
        }
        public Color ThumbBorderColor
        {
            get { return Color.Empty; }
        }
        public Color ThumbHoverColor
        {
            get { return Color.Empty; }
        }
        public Color ThumbPressedColor
        {
            get { return Color.Empty; }
        }
        public Color ThumbDisabledColor
        {
            get { return Color.Empty; }
        }
        public Color TickColor
        {
            get { return Color.Empty; }
        }
        public Color TickHoverColor
        {
            get { return Color.Empty; }
        }
        public Color TickPressedColor
        {
            get { return Color.Empty; }
        }
        public Color TickDisabledColor
        {
            get { return Color.Empty; }
        }
        public Color LabelColor
        {
            get { return Color.Empty; }
        }
        public Color LabelHoverColor
        {
            get { return Color.Empty; }
        }
        public Color LabelPressedColor
        {
            get { return Color.Empty; }
        }
        public Color LabelDisabledColor
        {
            get { return Color.Empty; }
        }
        public Color FocusColor
        {
            get { return Color.Empty; }
        }

        public int ThumbSize
        {
            get { return 0; }
        }

        public ThumbType ThumbStyle
        {
            get { return ThumbType.Rectangle; }
        }
        public Padding TrackPadding
        {
            get { return new Padding(0); }
        }

        public void PaintSlider(C1RangeSlider slider)
        {
        }

        /// <summary>
        /// Allocates a new SolidBrush on every call, and Brush is IDisposable, so each caller holds
        /// a brush to dispose. Color.Empty has zero alpha, so the brush paints nothing visible.
        /// </summary>
        public Brush GetTrackBrush(Rectangle bounds, bool bIsRange, int radius)
        {
            return new SolidBrush(Color.Empty);
        }
        /// <summary>
        /// Ignores all its arguments and, like GetTrackBrush, returns a fresh SolidBrush in
        /// Color.Empty.
        /// </summary>
        public Brush GetThumbBrush(Rectangle bounds, bool bIsRange, bool bIsOver, bool bIsPressed, int radius)
        {
            return new SolidBrush(Color.Empty);
        }

        #endregion
    }
    #endregion
}
