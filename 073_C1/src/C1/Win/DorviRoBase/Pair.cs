namespace C1.Win.DorviRoBase
{
	/// <summary>
	/// Pair class holds two objects.
	/// </summary>
	public class Pair
	{
		private object first;
		private object second;

		/// <summary>
		/// First member of pair
		/// </summary>
		public object First
		{
			get
			{
				return first;
			}
			set
			{
				first = value;
			}
		}

		/// <summary>
		/// Second member of pair
		/// </summary>
		public object Second
		{
			get
			{
				return second;
			}
			set
			{
				second = value;
			}
		}

		/// <summary>
		/// Constructor of an empty pair.
		/// </summary>
		public Pair()
		{
			first = null;
			second = null;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="first">first object</param>
		/// <param name="second">second object</param>
		public Pair(object first, object second)
		{
			this.first = first;
			this.second = second;
		}
	}
}
