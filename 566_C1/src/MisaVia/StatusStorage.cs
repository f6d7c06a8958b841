using C1.Util.Localization;

namespace C1.MisaVia
{
	/// <summary>
	/// The <see cref="StatusStorage"/> object allows to maintain a logical
	/// collection of <see cref="Status"/> objects.
	/// </summary>
	public class StatusStorage : BaseStorage<Status, BaseObjectMappingCollection<Status>>
	{
		#region ** ctor

		internal StatusStorage(MisaViaStorage scheduleStorage)
			: base(scheduleStorage)
		{
			// The collection is set in the constructor, so the cast in Statuses always succeeds.
			Objects = new StatusCollection(this);
		}
		#endregion

		/// <summary>
		/// Gets the <see cref="StatusCollection"/> that stores statuses in this <see cref="StatusStorage"/>.
		/// </summary>
		[C1Description("Storage.Statuses", "The collection of statuses.")]
		public StatusCollection Statuses
		{
			get { return (StatusCollection)Objects; }
		}
	}
}
