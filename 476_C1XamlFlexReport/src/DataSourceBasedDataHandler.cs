#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
    /// <summary>
    /// Defines the methods and properties of the DataSourceBased DataHandler.
    /// </summary>
    internal abstract class DataSourceBasedDataHandler : DataHandler
    {
        /// <summary>
        /// Every handler is bound to one data source. Report reads through it, so the handler
        /// expects a non-null source.
        /// </summary>
        private DataSource _dataSource;

        /// <summary>
        /// Constructor of the <see cref="DataSourceBasedDataHandler"/> class.
        /// </summary>
        /// <param name="dataSource">BraneLia's <see cref="DataSource"/>.</param>
        public DataSourceBasedDataHandler(DataSource dataSource)
        {
            _dataSource = dataSource;
        }

        /// <summary>
        /// Gets BraneLia's <see cref="DataSource"/>.
        /// </summary>
        public DataSource DataSource
        {
            get { return _dataSource; }
        }

        /// <summary>
        /// Gets BraneLia.
        /// </summary>
        public BraneLia Report
        {
            get
            {
                return _dataSource.ParentReport;
            }
        }
    }
}
