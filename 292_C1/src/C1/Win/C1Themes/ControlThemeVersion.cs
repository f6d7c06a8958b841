using App.Attributes;

namespace C1.Win.C1Themes
{
    [ClassOnly]
    internal class ControlThemeVersion
    {
        #region Fields

        /// <summary>
        /// Controls minimal compatible version (can read .themes content version 1.0 of the .xml root element and product version).
        /// </summary>
        public static readonly string Min = "1.0 2.0.20133.12";
        /// <summary>
        /// Controls current version (writes .themes content of this version in .xml root element version and product version).
        /// </summary>
        public static readonly string Current = "1.1 2.0.20141.20";

        #endregion Fields
    }
}
