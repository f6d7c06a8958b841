/*
 * A mutable holder of two untyped object references; the parameterless constructor leaves both
 * null.
 */
namespace C1.Win.CalviNix
{
	public class Pair
	{
		private object _first;
		private object _second;

		public object First
		{
			set {_first = value;}
			get {return _first;}
		}
		public object Second
		{
			set {_second = value;}
			get {return _second;}
		}
		public Pair()
		{
			_first = null;
			_second = null;
		}
		public Pair(object first, object second)
		{
			_first = first;
			_second = second;
		}
	}
}
