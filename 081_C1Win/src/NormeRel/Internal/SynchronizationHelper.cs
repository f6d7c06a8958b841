/*
 * Holds two static slots, a SynchronizationContext and a Control, which other code sets and reads;
 * neither accessor validates or locks.
 */
namespace C1.Win.NormeRel.Internal
{
    using System.Threading;
    using System.Windows.Forms;

    internal static class SynchronizationHelper
    {
        /// <summary>
        /// Both fields start null, so readers must handle an unset value until a caller assigns
        /// one.
        /// </summary>
        private static Control _synchronizationControl = null;
        private static SynchronizationContext _windowSynchronizationContext;

        public static SynchronizationContext WindowSynchronizationContext
        {
            get { return _windowSynchronizationContext; }
            set { _windowSynchronizationContext = value; }
        }

        public static Control SynchronizationControl
        {
            get { return _synchronizationControl; }
            set { _synchronizationControl = value; }
        }
    }
}
