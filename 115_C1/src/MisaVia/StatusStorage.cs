#region Using directives

using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

using C1.Win.MisaVia.Localization;

#endregion

namespace C1.MisaVia
{
	/// <summary>
	/// Represents the storage for status objects and manages their events etc.
	/// </summary>
	public class StatusStorage : BaseStorage<Status, BaseObjectMappingCollection<Status>>
	{
		internal StatusStorage(MisaViaStorage scheduleStorage)
			: base(scheduleStorage)
		{
			Objects = new StatusCollection(this);
		}
		/// <summary>
		/// Gets a strongly typed storage object.
		/// </summary>
		[C1Description("Storage.Statuses", "The collection of statuses.")]
		[ParenthesizePropertyName(true)]
		[Browsable(false)]
		public StatusCollection Statuses
		{
			get
			{
				return (StatusCollection)Objects;
			}
		}
	}
}
