/*
 * Relays the CalendarHelperChanged event of ICalendarHelperOwner sources to IWeakEventListener
 * objects through WPF's weak event pattern, so the source's event delegate list does not keep
 * listeners alive. Callers use only the static AddListener and RemoveListener, which go through
 * one lazily created manager. The base class calls StartListening when a source gets its first
 * listener and StopListening when it loses its last one. OnCalendarHelperChanged hands each raised
 * event to DeliverEvent for dispatch.
 */
using System;
using System.Windows;

namespace C1.WPF.Schedule
{
    internal class CalendarHelperChangedEventManager : WeakEventManager
    {
        #region Constructor

        /// <summary>
        /// Private so that instances come only from CurrentManager, which keeps one manager
        /// registered for this manager type.
        /// </summary>
        private CalendarHelperChangedEventManager()
        {
        }

        #endregion Constructor

        #region Methods

        #region Public

        public static void AddListener(ICalendarHelperOwner source, IWeakEventListener listener)
        {
            CurrentManager.ProtectedAddListener(source, listener);
        }

        #endregion Public

        #region Private

        /// <summary>
        /// Subscribed on every tracked source by StartListening; DeliverEvent passes sender and
        /// args to each listener still registered for that sender.
        /// </summary>
        private void OnCalendarHelperChanged(object sender, EventArgs args)
        {
            DeliverEvent(sender, args);
        }

        #endregion Private

        #endregion Methods

        #region Properties

        /// <summary>
        /// Looks up the manager registered for this type and, on first access, creates and
        /// registers one, so every later call reuses the same instance.
        /// </summary>
        private static CalendarHelperChangedEventManager CurrentManager
        {
            get
            {
                Type type = typeof(CalendarHelperChangedEventManager);
                CalendarHelperChangedEventManager currentManager = (CalendarHelperChangedEventManager)GetCurrentManager(type);
                if (currentManager == null)
                {
                    currentManager = new CalendarHelperChangedEventManager();
                    SetCurrentManager(type, currentManager);
                }
                return currentManager;
            }
        }

        #endregion Properties

        #region WeakEventManager

        protected override void StartListening(object source)
        {
            // The cast cannot fail for sources registered through AddListener, whose parameter
            // type already requires ICalendarHelperOwner.
            ICalendarHelperOwner cho = (ICalendarHelperOwner)source;
            cho.CalendarHelperChanged += new EventHandler(OnCalendarHelperChanged);
        }

        protected override void StopListening(object source)
        {
            ICalendarHelperOwner cho = (ICalendarHelperOwner)source;
            // Removal matches because the new delegate targets the same method on the same single
            // manager instance as the one added in StartListening.
            cho.CalendarHelperChanged -= new EventHandler(OnCalendarHelperChanged);
        }

        #endregion WeakEventManager

        #region Methods

        #region Public

        /// <summary>
        /// Pass the same source given to AddListener; once the source has no listeners left, the
        /// base class calls StopListening for it.
        /// </summary>
        public static void RemoveListener(ICalendarHelperOwner source, IWeakEventListener listener)
        {
            CurrentManager.ProtectedRemoveListener(source, listener);
        }

        #endregion Public

        #endregion Methods
    }
}
