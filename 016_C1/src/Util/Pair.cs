/*
 * Holds two untyped object references, both null unless the two-argument constructor or the
 * setters supply them.
 */
namespace C1.Util
{
	/// <summary>
	/// Pair of objects.
	/// </summary>
	public class Pair
	{
		public object First
		{
			get
			{
				return(first);
			}
			set
			{
				first = value;
			}
		}
		public object Second
		{
			get
			{
				return(second);
			}
			set
			{
				second = value;
			}
		}

		private object first  = null;
		private object second = null;

		public Pair()
		{
			first  = null;
			second = null;
		}

		public Pair(object first, object second)
		{
			this.first  = first;
			this.second = second;
		}
	}
}
