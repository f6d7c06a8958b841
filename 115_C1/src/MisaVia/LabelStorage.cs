#region Using directives

using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

using C1.Win.MisaVia.Localization;

#endregion

namespace C1.MisaVia
{
	/// <summary>
	/// Represents the storage for label objects and manages their events etc.
	/// </summary>
	public class LabelStorage : BaseStorage<Label, BaseObjectMappingCollection<Label>>
	{
		internal LabelStorage(MisaViaStorage scheduleStorage)
			: base(scheduleStorage)
		{
				Objects = new LabelCollection(this);
		}

		/// <summary>
		/// Gets a strongly typed storage object.
		/// </summary>
		[C1Description("Storage.Labels", "The collection of labels.")]
		[ParenthesizePropertyName(true)]
		[Browsable(false)]
		public LabelCollection Labels
		{
			get
			{
				return (LabelCollection)Objects;
			}
		}
	}
}
