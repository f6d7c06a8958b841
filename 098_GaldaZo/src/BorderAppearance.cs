using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Theme-driven border settings: one base color, per-side thickness and optional per-edge colors
/// that override the base color on their side.
/// </summary>
internal class BorderAppearance
{
    #region Private Special members

    /// <summary>
    /// Ctor.
    /// </summary>
    internal BorderAppearance()
    {
        this.BorderEdges = new BorderEdgeColors();
        this.Background = Color.Transparent;
    }
    #endregion

    #region Internal Properties

    /// <summary>
    /// The default color of the borders.
    /// </summary>
    public Color Background { get; set; }

    /// <summary>
    /// The thickness of the borders.
    /// </summary>
    public Padding BorderThickness { get; set; }

    /// <summary>
    /// Individual edge color for the three-dimensional border effect.
    /// </summary>
    public BorderEdgeColors BorderEdges { get; set; }
    #endregion

    /// <summary>
    /// Reads "&lt;prefix&gt;\Color", "&lt;prefix&gt;\Thickness" and the
    /// "&lt;prefix&gt;\BorderEdges" subtree. Keys that are absent keep their current values, so a
    /// partial theme layers over the defaults rather than resetting them.
    /// </summary>
    public void Load(ThemeProxy proxy, string prefix)
    {
        if (proxy.HasValue(prefix + "\\" + "Color"))
        {
            this.Background = proxy.GetColor(prefix + "\\" + "Color");
        }

        if (proxy.HasValue(prefix + "\\" + "Thickness"))
        {
            this.BorderThickness = proxy.GetThickness(prefix + "\\" + "Thickness");
        }

        this.BorderEdges.Load(proxy, prefix + "\\" + "BorderEdges");
    }

    #region Nested Classes

    /// <summary>
    /// Per-side colors. Color.Empty means the side has no color of its own and falls back to
    /// BorderAppearance.Background.
    /// </summary>
    internal class BorderEdgeColors
    {
        internal BorderEdgeColors()
        {
            this.Left = Color.Empty;
            this.Right = Color.Empty;
            this.Top = Color.Empty;
            this.Bottom = Color.Empty;
        }

        /// <summary>
        /// Each side is loaded only when its key exists, so sides the theme leaves out stay
        /// Color.Empty and keep falling back to the base color.
        /// </summary>
        internal void Load(ThemeProxy proxy, string prefix)
        {
            if (proxy.HasValue(prefix + "\\" + "Left"))
            {
                this.Left = proxy.GetColor(prefix + "\\" + "Left");
            }

            if (proxy.HasValue(prefix + "\\" + "Right"))
            {
                this.Right = proxy.GetColor(prefix + "\\" + "Right");
            }

            if (proxy.HasValue(prefix + "\\" + "Top"))
            {
                this.Top = proxy.GetColor(prefix + "\\" + "Top");
            }

            if (proxy.HasValue(prefix + "\\" + "Bottom"))
            {
                this.Bottom = proxy.GetColor(prefix + "\\" + "Bottom");
            }
        }

        /// <summary>
        /// The left border color.
        /// </summary>
        public Color Left { get; set; }

        /// <summary>
        /// The top border color.
        /// </summary>
        public Color Top { get; set; }

        /// <summary>
        /// The right border color.
        /// </summary>
        public Color Right { get; set; }

        /// <summary>
        /// The bottom border color.
        /// </summary>
        public Color Bottom { get; set; }

        /// <summary>
        /// Indicates whether all borders have default color settings.
        /// </summary>
        public bool IsNone
        {
            get
            {
                // Empty and Transparent both count as unset, so a theme that names every edge
                // Transparent still lets the simple rectangular drawing path be used.
                return (this.Left.IsEmpty || this.Left == Color.Transparent) &&
                       (this.Right.IsEmpty || this.Right == Color.Transparent) &&
                       (this.Top.IsEmpty || this.Top == Color.Transparent) &&
                       (this.Bottom.IsEmpty || this.Bottom == Color.Transparent);
            }
        }
    }
    #endregion
}
