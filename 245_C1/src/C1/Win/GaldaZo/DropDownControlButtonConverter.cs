using C1.Win.GaldaZo.Localization;

#pragma warning disable 1587
/// <summary>
/// C1.Win.GaldaZo.DropDownOwnerFlagsConverter class.
/// </summary>
#pragma warning restore 1587
namespace C1.Win.GaldaZo
{
    /// <summary>
    /// Represents a type converter for the <see cref="C1.Win.GaldaZo.DropDownControlButtonFlags"/> enumeration.
    /// </summary>
    internal class DropDownControlButtonConverter : FlagsConverter
    {
        /// <summary>
        /// Creates the converter; it is public since it is used as a type converter.
        /// </summary>
        public DropDownControlButtonConverter()
            : base(typeof(DropDownControlButtonFlags), GaldaZoStrings.DropDownControlButtonTable)
        {
        }
    }
}
