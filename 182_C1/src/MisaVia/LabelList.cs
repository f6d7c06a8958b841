using System.Xml.Serialization;

namespace C1.MisaVia
{
	/// <summary>
	/// Represents a list of <see cref="Label"/> objects.
	/// </summary>
	public class LabelList : BaseList<Label>
	{
		/// <summary>
		/// A list whose owner is a LabelCollection; the Owner property below relies on this.
		/// </summary>
		internal LabelList(LabelCollection owner)
			: base(owner)
		{ }

		internal LabelList(LabelList list)
			: base(list)
		{ }

		/// <summary>
		/// Casts the base owner back to LabelCollection.
		/// </summary>
		internal new LabelCollection Owner
		{
			get { return (LabelCollection)base.Owner; }
		}
	}
}
