/*
 * Passes the StatusChanged event of an ItemContainerGenerator to IWeakEventListener objects
 * through WPF's weak event pattern, so the generator does not keep listeners alive. AddListener
 * and RemoveListener use one manager created on first access. The base class subscribes to a
 * generator in StartListening on its first listener and unsubscribes in StopListening after the
 * last. Raised events go through DeliverEvent.
 */
using System;
using System.Windows.Controls;
using System.Windows;

namespace C1.WPF.Schedule
{
    internal class StatusChangedEventManager : WeakEventManager
    {
        #region Constructor

        /// <summary>
        /// Private, so CurrentManager is the sole creator of an instance.
        /// </summary>
        private StatusChangedEventManager()
        {
        }

        #endregion Constructor

        #region Methods

        #region Public

        public static void AddListener(ItemContainerGenerator source, IWeakEventListener listener)
        {
            CurrentManager.ProtectedAddListener(source, listener);
        }

        #endregion Public

        #region Private

        /// <summary>
        /// DeliverEvent hands sender and args to each listener still registered for this generator.
        /// </summary>
        private void OnStatusChanged(object sender, EventArgs args)
        {
            DeliverEvent(sender, args);
        }

        #endregion Private

        #endregion Methods

        #region Properties

        /// <summary>
        /// On first use, creates the manager and registers it for this type; later calls return the
        /// registered one.
        /// </summary>
        private static StatusChangedEventManager CurrentManager
        {
            get
            {
                Type type = typeof(StatusChangedEventManager);
                StatusChangedEventManager currentManager = (StatusChangedEventManager)GetCurrentManager(type);
                if (currentManager == null)
                {
                    currentManager = new StatusChangedEventManager();
                    SetCurrentManager(type, currentManager);
                }
                return currentManager;
            }
        }

        #endregion Properties

        #region WeakEventManager

        protected override void StartListening(object source)
        {
            // The cast matches AddListener's parameter type, so generators registered there always
            // pass it.
            ItemContainerGenerator ig = (ItemContainerGenerator)source;
            ig.StatusChanged += new EventHandler(OnStatusChanged);
        }

        protected override void StopListening(object source)
        {
            ItemContainerGenerator ig = (ItemContainerGenerator)source;
            // Removal works because the delegate targets the same method on the same manager
            // instance.
            ig.StatusChanged -= new EventHandler(OnStatusChanged);
        }

        #endregion WeakEventManager

        #region Methods

        #region Public

        public static void RemoveListener(ItemContainerGenerator source, IWeakEventListener listener)
        {
            CurrentManager.ProtectedRemoveListener(source, listener);
        }

        #endregion Public

        #endregion Methods
    }
}
