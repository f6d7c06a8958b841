namespace C1.Web.UI.Controls.C1GridView
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Web.UI;
    using System.Web.UI.Design;
    using System.Web.UI.WebControls;

    using C1.Web.UI.Interfaces;

    /// <summary>
    /// Contains properties used to specify the behavior and display of the pager.
    /// </summary>
    public sealed class C1GridViewPagerSettings : IJsonEmptiable, IJsonRestore
    {
        /// <summary>
        /// Specifies whether the pager is placed on bottom by default.
        /// </summary>
        private PagerPosition _position;

        /// <summary>
        /// Every default here is mirrored in the Json and DefaultValue attributes, in
        /// IJsonEmptiable.IsEmpty and in RestoreStateFromJson; changing one value without the
        /// others makes empty state restore to a different pager.
        /// </summary>
        private const string DEF_FIRSTPAGEIMAGEURL = "";
        private const string DEF_FIRSTPAGETEXT = "";
        private const string DEF_LASTPAGEIMAGEURL = "";
        private const string DEF_LASTPAGETEXT = "";
        private const PagerButtons DEF_MODE = PagerButtons.Numeric;
        private const string DEF_NEXTPAGEIMAGEURL = "";
        private const string DEF_NEXTPAGETEXT = "";
        /// <summary>
        /// Default cap on numeric page buttons; IsEmpty compares against this constant, so a
        /// changed default still counts as empty.
        /// </summary>
        private const int DEF_PAGEBUTTONCOUNT = 10;
        private const PagerPosition DEF_POSITION = PagerPosition.Bottom;
        private const string DEF_PREVIOUSPAGEIMAGEURL = "";
        private const string DEF_PREVIOUSPAGETEXT = "";
        private const bool DEF_VISIBLE = true;

        /// <summary>
        /// PropertyChanged event.
        /// </summary>
        private EventHandler _propertyChanged;

        /// <summary>
        /// Creates a new instance of the <see cref="C1GridViewPagerSettings"/> class.
        /// </summary>
        public C1GridViewPagerSettings()
        {
        }

        #region ** properties

        /// <summary>
        /// Gets or sets the URL for an <see cref="Image"/> to display in the first-page 
        /// button field.
        /// </summary>
        [DefaultValue("")]
        [Json(true, true, "")]
        [Editor(typeof(ImageUrlEditor), typeof(UITypeEditor))]
        [NotifyParentProperty(true)]
        [UrlProperty()]
        public string FirstPageImageUrl
        {
            get
            {
                return _firstPageImageUrl;
            }

            set
            {
                if (_firstPageImageUrl != value)
                {
                    _firstPageImageUrl = value;
                    // Raised only when the value actually changes, so assigning the current value
                    // again notifies no listener.
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Gets or sets the text to display for the first-page field.
        /// </summary>
        [Json(true, true, "")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        public string FirstPageText
        {
            get
            {
                return _firstPageText;
            }

            set
            {
                if (_firstPageText != value)
                {
                    _firstPageText = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the URL for an <see cref="Image"/> to display in the last-page 
        /// button field.
        /// </summary>
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [Editor(typeof(ImageUrlEditor), typeof(UITypeEditor))]
        [Json(true, true, "")]
        [UrlProperty()]
        public string LastPageImageUrl
        {
            get
            {
                return _lastPageImageUrl;
            }

            set
            {
                if (_lastPageImageUrl != value)
                {
                    _lastPageImageUrl = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Gets or sets the text to display for the last-page button field.
        /// </summary>
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [Json(true, true, "")]
        public string LastPageText
        {
            get
            {
                return _lastPageText;
            }

            set
            {
                if (_lastPageText != value)
                {
                    _lastPageText = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Gets or sets a value that specifies the type of <see cref="PagerSettings"/>.
        /// </summary>
        [NotifyParentProperty(true)]
        [DefaultValue(PagerButtons.Numeric)]
        [Json(true, true, PagerButtons.Numeric)]
        public PagerButtons Mode
        {
            get
            {
                return _mode;
            }

            set
            {
                // Mode takes its own DEF_MODE value on a null restore, while IsEmpty tests against
                // PagerButtons.Numeric directly; both must keep agreeing.
                if (_mode != value)
                {
                    _mode = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Gets or sets a value that specifies whether the page forward button displays 
        /// an image or text.
        /// </summary>
        [UrlProperty()]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [Json(true, true, "")]
        [Editor(typeof(ImageUrlEditor), typeof(UITypeEditor))]
        public string NextPageImageUrl
        {
            get
            {
                return _nextPageImageUrl;
            }

            set
            {
                if (_nextPageImageUrl != value)
                {
                    _nextPageImageUrl = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Gets or sets a value that specifies the text displayed for the page forward button.
        /// </summary>
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [Json(true, true, "")]
        public string NextPageText
        {
            get
            {
                return _nextPageText;
            }

            set
            {
                if (_nextPageText != value)
                {
                    _nextPageText = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Gets or sets the maximum number of page buttons to display.
        /// </summary>
        [DefaultValue(DEF_PAGEBUTTONCOUNT)]
        [NotifyParentProperty(true)]
        [Json(true, true, DEF_PAGEBUTTONCOUNT)]
        public int PageButtonCount
        {
            get
            {
                return _pageButtonCount;
            }

            set
            {
                // The count is stored as given, with no range check; zero or a negative value
                // passes straight through to whatever renders the pager.
                if (_pageButtonCount != value)
                {
                    _pageButtonCount = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Gets or sets a value that specifies the position of the pager within the control.
        /// </summary>
        [DefaultValue(DEF_POSITION)]
        [NotifyParentProperty(true)]
        [Json(true, true, DEF_POSITION)]
        public PagerPosition Position
        {
            get
            {
                return _position;
            }

            set
            {
                // Position drives both IsPagerOnTop and IsPagerOnBottom, so listeners are told of
                // a change that can move the pager between rows.
                if (_position != value)
                {
                    _position = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Gets or sets a value that specifies whether the page back button displays 
        /// an image or text.
        /// </summary>
        [NotifyParentProperty(true)]
        [UrlProperty()]
        [Editor(typeof(ImageUrlEditor), typeof(UITypeEditor))]
        [DefaultValue("")]
        [Json(true, true, "")]
        public string PreviousPageImageUrl
        {
            get
            {
                return _previousPageImageUrl;
            }

            set
            {
                if (_previousPageImageUrl != value)
                {
                    _previousPageImageUrl = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Gets or sets a value that specifies the text that is displayed for the 
        /// page back button.
        /// </summary>
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [Json(true, true, "")]
        public string PreviousPageText
        {
            get
            {
                return _previousPageText;
            }

            set
            {
                if (_previousPageText != value)
                {
                    _previousPageText = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether this pager is displayed.
        /// </summary>
        [NotifyParentProperty(true)]
        [DefaultValue(DEF_VISIBLE)]
        [Json(true, true, DEF_VISIBLE)]
        public bool Visible
        {
            get
            {
                return _visible;
            }

            set
            {
                // Like every other property of this class, Visible raises PropertyChanged, so
                // listeners are told when the pager is hidden or shown.
                if (_visible != value)
                {
                    _visible = value;
                    OnPropertyChanged();
                }
            }
        }
        #endregion
        #region ** event

        /// <summary>
        /// The event fired when one of this object's properties changed.
        /// </summary>
        [Browsable(false)]
        public event EventHandler PropertyChanged
        {
            add
            {
                _propertyChanged += value;
            }

            remove
            {
                _propertyChanged -= value;
            }
        }

        #endregion

        #region ** internal implementation

        /// <summary>
        /// TopAndBottom counts as bottom too, so both this and IsPagerOnTop are true for it.
        /// </summary>
        internal bool IsPagerOnBottom
        {
            get
            {
                PagerPosition position = Position;

                return (position == PagerPosition.Bottom) || (position == PagerPosition.TopAndBottom);
            }
        }

        internal bool IsPagerOnTop
        {
            get
            {
                PagerPosition position = Position;

                return (position == PagerPosition.Top) || (position == PagerPosition.TopAndBottom);
            }
        }

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        private void OnPropertyChanged()
        {
            // Copying to a local is not done here; the null check and the call read the field
            // separately.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, EventArgs.Empty);
            }
        }
        #endregion

        #region ** fields

        /// <summary>
        /// Specifies a URL for an <see cref="Image"/> in the first-page button field.
        /// </summary>
        private string _firstPageImageUrl = DEF_FIRSTPAGEIMAGEURL;

        /// <summary>
        /// Specifies a value that replaces the page number for the first-page button field.
        /// </summary>
        private string _firstPageText = DEF_FIRSTPAGETEXT;

        /// <summary>
        /// Specifies a URL for an Image in the last-page button field.
        /// </summary>
        private string _lastPageImageUrl = DEF_LASTPAGEIMAGEURL;

        /// <summary>
        /// Specifies a value that replaces the page number for the last-page button field.
        /// </summary>
        private string _lastPageText = DEF_LASTPAGETEXT;

        /// <summary>
        /// Specifies the behavior of the pager UI.
        /// </summary>
        private PagerButtons _mode = DEF_MODE;

        /// <summary>
        /// Specifies a URL for an <see cref="Image"/> to display in the 
        /// next-page button field.
        /// </summary>
        private string _nextPageImageUrl = DEF_NEXTPAGEIMAGEURL;

        /// <summary>
        /// Specifies a value that replaces the next-page button number for the next-page button field.
        /// </summary>
        private string _nextPageText = DEF_NEXTPAGETEXT;

        /// <summary>
        /// Specifies the maximum number of page buttons to display when the C1GridView control is in 
        /// paging mode.
        /// </summary>
        private int _pageButtonCount = DEF_PAGEBUTTONCOUNT;

        /// <summary>
        /// Specifies a URL for an <see cref="Image"/> to display in the 
        /// previous page-button field.
        /// </summary>
        private string _previousPageImageUrl = DEF_PREVIOUSPAGEIMAGEURL;

        /// <summary>
        /// Specifies a value that replaces the page number for the previous-page button field.
        /// </summary>
        private string _previousPageText = DEF_PREVIOUSPAGETEXT;

        /// <summary>
        /// Specifies the visibility of the pager row.
        /// </summary>
        private bool _visible = DEF_VISIBLE;

        #region ** IJsonEmptiable interface implementation

        /// <summary>
        /// True only when every property still holds its default, letting the JSON writer skip the
        /// whole object; any property added later must be listed here as well.
        /// </summary>
        bool IJsonEmptiable.IsEmpty
        {
            get
            {
                return 
                    FirstPageImageUrl == "" &&
                    FirstPageText == "" &&
                    LastPageImageUrl == "" &&
                    LastPageText == "" &&
                    Mode == PagerButtons.Numeric &&
                    NextPageImageUrl == "" &&
                    NextPageText == "" &&
                    PageButtonCount == DEF_PAGEBUTTONCOUNT &&
                    Position == PagerPosition.Bottom &&
                    PreviousPageImageUrl == "" &&
                    PreviousPageText == "" &&
                    Visible == true;
            }
        }
        #endregion

        #region ** IJsonRestore interface implementation
        Hashtable IJsonRestore.InnerState
        {
            get
            {
                // Returns no nested state; all values are restored from the flat table passed to
                // RestoreStateFromJson.
                return null;
            }
        }
        /// <summary>
        /// Writes the fields directly instead of going through the setters, so restoring state
        /// never raises PropertyChanged.
        /// </summary>
        void IJsonRestore.RestoreStateFromJson(object state)
        {
            // A state object of any type other than Hashtable throws InvalidCastException here;
            // null is accepted and means reset everything.
            Hashtable stateData = (Hashtable)state;

            // Null state resets all twelve settings to their defaults rather than keeping current
            // values.
            if (stateData == null)
            {
                _firstPageImageUrl = DEF_FIRSTPAGEIMAGEURL;
                _firstPageText = DEF_FIRSTPAGETEXT;
                _lastPageImageUrl = DEF_LASTPAGEIMAGEURL;
                _lastPageText = DEF_LASTPAGETEXT;
                _mode = DEF_MODE;
                _nextPageImageUrl = DEF_NEXTPAGEIMAGEURL;
                _nextPageText = DEF_NEXTPAGETEXT;
                _pageButtonCount = DEF_PAGEBUTTONCOUNT;
                _position = DEF_POSITION;
                _previousPageImageUrl = DEF_PREVIOUSPAGEIMAGEURL;
                _previousPageText = DEF_PREVIOUSPAGETEXT;
                _visible = DEF_VISIBLE;
            }
            else
            {
                object obj;
                // Each missing or null key falls back to its own default, so a partial table
                // resets the absent settings instead of leaving them as they were.
                _firstPageImageUrl = (obj = stateData["FirstPageImageUrl"]) != null ? (string)obj : DEF_FIRSTPAGEIMAGEURL;
                _firstPageText = (obj = stateData["FirstPageText"]) != null ? (string)obj : DEF_FIRSTPAGETEXT;
                _lastPageImageUrl = (obj = stateData["LastPageImageUrl"]) != null ? (string)obj : DEF_LASTPAGEIMAGEURL;
                _lastPageText = (obj = stateData["LastPageText"]) != null ? (string)obj : DEF_LASTPAGETEXT;
                // Unboxing casts: the stored value must already be boxed as the exact enum, int or
                // bool type, or the cast throws.
                _mode = (obj = stateData["Mode"]) != null ? (PagerButtons)obj : DEF_MODE;
                _nextPageImageUrl = (obj = stateData["NextPageImageUrl"]) != null ? (string)obj : DEF_NEXTPAGEIMAGEURL;
                _nextPageText = (obj = stateData["NextPageText"]) != null ? (string)obj : DEF_NEXTPAGETEXT;
                _pageButtonCount = (obj = stateData["PageButtonCount"]) != null ? (int)obj : DEF_PAGEBUTTONCOUNT;
                _position = (obj = stateData["Position"]) != null ? (PagerPosition)obj : DEF_POSITION;
                _previousPageImageUrl = (obj = stateData["PreviousPageImageUrl"]) != null ? (string)obj : DEF_PREVIOUSPAGEIMAGEURL;
                _previousPageText = (obj = stateData["PreviousPageText"]) != null ? (string)obj : DEF_PREVIOUSPAGETEXT;
                _visible = (obj = stateData["Visible"]) != null ? (bool)obj : DEF_VISIBLE;
            }
        }
        #endregion
        #endregion
    }
}
