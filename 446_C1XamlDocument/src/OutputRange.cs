namespace C1.Xaml.Document
{
	/// <summary>
	/// Represents a collection of discrete pages or page ranges.  Provides methods for comparing a page number to a collection.
	/// </summary>
	public class OutputRange : System.Collections.Generic.IEnumerable<int>
	{
		/// <summary>
		/// Provides access to a predefined object, which represents the entire page range.
		/// </summary>
		public static readonly OutputRange All = new OutputRange();

		/// <summary>
		/// This object is inverted from <see cref="All"/>, so its Inverted property is true.  You can use this object to get
		/// an enumerator with <see cref="GetEnumerator()"/> in which page numbers are in descending order.  Note that
		/// <see cref="GetPageCount(int,int)"/>, <see cref="GetMinPage(int)"/> and <see cref="GetMaxPage(int)"/> for
		/// this object return the same results as for the non-inverted case.
		/// </summary>
		public static readonly OutputRange AllInverted = new OutputRange { _inverted = true };

		/// <summary>
		/// An inclusive page interval; int.MinValue or int.MaxValue marks an open end.
		/// </summary>
		private struct Range
		{
			public int Min;
			public int Max;

			public Range(int min, int max)
			{
				Min = min;
				Max = max;
			}

			public override string ToString()
			{
				// Rebuilds the parse syntax: "3", "1-3", "6-" or "-2"; ".." only for a fully open
				// range, which the parser rejects.
				if (Min != int.MinValue)
				{
					if (Max != int.MaxValue)
					{
						if (Min != Max)
						{
							return string.Format("{0}-{1}", Min, Max);
						}
						else
						{
							return Min.ToString();
						}
					}
					else
					{
						return Min.ToString() + "-";
					}
				}
				else
				{
					if (Max != int.MaxValue)
					{
						return "-" + Max.ToString();
					}
					else
					{
						return "..";
					}
				}
			}

			public bool Contains(int pageNumber)
			{
				return pageNumber >= Min && pageNumber <= Max;
			}

			public int GetRange(int minPageNumber, int maxPageNumber)
			{
				int min = GetMin(minPageNumber);
				int max = GetMax(maxPageNumber);
				// Open ends take the caller's bounds, e.g. "6-" with bounds 1 and 10 gives 10 - 6
				// + 1 = 5 pages.
				return max >= min ? max - min + 1 : 0;
			}

			/// <summary>
			/// Clamps the lower end to the caller's bound; GetMax does the same for the upper end,
			/// so an open end becomes the bound.
			/// </summary>
			public int GetMin(int min)
			{
				return System.Math.Max(this.Min, min);
			}

			public int GetMax(int max)
			{
				return System.Math.Min(this.Max, max);
			}
		}

		private Range[] _ranges;
		private bool _inverted;

		/// <summary>
		/// Initializes the <see cref="All"/> object.
		/// </summary>
		private OutputRange()
		{
			// used to iniialize All object
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="OutputRange"/> class, consisting of a single range
		/// of consecutive page numbers.
		/// </summary>
		/// <param name="fromPage">Page number at the beginning of the range.</param>
		/// <param name="toPage">Page number at the end of the range.</param>
		/// <param name="inverted">Whether the range is inverted or not.</param>
		public OutputRange(int fromPage, int toPage, bool inverted)
		{
			_inverted = inverted;
			if (toPage < fromPage)
			{
				// Bounds are stored ascending whichever order they were given; direction lives
				// only in _inverted.
				_ranges = new[] { new Range(toPage, fromPage) };
			}
			else
			{
				_ranges = new[] { new Range(fromPage, toPage) };
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="OutputRange"/> class, consisting of a single range
		/// of consecutive page numbers.
		/// </summary>
		/// <param name="fromPage">Page number at the beginning of the range.</param>
		/// <param name="toPage">Page number at the end of the range.</param>
		public OutputRange(int fromPage, int toPage)
			: this(fromPage, toPage, fromPage > toPage)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="OutputRange"/> class, consisting of an array
		/// of discrete page numbers.
		/// </summary>
		/// <param name="pageNumbers">An array of discrete page numbers.</param>
		public OutputRange(int[] pageNumbers)
			: this(pageNumbers, false)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="OutputRange"/> class, parsing its value from the specified string.
		/// </summary>
		/// <param name="pages">String specifying a page range.</param>
		public OutputRange(string pages)
			: this(pages, false)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="OutputRange"/> class, consisting of an array
		/// of discrete page numbers, which optionally can be sorted in descending order.  Such object
		/// is considered inverted.
		/// </summary>
		/// <param name="pageNumbers">An array of discrete page numbers.</param>
		/// <param name="inverted">Whether the range is inverted or not.</param>
		public OutputRange(int[] pageNumbers, bool inverted)
		{
			// A null or empty array both throw ArgumentNullException.
			if (pageNumbers == null || pageNumbers.Length <= 0)
				throw new System.ArgumentNullException();
			_inverted = inverted;
			_ranges = new Range[pageNumbers.Length];
			for (int i = 0; i < pageNumbers.Length; i++)
			{
				// Each page becomes its own one-page range in the given order; duplicates are kept
				// and enumerated once per occurrence.
				_ranges[i] = new Range(pageNumbers[i], pageNumbers[i]);
			}
		}

		/// <summary>
		/// Initializes a new object with a collection of ranges parsed from the specified string.
		/// The string may be in any of the following formats, as shown below with corresponding
		/// internal view of the range:
		/// <code>1-3</code> - single range from the page 1 to 3, or (1, 3),
		/// <code>1-3, 5-9</code> - 2 ranges from the page 1 to 3 and from 5 to 9, or (1, 3), (5, 9),
		/// <code>1-3, 5, 6, 7</code> - 2 ranges, as in the previous example, plus 3 single page ranges: (1, 3), (5, 5), (6, 6), (7, 7),
		/// <code>-2, 3, 4, 6-</code> - 4 ranges: (int.MinValue, 2), (3, 3), (4, 4), (6, int.MaxValue).
		/// Open ranges are converted in their closed counterparts, using int.MinValue for the lower bound and
		/// int.MaxValue for the upper bound.
		/// </summary>
		/// <param name="pages">String specifying a page range.</param>
		/// <param name="inverted">Whether the range is inverted or not.</param>
		public OutputRange(string pages, bool inverted)
		{
			Range[] ranges;
			if (!TryParse(pages, out ranges))
			{
				// Parse failures raise a plain Exception with a formatted message; use the public
				// TryParse to avoid throwing.
				throw new System.Exception(string.Format(Strings.InvalidString, pages, typeof(OutputRange).Name));
			}
			_inverted = inverted;
			_ranges = ranges;
		}

		/// <summary>
		/// Converts the ranges contained in this instance to string.
		/// </summary>
		/// <returns>A string that represent this instance.</returns>
		public override string ToString()
		{
			if (_ranges == null || _ranges.Length <= 0)
			{
				// No ranges means all pages, shown with the localized text.
				return Strings.OutputRange.AllPages;
			}
			if (_ranges.Length == 1)
			{
				return _ranges[0].ToString();
			}
			System.Text.StringBuilder sb = new System.Text.StringBuilder(_ranges[0].ToString());
			for (int i = 1; i < _ranges.Length; i++)
			{
				// Joined without a space, so "1-3, 5" prints back as "1-3,5".
				sb.Append(",");
				sb.Append(_ranges[i].ToString());
			}
			return sb.ToString();
		}

		/// <summary>
		/// Determines whether the specified page number is in the range.
		/// </summary>
		/// <param name="pageNumber">Page number to check.</param>
		/// <returns>True if it's contained within this object, otherwise false.</returns>
		public bool Contains(int pageNumber)
		{
			if (_ranges == null || _ranges.Length <= 0)
			{
				// The all-pages object contains every page number.
				return true;
			}
			foreach (Range range in _ranges)
			{
				if (range.Contains(pageNumber))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Returns an enumerator that iterates from the specified minimum to the specified maximum page number.
		/// </summary>
		/// <param name="minPageNumber">Specifies the lower bound for the range.</param>
		/// <param name="maxPageNumber">Specifies the upper bound for the range.</param>
		/// <returns>An enumerator.</returns>
		public System.Collections.Generic.IEnumerator<int> GetEnumerator(int minPageNumber, int maxPageNumber)
		{
			return new Enumerator(this, minPageNumber, maxPageNumber);
		}

		/// <summary>
		/// Returns an enumerator that iterates from 1 to the specified maximum page number.
		/// </summary>
		/// <param name="maxPageNumber">Specifies the upper bound for the range.</param>
		/// <returns>An enumerator.</returns>
		public System.Collections.Generic.IEnumerator<int> GetEnumerator(int maxPageNumber)
		{
			return GetEnumerator(1, maxPageNumber);
		}

		/// <summary>
		/// Returns an enumerator that iterates from 1 to 2147483647 page numbers.
		/// </summary>
		/// <returns>An enumerator.</returns>
		public System.Collections.Generic.IEnumerator<int> GetEnumerator()
		{
			// An inverted object still starts at int.MaxValue when enumerated this way, since only
			// the bounds come from here.
			return GetEnumerator(1, int.MaxValue);
		}

		/// <summary>
		/// Gets the number of pages in the specified range of minPageNumber to maxPageNumber.
		/// </summary>
		/// <param name="minPageNumber">Specifies the lower bound for the range.</param>
		/// <param name="maxPageNumber">Specifies the upper bound for the range.</param>
		/// <returns>Integer value.</returns>
		public int GetPageCount(int minPageNumber, int maxPageNumber)
		{
			if (_ranges == null || _ranges.Length <= 0)
			{
				// Without ranges the count is just the bound span, e.g. 1 to 10 gives 10.
				return maxPageNumber - minPageNumber + 1;
			}
			int count = 0;
			foreach (Range range in _ranges)
			{
				// Overlapping or repeated ranges are counted once each, so "1-3, 2" with bounds 1
				// and 10 gives 4.
				count += range.GetRange(minPageNumber, maxPageNumber);
			}
			return count;
		}

		/// <summary>
		/// Gets the minimum page number that is contained in the range starting with the specified minimum.
		/// </summary>
		/// <param name="minPageNumber">Specifies the lower bound for the range.</param>
		/// <returns>Minimum page number.</returns>
		public int GetMinPage(int minPageNumber)
		{
			if (_ranges == null || _ranges.Length <= 0)
			{
				return minPageNumber;
			}
			// The smallest clamped lower bound over all ranges, regardless of order or direction.
			int min = _ranges[0].GetMin(minPageNumber);
			for (int i = 1; i < _ranges.Length; i++)
			{
				min = System.Math.Min(min, _ranges[i].GetMin(minPageNumber));
			}
			return min;
		}

		/// <summary>
		/// Gets the maximum page number that is contained in the range up to the specified maximum.
		/// </summary>
		/// <param name="maxPageNumber">Specifies the upper bound for the range.</param>
		/// <returns>Maximum page number.</returns>
		public int GetMaxPage(int maxPageNumber)
		{
			if (_ranges == null || _ranges.Length <= 0)
			{
				return maxPageNumber;
			}
			int max = _ranges[0].GetMax(maxPageNumber);
			for (int i = 1; i < _ranges.Length; i++)
			{
				max = System.Math.Max(max, _ranges[i].GetMax(maxPageNumber));
			}
			return max;
		}

		/// <summary>
		/// Determines what type of ranges this object is composed of.
		/// </summary>
		public OutputRangeType Type
		{
			get
			{
				if (_ranges == null || _ranges.Length <= 0)
				{
					return OutputRangeType.All;
				}
				// Only one closed range counts as a page range; "6-" or a single list entry like
				// "5" counts as a page list unless it is the only closed range.
				if (_ranges.Length == 1 && _ranges[0].Min != int.MinValue && _ranges[0].Max != int.MaxValue)
				{
					return OutputRangeType.PageRange;
				}
				return OutputRangeType.PageList;
			}
		}

		/// <summary>
		/// Determines where the ranges are sorted in the descending order or not.
		/// </summary>
		public bool Inverted
		{
			get
			{
				return _inverted;
			}
		}

		/// <summary>
		/// Determines the lower bound of a <see cref="OutputRangeType.PageRange"/> range, otherwise throws an exception.
		/// </summary>
		public int FromPage
		{
			get
			{
				if (this.Type != OutputRangeType.PageRange)
				{
					// Callers should check Type first, since any other kind throws.
					throw new System.ArgumentException();
				}
				return _ranges[0].Min;
			}
		}

		/// <summary>
		/// Determines the upper bound of a <see cref="OutputRangeType.PageRange"/> range, otherwise throws an exception.
		/// </summary>
		public int ToPage
		{
			get
			{
				if (this.Type != OutputRangeType.PageRange)
				{
					throw new System.ArgumentException();
				}
				return _ranges[0].Max;
			}
		}

		private static bool TryParse(string s, out Range[] ranges)
		{
			ranges = null;
			if (s == null)
			{
				return false;
			}
			s = s.Trim();
			if (s.Length == 0)
			{
				return false;
			}
			System.Collections.Generic.List<Range> list = new System.Collections.Generic.List<Range>();
			// Empty items such as a trailing comma make the whole string invalid.
			string[] split = s.Split(new[] { ',' });
			foreach (string item in split)
			{
				string trimmed = item.Trim();
				if (string.IsNullOrEmpty(trimmed))
				{
					return false;
				}
				// Only the first '-' splits the item, so a signed number like "-2" reads as an
				// open lower end, never as page -2.
				int minus = trimmed.IndexOf('-');
				if (minus < 0)
				{
					int page;
					if (!int.TryParse(trimmed, out page))
					{
						return false;
					}
					list.Add(new Range(page, page));
				}
				else
				{
					int min = int.MinValue;
					int max = int.MaxValue;
					string str = trimmed.Substring(0, minus).Trim();
					if (!string.IsNullOrEmpty(str))
					{
						if (!int.TryParse(str, out min))
						{
							return false;
						}
					}
					str = trimmed.Substring(minus + 1).Trim();
					if (!string.IsNullOrEmpty(str))
					{
						if (!int.TryParse(str, out max))
						{
							return false;
						}
					}
					// A bare "-" would cover everything, so it is rejected rather than made an
					// all-pages range.
					if (min == int.MinValue && max == int.MaxValue)
					{
						return false;
					}
					// Reversed bounds such as "7-3" are stored as (3, 7).
					if (min > max)
					{
						list.Add(new Range(max, min));
					}
					else
					{
						list.Add(new Range(min, max));
					}
				}
			}
			ranges = list.ToArray();
			return true;
		}

		/// <summary>
		/// Converts the string representation of a page range to its <see cref="OutputRange"/> equivalent.
		/// A return value indicates whether the conversion succeeded or failed.
		/// </summary>
		/// <param name="s">String to use for initialization.</param>
		/// <param name="range">Contains an appropriately initialized <see cref="OutputRange"/> object if succeessful,
		/// null if unsuccessful.</param>
		/// <returns>True if the conversion succeeded, otherwise false.</returns>
		public static bool TryParse(string s, out OutputRange range)
		{
			range = null;
			Range[] ranges;
			if (!TryParse(s, out ranges))
			{
				return false;
			}
			// The parsed object is never inverted; use the string constructor to choose direction.
			range = new OutputRange
						{
							_ranges = ranges
						};
			return true;
		}

		/// <summary>
		/// Implements the generic GetEnumerator method for interface.
		/// </summary>
		/// <returns>A <b>IEnumerable</b> object.</returns>
		System.Collections.Generic.IEnumerator<int> System.Collections.Generic.IEnumerable<int>.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// Implements the nongeneric GetEnumerator method for interface.
		/// </summary>
		/// <returns>A <b>IEnumerable</b> object.</returns>
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// Implements efficient enumerator for <see cref="OutputRange"/> objects.
		/// </summary>
		public class Enumerator : System.Collections.Generic.IEnumerator<int>
		{
			private OutputRange _range;
			private int _minPageNumber;
			private int _maxPageNumber;

			/// <summary>
			/// +1 walks ranges and pages upward, -1 walks both downward, so an inverted object
			/// lists ranges last to first.
			/// </summary>
			private int _delta;
			private int _rangeIndex;
			private int _rangeMin;
			private int _rangeMax;

			private int _pageNumber;

			/// <summary>
			/// Initializes the new instance of the <see cref="Enumerator"/> class.
			/// </summary>
			/// <param name="range">The range.</param>
			/// <param name="minPageNumber">The min page number.</param>
			/// <param name="maxPageNumber">The max page number.</param>
			public Enumerator(OutputRange range, int minPageNumber, int maxPageNumber)
			{
				_range = range;
				_minPageNumber = minPageNumber;
				_maxPageNumber = maxPageNumber;

				_delta = range.Inverted ? -1 : 1;
				// -1 means not started, -2 means finished, 0 or more is the current range.
				_rangeIndex = -1;
			}

			/// <summary>
			/// Gets an enumeration item.
			/// </summary>
			public int Current
			{
				get
				{
					if (_rangeIndex < 0)
					{
						throw new System.InvalidOperationException();
					}
					return _pageNumber;
				}
			}

			/// <summary>
			/// Clears the range index.
			/// </summary>
			public void Reset()
			{
				_rangeIndex = -1;
			}

			/// <summary>
			/// Goes next in enumeration operation.
			/// </summary>
			/// <returns>True if a next value contains, otherwise false.</returns>
			public bool MoveNext()
			{
				if (_rangeIndex >= 0)
				{
					// Steps within the current range first and moves to the next range only once
					// the page leaves the clamped bounds.
					_pageNumber += _delta;
					if (_pageNumber >= _rangeMin && _pageNumber <= _rangeMax)
					{
						return true;
					}

					_rangeIndex += _delta;
					if (_range._ranges == null || _range._ranges.Length <= 0 || _rangeIndex < 0 || _rangeIndex >= _range._ranges.Length)
					{
						// Marks the end so further MoveNext calls keep returning false until
						// Reset.
						_rangeIndex = -2;
						return false;
					}

					_rangeMin = _range._ranges[_rangeIndex].GetMin(_minPageNumber);
					_rangeMax = _range._ranges[_rangeIndex].GetMax(_maxPageNumber);
					// A new range starts at its low end going up or its high end going down.
					_pageNumber = (_delta >= 0) ? _rangeMin : _rangeMax;
					if (_rangeMin > _rangeMax)
					{
						return MoveNext();
					}
					return true;
				}
				// First call: the all-pages case makes one synthetic range from the caller's
				// bounds.
				if (_rangeIndex == -1)
				{
					if (_range._ranges == null || _range._ranges.Length <= 0)
					{
						_rangeIndex = 0;
						_rangeMin = _minPageNumber;
						_rangeMax = _maxPageNumber;
					}
					else
					{
						_rangeIndex = (_delta >= 0) ? 0 : (_range._ranges.Length - 1);
						_rangeMin = _range._ranges[_rangeIndex].GetMin(_minPageNumber);
						_rangeMax = _range._ranges[_rangeIndex].GetMax(_maxPageNumber);
					}
					// An empty clamped range (min above max) is skipped in favour of the next one.
					_pageNumber = (_delta >= 0) ? _rangeMin : _rangeMax;
					if (_rangeMin > _rangeMax)
					{
						return MoveNext();
					}
					return true;
				}
				return false;
			}

			#region Implementation of IEnumerator
			int System.Collections.Generic.IEnumerator<int>.Current
			{
				get { return Current; }
			}

			void System.IDisposable.Dispose()
			{
			}

			object System.Collections.IEnumerator.Current
			{
				get { return Current; }
			}

			bool System.Collections.IEnumerator.MoveNext()
			{
				return MoveNext();
			}

			void System.Collections.IEnumerator.Reset()
			{
				Reset();
			}
			#endregion
		}
	}
}
