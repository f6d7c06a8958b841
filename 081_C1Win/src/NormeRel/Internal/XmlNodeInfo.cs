/*
 * Holds the span of one markup element as offsets, for the whole tag and for its inner content,
 * plus XPath strings for its start and end; it tests whether an offset falls inside the element or
 * inside its opening or closing tag.
 */
namespace C1.Win.NormeRel.Internal
{
	internal class XmlNodeInfo
	{
		//Start and End:					Absolute position of entire tag(ie.= <h1>head</h1>)
		//StartContent and EndContent:		Absolute position of Inner html(ie.= head)

		private long _start, _end;
		/// <summary>
		/// Until set, these extreme defaults keep InsideOpenTag and InsideCloseTag false, because
		/// their first conditions cannot hold.
		/// </summary>
		private long _startContent = long.MinValue;
		private long _endContent = long.MaxValue;

		public long Start
		{
			get { return _start; }
			set { _start = value; }
		}
		public long End
		{
			get { return _end; }
			set { _end = value; }
		}

		public long StartContent
		{
			get { return _startContent; }
			set { _startContent = value; }
		}
		public long EndContent
		{
			get { return _endContent; }
			set { _endContent = value; }
		}

		public long Length
		{
			get { return _end - _start; }
		}
		public long LengthContent
		{
			get { return _endContent - _startContent; }
		}

		public bool Contain(long value)
		{
			return _start <= value && value <= _end;
		}
		public bool InsideOpenTag(long value)
		{
			// Both ends are inclusive, so the content start offset itself counts as inside the
			// opening tag.
			return _start < _startContent && _start <= value && value <= _startContent;
		}
		public bool InsideCloseTag(long value)
		{
			return _endContent < _end && _endContent <= value && value <= _end;
		}

		public bool IsValid
		{
			// A zero-length span (end equal to start) still counts as valid; only a negative start
			// or an end before start fails.
			get { return _start >= 0 && _end >= _start; }
		}

		public string StartXPath { get; set; }
		public string EndXPath { get; set; }

		public string StartNearestXPath { get; set; }
		public string EndNearestXPath { get; set; }
	}
}
