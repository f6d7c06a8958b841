/*
 * Forwards the SizeChanged event of any FrameworkElement to IWeakEventListener objects through
 * WPF's weak event pattern, so the element does not keep its listeners alive. The static
 * AddListener and RemoveListener share one lazily created manager. The base class attaches
 * OnSizeChanged in StartListening on a source's first listener and detaches it in StopListening
 * after the last one. Each event then goes to DeliverEvent.
 */
using System;
using System.Windows;

namespace C1.WPF.Schedule
{
    internal class SizeChangedEventManager : WeakEventManager
    {
        #region Constructor

        /// <summary>
        /// Private, so the only instance comes from CurrentManager.
        /// </summary>
        private SizeChangedEventManager()
        {
        }

        #endregion Constructor

        #region Methods

        #region Public

        public static void AddListener(FrameworkElement source, IWeakEventListener listener)
        {
            CurrentManager.ProtectedAddListener(source, listener);
        }

        #endregion Public

        #region Private

        /// <summary>
        /// The SizeChangedEventArgs pass through unchanged, so listeners can read the old and new
        /// sizes from them.
        /// </summary>
        private void OnSizeChanged(object sender, SizeChangedEventArgs args)
        {
            DeliverEvent(sender, args);
        }

        #endregion Private

        #endregion Methods

        #region Properties

        /// <summary>
        /// Creates and registers the manager on first access, and returns the registered one
        /// afterwards.
        /// </summary>
        private static SizeChangedEventManager CurrentManager
        {
            get
            {
                Type type = typeof(SizeChangedEventManager);
                SizeChangedEventManager currentManager = (SizeChangedEventManager)GetCurrentManager(type);
                if (currentManager == null)
                {
                    currentManager = new SizeChangedEventManager();
                    SetCurrentManager(type, currentManager);
                }
                return currentManager;
            }
        }

        #endregion Properties

        #region WeakEventManager

        protected override void StartListening(object source)
        {
            // Any FrameworkElement is accepted, matching AddListener's parameter, so this cast
            // cannot fail for sources registered there.
            FrameworkElement element = (FrameworkElement)source;
            element.SizeChanged += new SizeChangedEventHandler(OnSizeChanged);
        }

        protected override void StopListening(object source)
        {
            FrameworkElement element = (FrameworkElement)source;
            // Removal matches because it targets the same method on the single manager instance.
            element.SizeChanged -= new SizeChangedEventHandler(OnSizeChanged);
        }

        #endregion WeakEventManager

        #region Methods

        #region Public

        public static void RemoveListener(FrameworkElement source, IWeakEventListener listener)
        {
            CurrentManager.ProtectedRemoveListener(source, listener);
        }

        #endregion Public

        #endregion Methods
    }
}
