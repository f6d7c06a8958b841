using C1.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading;
using System.Threading.Tasks;

namespace C1.DataCollection
{
    /// <summary>
    /// Represents a paged collection of values.
    /// </summary>
    /// <typeparam name="T">The type of the items in the enumerable</typeparam>
    public class C1PagedDataCollection<T> : C1WrapDataCollection<T>, ISupportPaging
        where T : class
    {
        private int _currentPage;
        private int _pageSize = 10;
        private bool _isChangingPage;

        private C1SpanDataCollection<T> _spanCollection;


        /// <summary>
        /// Initializes a new instance of the <see cref="C1PagedDataCollection{T}"/> class.
        /// </summary>
        public C1PagedDataCollection(IEnumerable source)
        {
            // The span collection sits between the raw source and this view, so paging only moves
            // its window; the first window starts at 0 because the current page starts at 0.
            _spanCollection = new C1SpanDataCollection<T>(source);
            _spanCollection.Slice(_currentPage * _pageSize, _pageSize);
            Source = _spanCollection;
        }


        /// <summary>
        /// Gets the number of the current page.
        /// </summary>
        public override int CurrentPage
        {
            get { return _currentPage; }
        }

        /// <summary>
        /// Gets or sets the number of items to display on a page.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">Thrown when value is less or equal to zero</exception>
        public override int PageSize
        {
            get { return _pageSize; }
            set
            {
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException(nameof(PageSize), "PageSize can not be less or equal to zero");
                }
                _pageSize = value;
                // Reslicing keeps the current page index, so a larger page size can push the
                // window past the end; the page index is only pulled back when a later Reset
                // passes through OnSourceCollectionChanged.
                _spanCollection.Slice(_currentPage * _pageSize, _pageSize);
            }
        }

        /// <summary>
        /// Gets the total count of items.
        /// </summary>
        public override int TotalCount
        {
            get { return _spanCollection.TotalCount; }
        }

        /// <summary>
        /// Gets the number of pages.
        /// </summary>
        public int PagesCount
        {
            // Rounds up so a partial last page counts, e.g. 25 items at size 10 gives 3 pages;
            // with no items this is 0.
            get { return (int)Math.Ceiling(((double)TotalCount) / PageSize); }
        }


        /// <summary>
        /// Moves cursor to a specific page.
        /// </summary>
        /// <param name="pageIndex">The index of the page to move cursor to.</param>
        /// <param name="cancellationToken">The optional token to cancel the operation.</param>
        public override async Task MoveToPageAsync(int pageIndex, CancellationToken cancellationToken = default)
        {
            // Negative indexes and indexes at or above PagesCount are rejected; page 0 stays valid
            // when there are no items.
            if (pageIndex < 0 || pageIndex >= Math.Max(PagesCount, 1))
            {
                throw new ArgumentOutOfRangeException(nameof(pageIndex), "pageIndex is outside the range of pages available.");
            }

            var starting = pageIndex * PageSize;
            // A request for the window already shown returns early, so no Reset or PageChanged is
            // raised.
            if (starting == _spanCollection.Start && PageSize == _spanCollection.Length)
            {
                return;
            }

            try
            {
                // Set before slicing so the Reset the span raises is ignored by
                // OnSourceCollectionChanged; this method raises its own Reset once loading is
                // done.
                _isChangingPage = true;
                _spanCollection.Slice(starting, PageSize);
                if (Source is ISupportAsyncLoading<T> supportAsyncLoading)
                {
                    // The end index is inclusive, e.g. page 2 at size 10 loads items 20 to 29.
                    await supportAsyncLoading.LoadAsync(starting, starting + PageSize - 1, cancellationToken);
                }
            }
            finally
            {
                _isChangingPage = false;
            }

            // The page number is stored only after the slice and load succeed, so a failed or
            // cancelled load leaves CurrentPage unchanged.
            _currentPage = pageIndex;
            var deferrals = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Reset, cancellationToken);
            OnCollectionChanged(this, deferrals.EventArgs);
            // PageChanged fires only after every listener has finished its deferred work on the
            // Reset.
            await deferrals.WaitDeferralsAsync();
            OnPageChanged();
        }

        /// <inheritdoc/>
        protected async override void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Changes raised while a page move is in progress are swallowed; MoveToPageAsync
            // reports them as one Reset.
            if (_isChangingPage)
            {
                return;
            }

            switch (e.Action)
            {
                default:
                    base.OnSourceCollectionChanged(sender, e);
                    break;

                case NotifyCollectionChangedAction.Reset:
                    {
                        var deferral = NotifyCollectionChangedEventArgsEx.GetDeferral(e);
                        try
                        {
                            // Clamps the current page into the range that still exists after the
                            // source changed, e.g. page 4 becomes page 2 when only 3 pages remain.
                            var pageIndex = MathEx.Between(0, PagesCount - 1, _currentPage, false);
                            if (CurrentPage != pageIndex)
                            {
                                // Moving the page raises its own Reset, so the source Reset is not
                                // forwarded in this branch.
                                await MoveToPageAsync(pageIndex, deferral.CancellationToken);
                            } 
                            else
                            {
                                base.OnSourceCollectionChanged(sender, e);
                            }
                        }
                        catch (Exception ex)
                        {
                            // The deferral is completed with the error here and then completed
                            // again in the finally block.
                            deferral.Complete(ex);
                        }
                        finally
                        {
                            deferral.Complete();
                        }
                    }
                    break;
            }
        }

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The view owns the span collection it created, so it disposes it here.
                _spanCollection.Dispose();
                _spanCollection = null;
            }
            base.Dispose(disposing);
        }
    }
}
