/*
 * Tally accumulates non-empty cell texts one at a time through Add, tracking them at once as
 * dates, as plain strings and as numbers. GetValue computes numeric aggregates from running sums,
 * and GetValueString chooses what to show: numbers first, then dates, then strings. All state
 * lives in the instance, so each set of values needs its own Tally.
 */
namespace C1.Win.C1TrueDBGrid
{
  using System;
  using System.Globalization;
  
  #region Tally helper class
  internal class Tally
  {
    private double _sum, _sum2, _cntNumbers, _cntStrings, _cntDates;
    private double _max, _min;
    private string _minString, _maxString;
    private DateTime _minDate, _maxDate;

    public void Add(string text)
    {
      if (text == null || text.Length == 0) return;
      // parse dates
      if (_cntDates == _cntStrings)
      {
        // Dates are parsed only while every string so far has parsed as a date; one failure resets
        // the date count to 0, so the counts never match again and later values are never tried.
        try
        {
          DateTime date = DateTime.Parse(text);
          // When the string count is 0, this is the first value, so it sets both the minimum and
          // the maximum date.
          if (_cntStrings == 0 || date < _minDate) _minDate = date;
          if (_cntStrings == 0 || date > _maxDate) _maxDate = date;
          _cntDates++;
        }
        catch
        {
          _cntDates = 0;
        }
      }

      // count strings
      _cntStrings++;
      if (_minString == null || string.Compare(text, _minString) < 0) _minString = text;
      if (_maxString == null || string.Compare(text, _maxString) > 0) _maxString = text;

      // parse numbers
      double value = ParseValue(text);
      if (! double.IsNaN(value) )
      {
        // The first number seeds both min and max, so Max and Min stay 0 when no text was numeric.
        if (_cntNumbers == 0) _max = _min = value;
        _cntNumbers++;
        _sum += value;
        _sum2 += value * value;
        if (value < _min) _min = value;
        if (value > _max) _max = value;
      }
    }

    /// <summary>
    /// A trailing percent sign scales the value, so "50%" gives 0.5; text that does not parse
    /// returns NaN, which Add then skips.
    /// </summary>
    public static double ParseValue(string s)
    {
      bool percent = s.EndsWith("%");
      if (percent) s = s.Substring(0, s.Length - 1);

      double value;
      if (!double.TryParse(s, NumberStyles.Any, null, out value))
        return double.NaN;
      if (percent) value /= 100.0;
      return value;
    }
    public double GetValue(AggregateEnum function)
    {
      switch (function)
      {
        case AggregateEnum.Sum:
          return _sum;
        case AggregateEnum.Count:
          return _cntStrings;
        case AggregateEnum.Average:
          return _cntNumbers != 0 ? _sum / _cntNumbers : 0;
        case AggregateEnum.Max:
          return _max;  
        case AggregateEnum.Min:
          return _min;  
        case AggregateEnum.VarPop:
          {	// variance
            if (_cntNumbers <= 1) return 0;
            double avg = _sum / _cntNumbers;
            // Population variance is the mean of the squares minus the square of the mean: for 2
            // and 4, that is 20/2 - 3*3 = 1.
            double result = _sum2 / _cntNumbers - avg * avg;
            return result;
          }
        case AggregateEnum.StdPop:
          return _cntNumbers > 1 ? Math.Sqrt(GetValue(AggregateEnum.VarPop)) : 0;// standard deviation
        case AggregateEnum.Var:
          if (_cntNumbers <= 1) return 0;
          // Sample variance rescales the population variance by n/(n-1): for 2 and 4, that is
          // 1*2/1 = 2.
          double result2 = GetValue(AggregateEnum.VarPop) * _cntNumbers / (_cntNumbers - 1);
          return result2;
        case AggregateEnum.Std:
          return _cntNumbers > 1 ? Math.Sqrt(GetValue(AggregateEnum.Var)) : 0;// standard deviation
        default:
          return 0;
      }
    }

    public string GetValueString(AggregateEnum function)
    {
      // numbers
		if (_cntNumbers > 0)
		{
			// Count prints the number of all non-empty strings, not just numeric ones; for other
			// functions, 1234.5 formats as "1,234.50" under the current culture.
			string format = "{0:#,##0.00}";
			if (function == AggregateEnum.Count) format = "{0}";
			return string.Format(format, GetValue(function));
		}

			//dates
		if (_cntDates > 0)
		{
			// Any function other than Max, Min or Count falls through to the string section and
			// ends up as an empty string.
			switch (function)
			{
				case AggregateEnum.Max:
					return string.Format("{0:d}", _maxDate);
				case AggregateEnum.Min:
					return string.Format("{0:d}", _minDate);
				case AggregateEnum.Count:
					return _cntDates.ToString();
			}
		}

		//strings
		if (_cntStrings > 0)
		{
			switch (function)
			{
				case AggregateEnum.Max:
					return _maxString;
				case AggregateEnum.Min:
					return _minString;
				case AggregateEnum.Count:
					return _cntStrings.ToString();
			}
		}
		return string.Empty;
    }

    string _custom = string.Empty;
    internal string Custom
    {
      get { return _custom; }
      set { _custom = value; }
    }
   }
  #endregion
}
