// Written from their callers (in no part): members of the control that its partial files use and none
// declares: the backing fields of the events whose accessors name them, and the deferred rebuild.
using System;
using Windows.UI.Core;

namespace C1.Xaml.Schedule
{
    public partial class MisaViar
    {
        private EventHandler<ReminderActionEventArgs> cl; // ReminderFire
        private EventHandler<ReminderActionEventArgs> cm; // ReminderAdded
        private EventHandler<ReminderActionEventArgs> cn; // ReminderChanged
        private EventHandler<ReminderActionEventArgs> co; // ReminderSnooze
        private EventHandler<ReminderActionEventArgs> cq; // ReminderRemoved
        private EventHandler<DateTimePropertyChangeEventArgs> cr; // StartChanged
        private EventHandler<DateTimePropertyChangeEventArgs> cs; // EndChanged
        private EventHandler<DateTimePropertyChangeEventArgs> ct; // SelectedDateTimeChanged
        private EventHandler<PropertyChangeEventArgsBase> cu; // SelectedAppointmentChanged

        /// <summary>
        /// Runs the action once on the dispatcher, later; while one is pending, further calls are merged
        /// into it (the pending operation is kept in _rebuildOp, which the action clears).
        /// </summary>
        private void BeginInvokeOnce(Action action)
        {
            if (_rebuildOp != null)
                return;
            _rebuildOp = Dispatcher.RunAsync(CoreDispatcherPriority.Low, () => action());
        }
    }
}
