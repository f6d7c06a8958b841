/// <summary>
/// Describes a caret range in the document with the text and markup around it.
/// </summary>
internal class CaretPosition
{
	private long _start;
	private long _end;
	/// <summary>
	/// Lower and Upper start at the full long range, so ContainsInLower and ContainsInUpper return
	/// false until a narrower bound is set.
	/// </summary>
	private long _lower = long.MinValue;
	private long _upper = long.MaxValue;

	private string _leadingText;
	private string _trailingText;
	private string _leadingMarkup;
	private string _trailingMarkup;

	public long Start
	{
		get
		{
			return _start;
		}
		set
		{
			_start = value;
		}
	}

	public long End
	{
		get
		{
			return _end;
		}
		set
		{
			_end = value;
		}
	}

	public long Lower
	{
		get
		{
			return _lower;
		}
		set
		{
			_lower = value;
		}
	}

	public long Upper
	{
		get
		{
			return _upper;
		}
		set
		{
			_upper = value;
		}
	}

	/// <summary>
	/// For example, Start 10 and End 14 give 4; equal ends give 0.
	/// </summary>
	public long Length
	{
		get
		{
			return _end - _start;
		}
	}

	public long Extent
	{
		get
		{
			return _upper - _lower;
		}
	}

	#region . Business .

	/// <summary>
	/// Both ends are inclusive: with Start 10 and End 14, positions 10 and 14 are inside.
	/// </summary>
	public bool Contains(long position)
	{
		return _start <= position && position <= _end;
	}

	/// <summary>
	/// True only when Lower lies after Start; with Start 10 and Lower 12, positions 10 to 12 match.
	/// </summary>
	public bool ContainsInLower(long position)
	{
		return _start < _lower && _start <= position && position <= _lower;
	}

	/// <summary>
	/// With Upper 12 and End 14, positions 12 to 14 match.
	/// </summary>
	public bool ContainsInUpper(long position)
	{
		return _upper < _end && _upper <= position && position <= _end;
	}

	/// <summary>
	/// A zero-length range at 0 is valid.
	/// </summary>
	public bool IsValid
	{
		get
		{
			return _start >= 0 && _end >= _start;
		}
	}

	#endregion Business

	public string LeadingText
	{
		get
		{
			return _leadingText;
		}
		set
		{
			_leadingText = value;
		}
	}

	public string TrailingText
	{
		get
		{
			return _trailingText;
		}
		set
		{
			_trailingText = value;
		}
	}

	public string LeadingMarkup
	{
		get
		{
			return _leadingMarkup;
		}
		set
		{
			_leadingMarkup = value;
		}
	}

	public string TrailingMarkup
	{
		get
		{
			return _trailingMarkup;
		}
		set
		{
			_trailingMarkup = value;
		}
	}
}
