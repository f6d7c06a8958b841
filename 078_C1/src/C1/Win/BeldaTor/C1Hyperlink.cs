namespace C1.Win.BeldaTor
{
    /// <summary>
    /// Represents a hyperlink item added to rendering fragment.
    /// </summary>
    public class C1Hyperlink
    {
        #region ** fields

        internal const Hyperlinks DefaultHyperlinks = Hyperlinks.Default;

        string _statusText;
        C1LinkTargetBase _linkTarget;
        object _tag;
        Hyperlinks _hyperlinks;

        #endregion //** fields

        #region  ** object model
        /// <summary>
        /// Creates a new instance of the <see cref="C1Hyperlink" /> class.
        /// </summary>
        public C1Hyperlink()
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="C1Hyperlink" /> class,
        /// specifying pointing object of the hyperlink.
        /// </summary>
        /// <param name="linkTarget">Specifies a target of the hyperlink.</param>
        public C1Hyperlink(C1LinkTargetBase linkTarget)
        {
            _linkTarget = linkTarget;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="C1Hyperlink" /> class,
        /// specifying pointing object and status text of the hyperlink.
        /// </summary>
        /// <param name="linkTarget">Specifies a target of the hyperlink.</param>
        /// <param name="statusText">Specifies text to display in a status bar of the container.</param>
        public C1Hyperlink(C1LinkTargetBase linkTarget, string statusText)
        {
            _linkTarget = linkTarget;
            _statusText = statusText;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="C1Hyperlink" /> class,
        /// specifying pointing object, status text and tag of the hyperlink.
        /// </summary>
        /// <param name="linkTarget">Specifies a target of the hyperlink.</param>
        /// <param name="statusText">Specifies text to display in a status bar of the container.</param>
        /// <param name="tag">Specifies an object that contains data to associate with the hyperlink.</param>
        public C1Hyperlink(C1LinkTargetBase linkTarget, string statusText, object tag)
        {
            _linkTarget = linkTarget;
            _statusText = statusText;
            _tag = tag;
        }

        /// <summary>
        /// Assigns from specified source.
        /// </summary>
        /// <param name="source"><see cref="C1Hyperlink" /> object to copy from.</param>
        public void AssignFrom(C1Hyperlink source)
        {
            _statusText = source._statusText;
            _linkTarget = source._linkTarget;
            _tag = source._tag;
            _hyperlinks = source._hyperlinks;
        }
        /// <summary>
        /// Creates clone of the object.
        /// </summary>
        /// <returns>Clone of the object.</returns>
        public C1Hyperlink Clone()
        {
            C1Hyperlink resultValue = new C1Hyperlink();
            resultValue.AssignFrom(this);
            return resultValue;
        }

        #endregion //** object model

        #region ** properties
        /// <summary>
        /// Gets or sets text to display in the status bar of the container.
        /// </summary>
        public string StatusText
        {
            get{ return _statusText;}
            set{ _statusText = value;}
        }

        /// <summary>
        /// Gets or sets a target object of the hyperlink.
        /// </summary>
        public C1LinkTargetBase LinkTarget
        {
            get{ return _linkTarget;}
            set{ _linkTarget = value;}
        }

        /// <summary>
        /// Gets or sets an object that contains data to associate with the hyperlink.
        /// </summary>
        public object Tag
        {
            get{ return _tag;}
            set{ _tag = value;}
        }
        #endregion //** properties

        #region ** internals
        /// <summary>
        /// Gets or sets internal hyperlink data.
        /// </summary>
        internal Hyperlinks Owner
        {
            get{ return _hyperlinks;}
            set{ _hyperlinks = value;}
        }
        #endregion //** internals
    }
}
