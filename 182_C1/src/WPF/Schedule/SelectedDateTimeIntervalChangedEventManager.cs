/*
 * Delivers the SelectedDateTimeIntervalChanged event of a MisaViar to IWeakEventListener objects
 * through WPF's weak event pattern, so the source's event does not keep listeners alive.
 * AddListener and RemoveListener go through one lazily created manager. The base class subscribes
 * to a source in StartListening when it gets its first listener and unsubscribes in StopListening
 * after its last. Each raised event reaches DeliverEvent.
 */
using System;
using System.Windows;

namespace C1.WPF.Schedule
{
    internal class SelectedDateTimeIntervalChangedEventManager : WeakEventManager
    {
        #region Constructor

        /// <summary>
        /// Private, so CurrentManager is the only place an instance is created.
        /// </summary>
        private SelectedDateTimeIntervalChangedEventManager()
        {
        }

        #endregion Constructor

        #region Methods

        #region Public

        /// <summary>
        /// The source must be a MisaViar, even though the parameter type is FrameworkElement;
        /// StartListening casts the source to MisaViar.
        /// </summary>
        public static void AddListener(FrameworkElement source, IWeakEventListener listener)
        {
            CurrentManager.ProtectedAddListener(source, listener);
        }

        #endregion Public

        #region Private

        /// <summary>
        /// DeliverEvent forwards sender and args to every listener still registered for that
        /// sender.
        /// </summary>
        private void OnSelectedDateTimeIntervalPropertyChanged(object sender, EventArgs args)
        {
            DeliverEvent(sender, args);
        }

        #endregion Private

        #endregion Methods

        #region Properties

        /// <summary>
        /// Creates and registers the manager on first use; later calls get the registered instance.
        /// </summary>
        private static SelectedDateTimeIntervalChangedEventManager CurrentManager
        {
            get
            {
                Type type = typeof(SelectedDateTimeIntervalChangedEventManager);
                SelectedDateTimeIntervalChangedEventManager currentManager = (SelectedDateTimeIntervalChangedEventManager)GetCurrentManager(type);
                if (currentManager == null)
                {
                    currentManager = new SelectedDateTimeIntervalChangedEventManager();
                    SetCurrentManager(type, currentManager);
                }
                return currentManager;
            }
        }

        #endregion Properties

        #region WeakEventManager

        protected override void StartListening(object source)
        {
            MisaViar c1s = (MisaViar)source;
            c1s.SelectedDateTimeIntervalChanged += new EventHandler(OnSelectedDateTimeIntervalPropertyChanged);
        }

        protected override void StopListening(object source)
        {
            MisaViar c1s = (MisaViar)source;
            // Unsubscribing matches because the delegate targets the same method on the same
            // manager instance that StartListening used.
            c1s.SelectedDateTimeIntervalChanged -= new EventHandler(OnSelectedDateTimeIntervalPropertyChanged);
        }

        #endregion WeakEventManager

        #region Methods

        #region Public

        /// <summary>
        /// Pass the same element given to AddListener; after its last listener is removed, the base
        /// class calls StopListening.
        /// </summary>
        public static void RemoveListener(FrameworkElement source, IWeakEventListener listener)
        {
            CurrentManager.ProtectedRemoveListener(source, listener);
        }

        #endregion Public

        #endregion Methods
    }
}
