namespace C1.FenleVel
{
    using System;

    /// <summary>
    /// Provides data for an event that is raised after a <see cref="C1Page"/>
    /// has been configured.
    /// </summary>
    public class PageEventArgs : EventArgs
    {
        private C1Page _page;

        /// <summary>
        /// Initializes a new instance of the <see cref="PageEventArgs"/> class with the
        /// specified <see cref="C1.FenleVel.C1Page"/>.
        /// </summary>
        /// <param name="page">The <see cref="C1.FenleVel.C1Page"/> to use for the new instance.</param>
        internal PageEventArgs(C1Page page)
        {
            _page = page;
        }

        /// <summary>
        /// Gets the <see cref="C1.FenleVel.C1Page"/> that was configured.
        /// </summary>
        /// <value>
        /// The <see cref="C1.FenleVel.C1Page"/> that was configured.
        /// </value>
        public C1Page Page
        {
            get
            {
                return _page;
            }
        }
    }
}

namespace C1.FenleVel
{
	using System;

	/// <summary>
	/// Provides data for an event that is raised to configure a <see cref="C1.FenleVel.C1Page"/>
	/// before page layout is performed.
	/// </summary>
	public class PageConfigureEventArgs : PageEventArgs
	{
		private PageLayout _pageLayout;

		/// <summary>
		/// Initializes a new instance of the <see cref="PageConfigureEventArgs"/> class with the
		/// specified <see cref="C1.FenleVel.C1Page"/> and <see cref="PageLayout"/>.
		/// </summary>
		/// <param name="page">The <see cref="C1.FenleVel.C1Page"/> to use for the new instance.</param>
		/// <param name="pageLayout">The <see cref="PageLayout"/> to use for the new instance.</param>
		internal PageConfigureEventArgs(C1Page page, PageLayout pageLayout) : base(page)
		{
			_pageLayout = pageLayout;
		}

		/// <summary>
		/// Gets or sets <see cref="PageLayout"/> applied for the page.
		/// </summary>
		/// <value>
		/// <see cref="PageLayout"/> applied for the page.
		/// </value>
		public PageLayout PageLayout
		{
			get
			{
				return _pageLayout;
			}
			set
			{
				_pageLayout = value;
			}
		}
	}
}

namespace C1.FenleVel
{
	using System;

	/// <summary>
	/// Provides data for an event that is raised after <see cref="RenderInput"/> objects
	/// has been changed.
	/// </summary>
	public class InputValueChangedEventArgs : EventArgs
	{
		private RenderInputBase _renderObject;

		/// <summary>
		/// Initializes a new instance of the <see cref="InputValueChangedEventArgs"/> class with the
		/// specified <see cref="RenderInput"/> object.
		/// </summary>
		/// <param name="renderObject">Render object with a changed value.</param>
		public InputValueChangedEventArgs(RenderInputBase renderObject)
		{
			_renderObject = renderObject;
		}

		/// <summary>
		/// Gets render object with a changed value.
		/// </summary>
		/// <value>
		/// Render object with a changed value.
		/// </value>
		public RenderInputBase RenderObject
		{
			get { return _renderObject; }
		}
	}

}
