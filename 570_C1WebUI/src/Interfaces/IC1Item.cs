using C1.Web.UI.Collections;

namespace C1.Web.UI.Interfaces
{
	#region IC1ItemsOwner

    /// <summary>
    /// Defines an object owning an items collection and is contained in another C1ItemsCollection.
    /// </summary>
    public interface IC1ItemsOwner
    {
        /// <summary>
        /// Gets the item collection owned by the object. 
        /// </summary>
        C1ItemsCollection Items
        {
            // The collection of child items held by this object.
            get;
        }

		/// <summary>
        /// Gets the items owner which contains the object or null.
        /// </summary>
		IC1ItemsOwner Owner
		{
			// The owner that contains this object, or null at the top of the tree.
			get;
		}
    }

	#endregion

	#region IC1Item

    /// <summary>
    /// Defines an object belonging to an items collection and having an items collection itself.
    /// </summary>
    public interface IC1Item : IC1ItemsOwner
	{
		/// <summary>
		/// Gets or sets the owner of the item.
		/// </summary>
		new IC1ItemsOwner Owner
		{
			// Redeclared with a setter, so an item's owner can be changed when the item is moved
			// between collections.
			get;
			set;
		}

		/// <summary>
		/// Gets the item collection owned by the item.
		/// </summary>
		new C1ItemsCollection Items
		{
			// Redeclared with the new modifier to hide the base member. It keeps the same meaning
			// as in IC1ItemsOwner.
			get;
		}
    }

	#endregion

	#region C1CalendarConsumer

    /// <summary>
    /// Defines an object that can be associated with a calendar at design time.
    /// </summary>
    public interface IC1CalendarConsumer
    {
        /// <summary>
        /// Sets the calendar ID for a designer.
        /// </summary>
        /// <param name="calendarID">Calendar ID.</param>
        void SetCalendarAtDesignTime(string calendarID);
    }

	#endregion
}
