/*
 * Defines an abstract color theme for controls, kept as lookup tables keyed by visual state plus a
 * set of abstract colors, brushes and metrics that each concrete theme supplies. The constructor
 * sets the plain defaults, calls OnInitializeStyles, then has the subclass fill the text-color
 * table, the fill table, the three button tables (default, accent, subtle) and the caption
 * palette. Drawing code then reads entries through GetTextColors and GetStyle. The Set methods
 * rewrite entries in place. Every table lookup expects the subclass to have added an entry for the
 * requested state.
 */
using C1.Framework;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace C1.Win.GaldaZo
{
    /// <summary>
    /// Derived themes must implement the Build methods, ApplyPalette and the abstract color
    /// properties; all of these except the properties run during this base constructor.
    /// </summary>
    internal abstract class ColorTheme : ControlAppearance
    {
        #region 字段

        private int placeholderColor;
        private bool appearance;
        private bool isHovered;
        private bool isPressed;
        private Color borderColor;

        /// <summary>
        /// Keyed by BorderState; filled once by BuildTextColors and later changed in place by the
        /// Set methods below.
        /// </summary>
        private Dictionary<BorderState, BorderColors> textColors = new Dictionary<BorderState, BorderColors>();

        /// <summary>
        /// Four tables keyed by ButtonState2: one for fills and one for each ButtonType, all filled
        /// during construction.
        /// </summary>
        private Dictionary<ButtonState2, StateColors> fillStyles = new Dictionary<ButtonState2, StateColors>();
        private Dictionary<ButtonState2, StateColors> buttonStyles = new Dictionary<ButtonState2, StateColors>();
        private Dictionary<ButtonState2, StateColors> accentButtonStyles = new Dictionary<ButtonState2, StateColors>();
        private Dictionary<ButtonState2, StateColors> subtleButtonStyles = new Dictionary<ButtonState2, StateColors>();

        private CaptionColors palette = new CaptionColors();
        /// <summary>
        /// Assigned first in the constructor, so the overrides that the constructor calls can
        /// already read it; may be null because the parameter defaults to null.
        /// </summary>
        internal readonly VisualStyle2 host;
        /// <summary>
        /// Created with all five colors transparent and exposed through Scheme; nothing in this
        /// class writes to it after that.
        /// </summary>
        private readonly ColorScheme scheme = new ColorScheme();
        #endregion 字段

        #region 初始化
        /// <summary>
        /// The dictionaries already exist when this body runs, because field initializers run
        /// before it, so the Build methods can add entries straight away.
        /// </summary>
        public ColorTheme(VisualStyle2 owner = null)
        {
            this.host = owner;
            // These defaults are set before OnInitializeStyles, so anything assigned there
            // replaces them.
            PlaceholderColor = 1;
            Appearance = false;
            IsHovered = false;
            this.BorderColor = SystemColors.WindowFrame;
            IsPressed = false;
            // Runs before the Build calls, so settings made here are in place when the tables are
            // built.
            OnInitializeStyles();
            BuildTextColors(textColors);
            BuildFillStyles(fillStyles);
            // The same abstract method runs three times; the ButtonType argument tells the
            // override which variant's colors to put in each table.
            BuildButtonStyles(buttonStyles, ButtonType.Default);
            BuildButtonStyles(accentButtonStyles, ButtonType.Accent);
            BuildButtonStyles(this.subtleButtonStyles, ButtonType.Subtle);
            ApplyPalette(this.palette);
        }

        /// <summary>
        /// Must add an entry for each BorderState that will be looked up, including all four that
        /// the Set methods write to, or those calls throw.
        /// </summary>
        protected abstract void BuildTextColors(Dictionary<BorderState, BorderColors> theme);
        protected abstract void BuildFillStyles(Dictionary<ButtonState2, StateColors> theme);
        protected abstract void BuildButtonStyles(Dictionary<ButtonState2, StateColors> theme, ButtonType buttonType);

        /// <summary>
        /// 因为所有属性初始化工作是在theme.base构造函数里完成的，
        /// 到构造函数完成时theme.base的皮肤配置还没生效，
        /// 因此使用其他配置必须在OnInitializeStyles()里重载设置一遍。
        /// </summary>
        protected virtual void OnInitializeStyles()
        {
        }

        /// <summary>
        /// Supplies the baseline appearance values. Color.Empty marks a color that is left unset,
        /// and each call creates three new Font objects.
        /// </summary>
        protected override void ApplyDefaultAppearance(ControlAppearance.AppearanceSettings theme)
        {
            theme.BackColor = Color.Empty;
            theme.ForeColor = Color.Black;
            theme.InputBackColor = Color.Empty;
            theme.InputForeColor = Color.Black;
            theme.InputFont = new Font("Tahoma", 8);
            theme.LabelFont = new Font("Tahoma", 8);
            theme.ButtonFont = new Font("Tahoma", 8);
            theme.CaptionForeColor = Color.Empty;
            // The color constants go through ToOpaqueColor rather than being used as raw integers.
            theme.DisabledColor = ToOpaqueColor(0xB3B3B3);
            theme.HoverColor = ToOpaqueColor(0xFBC84F);
            theme.HighlightTextColor = Color.Black;
            theme.HotTrackColor = ToOpaqueColor(0xBB5503);
            theme.BaseColor = Color.Empty;
            theme.BorderColor = Color.Black;
            theme.BorderWidth = 1;
            theme.Margin = 0;
            theme.Transparent = false;
            theme.ShowBorder = true;
        }
        #endregion 初始化

        /// <summary>
        /// Subclasses decide how enabled state is reported; nothing in this class reads it.
        /// </summary>
        internal abstract bool IsEnabled { get; }

        #region 需子类重载的 theme 配置

        /// <summary>
        /// The abstract members from here down form the per-theme rendering surface; this class
        /// only declares them.
        /// </summary>
        internal abstract System.Drawing.Color BackColor { get; }
        internal abstract System.Drawing.Color TextColor { get; }
        internal abstract System.Drawing.Color HoverColor { get; }
        internal abstract System.Drawing.Color PressedColor { get; }
        internal abstract System.Drawing.Color DisabledColor { get; }
        internal abstract System.Drawing.Color FocusColor { get; }
        internal abstract System.Drawing.Color GradientStartColor { get; }
        internal abstract System.Drawing.Color GradientEndColor { get; }
        internal abstract System.Drawing.Color ShadowColor { get; }
        internal abstract System.Drawing.Color HighlightColor { get; }
        internal abstract System.Drawing.Color CheckMarkColor { get; }

        /// <summary>
        /// Returns a new Brush for the given bounds; the flags and outline width let the subclass
        /// shape the fill for orientation and border thickness.
        /// </summary>
        internal abstract System.Drawing.Brush CreateBackgroundBrush(Rectangle bounds, bool vertical, int outlineWidth);

        /// <summary>
        /// Same pattern as the background brush, with extra flags for a flat look and for
        /// horizontal or vertical layout.
        /// </summary>
        internal abstract Brush CreateBorderBrush(Rectangle bounds, bool horizontal, bool flat, bool vertical, int outlineWidth);

        internal abstract System.Drawing.Color SeparatorColor { get; }
        internal abstract System.Drawing.Color OuterBorderColor { get; }
        internal abstract System.Drawing.Color InnerBorderColor { get; }

        internal abstract System.Drawing.Color IconColor { get; }
        internal abstract System.Drawing.Color SelectionColor { get; }
        internal abstract System.Drawing.Color OverlayColor { get; }

        internal abstract System.Drawing.Color GlowColor { get; }
        internal abstract System.Drawing.Color ArrowColor { get; }
        internal abstract System.Drawing.Color TickColor { get; }

        /// <summary>
        /// Given as an integer count, not a floating-point size.
        /// </summary>
        internal abstract int CornerRadius { get; }

        internal abstract ThumbType ThumbShape { get; }

        internal abstract Padding ContentPadding { get; }
        #endregion

        #region 公共方法
        /// <summary>
        /// Plain backing-field properties with no checks or change notification, so setting them
        /// does not trigger a repaint.
        /// </summary>
        public int PlaceholderColor { get => placeholderColor; set => placeholderColor = value; }

        public bool Appearance { get => appearance; set => appearance = value; }

        public bool IsHovered { get => isHovered; set => isHovered = value; }

        public bool IsPressed { get => isPressed; set => isPressed = value; }

        public Color BorderColor { get => borderColor; set => borderColor = value; }

        /// <summary>
        /// Always FixedSingle, whatever the theme or state.
        /// </summary>
        public BorderStyle FrameStyle => BorderStyle.FixedSingle;

        #region 从字典读主题数据
        /// <summary>
        /// A direct dictionary lookup: a state that BuildTextColors never added throws
        /// KeyNotFoundException. No copy is made, so changes to the returned object change the
        /// theme.
        /// </summary>
        public BorderColors GetTextColors(BorderState state)
        {
            return textColors[state];
        }

        /// <summary>
        /// The kind chooses the table. For example, (Hover, Button, Accent) reads
        /// accentButtonStyles[Hover], while (Hover, Fill, Accent) reads fillStyles[Hover], because
        /// Fill ignores buttonType.
        /// </summary>
        public StateColors GetStyle(ButtonState2 state, StyleKind kind, ButtonType buttonType = ButtonType.Default)
        {
            switch (kind)
            {
                case StyleKind.Fill:
                    return fillStyles[state];

                // An inner switch then chooses among the three button tables.
                case StyleKind.Button:
                    switch (buttonType)
                    {
                        case ButtonType.Accent:
                            return accentButtonStyles[state];

                        case ButtonType.Subtle:
                            return this.subtleButtonStyles[state];

                        // ButtonType.Default, and any value not matched above, falls back to the
                        // default button table.
                        default:
                            return buttonStyles[state];
                    }
            }
            // Reached only for a StyleKind other than Fill or Button, which the current enum does
            // not define.
            return null;
        }
        #endregion

        #region 修改指定主题数据
        /// <summary>
        /// Writes the Hover member of all four BorderState entries. Because BorderColors is a
        /// class, the change shows up in later GetTextColors results.
        /// </summary>
        internal void SetAllForeColors(Color color)
        {
            textColors[BorderState.Hover].Hover = color;
            textColors[BorderState.Normal].Hover = color;
            textColors[BorderState.Pressed].Hover = color;
            textColors[BorderState.Disabled].Hover = color;
        }
        /// <summary>
        /// Sets Text for Hover, Normal and Pressed but leaves Disabled alone; SetDisabledBackColor
        /// covers that state.
        /// </summary>
        internal void SetBaseColor(Color color)
        {
            textColors[BorderState.Hover].Text = color;
            textColors[BorderState.Normal].Text = color;
            textColors[BorderState.Pressed].Text = color;
        }
        internal void SetDisabledBackColor(Color color)
        {
            textColors[BorderState.Disabled].Text = color;
        }
        #endregion
        #endregion

        #region 公共属性
        /// <summary>
        /// Returns the same instance that ApplyPalette filled during construction.
        /// </summary>
        public CaptionColors Palette => this.palette;

        public ColorScheme Scheme => this.scheme;

        /// <summary>
        /// Six shared instances, one per field, are created when this type is first used and are
        /// reused by all callers.
        /// </summary>
        public static readonly Office2007BlueAppearance NormalState = new Office2007BlueAppearance();
        public static readonly Office2007SilverAppearance HoverState = new Office2007SilverAppearance();
        public static readonly Office2007BlackAppearance PressedState = new Office2007BlackAppearance();
        public static readonly Office2010BlueTheme DisabledState = new Office2010BlueTheme();
        public static readonly Office2010SilverTheme FocusedState = new Office2010SilverTheme();
        public static readonly Office2010BlackTheme CheckedState = new Office2010BlackTheme();
        #endregion

        #region class

        /// <summary>
        /// A mutable bag of five colors, all transparent until something assigns them.
        /// </summary>
        public class ColorScheme
        {
            #region 字段
            private Color fillColor = Color.Transparent;
            private Color outerBorderColor = Color.Transparent;
            private Color textColor = Color.Transparent;
            private Color hoverColor = Color.Transparent;
            private Color pressedColor = Color.Transparent;
            #endregion 字段

            #region 公共属性
            public Color FillColor { get => fillColor; set => fillColor = value; }
            public Color OuterBorderColor { get => outerBorderColor; set => outerBorderColor = value; }
            public Color TextColor { get => textColor; set => textColor = value; }
            public Color HoverColor { get => hoverColor; set => hoverColor = value; }
            public Color PressedColor { get => pressedColor; set => pressedColor = value; }
            #endregion 公共属性
        }

        /// <summary>
        /// A mutable set of three colors for one BorderState entry; its fields are public so the
        /// Set methods can change them directly.
        /// </summary>
        public class BorderColors
        {
            public Color Text;

            public Color Hover;

            public Color Pressed;

            public BorderColors(Color text, Color hover, Color pressed)
            {
                this.Text = text;
                this.Hover = hover;
                this.Pressed = pressed;
            }
        }

        /// <summary>
        /// The colors for one button state. The gradient arrays describe the fill: a single color
        /// means a solid fill.
        /// </summary>
        public class StateColors
        {
            public Color BackColor;
            public Color BorderColor;
            public Color TextColor;
            public Color HighlightColor;
            public Color ShadowColor;
            /// <summary>
            /// Holds the fill colors, paired by index with gradientOffsets.
            /// </summary>
            public Color[] gradientColors;

            public float[] gradientOffsets;

            /// <summary>
            /// No constructor sets this, so HasGradient stays false until code assigns it.
            /// </summary>
            public BackgroundFill gradient;

            #region 方法
            /// <summary>
            /// Defaults to a solid white fill: one color and one offset of 0, so IsSolid is true.
            /// </summary>
            public StateColors()
            {
                this.BackColor = Color.Empty;
                this.BorderColor = Color.Empty;
                this.TextColor = Color.Empty;
                this.HighlightColor = Color.White;
                this.ShadowColor = Color.Empty;
                gradientColors = new Color[] { Color.White };
                this.gradientOffsets = new float[1];
            }

            /// <summary>
            /// Stores the given arrays by reference, so later changes to them by the caller show
            /// through this object.
            /// </summary>
            public StateColors(Color backColor, Color borderColor, Color textColor, Color highlightColor, Color shadowColor, Color[] colors, float[] offsets)
            {
                this.BackColor = backColor;
                this.BorderColor = borderColor;
                this.TextColor = textColor;
                this.HighlightColor = highlightColor;
                this.ShadowColor = shadowColor;
                this.gradientColors = colors;
                this.gradientOffsets = offsets;
            }

            /// <summary>
            /// Wraps fillColor as a one-color fill with a single zero offset, which gives a solid
            /// fill.
            /// </summary>
            public StateColors(Color backColor, Color borderColor, Color textColor, Color highlightColor, Color shadowColor, Color fillColor)
            {
                this.BackColor = backColor;
                this.BorderColor = borderColor;
                this.TextColor = textColor;
                this.HighlightColor = highlightColor;
                this.ShadowColor = shadowColor;
                this.gradientColors = new Color[] { fillColor };
                this.gradientOffsets = new float[1];
            }

            /// <summary>
            /// True only when exactly one fill color is present.
            /// </summary>
            public bool IsSolid => gradientColors.Length == 1;

            public bool HasGradient => gradient != null;

            /// <summary>
            /// Reads and writes element 0 of the fill colors, which is the whole fill when IsSolid
            /// is true.
            /// </summary>
            public Color SolidColor
            {
                get => gradientColors[0];
                internal set => gradientColors[0] = value;
            }
            #endregion 方法
        }

        /// <summary>
        /// Caption colors: Empty foreground and Black background until ApplyPalette changes them.
        /// </summary>
        public class CaptionColors
        {
            public Color Foreground = Color.Empty;
            public Color Background = Color.Black;
        }

        /// <summary>
        /// Keys of the text-color table; the Set methods write to all four values.
        /// </summary>
        public enum BorderState
        {
            Normal = 0,

            Hover = 1,

            Pressed = 2,

            Disabled = 3
        }

        /// <summary>
        /// Chooses which table GetStyle reads.
        /// </summary>
        public enum StyleKind
        {
            Fill = 0,
            Button = 1,
        }

        /// <summary>
        /// Keys of the fill and button tables; GetStyle needs an entry for whichever of the six
        /// states is asked for.
        /// </summary>
        public enum ButtonState2
        {
            Normal = 0,
            Hover = 1,
            Pressed = 2,
            Disabled = 3,
            Focused = 4,
            Checked = 5,
        }

        /// <summary>
        /// Has the same names and numeric values as ButtonState2; GetStyle does not accept it as a
        /// key.
        /// </summary>
        public enum ItemState
        {
            Normal = 0,
            Hover = 1,
            Pressed = 2,
            Disabled = 3,
            Focused = 4,
            Checked = 5,
        }
        #endregion class

        #region 内部方法
        /// <summary>
        /// Called last in the constructor, after all style tables are built, so the override can
        /// read them through GetStyle.
        /// </summary>
        protected abstract void ApplyPalette(CaptionColors colors);
        #endregion 内部方法
    }
}
