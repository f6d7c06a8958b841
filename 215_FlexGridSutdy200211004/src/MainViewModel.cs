/*
 * Wires a ReactiveCommand to MainModel.ShowGrid, so each execution of the command refills the
 * model's item list. The subscription is kept in a CompositeDisposable that Dispose releases.
 */
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace FlexGridSutdy200211004
{
    public class MainViewModel : NotifyBase, IDisposable
    {
        private readonly CompositeDisposable _disposables = new CompositeDisposable();

        public MainModel Model { get; }

        public ReactiveCommand ButtonShowGrid { get; }


        public MainViewModel(MainModel model)
        {
            Model = model;

            ButtonShowGrid = new ReactiveCommand();
            // Any exception from the refill is written to the console and swallowed, so it never
            // reaches the command's subscription.
            ButtonShowGrid.Subscribe(_ =>
                {
                    try
                    {
                        Model.ShowGrid();
                    }
                    catch (Exception ex) { Console.WriteLine(ex.ToString()); }
                })
                .AddTo(_disposables);
        }

        #region Disposable

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Ends the command subscription added in the constructor.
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
