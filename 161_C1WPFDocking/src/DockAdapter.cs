/*
 * Couples an ItemsControl with the element it is shown through, so that element can be handed out
 * as window content. The generic subclass keeps a typed presenter and returns that presenter as
 * WindowContent.
 */
using System.Windows;
using System.Windows.Controls;

namespace C1.WPF.Docking
{
    internal abstract class DockAdapter
    {
        private IWindow _wnd;

        public ItemsControl Control { get; protected set; }

        public abstract FrameworkElement WindowContent { get; }

        public IWindow Window { get => _wnd; set => _wnd = value; }
    }

    internal class DockAdapter<TPresenter> : DockAdapter
        where TPresenter : FrameworkElement
    {
        public DockAdapter(TPresenter presenter, ItemsControl control)
        {
            Presenter = presenter;
            Control = control;
        }

        public TPresenter Presenter { get; protected set; }

        public override FrameworkElement WindowContent => Presenter;
    }
}
