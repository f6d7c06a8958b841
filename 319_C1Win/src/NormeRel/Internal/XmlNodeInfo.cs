/*
 * Holds the position range of an XML node, the inner range of its content, and XPath strings for
 * its start and end. It answers whether a position falls inside the node, its open tag or its
 * close tag.
 */
namespace C1.Win.NormeRel.Internal
{
	internal class XmlNodeInfo
	{
		private long _start;
		private long _end;
		/// <summary>
		/// These extreme defaults make InsideOpenTag and InsideCloseTag return false until the
		/// content bounds are set.
		/// </summary>
		private long _startContent = long.MinValue;
		private long _endContent = long.MaxValue;

		private string _startXPath;  
		private string _endXPath;
		private string _startNearestXPath;
		private string _endNearestXPath; 

		public XmlNodeInfo()
		{
		}

		#region Info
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
			get { return (_end - _start); }	// difference between start and end position	
		}
		
		public long LengthContent
		{
			get { return (_endContent - _startContent); }	// difference between start and end position	
		}
		#endregion Info

		#region Position
		/// <summary>
		/// Bounds are inclusive. With Start 10, StartContent 15, EndContent 30 and End 36,
		/// Contain(36), InsideOpenTag(15) and InsideCloseTag(30) are all true, and Length is 26.
		/// </summary>
		public bool Contain(long value)
		{
			return (_start <= value && value <= _end);
		}

		public bool InsideOpenTag(long value)
		{
			return (_start < _startContent) && (_start <= value && value <= _startContent);
		}

		public bool InsideCloseTag(long value)
		{
			return (_endContent < _end) && (_endContent <= value && value <= _end);
		}
		#endregion Position

		public bool IsValid
		{
			get
			{
				// A new instance has Start and End of zero, so it counts as valid.
				return (_start >= 0 && _end >= _start);
			}
		}

		public string StartXPath
		{
			get { return _startXPath; }
			set { _startXPath = value; }
		}

		public string EndXPath
		{
			get { return _endXPath; }
			set { _endXPath = value; }
		}

		public string StartNearestXPath
		{
			get { return _startNearestXPath; }
			set { _startNearestXPath = value; }
		}

		public string EndNearestXPath
		{
			get { return _endNearestXPath; }
			set { _endNearestXPath = value; }
		}
	}
}
