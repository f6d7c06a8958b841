/*
 * Defines two exceptions for violated row and column constraints, and a small immutable pair that
 * holds a culture and a flag. Each exception falls back to a fixed default text when its base
 * message is null or empty.
 */
using System;

#region Constraint exceptions

class RowConstraintException : System.Exception
{
	public RowConstraintException()
				: base()
	{}
	public RowConstraintException(string message)
				: base(message)
	{}

	public override string Message
	{
		get
		{
			string message = base.Message;
			// An empty or missing message is replaced by the fixed default text.
			if (StringHelper.IsNullOrEmpty(message))
				return "Row constraint is violated.";
			return message;
		}
	}
}

class ColumnConstraintException : System.Exception
{
	public ColumnConstraintException()
				: base()
	{}
	public ColumnConstraintException(string message)
				: base(message)
	{}

	public override string Message
	{
		get
		{
			string message = base.Message;
			if (StringHelper.IsNullOrEmpty(message))
				return "Column constraint is violated.";
			return message;
		}
	}
}

#endregion

internal class CultureOptions
{
	private readonly System.Globalization.CultureInfo m_culture;
	private readonly bool m_flag;

	#region Constructor: CultureOptions(System.Globalization.CultureInfo, bool)

	public CultureOptions(System.Globalization.CultureInfo culture, bool flag)
	{
		// A null culture is rejected here, so Culture never returns null for a constructed
		// instance.
		if (culture == null)
			throw new ArgumentNullException();

		m_culture = culture;
		m_flag = flag;
	}

	#endregion

	public System.Globalization.CultureInfo		Culture
	{
		get
		{
			return m_culture;
		}
	}

	public bool										Flag
	{
		get
		{
			return m_flag;
		}
	}
}
