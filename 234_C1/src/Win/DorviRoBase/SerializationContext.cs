// Written from its callers (stood in no part): ObjectXmlSerializer notifies its context each time it starts to
// write or read an object.
using System;

namespace C1.Win.DorviRoBase
{
	internal class SerializationContext
	{
		/// <summary>Raised by Notify.</summary>
		internal event EventHandler Notified;

		internal void Notify()
		{
			if (Notified != null)
				Notified(this, EventArgs.Empty);
		}
	}
}
