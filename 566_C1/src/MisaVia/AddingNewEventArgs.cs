using System;

namespace C1.MisaVia
{
	/// <summary>
	/// Provides data for ApointmentList AddingNew event.
	/// </summary>
	public class AddingNewEventArgs : EventArgs
	{
		/// <summary>
		/// Null when the parameterless constructor is used, until a handler supplies an object.
		/// </summary>
		private object newObject;

		/// <summary>
		/// Public constructor.
		/// </summary>
		public AddingNewEventArgs()
		{
		}
		/// <summary>
		/// Public constructor.
		/// </summary>
		/// <param name="newObject"></param>
		public AddingNewEventArgs(object newObject)
		{
			this.newObject = newObject;
		}

		/// <summary>
		/// Gets or sets the object to add to the collection.
		/// </summary>
		public object NewObject
		{
			get
			{
				return this.newObject;
			}
			set
			{
				// A handler may replace the object that will be added.
				this.newObject = value;
			}
		}
	}
}
