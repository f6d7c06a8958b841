namespace C1.Win.C1List.Util.Xml.Serialization
{
	/// <summary>
	/// Pair.
	/// </summary>
	public class Pair
	{
		/// <summary>
		/// first.
		/// </summary>
		private object _first;

		/// <summary>
		/// second.
		/// </summary>
		private object _second;
		
		public object First
		{
			get{return _first;}
			set{_first = value;}
		}

		public object Second
		{
			get{return _second;}
			set{_second = value;}
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public Pair(){_first = null; _second = null;}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="first">First object.</param>
		/// <param name="second">Second object.</param>
		public Pair(object first, object second){_first = first; _second = second;}
	}// class
}// namespace
