namespace C1.Win.BeldaTor
{
	/// <summary>
	/// Represents a set of Parameter objects. 
	/// </summary>
	public class ParameterCollection : NamedCollection<Parameter>
	{
		/// <summary>
		/// Returns true if this collection contains at least one parameter whose <see cref="Parameter.Hidden">Hidden</see> property is false.
		/// </summary>
		public bool ContainsVisibleParameters()
		{
			// The loop stops at the first visible parameter; an empty collection gives false.
			foreach (Parameter p in this)
				if (!p.Hidden)
					return true;
			return false;
		}
	}
}
