namespace C1.Win.GaldaZo
{
    /// <summary>
    /// Shows DropDownFormOptionsFlags using its value table from GaldaZoStrings.
    /// </summary>
    internal class DropDownOptionsConverter : FlagsConverter
    {
        public DropDownOptionsConverter()
            : base(typeof(DropDownFormOptionsFlags), GaldaZoStrings.flagsDropDownFormOptions)
        {
        }
    }
}
