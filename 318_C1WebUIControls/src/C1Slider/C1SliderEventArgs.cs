using System;

namespace C1.Web.UI.Controls.C1Slider
{
	/// <summary>
	/// Provides data for the C1Slider events.
	/// </summary>
	public class C1SliderEventArgs : EventArgs
	{
		/// <summary>
		/// Set only by the constructor and never reassigned, so handlers always see the slider
		/// passed in, which may be null.
		/// </summary>
		private C1Slider _owner;
		/// <summary>
		/// Intializes a new instance of the <see cref="C1SliderEventArgs"/> class.
		/// </summary>
		/// <param name="Owner">The C1Slider that extends the event data.</param>
		public C1SliderEventArgs(C1Slider Owner)
		{
			_owner = Owner;
		}

		/// <summary>
		/// Gets a reference to the C1Slider that the event data extends.
		/// </summary>
		public C1Slider Owner
		{
			// Returns the reference held since construction; no copy is made here.
			get { return _owner; }
		}
	}	
}
