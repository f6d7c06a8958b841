using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using C1.Win.C1Theming;
using C1.Win.C1Themes.Shared;
using C1.Win.Localization;

namespace C1.Win.GaldaZo
{
    /// <summary>
    /// Base for the Office-style descriptors. The constructor fills the text, button and calculator
    /// tables by calling abstract methods, so subclasses fill them before their own constructors
    /// run.
    /// </summary>
    internal abstract class VsdOffice2007 : VisualStyleDescriptor
    {
        /// <summary>
        /// Specifies the color and the border style of a text field.
        /// </summary>
        public class TxtColors
        {
            /// <summary>
            /// The text foreground color.
            /// </summary>
            public Color Foreground;
            /// <summary>
            /// The text background color.
            /// </summary>
            public Color Background;
            /// <summary>
            /// The text border color.
            /// </summary>
            public Color Border;

            /// <summary>
            /// Initializes a new instance of the TxtColors class with
            /// the specified foreground, background and border colors.
            /// </summary>
            /// <param name="fore">The foreground color.</param>
            /// <param name="back">The background color.</param>
            /// <param name="border">The border color.</param>
            public TxtColors(Color fore, Color back, Color border)
            {
                this.Foreground = fore;
                this.Background = back;
                this.Border = border;
            }
        }
        /// <summary>
        /// Specifies the colors of a button field.
        /// </summary>
        public class BtnColors
        {
            /// <summary>
            /// The outer border color of a button field.
            /// The outer border has a width of 1px.
            /// </summary>
            public Color OuterBorder;
            /// <summary>
            /// The inner border color of a button field.
            /// The inner border will be drawn outside the gradient.
            /// It has a width of 1px.
            /// </summary>
            public Color InnerBorder;
            /// <summary>
            /// The arrow color of an Op_DropDownControl.
            /// </summary>
            public Color Arrow;
            /// <summary>
            /// The shadow behind an Op_DropDownControl.
            /// </summary>
            /// <value>The arrow shadow color.</value>
            public Color ArrowShadow;
            /// <summary>
            /// The content text color on a button.
            /// </summary>
            public Color Text;
            /// <summary>
            /// The background of the btn is drawn with a top-down gradient.
            /// This property specifies the colors of this top-down gradient.
            /// Color blending: second colors blends into first color etc.
            /// If only one color is specified, the background is drawn in solid color.
            /// If no color is specified, the background will not be filled.
            /// </summary>
            public Color[] TopDownColors;
            /// <summary>
            /// Each color in the TopDownColors array can be positioned in this property via a float between 0.0 and 1.0.
            /// Normally you want to fill from either 0.0 to 1.0 (the entire height consists of gradient),
            /// or 0.0 to 0.5 (the top half consists of gradient, the bottom half is solidly filled with last color).
            /// TopDownPositions and TopDownColors arrays must be the same size.
            /// </summary>
            public float[] TopDownPositions;
            /// <summary>
            /// Colors based on Theming.
            /// If assigned, BackgroundBrushHelper will be used instead of TopDownPositions and TopDownColors.
            /// </summary>
            public ThemeBrushHelper BackgroundBrushHelper = null;

            /// <summary>
            /// Initializes a new instance of the BtnColors class.
            /// Background colors can be nonsolid.
            /// </summary>
            public BtnColors()
            {
                OuterBorder = Color.Empty;
                InnerBorder = Color.Empty;
                Arrow = Color.Empty;
                ArrowShadow = Color.White;
                Text = Color.Empty;
                TopDownColors = new Color[] { Color.White };
                TopDownPositions = new float[1];
            }

            /// <summary>
            /// Initializes a new instance of the BtnColors class with the specified arrow colors
            /// and text color. Background colors can be nonsolid.
            /// </summary>
            public BtnColors( Color outerBorder, Color innerBorder,
                Color arrow, Color arrowShadow, Color text,
                Color[] topDownColors, float[] topDownPositions)
            {
                OuterBorder = outerBorder;
                InnerBorder = innerBorder;
                Arrow = arrow;
                ArrowShadow = arrowShadow;
                Text = text;
                TopDownColors = topDownColors;
                TopDownPositions = topDownPositions;
            }

