/*
 * Holds only a count and enumerates that many null items; the enumerator, its loop and CopyTo all
 * derive their behaviour from this count.
 */
using System;
using System.Collections;

namespace C1.Web.C1WebGrid.Data {
	public class EmptyDataSource : ICollection{
			#region ** fields
		int count;

			#endregion
		#region ** ctor
		/// <summary>
		/// The count is not checked, so a zero or negative value gives an enumerator that ends at
		/// once.
		/// </summary>
		public EmptyDataSource(int itemsCount) {
			count = itemsCount;
		}

		#endregion

		#region ICollection Members

		public int Count {
			get {return count;}
		}

		public bool IsReadOnly {
			get {return false;}
		}

		public bool IsSynchronized {
			get {return false;}
		}

		public object SyncRoot {
			get {return null;}
		}

		#endregion

		#region IEnumerable Members

		public IEnumerator GetEnumerator() {
			return new EmptyDataSourceEnumerator(count);
		}

		class EmptyDataSourceEnumerator :IEnumerator{
			public int Total;
			public int Position = -1;

			public EmptyDataSourceEnumerator(int count) {
				Total = count;
			}
			#region IEnumerator Members

			/// <summary>
			/// Position starts at -1, so with Total 3 this returns true three times, then false.
			/// </summary>
			public bool MoveNext() {
				Position++;
				return Position < Total;
			}

			public object Current {
				get {return null;}
			}

			public void Reset() {
				Position = -1;
			}

			#endregion
		}
		#endregion

		#region ICollection Members

		/// <summary>
		/// Writes one null per item from index onward, so the array needs Count slots there.
		/// </summary>
		public void CopyTo(Array array, int index) {
			int ind = index;
			IEnumerator ie = GetEnumerator();
			while (ie.MoveNext()) {
				array.SetValue(ie.Current, ind);
				ind++;
			}
		}

		#endregion
	}
}
