/*
 * Accumulates running statistics over cell text values and reports aggregates from them. AddValue
 * feeds each non-empty string into three tracks at once: date min and max while every value so far
 * has parsed as a date, text min and max by string comparison, and numeric sum, sum of squares,
 * min and max for values ParseNumber accepts. Calculate derives averages and variances from that
 * numeric state. FormatResult picks numeric, then date, then text output, depending on which
 * tracks received data.
 */
using System;

namespace C1.Win.C1TrueDBGrid
{
	/// <summary>
	/// Encapsulates all values needed for each group of the Aggregates summary
	/// </summary>
	internal class ColumnAggregator
	{
		// backing variables
		private double sum = 0;
		private double sumOfSquares = 0;
        private double numericCount = 0;
        private double count = 0;
        private double dateCount = 0;
        private double max = 0;
        private double min = 0;
        private string minText = null;
        private string maxText = null;
        private DateTime minDate;
        private DateTime maxDate;
        //---------------------------------------------------------------------
        public void AddValue(string c)
        {
            if (c == null || c.Length == 0)
                return;
            // Date tracking goes on only while no value has failed to parse, since every success
            // raises dateCount along with count; after one failure the two never match again.
            if (dateCount == count)
            {
                try
                {
                    DateTime sd = DateTime.Parse(c);
                    // count being 0 seeds both bounds from the first value instead of comparing
                    // with the default DateTime fields.
                    if (count == 0 || sd < minDate)
                        minDate = sd;
                    if (count == 0 || sd > maxDate)
                        maxDate = sd;
                    dateCount++;
                }
                catch
                {
                    // Zeroing dateCount also makes FormatResult skip its date branch.
                    dateCount = 0;
                }
            }
            count++;
            // CompareTo is culture-sensitive, so text min and max follow the current culture's
            // ordering.
            if (minText == null || c.CompareTo(minText) < 0)
                minText = c;
            if (maxText == null || c.CompareTo(maxText) > 0)
                maxText = c;
            double val = ParseNumber(c);
            if (double.IsNaN(val))
                return;
            // The first numeric value seeds min and max so the initial zeros never win a
            // comparison.
            if (numericCount == 0)
                max = min = val;
            numericCount++;
            sum += val;
            sumOfSquares += val * val;

            if(val < min)
                min = val;
            if(val > max)
                max = val;
        }
        //---------------------------------------------------------------------
        public static double ParseNumber(string c)
        {
            // A trailing percent sign is stripped and the number scaled, so "25%" yields 0.25;
            // unparsable text yields NaN.
            bool pct = c.EndsWith("%");
            if (pct)
                c = c.Substring(0, c.Length - 1);
			double val;
			if (!double.TryParse(c, System.Globalization.NumberStyles.Any,null,out val))
				return double.NaN;
			if (pct)
				val /= 100.0;
			return val;		
		}
		//---------------------------------------------------------------------
        public double Calculate(AggregateEnum c)
        {
			double var;
            switch(c)
            {
                case AggregateEnum.Sum:
                    return sum;
                case AggregateEnum.Count:
                    return count;
                case AggregateEnum.Average:
                    // Dividing by numericCount keeps text cells out of the average: "2", "4", "x"
                    // averages to 3.
                    if(numericCount != 0)
                        return sum / numericCount;
                    return 0;
                case AggregateEnum.Max:
                    return max;
                case AggregateEnum.Min:
                    return min;
                case AggregateEnum.VarPop:
                    if(numericCount <= 1)
                        return 0;
                    var = (sum / numericCount);
                    // Population variance as mean of squares minus squared mean; for 2 and 4 this
                    // is 20/2 - 3*3 = 1.
                    var = sumOfSquares / numericCount - var * var;
                    return var;
                case AggregateEnum.StdPop:
                    if(numericCount <= 1)
                        return 0;
                    return Math.Sqrt(Calculate(AggregateEnum.VarPop));
                case AggregateEnum.Var:
                    if(numericCount <= 1)
                        return 0;
                    // Sample variance rescales by n/(n-1); for 2 and 4 this gives 1*2/1 = 2.
                    return Calculate(AggregateEnum.VarPop) * numericCount / (numericCount - 1);
                case AggregateEnum.Std:
                    if(numericCount <= 1)
                        return 0;
                    return Math.Sqrt(Calculate(AggregateEnum.Var));
             }
            return 0;
        }
		//---------------------------------------------------------------------
		public string FormatResult(AggregateEnum c)
		{
			// Numeric output wins whenever any value parsed as a number; Count still reports every
			// non-empty value, not just numeric ones.
			if (numericCount > 0)
			{
				string format = "{0:#,##0.00}";
				if (c == AggregateEnum.Count)
					format = "{0}";
				return string.Format(format,Calculate(c));
			}
			// Date and text branches answer only Max, Min and Count; any other aggregate falls
			// through to an empty string.
			if (dateCount > 0)
			{
				string format = "{0:d}";
				switch (c)
				{
					case AggregateEnum.Max: return string.Format(format,maxDate);
					case AggregateEnum.Min: return string.Format(format,minDate);
					case AggregateEnum.Count: return dateCount.ToString();
				}
			}
			if (count > 0)
			{
				switch (c)
				{
					case AggregateEnum.Max: return maxText;
					case AggregateEnum.Min: return minText;
					case AggregateEnum.Count: return count.ToString();
				}
			}
			return string.Empty;
		}
        //---------------------------------------------------------------------
        internal string Text
        {
            get { return text; }
            set { text = value; }
        }
		//---------------------------------------------------------------------
		private string text = string.Empty;
    }
}
