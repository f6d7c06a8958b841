namespace C1.Util.Localization
{
    internal partial class StringTables
    {
        #region Initialization Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="StringTables"/> class.
        /// </summary>
        public StringTables()
        {

        }

        #endregion
    }
}
