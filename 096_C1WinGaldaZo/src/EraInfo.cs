using System;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Represents custom era information.
	/// </summary>
	internal class EraInfo : ICloneable
	{
		/// <summary>
		/// Era number 0 is not counted by CalendarEx in min/max era and date-range checks.
		/// </summary>
		private int _era;
		private DateTime _startTime;
		private DateTime _endTime;
		private string _eraName;
		private string _abbreviatedEraName;
		private string _englishEraName;
		private string _symbolEraName;

		/// <summary>
		/// No check that startTime is before endTime; IsValid is then false for every date.
		/// </summary>
		public EraInfo(int era, DateTime startTime, DateTime endTime, string eraName, string abbreviatedEraName, string englishEraName, string symbolEraName)
		{
			_era = era;
			_startTime = startTime;
			_endTime = endTime;
			_eraName = eraName;
			_abbreviatedEraName = abbreviatedEraName;
			_englishEraName = englishEraName;
			_symbolEraName = symbolEraName;
		}

		/// <summary>
		/// Gets era in which the <see cref="EraInfo"/> is used.
		/// </summary>
		public int Era
		{
			get { return _era; }
		}

		/// <summary>
		/// Gets or sets start time of era.
		/// </summary>
		public DateTime StartTime
		{
			get { return _startTime; }
			// CalendarEx trims these bounds in place to remove overlaps between eras.
			set { _startTime = value; }
		}

		/// <summary>
		/// Gets or sets end time of era.
		/// </summary>
		public DateTime EndTime
		{
			get { return _endTime; }
			set { _endTime = value; }
		}

		/// <summary>
		/// Gets era name.
		/// </summary>
		public string EraName
		{
			get { return _eraName; }
            internal set { _eraName = value; }
		}

		/// <summary>
		/// Gets abbreviated era name.
		/// </summary>
		public string AbbreviatedEraName
		{
			get { return _abbreviatedEraName; }
            internal set { _abbreviatedEraName = value; }
		}

		/// <summary>
		/// Gets variant of era name in english.
		/// </summary>
		public string EnglishEraName
		{
			get { return _englishEraName; }
		}

		/// <summary>
		/// Gets symbol era name.
		/// </summary>
		public string SymbolEraName
		{
			get { return _symbolEraName; }
            internal set { _symbolEraName = value; }
		}

		/// <summary>
		/// Returns value that indicates whether datetime is valid.
		/// </summary>
		/// <param name="dateTime"><see cref="DateTime"/> to validate.</param>
		/// <returns></returns>
		public bool IsValid(DateTime dateTime)
		{
			// Both ends are inclusive, so an EndTime one tick before the next era's StartTime
			// leaves no gap and no overlap.
			return ((dateTime >= StartTime) && (dateTime <= EndTime));
		}

		/// <summary>
		/// Returns clone of this instance.
		/// </summary>
		/// <returns></returns>
		public object Clone()
		{
			// A shallow copy; DateTime values and strings need no deeper copy.
			return MemberwiseClone();
		}

	}
}