            /// <summary>
            /// Initializes a new instance of the BtnColors class with the specified arrow colors
            /// and text color. Background color is solid.
            /// </summary>
            public BtnColors( Color outerBorder, Color innerBorder,
                Color arrow, Color arrowShadow, Color text, Color background)
            {
                OuterBorder = outerBorder;
                InnerBorder = innerBorder;
                Arrow = arrow;
                ArrowShadow = arrowShadow;
                Text = text;
                TopDownColors = new Color[] { background };
                TopDownPositions = new float[1];
            }

            /// <summary>
            /// A helper for checking if the container has a solid background.
            /// </summary>
            /// <value>Solid background.</value>
            public bool SolidBackground
            {
                // Any length other than 1, including an empty array, counts as not solid; the
                // Background getter throws on an empty array.
                get { return TopDownColors.Length == 1; }
            }

            /// <summary>
            /// A helper for checking if the container has a Theming background.
            /// </summary>
            /// <value>Theming background.</value>
            public bool ThemeBackground
            {
                get { return (BackgroundBrushHelper != null); }
            }

            /// <summary>
            /// The Background color of a solidly filled background.
            /// If there is only one TopDownColors that is equal to Color.Empty,
            /// then the background will be transparent, and nothing will draw.
            /// </summary>
            public Color Background
            {
                get { return TopDownColors[0]; }
                // Writes into slot 0 of the existing array, so a gradient keeps its other stops
                // and only its first colour changes.
                internal set { TopDownColors[0] = value; }
            }
        }

        /// <summary>
        /// The Office 2007 paintjob looks different on a Calculator object.
        /// Please check that class for usage information.
        /// </summary>
        public class CalculatorProps
        {
            /// <summary>
            /// The background color of the button area on a Calculator object.
            /// </summary>
            public Color Background = Color.Empty;
            /// <summary>
            /// The foreground color of the display zone of a Calculator object.
            /// </summary>
            public Color Foreground = Color.Black;
        }

        /// <summary>
        /// The Office 2007 paintjob looks different on a Calculator object.
        /// Please check that class for usage information.
        /// </summary>
        public CalculatorProps CalculatorProperties
        {
            get { return _properties; }
        }

        #region Fields

        /// <summary>
        /// Set once in the constructor; the colour objects are shared, so changes made through
        /// SetCustomBackColor or the Background setter show in every later lookup.
        /// </summary>
        private Dictionary<TxtState, TxtColors> _txtColorTable = new Dictionary<TxtState, TxtColors>();
        private Dictionary<BtnState, BtnColors> _btnColorTable2 = new Dictionary<BtnState, BtnColors>();
        private Dictionary<BtnState, BtnColors> _btnColorTable2Bright = new Dictionary<BtnState, BtnColors>();
        private CalculatorProps _properties = new CalculatorProps();

        /// <summary>
        /// Specifies how the corners of a control are drawn.
        /// </summary>
        public int Corners
        {
            get { return _corners; }
            set { _corners = value; }
        }
        private int _corners;

        /// <summary>
        /// The sole border style defined by the VsdOffice2007.
        /// </summary>
        public BorderStyle BorderStyle
        {
            get { return BorderStyle.FixedSingle; }
        }

        /// <summary>
        /// The description of an Office 2007 blue style.
        /// </summary>
        public static readonly VsdOffice2007Blue Blue2007 = new VsdOffice2007Blue();
        /// <summary>
        /// The description of an Office 2007 silver style.
        /// </summary>
        public static readonly VsdOffice2007Silver Silver2007 = new VsdOffice2007Silver();
        /// <summary>
        /// The description of an Office 2007 black style.
        /// </summary>
        public static readonly VsdOffice2007Black Black2007 = new VsdOffice2007Black();

