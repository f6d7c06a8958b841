/*
 * Base for editor helper modules that subscribe to editor events: Enabled starts true, each real
 * change of it runs EnabledChanged, which attaches events when turned on and detaches them when
 * turned off, and Dispose detaches in either state.
 */
using System;

namespace C1.Xaml.ExpressionEditor
{
    internal abstract class BaseIntelliModule : IDisposable
    {
        private bool _enabled;

        protected abstract void AttachEvents();
        protected abstract void DetachEvents();

        public BaseIntelliModule(IExpressionTextEditor editor)
        {
            Editor = editor;
            // Starts enabled without attaching anything, so a subclass must attach its own events
            // in its constructor to match this state.
            _enabled = true;
        }

        public virtual void Dispose()
        {
            DetachEvents();
        }

        protected IExpressionTextEditor Editor { get; private set; }

        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled != value)
                {
                    _enabled = value;
                    EnabledChanged();
                }
            }
        }

        protected virtual void EnabledChanged()
        {
            if (Enabled)
                AttachEvents();
            else
                DetachEvents();
        }
    }
}
