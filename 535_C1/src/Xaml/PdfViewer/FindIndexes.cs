/*
 * Records search-match indexes grouped by page number and exposes them as one flat sequence across
 * pages. Matches arrive one at a time through Add, or a page's whole list is swapped in by Fix,
 * which also marks that page's entry in Texts as fixed and raises OnFixIndexesed. Texts must be
 * set before Fix or IsFixed is called.
 */
using System;
using System.Collections.Generic;

namespace C1.Xaml.PdfViewer
{
	internal class FindIndexes
	{
		private EventHandler _onFixIndexed;

		/// <summary>
		/// Page number to that page's match indexes; _count holds the total across all lists.
		/// </summary>
		private Dictionary<int, List<int>> _findIndexes;

		private int _count;

		public PageTexts Texts { get; set; }

		public int PageStartIndex { get; set; }

		public event EventHandler OnFixIndexesed
		{
			add { _onFixIndexed = (EventHandler)System.Delegate.Combine(_onFixIndexed, value); }
			remove { _onFixIndexed = (EventHandler)System.Delegate.Remove(_onFixIndexed, value); }
		}

		public string FindText { get; set; }

		public int CurrentIndex { get; set; }

		public FindIndexes()
		{
			_findIndexes = new Dictionary<int, List<int>>();
			// -1 means no match is current yet.
			CurrentIndex = -1;
			PageStartIndex = 0;
		}

		public void Clear()
		{
			_findIndexes.Clear();
			_count = 0;
			PageStartIndex = 0;
		}

		public void Add(int pageNumber, int index)
		{
			if (_findIndexes.ContainsKey(pageNumber))
			{
				var list = _findIndexes[pageNumber];
				list.Add(index);
			}
			else
			{
				_findIndexes[pageNumber] = new List<int>();
				_findIndexes[pageNumber].Add(index);
			}

			_count++;
		}

		public int this[int index]
		{
			get
			{
				// Walks the lists in dictionary order, subtracting each list's length: with lists
				// of 2 and 3 entries, index 3 becomes 1 and returns the second list's entry [1];
				// an index past the total returns 0.
				foreach (var item in _findIndexes.Values)
				{
					if (index < item.Count)
					{
						return item[index];
					}

					index -= item.Count;

					if (index < 0)
					{
						return 0;
					}
				}

				return 0;
			}
		}

		public int Count
		{
			get
			{
				return _count;
			}
		}

		/// <summary>
		/// Replaces the page's list; its length takes the place of the page's previous share of
		/// _count.
		/// </summary>
		public void Fix(int pageNumber, List<int> indexes, string text)
		{
			List<int> oldIndexes;
			if (_findIndexes.TryGetValue(pageNumber, out oldIndexes))
			{
				_count -= oldIndexes.Count;
			}
			_findIndexes[pageNumber] = indexes;
			_count += indexes.Count;
			
			Texts.Texts[pageNumber].Text = text;
			Texts.Texts[pageNumber].IsFixed = true;

			_onFixIndexed(this, null);
		}

		public bool IsFixed(int pageNumber)
		{
			return Texts.Texts[pageNumber].IsFixed;
		}
	}
}
