using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represent an item in the Menu control.
    /// </summary>
	[SmartAssembly.Attributes.DoNotObfuscate]
    [C1.Web.Mvc.Serialization.C1Item]
    public partial class MenuItem
    {
        #region fields, methods
        /// <summary>
        /// Fixed markup written into Header when an item becomes a separator.
        /// </summary>
        private const string SeparatorMarkup = "<div class='wj-separator' style='width:100%;height:1px;margin:3px 0;background-color:rgba(0,0,0,.2)'></div>";

        private bool _isSeparator;
        #endregion fields, methods

        #region methods
        private bool _GetIsSeparator()
        {
            return _isSeparator;
        }

        private void _SetIsSeparator(bool value)
        {
            // Setting true overwrites Header with the separator markup; setting false later does
            // not restore the old header.
            _isSeparator = value;
            if (_isSeparator)
            {
                // Any header assigned after this replaces the separator markup while IsSeparator
                // stays true.
                Header = SeparatorMarkup;
            }
        }

        #endregion methods

        #region initialization

        private void Initialize()
        {

        }
        #endregion initialization

        #region object model
        /// <summary>
        /// Gets or sets the Header.
        /// </summary>
        public string Header { get; set; }

        /// <summary>
        /// Gets or sets Command.
        /// </summary>
        public MenuCommand Command { get; set; }

        /// <summary>
        /// Gets or sets Command Parameter.
        /// </summary>
        public object CommandParameter { get; set; }

        /// <summary>
        /// Gets or sets IsSeparator.
        /// </summary>
        [C1.Web.Mvc.Serialization.C1Ignore]
        public bool IsSeparator { get { return _GetIsSeparator(); } set { _SetIsSeparator(value); } }

        #endregion object model
    }
}
