using System.Threading;
using System.Windows.Forms;

namespace C1.Win.NormeRel.Internal
{
	/// <summary>
	/// Holds the objects used to synchronize calls with the UI thread.
	/// </summary>
	internal static class SynchronizationHelper
    {
        /// <summary>
        /// Both values are set from outside and shared process-wide. Nothing here checks the thread
        /// or null.
        /// </summary>
        private static Control _synchronizationControl;
        private static SynchronizationContext _synchronizationContext;

        /// <summary>
        /// Gets or sets the synchronization context.
        /// </summary>
        /// <value>The synchronization context.</value>
        public static SynchronizationContext WindowSynchronizationContext
        {
            get
            {
                return _synchronizationContext;
            }
            set
            {
                _synchronizationContext = value;
            }
        }

        /// <summary>
        /// Gets the NormeRel control to control synchronization.
        /// </summary>
        /// <value>The NormeRel control.</value>
        public static Control SynchronizationControl
        {
            get
            {
                return _synchronizationControl;
            }
            set
            {
                _synchronizationControl = value;
            }
        }
    }
}
