/*
 * Supplies the sizer's user-facing texts as static properties, each resolved through
 * StringsManager.GetString with the calling getter's MethodInfo and a built-in English text. Each
 * read calls GetString again.
 */
using System.Resources;
using System.Reflection;
using System.Globalization;
using C1.Win.Localization;

namespace C1.Win.C1Sizer
{
    public static class Strings
    {
        /// <summary>
        /// Gets or sets the ResourceManager the class uses internally for all localizable strings.
        /// </summary>
        public static ResourceManager ResourceManager { get; set; }
        /// <summary>
        /// Gets the culture the ResourceManager uses internally for all localizable strings.
        /// </summary>
        public static CultureInfo UICulture { get { return CultureInfo.CurrentUICulture; } }

        /// <summary>
        /// Grid.Paint draws this centered inside the border and padding when the grid is 1x1 and
        /// the sizer holds no child controls.
        /// </summary>
        public static string DesignTimeMessage =>
            StringsManager.GetString(
                MethodInfo.GetCurrentMethod(),
@"Add controls to the panel, then right-click the panel and select Auto Grid to create and activate the grid layout.");

        /// <summary>
        /// Grid.ConfirmClear shows this in a Yes/No message box.
        /// </summary>
        public static string ConfirmClearGrid =>
            StringsManager.GetString(
                MethodInfo.GetCurrentMethod(),
@"Are you sure you want to clear the whole grid?");

        /// <summary>
        /// BandCollection.Insert uses this as the ArgumentOutOfRangeException message when the
        /// index is below zero or above Count. CannotRemoveBand serves Remove, where the index must
        /// also be below Count.
        /// </summary>
        public static string CannotInsertBand =>
            StringsManager.GetString(
                MethodInfo.GetCurrentMethod(),
@"Cannot insert Band at specified index.");

        public static string CannotRemoveBand =>
            StringsManager.GetString(
                MethodInfo.GetCurrentMethod(),
@"Cannot remove Band at specified index.");

        /// <summary>
        /// Row and Column prefix the band index in each band's ToString, so the third row reads
        /// "Row 2".
        /// </summary>
        public static string Column => StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Column");

        public static string Row => StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Row");

        /// <summary>
        /// These messages say why a Blend string was rejected: its format, number parsing, the
        /// first and last positions, the 0 to 1 range, or ascending order.
        /// </summary>
        public static class BlendErrors
        {
            public static string BadFormat =>
                StringsManager.GetString(
                    MethodInfo.GetCurrentMethod(),
@"Invalid Blend string: format is 'p1,f1;p2,f2;...' where p are positions and f are factors between 0 and 1.");

            public static string CannotParseFloats =>
                StringsManager.GetString(
                    MethodInfo.GetCurrentMethod(),
@"Invalid Blend string: can't parse float values.");

            public static string BadPosition =>
                StringsManager.GetString(
                    MethodInfo.GetCurrentMethod(),
@"Invalid Blend string: first position must be 0, last must be 1.");

            public static string BadPositionOrFactor =>
                StringsManager.GetString(
                    MethodInfo.GetCurrentMethod(),
@"Invalid Blend string: positions and factors must be between 0 and 1.");

            public static string NonAscendingPositions =>
                StringsManager.GetString(
                    MethodInfo.GetCurrentMethod(),
@"Invalid Blend string: positions are not strictly ascending.");
        }
    }
}