        /// <summary>
        /// The description of an Office 2010 blue style.
        /// </summary>
        public static readonly VsdOffice2010Blue Blue2010 = new VsdOffice2010Blue();

        /// <summary>
        /// The description of an Office 2010 silver style.
        /// </summary>
        public static readonly VsdOffice2010Silver Silver2010 = new VsdOffice2010Silver();

        /// <summary>
        /// The description of an Office 2010 black style.
        /// </summary>
        public static readonly VsdOffice2010Black Black2010 = new VsdOffice2010Black();

        #endregion

        /// <summary>
        /// Initializes a new instance of the VsdOffice2007 class.
        /// </summary>
        public VsdOffice2007(ThemeDescriptor themeDescriptor = null)
        {
            // The theme descriptor is stored before SetThemeProperties runs, so overrides can read
            // it. Corners is set before the fills, so they see the value 1.
            _themeDescriptor = themeDescriptor;
            this.Corners = 1;
            this.SetThemeProperties();
            // The fill methods run after SetThemeProperties, so theme values set there can be
            // overwritten by the fixed entries.
            FillTxtColorTable(_txtColorTable);
            FillBtnColorTableSubdued(_btnColorTable2);
            FillBtnColorTableBright(_btnColorTable2Bright);
            AdjustCalculatorProps(_properties);
        }

        #region Required Function Overrides

        /// <summary>
        /// Defaults for the Office styles; the subclasses call this first and then override a few
        /// of these values.
        /// </summary>
        protected override void AdjustMonthCalendarProps(VsdOffice2007.MonthCalendarProps mcp)
        {
            mcp.Background = Color.Empty;
            mcp.Foreground = Color.Black;
            mcp.TitleBackColor = Color.Empty;
            mcp.TitleForeColor = Color.Black;
            // Tahoma at 8 points; a new Font object is created on every call.
            mcp.DayNamesFont = new Font("Tahoma", 8);
            mcp.DaysFont = new Font("Tahoma", 8);
            mcp.TitleFont = new Font("Tahoma", 8);
            mcp.LineColor = Color.Empty;
            mcp.OtherMonthForeground = SolidColor(0xb3b3b3);
            mcp.SelectedBackground = SolidColor(0xfbc84f);
            mcp.SelectedForeground = Color.Black;
            mcp.TodayBorder = SolidColor(0xbb5503);
            mcp.ArrowColor = Color.Empty;
            mcp.DayNamesColor = Color.Black;
            mcp.DayNameLength = 1;
            mcp.TitleHeight = 0;
            mcp.ArrowsOnCaption = false;
            mcp.PageByOneMonth = true;
        }

        protected abstract void FillTxtColorTable(Dictionary<TxtState, TxtColors> txtColorTable);
        protected abstract void FillBtnColorTableSubdued(Dictionary<BtnState, BtnColors> btnColorTable);
        protected abstract void FillBtnColorTableBright(Dictionary<BtnState, BtnColors> btnColorTable);

        /// <summary>
        /// Describes the 2007 flavors of buttons. Each field has a state.
        /// State flavors:
        /// BtnState_Disabled: faded, color of Office2007Blue Toolstrip background.
        /// Only used on BtnFlavor_Subdued textfields/buttons.
        /// BtnState_Inactive: faded, color of Office2007Blue Toolstrip border.
        /// Only used on BtnFlavor_Subdued textfields/buttons.
        /// BtnState_InactiveChecked: not used.
        /// BtnState_Active: the normal state of the controls.
        /// BtnState_ActiveHover: the mouse is over the control.
        /// BtnState_ActivePressed: the user is pressing the button or has opened a control's editor.
        /// </summary>
        public enum BtnState
        {
            Disabled, Inactive, InactiveChecked, Active, ActiveHover, ActivePressed
        }

