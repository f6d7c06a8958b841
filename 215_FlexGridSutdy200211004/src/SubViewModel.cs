/*
 * Holds the SubModel passed to its constructor and follows the dispose pattern: Dispose(true)
 * releases the composite of subscriptions, then suppresses finalization.
 */
using System;
using System.Reactive.Disposables;

namespace FlexGridSutdy200211004
{
    public class SubViewModel : NotifyBase, IDisposable
    {
        private readonly CompositeDisposable _disposables = new CompositeDisposable();

        public SubModel Model { get; }

        public SubViewModel(SubModel model)
        {
            Model = model;
        }

        #region Disposable

        protected virtual void Dispose(bool disposing)
        {
            // The public Dispose passes true, so the composite is released on that path.
            if (disposing)
            {
                _disposables.Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
