/*
 * Forwards the TemplateChanged event of a MisaViar to IWeakEventListener objects through WPF's
 * weak event pattern, so the source's event does not keep listeners alive. The static AddListener
 * and RemoveListener share one manager created on first access. The base class subscribes in
 * StartListening on a source's first listener and unsubscribes in StopListening after its last.
 * Each raised event goes to DeliverEvent.
 */
using System;
using System.Windows;

namespace C1.WPF.Schedule
{
    internal class TemplateChangedEventManager : WeakEventManager
    {
        #region Constructor

        /// <summary>
        /// Private, so the only instance is the one CurrentManager creates.
        /// </summary>
        private TemplateChangedEventManager()
        {
        }

        #endregion Constructor

        #region Methods

        #region Public

        /// <summary>
        /// The source must be a MisaViar even though any FrameworkElement is accepted here;
        /// StartListening casts to MisaViar.
        /// </summary>
        public static void AddListener(FrameworkElement source, IWeakEventListener listener)
        {
            CurrentManager.ProtectedAddListener(source, listener);
        }

        #endregion Public

        #region Private

        /// <summary>
        /// DeliverEvent passes sender and args to every listener still registered for that source.
        /// </summary>
        private void OnTemplatePropertyChanged(object sender, EventArgs args)
        {
            DeliverEvent(sender, args);
        }

        #endregion Private

        #endregion Methods

        #region Properties

        /// <summary>
        /// Creates and registers the manager on first access and returns the registered instance on
        /// later calls.
        /// </summary>
        private static TemplateChangedEventManager CurrentManager
        {
            get
            {
                Type type = typeof(TemplateChangedEventManager);
                TemplateChangedEventManager currentManager = (TemplateChangedEventManager)GetCurrentManager(type);
                if (currentManager == null)
                {
                    currentManager = new TemplateChangedEventManager();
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
            c1s.TemplateChanged += new EventHandler(OnTemplatePropertyChanged);
        }

        protected override void StopListening(object source)
        {
            MisaViar c1s = (MisaViar)source;
            // Unsubscribing matches the delegate added in StartListening because both target the
            // same method on the same manager.
            c1s.TemplateChanged -= new EventHandler(OnTemplatePropertyChanged);
        }

        #endregion WeakEventManager

        #region Methods

        #region Public

        /// <summary>
        /// Pass the same element given to AddListener; once its last listener is removed, the base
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
