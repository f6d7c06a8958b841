using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents a helper class that declares bindings, events and options for the <see cref="FlexGridSearch"/>.
    /// </summary>
    public class FlexGridSearch: Control
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FlexGridSearch"/> class.
        /// </summary>
        public FlexGridSearch()
        {
            // Nothing is initialized here, so Delay starts at 0 and all the string options start
            // as null.
            Initialize();
        }

        private void Initialize()
        {
        }

        /// <summary>
        /// Gets or sets the id of the associated grid component.
        /// </summary>
        [C1Ignore]
        public string Grid
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the search string.
        /// </summary>
        public string Text
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating the time to wait (in milliseconds) 
        /// before applying the search string after the user presses a key.
        /// </summary>
        [C1Ignore]
        public int Delay
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the text shown in the search box when it is empty.
        /// </summary>
        public string Placeholder
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating a CSS class to use when applying filters. 
        /// </summary>
        [C1Ignore]
        public string CssMatch
        {
            get;
            set;
        }
    }
}
