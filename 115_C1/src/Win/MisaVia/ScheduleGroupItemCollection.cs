using C1.MisaVia;

namespace C1.Win.MisaVia
{
    #region ScheduleGroupItemCollection
	/// <summary>
	/// Represents the collection of <see cref="ScheduleGroupItem"/> objects. Used for creating naming containers for group member in <b>MisaVia</b> view.
	/// </summary>
    public class ScheduleGroupItemCollection : C1ObservableCollection<ScheduleGroupItem>
    {
        #region ** constructor

        /// <summary>
        /// Creates the new object of the <see cref="ScheduleGroupItemCollection"/> type.
        /// </summary>
		public ScheduleGroupItemCollection() : base()
        {
        }

        #endregion

		#region ** object model

		/// <summary>
		/// Gets a specific <see cref="ScheduleGroupItem"/> at the specified index position in the collection.
		/// </summary>
		public ScheduleGroupItem this[int index]
		{
			get 
			{
                // An index at or past Count returns null instead of throwing, so callers must
                // check for null before using the result.
                if (index < Count)
                    return base[index];
                return null;
			}
		}

        /// <summary>
        /// Gets a specific <see cref="ScheduleGroupItem"/> that corresponds with the <b>Owner</b> property.
        /// </summary>
        public ScheduleGroupItem this[object owner]
        {
            get 
            {
                // This is a linear scan in collection order, and the first item whose Owner
                // matches is returned. If several items share an owner, the later ones are never
                // found through this indexer.
                foreach (ScheduleGroupItem sgi in Items)
                    if ((object)sgi.Owner == owner)
                        return sgi;
                return null;
            }
        }

        #endregion
    }
    #endregion
}
