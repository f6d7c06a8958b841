using System.Collections;

namespace C1.Win.BrateTra
{
	/// <summary>
	/// Supports a simple iteration over a collection of <see cref="SellaRex"/> objects.
	/// </summary>
	class SellaRexEnumerator : System.Collections.IEnumerator
	{
		ArrayList _styles;
		int _i;

		internal SellaRexEnumerator(ArrayList styles)
		{
			_styles = styles;
			_i = -1;
		}

		object System.Collections.IEnumerator.Current
		{
			// Each access builds a new SellaRex wrapper around the stored style.
			get { return new SellaRex((Util.Styles.Style) _styles[_i]); }
		}

		bool System.Collections.IEnumerator.MoveNext()
		{
			_i++;
			return _i < _styles.Count;
		}

		void System.Collections.IEnumerator.Reset()
		{
			_i = -1;
		}
	}
}
