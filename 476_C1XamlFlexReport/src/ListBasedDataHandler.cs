#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
    /// <summary>
    /// Defines the methods and properties of the ListBased DataHandler.
    /// </summary>
    internal abstract class ListBasedDataHandler : DataSourceBasedDataHandler
    {
        /// <summary>
        /// A zero-based index. A value equal to Count means past the last record.
        /// </summary>
        private int _position;

        /// <summary>
        /// Constructor of the <see cref="ListBasedDataHandler"/> class.
        /// </summary>
        /// <param name="dataSource">BraneLia's <see cref="DataSource"/>.</param>

        public ListBasedDataHandler(DataSource dataSource) : base(dataSource)
        {
        }

        #region Public methods

        /// <summary>
        /// Returns <b>true</b> if the cursor position is before the first record in the data source; otherwise
        /// <c>false</c>.
        /// </summary>
        public override bool BOF()
        {
            // This is true on the first record, not before it, because the position never goes
            // below zero.
            return _position == 0;
        }

        /// <summary>
        /// Returns <b>true</b> if the cursor position is after the last record in the data source; otherwise
        /// <c>false</c>.
        /// </summary>
        public override bool EOF()
        {
            return _position >= Count;
        }

        /// <summary>
        /// Moves the cursor position to the first record in the data source.
        /// </summary>
        public override void MoveFirst()
        {
            _position = 0;
        }

        /// <summary>
        /// Moves the cursor position to the last record in the data source.
        /// </summary>
        public override void MoveLast()
        {
            // With no records the position stays at zero, which is both BOF and EOF.
            _position = Count > 0 ? Count - 1 : 0;
        }

        /// <summary>
        /// Moves the cursor position to the next record in the data source.
        /// </summary>
        public override void MoveNext()
        {
            // The position stops at Count, so repeated MoveNext calls stay at EOF.
            if (_position < Count)
                _position++;
        }

        /// <summary>
        /// Moves the cursor position to the previous record in the data source.
        /// </summary>
        public override void MovePrevious()
        {
            if (_position > 0)
                _position--;
        }

        /// <summary>
        /// Gets a value which indicates the current position of the cursor.
        /// </summary>
        public override int GetBookmark()
        {
            return _position;
        }

        /// <summary>
        /// Sets the cursor position to a given value.
        /// </summary>
        /// <param name="bookmark">A value which indicates the current position of the cursor.</param>
        public override void SetBookmark(int bookmark)
        {
            // The value is not range-checked. Bookmarks should come from GetBookmark on the same
            // handler.
            _position = bookmark;
        }

        /// <summary>
        /// Gets a value which indicates the current position of the cursor.
        /// </summary>
        public int Position
        {
            get { return _position; }
        }

        #endregion Public methods
        #region ListBasedDataField

        /// <summary>
        /// abstract class that ListBasedDataField class belongs.
        /// </summary>
#if WINFORMS
        protected abstract class DataField : C1.Win.FlexReport.DataField
#else
        protected abstract class DataField : C1.Xaml.FlexReport.DataField
#endif
        {
            private ListBasedDataHandler _dataHandler;

            public DataField(ListBasedDataHandler dataHandler)
            {
                _dataHandler = dataHandler;
            }

            public ListBasedDataHandler DataHandler
            {
                get { return _dataHandler; }
            }

            /// <summary>
            /// Gets a value indicating whether the field is a calculated field.
            /// </summary>
            public override bool Calculated
            {
                // Fields read from the list are never calculated.
                get { return false; }
            }
        }

        # endregion ListBasedDataField
    }
}
