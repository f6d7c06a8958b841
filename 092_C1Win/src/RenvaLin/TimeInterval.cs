/*
 * Holds one optional time-of-day span for a working day, flagged by Empty, and raises
 * PropertyChanged on each actual change. The From and To values are DateTime, but the code works
 * with them as minutes since midnight through FromInMinutes and ToInMinutes. A To of midnight
 * reads as 1440, so a span can run to the end of the day. XML reading and writing go through these
 * minute values. OverlapsRange tests the span against a date range, and RemoveFromRanges adds its
 * uncovered part to a set of minute ranges held in parallel arrays.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Xml; 

using C1.Win.RenvaLin.Localization;
using C1.Win.RenvaLin.Design;

namespace C1.Win.RenvaLin
{
    /// <summary>
	/// Represents a working time portion for a day.
	/// </summary>
    public class TimeInterval : INotifyPropertyChanged
    {
        /// <summary>
        /// A new interval starts out unused.
        /// </summary>
        private bool _empty = true;
        private DateTime _from;
        private DateTime _to;

        /// <summary>
        /// Creates a new instance of <see cref="TimeInterval"/> class.
        /// </summary>
        public TimeInterval()
        {
        }

        internal void CopyTo(object obj)
        {
            TimeInterval ti = (TimeInterval)obj;
            ti._from = _from;
            ti._to = _to;
            ti._empty = _empty;
        }

        /// <summary>
        /// Two empty intervals count as equivalent whatever their stored times; otherwise both ends
        /// must match.
        /// </summary>
        internal bool IsEquivalentTo(TimeInterval obj)
        {
            return _empty == obj._empty && (
                _empty || (_from == obj._from && _to == obj._to));
        }

		internal void WriteToXml(XmlWriter writer, string elementName)
		{
			writer.WriteStartElement(elementName);
			XmlAttributeHelper.WriteAttribute(writer, "empty", false, true);
			XmlAttributeHelper.WriteAttribute(writer, "from", FromInMinutes, 0);
			XmlAttributeHelper.WriteAttribute(writer, "to", ToInMinutes, 0);
			writer.WriteEndElement();
		}

        internal void ReadFromXml(XmlNode node)
        {
            // Empty is read before the times, and each assignment goes through a property, so
            // listeners see the changes in that order.
            Empty = XmlAttributeHelper.ReadAttribute(node, "empty", true);
            FromInMinutes = XmlAttributeHelper.ReadAttribute(node, "from", 0);
            ToInMinutes = XmlAttributeHelper.ReadAttribute(node, "to", 0);
        }

		#region Properties

        /// <summary>
		/// Indicates whether the time interval is empty (not used).
		/// </summary>
        [C1Description("TimeInterval.Empty", "Indicates whether the time interval is empty (not used).")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(true)]
		public bool Empty
        {
			get
			{
				return _empty;
			}
			set
			{
				if( _empty != value )
				{
					_empty = value;
					RaisePropertyChanged("Empty");
				}
			}
		}

		/// <summary>
		/// Specifies the working time start.
		/// </summary>
        [Editor(typeof(TimePortionEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(TimePortionConverter))]
        [C1Description("TimeInterval.From", "Specifies the working time start.")]
        public DateTime From
        {
            get
            {
                return _from;
            }
            set
            {
                if( _from != value )
                {
                    _from = value;
                    RaisePropertyChanged("From");
                }
            }
        }

		/// <summary>
		/// The designer writes From only while the interval is in use; ShouldSerializeTo does the
		/// same for To.
		/// </summary>
		private bool ShouldSerializeFrom()
		{ 
			return  !_empty;
		}

		internal int FromInMinutes
		{
			get
			{
				// Only hour and minute count, so the date part of From has no effect.
				return _from.Hour*60 + _from.Minute;
			}
			set
			{
				// Negative values clamp to 0, and values of 1440 or more wrap, so 1500 becomes 60,
				// which is 01:00.
				if( value < 0 )
					value = 0;
				if( value >= 1440 )
					value = value %	1440;
				From = GanttHelpers.ZeroDate.AddMinutes(value);
			}
		}

		/// <summary>
		/// Specifies the working time end.
		/// </summary>
		[Editor(typeof(TimePortionEditor), typeof(UITypeEditor))]
        [C1Description("TimeInterval.To", "Specifies the working time end.")]
        [TypeConverter(typeof(TimePortionConverter))]
        public DateTime To
        {
            get
            {
                return _to;
            }
            set
            {
                if( _to != value )
                {
                    _to = value;
                    RaisePropertyChanged("To");
                }
            }
        }

		private bool ShouldSerializeTo()
		{ 
			return  !_empty;
		}

		internal int ToInMinutes
		{
			get
			{
				// Midnight is read as 1440 so that a span such as 22:00 to 00:00 yields from 1320
				// and to 1440 instead of an inverted 0.
				int min = _to.Hour*60 + _to.Minute;
				if( min == 0 )
					return 1440;
				return min;
			}
			set
			{
				if( value < 0 )
					value = 0;
				// Setting 1440 stores midnight, which the getter reads back as 1440.
				if( value >= 1440 )
					value = value %	1440;
				To = GanttHelpers.ZeroDate.AddMinutes(value);
			}
		}

		#endregion

        #region Events
        /// <summary>
        /// The handlers are kept in this field through the explicit add and remove accessors, and
        /// OnPropertyChanged invokes them.
        /// </summary>
        private PropertyChangedEventHandler _notifyPropertyChanged;
        /// <summary>
        /// Occurs when property inside this object changes.
        /// </summary>
        [Browsable(false)]
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _notifyPropertyChanged += value; }
            remove { _notifyPropertyChanged -= value; }
        }

        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        /// <param name="e">PropertyChangedEventArgs that contains the event data.</param>
        protected virtual void OnPropertyChanged( PropertyChangedEventArgs e )
        {
            if( _notifyPropertyChanged != null ) _notifyPropertyChanged( this, e );
        }

        internal void RaisePropertyChanged(string propName)
        {
            this.OnPropertyChanged(new PropertyChangedEventArgs(propName));
        }

        #endregion

        /// <summary>
        /// Anchors both ends on the date of start, so only that day is tested. For 08:00 to 17:00
        /// and a range of 16:00 to 18:00 on that day, 08:00 &lt; 18:00 and 17:00 &gt; 16:00, giving
        /// true. A span whose from is not before to, such as 22:00 to 02:00, always gives false.
        /// </summary>
        internal bool OverlapsRange(DateTime start, DateTime end)
        {
			int to = ToInMinutes;
			int from = FromInMinutes;
			if( from < to )
			{
				DateTime dtFrom = start.Date;
				return dtFrom.AddMinutes(from) < end && dtFrom.AddMinutes(to) > start;
			}
			return false;
		}

		/// <summary>
		/// count entries of arrFrom and arrTo form the current list of minute ranges, and the
		/// arrays need room for one more entry. The span is first clipped to the given portion.
		/// Existing ranges then either absorb it, get dropped, or trim it. Whatever remains is
		/// appended.
		/// </summary>
		internal void RemoveFromRanges(ref int count, int[] arrFrom, int[] arrTo,
			int portionFrom, int portionTo)
		{
			if( _empty )
				return;

			portionFrom = Math.Max(FromInMinutes, portionFrom);
			portionTo = Math.Min(ToInMinutes, portionTo);

			// Stops here if clipping leaves nothing, for example when the portion lies outside the
			// interval.
			if( portionFrom < portionTo )
			{
				int i = 0;
				while( i < count )
				{
					int from = arrFrom[i] ;
					int to = arrTo[i] ; 

					if( from < portionTo && to > portionFrom )
					{
						if( portionFrom >= from && portionTo <= to )
							return; //interval inside of existing one
						else if( from >= portionFrom && to <= portionTo )
						{
							// Removes the enclosed range by moving the last entry into slot i,
							// then re-examines slot i without advancing.
							count--; //existing interval inside of new one 
							if( i < count )
							{
								arrFrom[i] = arrFrom[count];
								arrTo[i] = arrTo[count];
							}
							continue;
						}
						else 
						{
							// A partial overlap trims the new range to the side not already
							// covered. For an existing range of 60 to 120 and a new one of 90 to
							// 180, portionFrom becomes 120, and 120 to 180 is appended.
							if( from < portionFrom )
								portionFrom = to;
							if( to > portionTo )
								portionTo = from;
						}
					}
					i++;
				}

				if( portionFrom < portionTo )
				{
					arrFrom[count] = portionFrom;
					arrTo[count] = portionTo;
					count++;
				}
			}
		}
	}
}