        /// <summary>
        /// Description of an Office 2007 textbox state that modifies its colors.
        /// </summary>
        public enum TxtState
        {
            Inactive, Active, Readonly, Disabled
        }

        /// <summary>
        /// Defines how fields with a state of BtnState.Active should be rendered.
        /// Subdued: flat, blueish toothpaste-colored Active buttons.
        /// Bright: convex silvery Active buttons that glow bluish on
        /// mouse-over and indent into a sunken gray look when pressed.
        /// </summary>
        public enum BtnFlavor
        {
            Subdued, Bright
        }

        /// <summary>
        /// Throws KeyNotFoundException if the subclass did not fill this state.
        /// </summary>
        public TxtColors GetTxtColors(TxtState state)
        {
            return _txtColorTable[state];
        }

        /// <summary>
        /// Returns null for a flavour value outside the enum, and throws if the chosen table has no
        /// entry for the state.
        /// </summary>
        public BtnColors GetBtnColors(BtnState state, BtnFlavor flavor)
        {
            switch (flavor)
            {
                case BtnFlavor.Subdued:
                    return _btnColorTable2[state];
                case BtnFlavor.Bright:
                    return _btnColorTable2Bright[state];
                default:
                    return null;
            }
        }

        /// <summary>
        /// Replaces the background in all four text states, so focus and read-only no longer change
        /// the fill. This changes the shared descriptor for every control that uses it.
        /// </summary>
        internal void SetCustomBackColor(Color color)
        {
            _txtColorTable[TxtState.Active].Background=color;
            _txtColorTable[TxtState.Inactive].Background = color;
            _txtColorTable[TxtState.Readonly].Background = color;
            _txtColorTable[TxtState.Disabled].Background = color;
        }

        /// <summary>
        /// Called from the constructor before the tables are filled; an override must not rely on
        /// fields set in a subclass constructor.
        /// </summary>
        virtual protected void SetThemeProperties()
        {
        }

        protected abstract void AdjustCalculatorProps(CalculatorProps cp);

        internal readonly ThemeDescriptor _themeDescriptor;
        #endregion

        #region RS

        public enum RSState
        {
            BarDisabled,
            BarDefault,
            ThumbDisabled,
            ThumbDefault,
            ThumbHot,
            ThumbPressed,
        }

        /// <summary>
        /// Implementations return a new brush that the caller disposes.
        /// </summary>
        internal abstract Brush GetRangeSliderBarBrush(Rectangle rect, bool enabled, int angle);
        internal abstract Brush GetRangeSliderThumbBrush(Rectangle rect, bool hot, bool pressed, bool enabled, int angle);

        // background of the slider
        internal abstract Color RangeSliderBarBackColor { get; }
        internal abstract Color RangeSliderBarBorderColor { get; }
        // background of the slider if disabled
        internal abstract Color RangeSliderBarDisabledBackColor { get; }
        internal abstract Color RangeSliderBarDisabledBorderColor { get; }

        // selected area
        internal abstract Color RangeSliderBarSelectedAreaColor { get; }

        // background of the thumb
        internal abstract Color RangeSliderThumbBackColor { get; }
        internal abstract Color RangeSliderThumbBorderColor { get; }

        // background of the thumb for hot states
        internal abstract Color RangeSliderThumbHotBackColor { get; }
        internal abstract Color RangeSliderThumbHotBorderColor { get; }

        // background of the thumb for pressed states
        internal abstract Color RangeSliderThumbPressedBackColor { get; }
        internal abstract Color RangeSliderThumbPressedBorderColor { get; }

        // background of the thumb if disabled
        internal abstract Color RangeSliderThumbDisabledBackColor { get; }
        internal abstract Color RangeSliderThumbDisabledBorderColor { get; }

        // radius for the corners of the thumb
        internal abstract int RangeSliderThumbCornerRadius { get; }

        internal abstract Padding RangeSliderThumbPadding { get; }
        #endregion
    }
}
