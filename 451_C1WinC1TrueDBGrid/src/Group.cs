using System;
using System.ComponentModel;
using C1.Win.C1TrueDBGrid.Localization;

namespace C1.Win.C1TrueDBGrid
{
	/// <summary>
	/// The Tally class allows users to format text and/or add aggregates of the groups.
	/// </summary>
	internal class Tally
	{
		private double _sum;
		private double _sum2;
		private double _cntNumbers;
		private double _cntStrings;
		private double _cntDates;
		private double _max;
		private double _min;
		private string _minString;
		private string _maxString;
		private DateTime _minDate;
		private DateTime _maxDate;
		private string _custom = string.Empty;

		public void Add(string text)
		{
			if (text == null || text.Length == 0)
				return;

			// *** dates: parse text as date
			if (_cntDates == _cntStrings)
			{
				try
				{
					DateTime date = DateTime.Parse(text);
					// _cntStrings is still the count before this text, so 0 means this is the
					// first value and it seeds both min and max.
					if (_cntStrings == 0 || date < _minDate)
						_minDate = date;
					if (_cntStrings == 0 || date > _maxDate)
						_maxDate = date;
					_cntDates++;
				}
				catch
				{
					_cntDates = 0;
				}
			}

			// ** save min/max strings
			_cntStrings++;
			// The ordinal comparison uses the current culture, not the invariant one.
			if (_minString == null || string.Compare(text, _minString) < 0)
				_minString = text;
			if (_maxString == null || string.Compare(text, _maxString) > 0)
				_maxString = text;

			// *** numbers: parse value and count non-empty cells
			double value = ParseValue(text);
			// Text that is not numeric still counts toward Count and the string min/max, but not
			// toward the numeric aggregates.
			if (double.IsNaN(value))
			{
				return;
			}
			if (_cntNumbers == 0)
				_max = _min = value;
			_cntNumbers++;
			_sum += value;
			// The sum of squares makes population variance possible without a second pass: E[x²] −
			// mean².
			_sum2 += value * value;
			if (value < _min)
				_min = value;
			if (value > _max)
				_max = value;
		}

		/// <summary>
		/// Parses the value and supports percentage values (returns double.NaN if unable to convert to number).
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		static public double ParseValue(string s)
		{
			// check whether this is a value (the percent sign may mess it up)
			bool isPercent = s.EndsWith("%");
			if (isPercent)
				s = s.Substring(0, s.Length - 1);

			// return value, adjust if percentage
			double value;
			if (!double.TryParse(s, System.Globalization.NumberStyles.Any, null, out value))
				return double.NaN;
			if (isPercent)
				value /= 100;
			return value;
		}

		internal string Custom { get => _custom; set => _custom = value; }

		public double GetValue(AggregateEnum function)
		{
			switch (function)
			{
				case AggregateEnum.Sum:
					return _sum;
				case AggregateEnum.Count:
					return _cntStrings;
				case AggregateEnum.Average:
					// Count is _cntStrings, which includes non-numeric cells. Average divides only
					// by the count of numeric cells.
					return _cntNumbers != 0 ? _sum / _cntNumbers : 0;
				case AggregateEnum.Max:
					return _max;
				case AggregateEnum.Min:
					return _min;
				case AggregateEnum.VarPop:
					// With zero or one number the spread is defined as 0. This also avoids
					// dividing by zero in the (n−1) correction.
					if (_cntNumbers <= 1)
						return 0;
					double avg = _sum / _cntNumbers;
					// Example: values 2 and 4 give sum 6 and sum² 20, so 20/2 − 3² = 1.
					double varp = (_sum2 / _cntNumbers) - avg * avg;
					return varp;
				case AggregateEnum.StdPop:
					if (_cntNumbers <= 1)
						return 0;
					return Math.Sqrt(GetValue(AggregateEnum.VarPop));
				case AggregateEnum.Var:
					if (_cntNumbers <= 1)
						return 0;
					// Bessel's correction: for 2 and 4, 1 × 2 / 1 = 2.
					return GetValue(AggregateEnum.VarPop) * _cntNumbers / (_cntNumbers - 1);
				case AggregateEnum.Std:
					if (_cntNumbers <= 1)
						return 0;
					return Math.Sqrt(GetValue(AggregateEnum.Var));
			}
			return 0;
		}

		public string GetValueString(AggregateEnum function)
		{
			// Priority is numbers, then dates, then strings. Any numeric cell selects number
			// formatting, even when most cells are dates.
			if (_cntNumbers > 0)
			{
				string fmt = "{0:#,##0.00}";
				if (function == AggregateEnum.Count)
					fmt = "{0}";
				return string.Format(fmt, GetValue(function));
			}
			if (_cntDates > 0)
			{
				string fmt = "{0:d}";
				// In date or string mode only Max, Min and Count produce text. Other functions
				// fall through and return an empty string.
				switch (function)
				{
					case AggregateEnum.Max:
						return string.Format(fmt, _maxDate);
					case AggregateEnum.Min:
						return string.Format(fmt, _minDate);
					case AggregateEnum.Count:
						return _cntDates.ToString();
				}
			}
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
	}

