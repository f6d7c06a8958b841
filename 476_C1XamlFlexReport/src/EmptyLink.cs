using System.ComponentModel;

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
    /// <summary>
    /// Provides the empty data link.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class EmptyLink : DataLinkBase
    {
        static EmptyLink _instance;

        /// <summary>
        /// Gets the single instance of <see cref="EmptyLink"/>.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static EmptyLink Instance
        {
            get
            {
                // This lazy creation has no lock, so concurrent first calls can each build an
                // instance; every instance behaves the same.
                if (_instance == null)
                {
                    _instance = new EmptyLink();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Gets data source information.
        /// </summary>
        /// <param name="dlp">An instance of <see cref="DataLinkParams"/>.</param>
        /// <param name="dsi">An instance of <see cref="DataSourceInfo"/>.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void GetDataSourceInfo(DataLinkParams dlp, DataSourceInfo dsi)
        {
            // Clearing leaves the info describing no data, which fits a link that never returns a
            // data object.
            dsi.Clear(null);
        }

        /// <summary>
        /// Always returns <c>true</c>.
        /// </summary>
        /// <param name="dlp">Parameter is not used.</param>
        /// <returns>Always returns <c>true</c>.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool Validate(DataLinkParams dlp)
        {
            // Nothing can be misconfigured on a link with no settings, so validation never fails.
            return true;
        }

        /// <summary>
        /// Always returns <c>null</c>.
        /// </summary>
        /// <param name="dlp">Parameter is not used.</param>
        /// <returns>Always returns <c>null</c>.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override object GetDataObject(DataLinkParams dlp)
        {
            return null;
        }

        /// <summary>
        /// Always returns <c>true</c>.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool Available
        {
            // Reported as available so that choosing this link never blocks a report; it simply
            // supplies no data.
            get { return true; }
        }
    }
}
