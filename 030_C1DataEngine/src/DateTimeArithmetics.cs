/*
 * Shifts a date column by a count of date-time parts, row by row, adding in DateTimeAddition and
 * subtracting in DateTimeSubtract. Dates arrive as long values in col1 and counts in col2 of any
 * numeric type. Each row result is a long in res, for rows 0 to count - 1. For parts other than
 * Month and Year, the step has a fixed length: the count times TicksPerPart[(int)_part] is added
 * to or taken from the date. Month and Year go through DateTimePart.AddMonths instead, a year
 * counting as twelve months and subtraction passing the negated count.
 */
namespace C1.DataEngine
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class DateTimeAddition : DateTimeOperation{

		/// <summary>
		/// Both the input columns and the result column may be given as Column objects or by name.
		/// Every constructor hands its arguments to the DateTimeOperation base and only sets _name.
		/// </summary>
		public DateTimeAddition(Column column1, Column column2, Parts part, Column resultColumn)
            : base(column1, column2, part, resultColumn)
		{
            _name = "DateTimeAddition";
		}

		public DateTimeAddition(string column1, string column2, Parts part, Column resultColumn)
            : base(column1, column2, part, resultColumn)
		{
            _name = "DateTimeAddition";
		}

        public DateTimeAddition(string column1, string column2,
            Parts part, string resultColumn)
            : base(column1, column2, part, resultColumn)
        {
            _name = "DateTimeAddition";
        }
		#region IProcessor Members
		internal override void Op(long[] col1, long[] col2, long[] res, int count)
		{
            // The path is chosen once per call, since _part is fixed for the instance.
            // TicksPerPart must hold each part's step length at that part's enum index; its Month
            // and Year entries are never read here.
            if (_part != Parts.Month && _part != Parts.Year)
            {
                // With a step of m, a date d and count 3 give d + 3m. The multiply is done in long
                // arithmetic.
                long mul = TicksPerPart[(int)_part];
                for (int i = 0; i < count; i++)
                    res[i] = col1[i] + mul * col2[i];
            }
            else
            {
                // Only Month and Year reach this switch, so it needs no default case.
                switch (_part)
                {
                    case DateTimeOperation.Parts.Month:
                        for (int i = 0; i < count; i++)
                            res[i] = DateTimePart.AddMonths(col1[i], (int)col2[i]);
                        break;
                    case DateTimeOperation.Parts.Year:
                        for (int i = 0; i < count; i++)
                            res[i] = DateTimePart.AddMonths(col1[i], (int)col2[i] * 12);
                        break;
                }
            }
		}

		internal override void Op(long[] col1, int[] col2, long[] res, int count)
		{
            if (_part != Parts.Month && _part != Parts.Year)
            {
                long mul = TicksPerPart[(int)_part];
                // An int count widens to long in mul * col2[i], so the product is not limited to
                // int range.
                for (int i = 0; i < count; i++)
                    res[i] = col1[i] + mul * col2[i];
            }
            else{

                switch (_part)
                {
                    case Parts.Month:
                        for (int i = 0; i < count; i++)
                            res[i] = DateTimePart.AddMonths(col1[i], col2[i]);
                        break;
                    case Parts.Year:
                        for (int i = 0; i < count; i++)
                            res[i] = DateTimePart.AddMonths(col1[i], col2[i] * 12);
                        break;
                }
            }
		}

		internal override void Op(long[] col1, short[] col2, long[] res, int count)
		{
            if (_part != Parts.Month && _part != Parts.Year)
            {
                long mul = TicksPerPart[(int)_part];
                // A short count widens to long for the step.
                for (int i = 0; i < count; i++)
                    res[i] = col1[i] + mul * col2[i];
            }
            else
            {
                switch (_part)
                {
                    case Parts.Month:
                        for (int i = 0; i < count; i++)
                            res[i] = DateTimePart.AddMonths(col1[i], col2[i]);
                        break;
                    case Parts.Year:
                        for (int i = 0; i < count; i++)
                            res[i] = DateTimePart.AddMonths(col1[i], col2[i] * 12);
                        break;
                }
            }
		}

		internal override void Op(long[] col1, byte[] col2, long[] res, int count)
		{
            if (_part != Parts.Month && _part != Parts.Year)
            {
                long mul = TicksPerPart[(int)_part];
                // A byte count is 0 to 255, so this overload can only move dates forward.
                for (int i = 0; i < count; i++)
                    res[i] = col1[i] + mul * col2[i];
            }
            else
            {
                switch (_part)
                {
                    case Parts.Month:
                        for (int i = 0; i < count; i++)
                            res[i] = DateTimePart.AddMonths(col1[i], col2[i]);
                        break;
                    case Parts.Year:
                        for (int i = 0; i < count; i++)
                            res[i] = DateTimePart.AddMonths(col1[i], col2[i] * 12);
                        break;
                }
            }
		}

		internal override void Op(long[] col1, char[] col2, long[] res, int count)
		{
			if (_part != Parts.Month && _part != Parts.Year)
			{
							long mul = TicksPerPart[(int)_part];
			// A char count is used as its unsigned 16-bit code.
			for (int i = 0; i < count; i++)
				res[i] = col1[i] + mul * col2[i];
			}
			else{
			
				switch (_part)
				{
					case Parts.Month:
			for (int i = 0; i < count; i++)
				res[i] = DateTimePart.AddMonths(col1[i], col2[i] );
					break;
					case Parts.Year:
						for (int i = 0; i < count; i++)
							res[i] = DateTimePart.AddMonths(col1[i], col2[i] * 12);
						break;
				}
			}
		}

		internal override void Op(long[] col1, double[] col2, long[] res, int count)
		{
			if (_part != Parts.Month && _part != Parts.Year)
			{
			long mul = TicksPerPart[(int)_part];
			// The date itself is converted to double and takes part in the sum before truncation
			// toward zero. The result therefore carries double precision, unlike the float
			// overload below, which adds the step as a long.
			for (int i = 0; i < count; i++)
				res[i] =(long) (col1[i] + mul * col2[i]);
			}
			else{
			
				switch (_part)
				{
					case Parts.Month:
			for (int i = 0; i < count; i++)
				res[i] = DateTimePart.AddMonths(col1[i], (int)col2[i]);
					break;
					case Parts.Year:
			for (int i = 0; i < count; i++)
				res[i] = DateTimePart.AddMonths(col1[i], (int)col2[i] * 12);
						break;
				}
			}
		}

		/// <summary>
		/// The float path works like the double one; the float count is widened to double for the
		/// step, which is added to the date as a long, so the date keeps its full precision.
		/// </summary>
		internal override void Op(long[] col1, float[] col2, long[] res, int count)
		{
			if (_part != Parts.Month && _part != Parts.Year)
			{
								long mul = TicksPerPart[(int)_part];
			for (int i = 0; i < count; i++)
				res[i] = col1[i] + (long)(mul * (double)col2[i]);

			}
			else{
			
							switch (_part)
			{
				case Parts.Month:
			for (int i = 0; i < count; i++)
				res[i] = DateTimePart.AddMonths(col1[i], (int)col2[i]);
					break;
					case Parts.Year:
			for (int i = 0; i < count; i++)
				res[i] = DateTimePart.AddMonths(col1[i], (int)col2[i] * 12);
					break;
			}
			}
		}

		internal override void Op(long[] col1, decimal[] col2, long[] res, int count)
		{
			if (_part != Parts.Month && _part != Parts.Year)
			{
								long mul = TicksPerPart[(int)_part];
			// Date and step are added exactly in decimal. The cast to long drops any fractional
			// tick toward zero and throws OverflowException outside the long range.
			for (int i = 0; i < count; i++)
				res[i] = (long)(col1[i] + (decimal) mul * col2[i]);
			}
			else{
			
							switch (_part)
			{
				case Parts.Month:
			for (int i = 0; i < count; i++)
				res[i] = DateTimePart.AddMonths(col1[i], (int)col2[i]);
					break;
					case Parts.Year:
			for (int i = 0; i < count; i++)
				res[i] = DateTimePart.AddMonths(col1[i], (int)col2[i] * 12);
					break;
			}
			}
		}
		#endregion
	}

	[SmartAssembly.Attributes.DoNotObfuscateType]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class DateTimeSubtract : DateTimeOperation
	{
		/// <summary>
		/// Mirrors DateTimeAddition with the same three constructors, but takes the step away
		/// instead of adding it.
		/// </summary>
		public DateTimeSubtract(Column column1, Column column2, Parts part, Column resultColumn)
            : base(column1, column2, part, resultColumn)
		{
		
            _name = "DateTimeSubtract";
		}

		public DateTimeSubtract(string column1, string column2, Parts part, Column resultColumn):
            base(column1, column2, part, resultColumn)
		{
			_name = "DateTimeSubtract";
		}

        public DateTimeSubtract(string column1, string column2,
            Parts part, string resultColumn)
            : base(column1, column2, part, resultColumn)
        {
            _name = "DateTimeSubtract";
        }

		#region IProcessor Members

		internal override void Op(long[] col1, long[] col2, long[] res, int count)
		{
            if (_part != Parts.Month && _part != Parts.Year)
            {
                long mul = TicksPerPart[(int)_part];
                // Fixed-length parts subtract mul * count, so a negative count moves the date
                // forward.
                for (int i = 0; i < count; i++)
                    res[i] = col1[i] - mul * col2[i];
            }
            else
            {
                switch (_part)
                {
                    case DateTimeOperation.Parts.Month:
                        for (int i = 0; i < count; i++)
                            res[i] = DateTimePart.AddMonths(col1[i], -(int)col2[i]);
                        break;
                    case DateTimeOperation.Parts.Year:
                        for (int i = 0; i < count; i++)
                            res[i] = DateTimePart.AddMonths(col1[i], -(int)col2[i] * 12);
                        break;
                }
            }
		}

		internal override void Op(long[] col1, int[] col2, long[] res, int count)
		{
            if (_part != Parts.Month && _part != Parts.Year)
            {
                long mul = TicksPerPart[(int)_part];
                for (int i = 0; i < count; i++)
                    res[i] = col1[i] - mul * col2[i];
            }
            else
            {

                switch (_part)
                {
                    case Parts.Month:
                        for (int i = 0; i < count; i++)
                            res[i] = DateTimePart.AddMonths(col1[i], -col2[i]);
                        break;
                    case Parts.Year:
                        for (int i = 0; i < count; i++)
                            res[i] = DateTimePart.AddMonths(col1[i], -col2[i] * 12);
                        break;
                }
            }
		}

		internal override void Op(long[] col1, short[] col2, long[] res, int count)
		{
            if (_part != Parts.Month && _part != Parts.Year)
            {
                long mul = TicksPerPart[(int)_part];
                for (int i = 0; i < count; i++)
                    res[i] = col1[i] - mul * col2[i];
            }
            else
            {
                switch (_part)
                {
                    case Parts.Month:
                        for (int i = 0; i < count; i++)
                            res[i] = DateTimePart.AddMonths(col1[i], -col2[i]);
                        break;
                    case Parts.Year:
                        for (int i = 0; i < count; i++)
                            res[i] = DateTimePart.AddMonths(col1[i], -col2[i] * 12);
                        break;
                }
            }
		}

		internal override void Op(long[] col1, byte[] col2, long[] res, int count)
		{
            if (_part != Parts.Month && _part != Parts.Year)
            {
                long mul = TicksPerPart[(int)_part];
                for (int i = 0; i < count; i++)
                    res[i] = col1[i] - mul * col2[i];
            }
            else
            {
                switch (_part)
                {
                    case Parts.Month:
                        for (int i = 0; i < count; i++)
                            res[i] = DateTimePart.AddMonths(col1[i], -col2[i]);
                        break;
                    case Parts.Year:
                        for (int i = 0; i < count; i++)
                            res[i] = DateTimePart.AddMonths(col1[i], -col2[i] * 12);
                        break;
                }
            }
		}

		internal override void Op(long[] col1, char[] col2, long[] res, int count)
		{
                     if (_part != Parts.Month && _part != Parts.Year)
            {
                long mul = TicksPerPart[(int)_part];
                for (int i = 0; i < count; i++)
                    res[i] = col1[i] - mul * col2[i];
            }
            else
            {
                switch (_part)
                {
                    case Parts.Month:
                        for (int i = 0; i < count; i++)
                            res[i] = DateTimePart.AddMonths(col1[i], -col2[i]);
                        break;
                    case Parts.Year:
                        for (int i = 0; i < count; i++)
                            res[i] = DateTimePart.AddMonths(col1[i], -col2[i] * 12);
                        break;
                }
            }
		}

		internal override void Op(long[] col1, double[] col2, long[] res, int count)
		{
			if (_part != Parts.Month && _part != Parts.Year)
			{
				long mul = TicksPerPart[(int)_part];
				for (int i = 0; i < count; i++)
	                res[i] = (long)(col1[i] - mul * col2[i]);
				}
				else
				{
	                switch (_part)
	                {
		                case Parts.Month:
			                for (int i = 0; i < count; i++)
				                res[i] = DateTimePart.AddMonths(col1[i], -(int)col2[i]);
			                break;
		                case Parts.Year:
			                for (int i = 0; i < count; i++)
				                res[i] = DateTimePart.AddMonths(col1[i], (int)(-(int)col2[i] * 12));
			                break;
	                }
				}
			}

		internal override void Op(long[] col1, float[] col2, long[] res, int count)
		{
			if (_part != Parts.Month && _part != Parts.Year)
			{
				long mul = TicksPerPart[(int)_part];
				for (int i = 0; i < count; i++)
					res[i] = col1[i] - (long)(mul * (double)col2[i]);
			}
			else
			{
				switch (_part)
				{
					case Parts.Month:
						for (int i = 0; i < count; i++)
							res[i] = DateTimePart.AddMonths(col1[i], -(int)col2[i]);
						break;
					case Parts.Year:
						for (int i = 0; i < count; i++)
							res[i] = DateTimePart.AddMonths(col1[i], (int)(-(int)col2[i] * 12));
						break;
				}
			}
		}

		internal override void Op(long[] col1, decimal[] col2, long[] res, int count)
		{
			if (_part != Parts.Month && _part != Parts.Year)
			{
				long mul = TicksPerPart[(int)_part];
				for (int i = 0; i < count; i++)
					res[i] = (long)(col1[i] - (decimal)mul * col2[i]);
			}
			else
			{
				switch (_part)
				{
					case Parts.Month:
						for (int i = 0; i < count; i++)
							res[i] = DateTimePart.AddMonths(col1[i], -(int)col2[i]);
						break;
					case Parts.Year:
						for (int i = 0; i < count; i++)
							res[i] = DateTimePart.AddMonths(col1[i], (int)(-(int)col2[i] * 12));
						break;
				}
			}
		}
		#endregion
	}
}
