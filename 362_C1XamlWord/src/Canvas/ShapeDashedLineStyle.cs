#if WINDOWS_UWP
namespace C1.Xaml.Word.Canvas
#else
namespace C1.ElbeLio.Canvas
#endif
{
    /// <summary>
    /// Specifies the type of dashed line style for shapes.
    /// </summary>
    public enum ShapeDashedLineStyle
    {
        /// <summary>
        /// Solid line border.
        /// </summary>
        Solid = 0,

        /// <summary>
        /// Dashed line border.
        /// </summary>
        Dash = 1,

        /// <summary>
        /// Dotted style of line border. Synonym: Round Dot.
        /// </summary>
        Dot = Dash << 1,

        /// <summary>
        /// Dash-dot style of line border.
        /// </summary>
        DashDot = Dash + Dot,

        /// <summary>
        /// Dash-dot-dot style of line border.
        /// </summary>
        DashDotDot = Dash << 2,

        /// <summary>
        /// Line border made of square dots.
        /// </summary>
        SquareDot = 5,

        /// <summary>
        /// Line border made of short dashes.
        /// </summary>
        ShortDash = 6,

        /// <summary>
        /// Line border made of long dashes.
        /// </summary>
        LongDash = 7,

        /// <summary>
        /// Line border made of short dashes and dots.
        /// </summary>
        ShortDashDot = 8,

        /// <summary>
        /// Line border made of long dashes and dots.
        /// </summary>
        LongDashDot = 9,

        /// <summary>
        /// Line border made of long dashes, then two dots.
        /// </summary>
        LongDashDotDot = 10
    }
}
