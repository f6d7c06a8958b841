namespace C1.Web.Mvc
{
    using C1.JsonNet;
    using C1.Web.Mvc.Serialization;

    /// <summary>
    /// Extends the <see cref="ComboBoxBase{T}" /> control to provide a combo box for the type T. 
    /// </summary>
    /// <typeparam name="T">
    /// Type of the value.
    /// </typeparam>
    public class ComboBox<T> : ComboBoxBase<T>, ISupportUpdater
    {
        #region ** fields
        #endregion

        #region ** ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="ComboBox{T}" /> class.
        /// </summary>
        public ComboBox()
        {
            this.Initialize();
        }

        #endregion

        #region ** instance initializer

        private void Initialize()
        {
        }

        #endregion

        #region ** options

        #region Name

        /// <summary>
        /// Gets or sets the name of the ComboBox control to make it support an HTML form.
        /// </summary>
        [Ignore]
        public string Name
        {
            get
            {
                // Name is stored as the "wj-name" HTML attribute rather than as its own field.
                // Reading it depends on how HtmlAttributes handles a key that is missing.
                return HtmlAttributes["wj-name"];
            }
            set
            {
                // Writing Name replaces any "wj-name" attribute that was set directly.
                HtmlAttributes["wj-name"] = value;
            }
        }

        #endregion

        #endregion

        internal object[] Values { get; set; }

        #region ParsedSetting

        /// <summary>
        /// Gets or sets a value that indicates the setting parsed from element.
        /// </summary>
        [C1Ignore]
        [System.ComponentModel.Browsable(false)]
        public MVCControl ParsedSetting { get; set; }

        #endregion

        #region ** methods
        #endregion
    }
}
