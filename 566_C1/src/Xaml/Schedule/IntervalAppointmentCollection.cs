using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;


namespace C1.Xaml.Schedule
{
    /// <summary>
    /// Represents the list of <see cref="VisualInterval"/>'s <see cref="IntervalAppointment"/>s.
    /// </summary>
    /// <remarks>
    /// The items of this collection cannot be changed from outside this type, as the collection is read-only.
    /// Only the MisaViar can change items of this collection when needed, updating the collection items arrangement automatically to match the 
    /// <see cref="MisaViar.VisibleIntervals"/>, calculated considering the current <see cref="MisaViar.Week"/> of the MisaViar.
    /// </remarks>
    public class IntervalAppointmentCollection : ReadOnlyObservableCollection<IntervalAppointment>
    {
        #region Properties

        /// <summary>
        /// Gets a value that indicates whether the collection is empty, i.e. does not contain any elements.
        /// </summary>
        public bool HasItems
        {
            get { return this.Count > 0; }
        }

        #endregion


        #region Construction

        /// <summary>
        /// Creates a new instance of the <see cref="IntervalAppointmentCollection"/> class.
        /// </summary>
        /// <param name="list">The collection that items are contained within.</param>
        public IntervalAppointmentCollection(ObservableCollection<IntervalAppointment> list)
            : base(list)
        {
        }

        #endregion


        #region Operations

        /// <summary>
        /// This matches by reference to the underlying appointment, not to the IntervalAppointment
        /// wrapper. The scan is linear, running from the end of the list.
        /// </summary>
        internal bool Contains(C1.MisaVia.Appointment appointment)
        {
            for (int i = this.Count - 1; i >= 0; i--)
                if (this[i].Appointment == appointment)
                    return true;
            return false;
        }


        /// <summary>
        /// HasItems is computed from Count and has no backing field, so its change is raised after
        /// every collection change. Without this, bindings to HasItems would go stale.
        /// </summary>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs args)
        {
            base.OnCollectionChanged(args);
            OnPropertyChanged(new PropertyChangedEventArgs("HasItems"));
        }
        #endregion
    }
}
