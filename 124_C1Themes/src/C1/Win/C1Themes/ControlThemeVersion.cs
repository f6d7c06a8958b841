using System.Windows.Forms;

namespace C1.Win.C1Themes
{
    /// <summary>
    /// Each string holds the theme format version followed by the control version it belongs to.
    /// </summary>
    internal class ControlThemeVersion
    {
        /// <summary>
        /// Minimum control theme version required for this control version.
        /// </summary>
        public static readonly string Min = "1.0 4.5.20133.12";

        /// <summary>
        /// Current control theme version based on this control version.
        /// </summary>
        public static readonly string Current = "1.1 4.5.20141.20";
    }
}
