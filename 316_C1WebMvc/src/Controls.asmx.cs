namespace C1.Web.Mvc
{
    using System.ComponentModel;
    using C1.Web.Mvc.Serialization;

    /// <summary>
    /// Extends <see cref="Control" /> to wrap the funcationality of turning to the first record, 
    /// turning to the pervious record, turning to next record, turning to last record and add a new record
    /// into one control extenstion.
    /// </summary>
    public class CollectionViewNavigator : Control
    {
        #region ** ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="CollectionViewNavigator" /> class.
        /// </summary>
        public CollectionViewNavigator()
        {
            // Applies the RepeatButtons default before any caller sets properties.
            this.Initialize();
        }

        #endregion

        #region ** initializer

        /// <summary>
        /// Only RepeatButtons differs from its type default. ByPage stays false, and HeaderFormat
        /// and ItemsSourceId stay null.
        /// </summary>
        private void Initialize()
        {
            // Matches the DefaultValue(true) attribute on RepeatButtons.
            this.RepeatButtons = true;
        }

        #endregion

        #region ** options

        #region ByPage

        /// <summary>
        /// Gets or sets a value indicating whether to navigate through pages instead of items.
        /// </summary>
        [C1Ignore]
        public bool ByPage { get; set; }

        #endregion

        #region HeaderFormat

        /// <summary>
        /// Gets or sets the format string used to display the current position in the header.
        /// </summary>
        public string HeaderFormat { get; set; }

        #endregion

        #region RepeatButtons

        /// <summary>
        /// Gets or sets a value indicating whether the navigation buttons repeat while pressed.
        /// </summary>
        [C1Ignore]
        [DefaultValue(true)]
        public bool RepeatButtons { get; set; }

        #endregion

        #region ItemsSourceId

        /// <summary>
        /// Gets or sets the ID of the control whose items source is navigated.
        /// </summary>
        [C1Ignore]
        public string ItemsSourceId { get; set; }

        #endregion

        #endregion
    }
}
