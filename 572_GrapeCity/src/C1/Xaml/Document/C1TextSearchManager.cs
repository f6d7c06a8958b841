/*
 * Searches a document source for text page by page and keeps the hits of the current search so
 * callers can step forward and back through them and highlight them. FindStart replaces the
 * results with a fresh document range and scans pages from a start index; FindNext and
 * FindPrevious move within the current hit's page and scan further pages only when that page runs
 * out. Pages the source loads by itself are scanned in the PagesLoaded handler, so hits fill in as
 * the document loads. The found range and the active hit are guarded by _foundRangeSync, while the
 * manager object itself is locked to start or cancel an asynchronous activity, of which only one
 * may be pending.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using Windows.Foundation;
using C1.Xaml.Document.Util;

namespace C1.Xaml.Document
{
  /// <summary>
  /// Обеспечивает поиск в тексте с учетом текущей разметки 
  /// </summary>
  public class C1TextSearchManager : IDisposable, IExecutionContext
  {
    #region Constructors

    /// <summary>
    /// Subscribes to the page events before any search exists; both handlers do nothing until
    /// FindStart creates _foundRange. _requestedPageIndex starts at -1, meaning no page is being
    /// fetched by a search.
    /// </summary>
    public C1TextSearchManager(BeldaTorSource documentSource)
    {
      _documentSource = documentSource;
      _documentSource.PageCountChanged += DocumentSourcePageCountChanged;
      _documentSource.PagesLoaded += DocumentSourcePagesLoaded;
      _foundPositions = new C1FoundPositions(this);
      _foundRangeSync = new object();
      _requestedPageIndex = -1;
      _textMesurementContext = new C1DXTextMeasurementContext();
    }

    /// <summary>
    /// The finalizer passes false, so it neither unsubscribes, cancels nor disposes the measurement
    /// context; those steps run only through Dispose().
    /// </summary>
    ~C1TextSearchManager()
    {
      Dispose(false);
    }

    #endregion

    #region Event handlers

    /// <summary>
    /// Добавление страницы в массив найденных позиций
    /// </summary>
    void DocumentSourcePagesLoaded(object sender, PagesLoadedEventArgs e)
    {
      bool positionsChanged = false;
      lock (_foundRangeSync)
      {
        if (_foundRange == null)
        {
          return;
        }
        // Scans each newly loaded page that has no range yet, so results also cover pages loaded
        // by other consumers of the source. The page whose index equals _requestedPageIndex is
        // skipped because FindPageRange is fetching it at that moment and scans and adds it
        // itself, so the page is not handled on both paths.
        for (int i = 0; i < e.Count; i++)
        {
          int pageIndex = e.StartIndex + i;
          if (_requestedPageIndex != pageIndex)
          {
            var pageRange = _foundRange.GetPageRangeByPageIndex(pageIndex);
            if (pageRange == null)
            {
              // Only pages that are already loaded are scanned here; this handler never asks the
              // source to load a page.
              var page = DocumentSource.GetLoadedPage(pageIndex);
              if (page != null)
              {
                pageRange = C1FoundPageRange.FindText(page, _params, _textMesurementContext);
                _foundRange.AddPageRange(pageRange);
                if (pageRange.Positions.Count > 0)
                {
                  positionsChanged = true;
                }
              }
            }
          }
        }
      }
      // The event is raised after the lock is released, so handlers run without holding
      // _foundRangeSync.
      if (positionsChanged)
      {
        OnFoundPositionsChanged();
      }
    }


    /// <summary>
    /// Cброс найденных ранее позиций
    /// </summary>
    void DocumentSourcePageCountChanged(object sender, EventArgs e)
    {
      // Only a drop to zero pages resets the search; a change to any other page count keeps the
      // existing results.
      if (DocumentSource.PageCount == 0)
      {
        CancelAsync();
        // Written under the lock because a background search may read the field concurrently.
        lock (_foundRangeSync)
        {
          _foundRange = null;
        }
        OnFoundPositionsChanged();
      }
    }

    #endregion

    #region Find

    /// <summary>
    /// Выполняет поиск первой найденной позиции на странице. При необходимости будет выполняться поиск следующей
    /// страницы до тех пор пока не будет найдено хотя бы одно ответвление или проверено все страницы документа.
    /// </summary>
    private C1FoundPageRange FindPageRange(int startPageIndex, bool forward, IExecutionContext context)
    {
      // Walks pages from startPageIndex in the given direction, wrapping around, and returns the
      // first page range with at least one hit. Example with 5 pages, start 3, forward: it visits
      // 3, 4, 0, 1, 2 and stops before reaching 3 again. Pages already scanned are reused from
      // _foundRange; others are scanned, and each scanned range is stored even when empty so that
      // page is not searched again.
      int index = startPageIndex;
      C1FoundPageRange result = null;
      int step = 0;
      do
      {
        bool resultChanged = false;
        C1FoundPageRange pageRange = null;
        lock (_foundRangeSync)
        {
          pageRange = _foundRange.GetPageRangeByPageIndex(index);
        }
        if (pageRange == null)
        {
          var page = DocumentSource.GetLoadedPage(index);
          if (page == null)
          {
            // A page that is not loaded yet is fetched from the source when the whole document is
            // searched or when no hit has been found so far.
            if (_scope == SearchScope.WholeDocument || result == null)
            {
              // _requestedPageIndex marks the page being fetched so the PagesLoaded handler, which
              // may fire during the fetch, leaves that page to this loop; it is reset to -1 once
              // the fetch returns.
              Interlocked.Exchange(ref _requestedPageIndex, index);
              page = DocumentSource.InternalGetPage(index, context);
              Interlocked.Exchange(ref _requestedPageIndex, -1);
            }
            else
            {
              index++;
            }
          }
          if (page != null)
          {
            pageRange = C1FoundPageRange.FindText(page, _params, _textMesurementContext);
            lock (_foundRangeSync)
            {
              _foundRange.AddPageRange(pageRange);
            }
            // Listeners are notified only when the new page added hits; an empty page changes
            // nothing they can show.
            resultChanged = pageRange.Positions.Count > 0;
          }
        }
        // Progress is the number of visited pages over the page count, e.g. the second of 5 pages
        // reports 0.4; a false return from the context stops the search with
        // OperationCanceledException.
        step++;
        if (!context.OnLongOperation((double)step / DocumentSource.PageCount, true))
        {
          throw new OperationCanceledException();
        }
        if (resultChanged)
        {
          OnFoundPositionsChanged();
        }
        // Only the first page with hits becomes the result; pages scanned after it still add their
        // hits to _foundRange.
        if (pageRange != null && pageRange.Positions.Count > 0 && result == null)
        {
          result = pageRange;
        }
        // SinglePage stops after the first page whatever it held, other scopes except
        // WholeDocument stop at the first page with a hit, and WholeDocument scans every page
        // while keeping the first hit found as the result.
        if (_scope != SearchScope.WholeDocument && result != null || _scope == SearchScope.SinglePage)
        {
          break;
        }
        if (forward)
        {
          index++;
          if (index >= DocumentSource.PageCount)
          {
            index = 0;
          }
        }
        else
        {
          index--;
          if (index < 0)
          {
            index = DocumentSource.PageCount - 1;
          }
        }
      } while (index != startPageIndex);
      return result;
    }

    /// <summary>
    /// Заупскает событие LongOperation
    /// </summary>
    protected bool OnLongOperation(double complete, bool canCancel)
    {
      // With no subscriber the operation always continues; with a subscriber, the event's Cancel
      // stops it only when canCancel is true.
      if (LongOperation != null)
      {
        var e = new LongOperationEventArgs(complete, canCancel);
        LongOperation(this, e);
        return !canCancel || !e.Cancel;
      }
      else
      {
        return true;
      }
    }

    /// <summary>
    /// Вызов события FoundPositionsChanged
    /// </summary>
    protected void OnFoundPositionsChanged()
    {
      if (FoundPositionsChanged != null)
      {
        FoundPositionsChanged(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Вызов события FindActionCompleted
    /// </summary>
    protected void OnFindActionCompleted(C1FindTextAction action, C1FoundPosition position, Exception error)
    {
      // Runs at most once per activity because it takes _activity and clears it first; clearing it
      // ends the spin wait in CancelAsync and lets a new search start. An
      // OperationCanceledException maps to Canceled with no stored exception, and any other error
      // maps to Error.
      if (_activity == null)
      {
        return;
      }
      var currentActivity = _activity;
      _activity = null;
      if (error == null)
      {
        currentActivity.Status = Windows.Foundation.AsyncStatus.Completed;
        currentActivity.Exception = null;
      }
      else if (error is OperationCanceledException)
      {
        currentActivity.Status = Windows.Foundation.AsyncStatus.Canceled;
        currentActivity.Exception = null;
      }
      else
      {
        currentActivity.Status = Windows.Foundation.AsyncStatus.Error;
        currentActivity.Exception = error;
      }
      currentActivity.OnCompleted();
      // The event is given the activity's stored exception, so a cancellation reports no error and
      // only sets the cancelled flag.
      if (FindActionCompleted != null)
      {
        FindActionCompleted(this, new FindActionCompletedEventArgs(action, position, currentActivity.Exception, currentActivity.Status == Windows.Foundation.AsyncStatus.Canceled));
      }
      currentActivity.Dispose();
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Возвращает подсвеченные фрагменты
    /// </summary>
    public void GetFragmentHighligh(IList<C1FragmentHighlight> highlight, RenderFragment fragment, C1HighlightAttrs findMatchHighlight, C1HighlightAttrs activeFindMatchHighlight)
    {
      // Adds up to two highlights for the fragment: one covering all hits on its page, and a
      // second one with the active-match attributes when the active hit touches this fragment.
      // Both are skipped when the fragment's page has not been scanned.
      lock (_foundRangeSync)
      {
        if (_foundRange != null)
        {
          var pageRange = _foundRange.GetPageRangeByPageIndex(fragment.Page.PageIndex);
          if (pageRange != null)
          {
            object range = pageRange.FindFragmentRange(fragment);
            if (range != null)
            {
              highlight.Add(new C1FragmentHighlight(range, findMatchHighlight));
            }
            // дополнительная подсветка для активного фрагмента
            if (_activePositionIndex >= 0 && _activePageRange != null)
            {
              range = _activePageRange.Positions[_activePositionIndex].GetFragmentRange(fragment);
              if (range != null)
              {
                highlight.Add(new C1FragmentHighlight(range, activeFindMatchHighlight));
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Освобождает ресурсы
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Освобождает ресурсы
    /// </summary>
    /// <param name="disposing"></param>
    protected virtual void Dispose(bool disposing)
    {
      // Cancelling first waits for any pending activity to finish, so the search no longer uses
      // the source or the measurement context when they are released.
      if (disposing)
      {
        // Отменим все асинхронные операции
        CancelAsync();
        if (_documentSource != null)
        {
          _documentSource.PageCountChanged -= DocumentSourcePageCountChanged;
          _documentSource.PagesLoaded -= DocumentSourcePagesLoaded;
          _documentSource = null;
        }
        if (_textMesurementContext != null)
        {
          _textMesurementContext.Dispose();
          _textMesurementContext = null;
        }
      }
    }

    #endregion

    #region FindStart

    /// <summary>
    /// Checks shared by the synchronous and asynchronous FindStart: the source must not be
    /// disposed, no activity may be pending, and the start page must lie in 0..PageCount-1, so an
    /// empty document raises ArgumentException.
    /// </summary>
    private void BeginFindStart(int startPageIndex)
    {
      // Проверки корректности
      if (DocumentSource.IsDisposed)
      {
        throw new InvalidOperationException();
      }
      if (_activity != null)
      {
        throw new InvalidOperationException();
      }
      if (startPageIndex < 0 || startPageIndex >= DocumentSource.PageCount)
      {
        throw new ArgumentException();
      }
    }

    /// <summary>
    /// Непосредственная реализация операции FindStart без проверки константности
    /// </summary>
    private C1FoundPosition InternalFindStart(int startPageIndex, IExecutionContext context)
    {
      // Searches forward from the start page; the result is the first position of the first page
      // with hits, or null when no page has any.
      C1FoundPageRange pageRange = FindPageRange(startPageIndex, true, context);
      return (pageRange != null) ? pageRange.Positions[0] : null;
    }

    /// <summary>
    /// Runs on the task thread and reads its arguments from _activity, which is set before the task
    /// starts. Completion is reported on success and on failure; the exception reaches the task
    /// only when ThrowException is set, and otherwise the task ends with a null result.
    /// </summary>
    private C1FoundPosition InternalFindStartAsync(object data)
    {
      C1FoundPosition position = null;
      FindStartActivity findStartActivity = (FindStartActivity)_activity;
      try
      {
        position = InternalFindStart(findStartActivity.StartPageIndex, findStartActivity);
        OnFindActionCompleted(C1FindTextAction.Start, position, null);
        return position;
      }
      catch (Exception ex)
      {
        OnFindActionCompleted(C1FindTextAction.Start, position, ex);
        if (findStartActivity.ThrowException)
        {
          throw;
        }
        return position;
      }
    }

    /// <summary>
    /// Выполняет поиск в документе начиная с указанной страницы
    /// </summary>
    /// <remarks>
    /// Если нечего искать возвращает null
    /// </remarks>
    public C1FoundPosition FindStart(int startPageIndex, SearchScope scope, C1FindTextParams findParams)
    {
      lock (this) // Чтобы новый поток не запустил процесс во время нижестоящего lock-а
      {
        BeginFindStart(startPageIndex);
        // A new empty range replaces the old results, so pages scanned by an earlier search are
        // searched again with the new parameters.
        _foundRange = new C1FoundDocumentRange();
        _scope = scope;
        _params = findParams;
      }
      // Raised before scanning so listeners drop the highlights of the previous search.
      OnFoundPositionsChanged();
      // The manager itself serves as the execution context here, so progress goes to LongOperation
      // and no cancellation token is involved.
      return InternalFindStart(startPageIndex, this);
    }

    /// <summary>
    /// Начинает выполнение асинхронной операции FindStart с получением IAsyncOperation
    /// </summary>
    /// <seealso cref="FindStart"/>
    public IAsyncOperationWithProgress<C1FoundPosition, double> FindStartAsyncEx(int startPageIndex, SearchScope scope, C1FindTextParams findParams, bool throwException)
    {
      lock (this) // Чтобы новый поток не запустил процесс во время нижестоящего lock-а
      {
        BeginFindStart(startPageIndex);
        lock (_foundRangeSync)
        {
          _foundRange = new C1FoundDocumentRange();
          _scope = scope;
          _params = findParams;
        }
        OnFoundPositionsChanged();
        // _activity is assigned while the manager lock is held, so a concurrent call sees it in
        // the Begin checks and throws instead of starting a second search.
        _activity = new FindStartActivity()
        {
          Owner =this,
          StartPageIndex = startPageIndex,
          ThrowException = throwException
        };
        var activity = _activity;
        // The task is created and stored on the activity before it is started, so activity.Task is
        // set by the time the task body runs; the activity itself is returned as the operation
        // handle.
        activity.Task = new Task<C1FoundPosition>(InternalFindStartAsync, null);
        activity.Task.Start();
        return activity;
      }
    }

    /// <summary>
    /// Начинает выполнение асинхронной операции FindStart с получением Task
    /// </summary>
    /// <seealso cref="FindStart"/>
    public Task<C1FoundPosition> FindStartAsync(int startPageIndex, SearchScope scope, C1FindTextParams findParams, bool throwException)
    {
      // The operation returned by FindStartAsyncEx is a FindActivity, so the cast exposes its
      // underlying task.
      return ((FindActivity)FindStartAsyncEx(startPageIndex, scope, findParams, throwException)).Task;
    }

    /// <summary>
    /// Выполняет поиск в документе начиная с указанной страницы
    /// </summary>
    /// <remarks>
    /// Если нечего искать возвращает null
    /// </remarks>
    public C1FoundPosition FindStart(int startPageIndex, bool wholeDocument, C1FindTextParams findParams)
    {
      // wholeDocument true maps to the WholeDocument scope, and false maps to SinglePage.
      return FindStart(startPageIndex, wholeDocument ? SearchScope.WholeDocument : SearchScope.SinglePage, findParams);
    }

    /// <summary>
    /// Начинает выполнение асинхронной операции FindStart с получением IAsyncOperation
    /// </summary>
    /// <seealso cref="FindStart"/>
    public IAsyncOperationWithProgress<C1FoundPosition, double> FindStartAsyncEx(int startPageIndex, bool wholeDocument, C1FindTextParams findParams, bool throwException)
    {
      return FindStartAsyncEx(startPageIndex, wholeDocument ? SearchScope.WholeDocument : SearchScope.SinglePage, findParams, throwException);
    }

    /// <summary>
    /// Начинает выполнение асинхронной операции FindStart с получением Task
    /// </summary>
    /// <seealso cref="FindStart"/>
    public Task<C1FoundPosition> FindStartAsync(int startPageIndex, bool wholeDocument, C1FindTextParams findParams, bool throwException)
    {
      return ((FindActivity)FindStartAsyncEx(startPageIndex, wholeDocument ? SearchScope.WholeDocument : SearchScope.SinglePage, findParams, throwException)).Task;
    }

    #endregion

    #region FindNext

    /// <summary>
    /// Requires a prior FindStart that left results and a non-null position; otherwise throws
    /// InvalidOperationException.
    /// </summary>
    private void BeginFindNext(C1FoundPosition foundPosition)
    {
      // Проверки корректности
      if (DocumentSource.IsDisposed)
      {
        throw new InvalidOperationException();
      }
      if (_activity != null)
      {
        throw new InvalidOperationException();
      }
      if (_foundRange == null || foundPosition == null)
      {
        throw new InvalidOperationException();
      }
    }

    /// <summary>
    /// Непосредственная реализация операции FindNext без проверки константности
    /// </summary>
    private C1FoundPosition InternalFindNext(C1FoundPosition initialPosition, IExecutionContext context)
    {
      C1FoundPageRange pageRange;
      int positionIndex;
      // A position that is not in the current results, for example one taken from a search that
      // has since been replaced, yields null.
      if (!_foundPositions.GetFoundPositionInfo(initialPosition, out pageRange, out positionIndex))
      {
        return null;
      }
      // Returns the next hit on the same page when there is one, e.g. position 1 of 3 returns
      // position 2.
      if (positionIndex < pageRange.Positions.Count - 1)
      {
        return pageRange.Positions[positionIndex + 1];
      }
      // In SinglePage scope the last hit wraps around to the first hit of the same page.
      if (_scope == SearchScope.SinglePage)
      {
        return pageRange.Positions[0];
      }
      // Scanning continues from the following page, wrapping from the last page to page 0; after a
      // full loop FindPageRange can return the current page again, giving its first hit.
      int startPageIdex = (pageRange.Page.PageIndex < DocumentSource.PageCount - 1) ? (pageRange.Page.PageIndex + 1) : 0;
      pageRange = FindPageRange(startPageIdex, true, context);
      return (pageRange != null) ? pageRange.Positions[0] : null;
    }

    /// <summary>
    /// Same completion and rethrow rules as the FindStart task body, reported as a Next action.
    /// </summary>
    private C1FoundPosition InternalFindNextAsync(object data)
    {
      C1FoundPosition position = null;
      FindNextPreviousActivity findNextPreviousActivity = (FindNextPreviousActivity)_activity;
      try
      {
        position = InternalFindNext(findNextPreviousActivity.InitialPosition, findNextPreviousActivity);
        OnFindActionCompleted(C1FindTextAction.Next, position, null);
        return position;
      }
      catch (Exception ex)
      {
        OnFindActionCompleted(C1FindTextAction.Next, position, ex);
        if (findNextPreviousActivity.ThrowException)
        {
          throw;
        }
        return position;
      }
    }

    /// <summary>
    /// Выполняет поиск следующей позиции в документе
    /// </summary>
    public C1FoundPosition FindNext(C1FoundPosition initialPosition)
    {
      lock (this) // Чтобы новый поток не запустил процесс во время нижестоящего lock-а
      {
        BeginFindNext(initialPosition);
      }
      // The search runs on the caller's thread after the checks, outside the manager lock.
      return InternalFindNext(initialPosition, this);
    }

    /// <summary>
    /// Начинает выполнение асинхронной операции FindNext с получением IAsyncOperation
    /// </summary>
    /// <seealso cref="FindNext"/>
    public IAsyncOperationWithProgress<C1FoundPosition, double> FindNextAsyncEx(C1FoundPosition initialPosition, bool throwException)
    {
      lock (this) // Чтобы новый поток не запустил процесс во время нижестоящего lock-а
      {
        BeginFindNext(initialPosition);
        // Setting _activity inside the lock blocks any other search until this one completes.
        _activity = new FindNextPreviousActivity()
        {
          Owner = this,
          InitialPosition = initialPosition,
          ThrowException = throwException
        };
        var activity = _activity;
        activity.Task = new Task<C1FoundPosition>(InternalFindNextAsync, null);
        activity.Task.Start();
        return activity;
      }
    }

    /// <summary>
    /// Начинает выполнение асинхронной операции FindNext с получением Task
    /// </summary>
    /// <seealso cref="FindNext"/>
    public Task<C1FoundPosition> FindNextAsync(C1FoundPosition foundPosition, bool throwException)
    {
      return ((FindActivity)FindNextAsyncEx(foundPosition, throwException)).Task;
    }

    #endregion

    #region FindPrevious

    private void BeginFindPrevious(C1FoundPosition foundPosition)
    {
      // Проверки корректности
      if (DocumentSource.IsDisposed)
      {
        throw new InvalidOperationException();
      }
      if (_activity != null)
      {
        throw new InvalidOperationException();
      }
      if (_foundRange == null || foundPosition == null)
      {
        throw new InvalidOperationException();
      }
    }

    /// <summary>
    /// Непосредственная реализация операции FindPrevious без проверки константности
    /// </summary>
    private C1FoundPosition InternalFindPrevious(C1FoundPosition foundPosition, IExecutionContext context)
    {
      C1FoundPageRange pageRange;
      int positionIndex;
      if (!_foundPositions.GetFoundPositionInfo(foundPosition, out pageRange, out positionIndex))
      {
        return null;
      }
      // Returns the previous hit on the same page; from the first hit in SinglePage scope the
      // search wraps to that page's last hit.
      if (positionIndex > 0)
      {
        return pageRange.Positions[positionIndex - 1];
      }
      if (_scope == SearchScope.SinglePage)
      {
        return pageRange.Positions[pageRange.Positions.Count - 1];
      }
      // Otherwise scanning goes backward from the preceding page, wrapping from page 0 to the last
      // page, and the result is the last hit of the first page with hits.
      int startPageIdex = (pageRange.Page.PageIndex > 0) ? (pageRange.Page.PageIndex - 1) : (DocumentSource.PageCount - 1);
      pageRange = FindPageRange(startPageIdex, false, context);
      return (pageRange != null) ? pageRange.Positions[pageRange.Positions.Count - 1] : null;
    }

    /// <summary>
    /// Same completion and rethrow rules as the FindStart task body, reported as a Previous action.
    /// </summary>
    private C1FoundPosition InternalFindPreviousAsync(object data)
    {
      C1FoundPosition position = null;
      FindNextPreviousActivity findNextPreviousActivity = (FindNextPreviousActivity)_activity;
      try
      {
        position = InternalFindPrevious(findNextPreviousActivity.InitialPosition, findNextPreviousActivity);
        OnFindActionCompleted(C1FindTextAction.Previous, position, null);
        return position;
      }
      catch (Exception ex)
      {
        OnFindActionCompleted(C1FindTextAction.Previous, position, ex);
        if (findNextPreviousActivity.ThrowException)
        {
          throw;
        }
        return position;
      }
    }

    /// <summary>
    /// Выполняет поиск предыдущей позиции в документе
    /// </summary>
    public C1FoundPosition FindPrevious(C1FoundPosition foundPosition)
    {
      lock (this) // Чтобы новый поток не запустил процесс во время нижестоящего lock-а
      {
        BeginFindPrevious(foundPosition);
      }
      return InternalFindPrevious(foundPosition, this);
    }

    /// <summary>
    /// Начинает выполнение асинхронной операции FindPrevious с получением IAsyncOperation
    /// </summary>
    /// <seealso cref="FindPrevious"/>
    public IAsyncOperationWithProgress<C1FoundPosition, double> FindPreviousAsyncEx(C1FoundPosition initialPosition, bool throwException)
    {
      lock (this) // Чтобы новый поток не запустил процесс во время нижестоящего lock-а
      {
        BeginFindPrevious(initialPosition);
        _activity = new FindNextPreviousActivity()
        {
          Owner = this,
          InitialPosition = initialPosition,
          ThrowException = throwException
        };
        var activity = _activity;
        activity.Task = new Task<C1FoundPosition>(InternalFindPreviousAsync, null);
        activity.Task.Start();
        return activity;
      }
    }

    /// <summary>
    /// Начинает выполнение асинхронной операции FindPrevious с получением Task
    /// </summary>
    /// <seealso cref="FindPrevious"/>
    public Task<C1FoundPosition> FindPreviousAsync(C1FoundPosition foundPosition, bool throwException)
    {
      return ((FindActivity)FindPreviousAsyncEx(foundPosition, throwException)).Task;
    }

    #endregion

    #region Misc

    /// <summary>
    /// Cбрасывает найденные ранее позиции
    /// </summary>
    public void Reset()
    {
      // Отменим все асинхронные операции
      CancelAsync();
      // All search state is cleared under the lock after any pending activity has ended, so
      // readers see either the old results or none.
      lock (_foundRangeSync)
      {
        _foundRange = null;
        _params = null;
        _activePageRange = null;
        _activePositionIndex = -1;
      }
      OnFoundPositionsChanged();
    }

    /// <summary>
    /// Отменяет выполнение всех асинхронных операций
    /// </summary>
    public void CancelAsync()
    {
      // Signals cancellation under the manager lock, then spins until the activity clears
      // _activity in OnFindActionCompleted.
      FindActivity activity;
      lock (this)
      {
        activity = _activity;
        if (activity != null)
        {
          activity.Cancel();
        }
      }
      // Waiting on the search's own thread would never end.
      if (activity == null || Task.CurrentId == activity.Task.Id)
      {
        return;
      }
      var spinner = new SpinWait();
      // Volatile.Read ensures each pass of the loop sees the task thread's write of null.
      while (Volatile.Read(ref _activity) != null)
      {
        // Таким образом можно достичь полного прерывания всех операций
        spinner.SpinOnce();
      }
    }

    /// <summary>
    /// Определяет, есть ли в данный момент какие-то найденные позиции.
    /// </summary>
    public bool HasFoundPositions()
    {
      lock (_foundRangeSync)
      {
        // False both before any search and when every scanned page had no hits.
        return _foundRange != null && !_foundRange.IsEmpty();
      }
    }

    /// <summary>
    /// Определяет, идет ли сейчас поиск
    /// </summary>
    public bool IsSearching()
    {
      // True only while an asynchronous activity is pending; the synchronous Find calls never set
      // _activity.
      return (_activity != null);
    }

    #endregion

    #region Properties

    /// <summary>
    /// Активная позиция. Устанавливая это свойство мы подсвечиваем активную позицию на ряду с остальными
    /// </summary>
    public C1FoundPosition ActiveFoundPosition
    {
      get
      {
        lock (_foundRangeSync)
        {
          // The active hit is stored as a page range plus an index, so it is read back from that
          // page's position list.
          if (_foundRange == null || _activePageRange == null || _activePositionIndex < 0)
          {
            return null;
          }
          return _activePageRange.Positions[_activePositionIndex];
        }
      }
      set
      {
        lock (_foundRangeSync)
        {
          if (_foundRange == null)
          {
            throw new InvalidOperationException();
          }
          // Null clears the active hit; any other value must be a position in the current results,
          // and the lookup writes the page range and index straight into the fields.
          if (value == null)
          {
            _activePageRange = null;
            _activePositionIndex = -1;
          }
          else if (!_foundPositions.GetFoundPositionInfo(value, out _activePageRange, out _activePositionIndex))
          {
            // The lookup has already reset the fields to null and -1 before this exception is
            // thrown, so a rejected value also clears the active hit.
            throw new ArgumentException();
          }
        }
      }
    }

    /// <summary>
    /// Документ по которому осуществляется поиск
    /// </summary>
    public BeldaTorSource DocumentSource
    {
      get
      {
        return _documentSource;
      }
    }

    /// <summary>
    /// Параметры поиска
    /// </summary>
    public C1FindTextParams Params
    {
      get
      {
        return _params;
      }
    }

    /// <summary>
    /// Область найденных фрагментов
    /// </summary>
    public SearchScope Scope
    {
      get
      {
        return _scope;
      }
    }

    internal C1FoundDocumentRange FoundRange
    {
      get
      {
        // Returned without taking _foundRangeSync.
        return _foundRange;
      }
    }

    /// <summary>
    /// Список найденных позиций
    /// </summary>
    public IList<C1FoundPosition> FoundPositions
    {
      get
      {
        // A live read-only view over the hits of all scanned pages; its content changes as pages
        // are scanned or the search is reset.
        return _foundPositions;
      }
    }

    #endregion

    #region Events

    /// <summary>
    /// Происходит в процессе медленных операций
    /// </summary>
    public event LongOperationEventHandler LongOperation;

    /// <summary>
    /// Происходит при обновлении найденных результатов
    /// </summary>
    public event EventHandler FoundPositionsChanged;

    /// <summary>
    /// Происходит при окончании выполнения асинхронного действия
    /// </summary>
    public event EventHandler<FindActionCompletedEventArgs> FindActionCompleted;

    #endregion

    #region Nested types

    /// <summary>
    /// Presents the per-page ranges as one flat list, ordered as GetPageRangeByIndex returns them.
    /// Every member takes the owner's lock and walks the page ranges, so counting and indexing cost
    /// time in proportion to the number of scanned pages and hits, and members that would change
    /// the list throw NotSupportedException.
    /// </summary>
    private class C1FoundPositions : IList<C1FoundPosition>
    {
      internal C1FoundPositions(C1TextSearchManager owner)
      {
        _owner = owner;
      }

      #region Methods

      /// <summary>
      /// Matches by reference and returns the first page range and index holding that exact object;
      /// the out values stay null and -1 when nothing matches.
      /// </summary>
      public bool GetFoundPositionInfo(C1FoundPosition foundPosition, out C1FoundPageRange foundPageRange, out int foundPositionIndex)
      {
        foundPageRange = null;
        foundPositionIndex = -1;
        lock (_owner._foundRangeSync)
        {
          if (_owner._foundRange == null)
          {
            return false;
          }
          for (int i = 0; i < _owner._foundRange.PageCount; i++)
          {
            C1FoundPageRange pageRange = _owner._foundRange.GetPageRangeByIndex(i);
            for (int j = 0; j < pageRange.Positions.Count; j++)
            {
              if (pageRange.Positions[j] == foundPosition)
              {
                foundPageRange = pageRange;
                foundPositionIndex = j;
                return true;
              }
            }
          }
          return false;
        }
      }

      /// <summary>
      /// The flat index counts the hits of all earlier page ranges: with 2 hits in the first range
      /// and 3 in the second, the second range's position 1 has flat index 3.
      /// </summary>
      public int IndexOf(C1FoundPosition item)
      {
        lock (_owner._foundRangeSync)
        {
          if (_owner._foundRange == null)
          {
            return -1;
          }
          int i1 = 0;
          for (int i = 0; i < _owner._foundRange.PageCount; i++)
          {
            C1FoundPageRange pageRange = _owner._foundRange.GetPageRangeByIndex(i);
            for (int j = 0; j < pageRange.Positions.Count; j++)
            {
              if (pageRange.Positions[j] == item)
              {
                return i1;
              }
              i1++;
            }
          }
          return -1;
        }
      }

      public bool IsEmpty()
      {
        lock (_owner._foundRangeSync)
        {
          return _owner._foundRange == null || _owner._foundRange.IsEmpty();
        }
      }

      #endregion

      #region Properties

      /// <summary>
      /// The total number of hits over all scanned pages; it grows while a search is still
      /// scanning.
      /// </summary>
      public int Count
      {
        get
        {
          lock (_owner._foundRangeSync)
          {
            if (_owner._foundRange == null)
            {
              return 0;
            }
            int count = 0;
            for (int i = 0; i < _owner._foundRange.PageCount; i++)
            {
              C1FoundPageRange pageRange = _owner._foundRange.GetPageRangeByIndex(i);
              count += pageRange.Positions.Count;
            }
            return count;
          }
        }
      }

      public C1FoundPosition this[int index]
      {
        get
        {
          lock (_owner._foundRangeSync)
          {
            if (_owner._foundRange == null)
            {
              throw new ArgumentException();
            }
            // Example with ranges holding 2 and 3 hits: index 3 skips the first range (startIndex
            // becomes 2) and returns the second range's position 1. An index past the total throws
            // ArgumentException.
            int startIndex = 0;
            for (int i = 0; i < _owner._foundRange.PageCount; i++)
            {
              C1FoundPageRange pageRange = _owner._foundRange.GetPageRangeByIndex(i);
              if (startIndex + pageRange.Positions.Count > index)
              {
                return pageRange.Positions[index - startIndex];
              }
              startIndex += pageRange.Positions.Count;
            }
            throw new ArgumentException();
          }
        }
      }

      #endregion

      #region IList<BeldaTorTextPosition> Members

      int IList<C1FoundPosition>.IndexOf(C1FoundPosition item)
      {
        return IndexOf(item);
      }

      void IList<C1FoundPosition>.Insert(int index, C1FoundPosition item)
      {
        throw new NotSupportedException();
      }

      void IList<C1FoundPosition>.RemoveAt(int index)
      {
        throw new NotSupportedException();
      }

      C1FoundPosition IList<C1FoundPosition>.this[int index]
      {
        get
        {
          return this[index];
        }
        set
        {
          throw new NotSupportedException();
        }
      }

      #endregion

      #region ICollection<BeldaTorTextPosition> Members

      void ICollection<C1FoundPosition>.Add(C1FoundPosition item)
      {
        throw new NotSupportedException();
      }

      void ICollection<C1FoundPosition>.Clear()
      {
        throw new NotSupportedException();
      }

      bool ICollection<C1FoundPosition>.Contains(C1FoundPosition item)
      {
        return IndexOf(item) >= 0;
      }

      /// <summary>
      /// Copies in flat-index order without checking the array's bounds itself; when there are no
      /// results it throws instead of copying nothing.
      /// </summary>
      void ICollection<C1FoundPosition>.CopyTo(C1FoundPosition[] array, int arrayIndex)
      {
        lock (_owner._foundRangeSync)
        {
          if (_owner._foundRange == null)
          {
            throw new ArgumentException();
          }
          for (int i = 0; i < _owner._foundRange.PageCount; i++)
          {
            C1FoundPageRange pageRange = _owner._foundRange.GetPageRangeByIndex(i);
            for (int j = 0; j < pageRange.Positions.Count; j++)
            {
              array[arrayIndex] = pageRange.Positions[j];
              arrayIndex++;
            }
          }
        }
      }

      int ICollection<C1FoundPosition>.Count
      {
        get
        {
          return Count;
        }
      }

      /// <summary>
      /// Reported as read-only, matching the members that throw NotSupportedException.
      /// </summary>
      bool ICollection<C1FoundPosition>.IsReadOnly
      {
        get
        {
          return true;
        }
      }

      bool ICollection<C1FoundPosition>.Remove(C1FoundPosition item)
      {
        throw new NotSupportedException();
      }

      #endregion

      #region IEnumerable<BeldaTorTextPosition> Members

      /// <summary>
      /// Enumeration is not supported, so a foreach over FoundPositions throws; Count and the
      /// indexer must be used instead.
      /// </summary>
      IEnumerator<C1FoundPosition> IEnumerable<C1FoundPosition>.GetEnumerator()
      {
        throw new NotSupportedException();
      }

      System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
      {
        throw new NotSupportedException();
      }

      #endregion

      #region Fields

      private C1TextSearchManager _owner;

      #endregion
    }

    private abstract class FindActivity: Activity<C1FoundPosition>
    {
      public C1TextSearchManager Owner;
      public bool ThrowException;

      #region Activity overrides

      /// <summary>
      /// Progress first goes to the base activity; if that reports false the owner's LongOperation
      /// event is not raised, and otherwise the event can still cancel the search.
      /// </summary>
      public override bool OnLongOperation(double complete, bool canCancel)
      {
        if (!base.OnLongOperation(complete, canCancel))
        {
          return false;
        }
        return Owner.OnLongOperation(complete, canCancel);
      }

      #endregion
    }

    private class FindStartActivity : FindActivity
    {
      public int StartPageIndex;
    }

    private class FindNextPreviousActivity : FindActivity
    {
      public C1FoundPosition InitialPosition;
    }

    #endregion

    #region IExecutionContext Members

    /// <summary>
    /// The synchronous Find calls use the manager as their context; having no token, they stop only
    /// when a LongOperation handler sets Cancel.
    /// </summary>
    CancellationToken IExecutionContext.CancellationToken
    {
      get
      {
        return CancellationToken.None;
      }
    }

    bool IExecutionContext.OnLongOperation(double complete, bool canCancel)
    {
      return OnLongOperation(complete, canCancel);
    }

    #endregion

    #region Fields

    private BeldaTorSource _documentSource;
    private C1FoundPositions _foundPositions;
    private SearchScope _scope;
    private C1FindTextParams _params;

    private C1FoundDocumentRange _foundRange;
    /// <summary>
    /// The active hit as a page range plus an index into its positions; an index of -1 means there
    /// is no active hit.
    /// </summary>
    private C1FoundPageRange _activePageRange;
    private int _activePositionIndex;
    private C1DXTextMeasurementContext _textMesurementContext;
    /// <summary>
    /// Guards _foundRange, the parameters and the active-hit fields, while the public entry points
    /// lock the manager object itself to serialize starting and cancelling activities.
    /// </summary>
    private object _foundRangeSync;
    private int _requestedPageIndex; // страница, загружаемая в данный момент (для исключения зацикливания)
    /// <summary>
    /// Set when an asynchronous search starts and cleared by OnFindActionCompleted; a non-null
    /// value blocks any new search.
    /// </summary>
    private FindActivity _activity;

    #endregion

  }
}
