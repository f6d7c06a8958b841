namespace C1.MisaVia
{
	/// <summary>
	/// Represents status list attached to appointment.
	/// </summary>
	public class StatusList : BaseList<Status>
	{
		internal StatusList(StatusCollection owner)
			: base(owner)
		{
		}
		/// <summary>
		/// Copies an existing list.
		/// </summary>
		internal StatusList(StatusList list)
			: base(list)
		{
		}

		internal new StatusCollection Owner
		{
			// The cast holds because the constructors only accept a StatusCollection owner or a
			// copied StatusList.
			get { return (StatusCollection)base.Owner; }
		}
	}
}
