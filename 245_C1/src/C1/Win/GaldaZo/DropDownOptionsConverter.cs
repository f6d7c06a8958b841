using C1.Win.GaldaZo.Localization;

#pragma warning disable 1587
/// <summary>
/// C1.Win.GaldaZo.DropDownOptionsFlagsConverter class.
/// </summary>
#pragma warning restore 1587
namespace C1.Win.GaldaZo
{
    /// <summary>
    /// This converter enable options to appear or not when opening dropdown form.
    /// </summary>
    internal class DropDownOptionsConverter : FlagsConverter
    {
        /// <summary>
        /// Creates the converter; it is public since it is used as a type converter.
        /// </summary>
        public DropDownOptionsConverter()
            : base(typeof(DropDownFormOptionsFlags), GaldaZoStrings.DropDownFormOptionsTable)
        {
        }
    }
}
