using System.ComponentModel;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Interface implemented by DorviRo-specific types, so that the chart can subscribe and receive
	/// notifications when arbitrary properties within the hierarchy of objects change.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	public interface iNotifyChanges
	{
		/// <summary>
		/// Called by all child objects when they want to inform their parents that a change has occured.
		/// </summary>
		void NotifyChanges();
	}
}
