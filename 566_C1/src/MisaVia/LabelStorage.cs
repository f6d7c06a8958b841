using C1.Util.Localization;

namespace C1.MisaVia
{
	/// <summary>
	/// The <see cref="LabelStorage"/> allows to maintain a logical
	/// collection of <see cref="Label"/> objects.
	/// </summary>
	public class LabelStorage : BaseStorage<Label, BaseObjectMappingCollection<Label>>
	{
		#region ** ctor
		/// <summary>
		/// Initializes a new instance of the <see cref="LabelStorage"/> class.
		/// </summary>
		/// <param name="scheduleStorage">The <see cref="C1.MisaVia.MisaViaStorage"/> containing this storage object.</param>
		internal LabelStorage(MisaViaStorage scheduleStorage)
			: base(scheduleStorage)
		{
			// The collection is set in the constructor, so the cast in Labels always succeeds.
			Objects = new LabelCollection(this);
		}
		#endregion

		/// <summary>
		/// Gets a collection of labels that stores data in this <see cref="LabelStorage"/>.
		/// </summary>
		[C1Description("Storage.Labels", "The collection of labels.")]
		public LabelCollection Labels
		{
			get { return (LabelCollection)Objects; }
		}
	}
}