	/// <summary>
	/// Contains formatting information for one group level.
	/// </summary>
	[TypeConverter(typeof(GenericTypeConverter))]
	public class GroupInfo
	{
		internal delegate void GroupInfoChangedEventHandler( object sender,EventArgs e ); 
		internal event GroupInfoChangedEventHandler GroupInfoChanged;

		internal void OnChanged( )
		{
			if( GroupInfoChanged != null )
				GroupInfoChanged(this, EventArgs.Empty );
		}

		private C1DataColumn      _owner;
		private GroupPositionEnum _position;
		private OutlineModeEnum   _outlinemode;
		private GroupIntervalEnum _interval;
		/// <summary>
		/// In the default header, {1} and {0} are filled by the grid at display time.
		/// </summary>
		private string			  _headerText		= "{1}: {0}";
		private string			  _footerText		= string.Empty;
		private string			  _aggregatesText	= "{0}" ;
		private bool			  _colvisible;		

		/// <summary>
		/// Creates an instance of the GroupInfo class.
		/// </summary>
		/// <param name="owner"></param>
		public GroupInfo( C1DataColumn owner )
		{
			_owner = owner;
		}

		/// <summary>
		/// Determines whether the grid should insert header and/or footer rows for the column being grouped.
		/// </summary>
		[DefaultValue(GroupPositionEnum.Header),
		C1Description("GroupInfo.Position", "Determines whether the grid should insert header and/or footer rows for the column being grouped.")]
		public GroupPositionEnum Position
		{
			get
			{
				return _position;
			}
			set
			{
				if( _position != value )
				{
					_position = value;
					// The column may not be attached to a grid yet, in which case there is nothing
					// to regroup.
					if( _owner.m_owner != null )
						((C1TrueDBGrid)_owner.m_owner).regroup( );
				}
			}
		}

		/// <summary>
		/// Sets or retrieves the initial state of the grouped rows (expanded or collapsed).
		/// </summary>
		[DefaultValue(OutlineModeEnum.StartCollapsed),
		C1Description("GroupInfo.OutlineMode", "Sets or retrieves the initial state of the grouped rows (expanded or collapsed).")]
		public OutlineModeEnum OutlineMode
		{
			get
			{ 
				return _outlinemode;	
			}
			set
			{
				if( _outlinemode != value )
				{
					_outlinemode = value;
				}
			}
		}

		/// <summary>
        /// Sets or retrieves the text that is displayed in the group header rows.
		/// </summary>
		[DefaultValue("{1}: {0}")]
		 [TypeConverter(typeof(GroupTextConverter)),
		C1Description("GroupInfo.HeaderText", "Sets or retrieves the text that is displayed in the group header rows.")]
		public string HeaderText
		{
			get
			{
				return _headerText;
			}
			set
			{
				_headerText = value;
			}
		}

		/// <summary>
        /// Sets or retrieves the text that is displayed in the group footer rows.
		/// </summary>
		[DefaultValue(""),
		 TypeConverter(typeof(GroupTextConverter)),
		C1Description("GroupInfo.FooterText", "Sets or retrieves the text that is displayed in the group footer rows.")]
		public string FooterText
		{
			get
			{
				return _footerText;
			}
			set
			{
				_footerText = value;
			}
		}

		/// <summary>
        /// Sets or retrieves the text that is displayed near the aggregates value.
		/// </summary>
		[DefaultValue("{0}"),
		 TypeConverter(typeof(GroupTextConverter)),
		C1Description("GroupInfo.AggregatesText", "Sets or retrieves the text that is displayed near the aggregates value.")]
		public string AggregatesText
		{
			get
			{
				return _aggregatesText;
			}
			set
			{
				_aggregatesText = value;
			}
		}

		/// <summary>
		/// Sets or retrieves the way rows are grouped.
		/// </summary>
		/// <remarks>
        /// The <see cref="Interval"/> property is valid for columns with <see cref="DataType"/> Int, Date and Time.
		/// </remarks>
		[DefaultValue(GroupIntervalEnum.Default),
		C1Description("GroupInfo.Interval", "Sets or retrieves the way rows are grouped.")]
		public GroupIntervalEnum Interval
		{
			get
			{
				return _interval;
			}
			set
			{
				_interval = value;
			}
		}
  
		/// <summary>
        /// Sets or retrieves the visibility of a Column when it's grouped.
		/// </summary>
		[ DefaultValue(false),
		C1Description("GroupInfo.ColumnVisible", "Sets or retrieves the visibility of a Column when it's grouped.")]public bool ColumnVisible
		{
			get { return _colvisible; }
			set { if (_colvisible != value) {
				_colvisible = value;
				OnChanged();
				} }
		}

		/// <summary>
		/// The property grid shows the position as the summary of the expandable object.
		/// </summary>
		public override string ToString()
		{
			return Position.ToString();
		}
	}
}
