using System.ComponentModel;

namespace C1.FlexMap
{
	/// <summary>
	/// Provides mechanism to observe changes of an object.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface INotifier
	{
		/// <summary>
		/// Sets observer of the object.
		/// </summary>
		void SetNotify(INotify notify);
	}

	/// <summary>
	/// Been called by <see cref="INotifier"/> only once, after object was changed.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface INotify
	{
		/// <summary>
		/// Called by <see cref="INotifier"/> when it is changed.
		/// </summary>
		void NotifyChanges();
	}
}
