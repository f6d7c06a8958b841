// The working hours of a day, written from its callers (no part declares it): up to five time intervals
// (Interval_1 .. Interval_5, an empty one is unused). The schedule's default hours, each work-week day
// (DayWorkingTimes) and each calendar exception (CalendarException) are working times. The scheduling
// arithmetic (GanttHelpers) asks them how many working minutes lie in a part of a day (a) and walks a number
// of working minutes forwards (a) or backwards (b) through a day; the short names are the callers'.
using System;
using System.ComponentModel;
using System.Xml;
using C1.Win.RenvaLin.Localization;

namespace C1.Win.RenvaLin
{
	[TypeConverter(typeof(WorkingTimesConverter))]
	public class WorkingTimes : INotifyPropertyChanged
	{
		readonly TimeInterval[] _intervals = new TimeInterval[5];

		public WorkingTimes()
		{
			for (int i = 0; i < _intervals.Length; i++)
			{
				_intervals[i] = new TimeInterval();
				_intervals[i].PropertyChanged += new PropertyChangedEventHandler(_IntervalChanged);
			}
		}

		void _IntervalChanged(object sender, PropertyChangedEventArgs e)
		{
			RaisePropertyChanged("Interval_" + (Array.IndexOf(_intervals, sender) + 1));
		}

		#region intervals
		[C1Description("WorkingTimes.Interval_1", "The first working time interval.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TimeInterval Interval_1 { get { return _intervals[0]; } }
		[C1Description("WorkingTimes.Interval_2", "The second working time interval.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TimeInterval Interval_2 { get { return _intervals[1]; } }
		[C1Description("WorkingTimes.Interval_3", "The third working time interval.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TimeInterval Interval_3 { get { return _intervals[2]; } }
		[C1Description("WorkingTimes.Interval_4", "The fourth working time interval.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TimeInterval Interval_4 { get { return _intervals[3]; } }
		[C1Description("WorkingTimes.Interval_5", "The fifth working time interval.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TimeInterval Interval_5 { get { return _intervals[4]; } }

		internal virtual bool ShouldSerializeInterval_1() { return !_intervals[0].Empty; }
		internal virtual bool ShouldSerializeInterval_2() { return !_intervals[1].Empty; }
		internal virtual bool ShouldSerializeInterval_3() { return !_intervals[2].Empty; }
		internal virtual bool ShouldSerializeInterval_4() { return !_intervals[3].Empty; }
		internal virtual bool ShouldSerializeInterval_5() { return !_intervals[4].Empty; }
		#endregion

		#region copy, compare, xml
		internal virtual void CopyTo(object obj)
		{
			WorkingTimes dst = (WorkingTimes)obj;
			for (int i = 0; i < _intervals.Length; i++)
				_intervals[i].CopyTo(dst._intervals[i]);
		}

		internal bool IsSameSchedule(WorkingTimes obj)
		{
			for (int i = 0; i < _intervals.Length; i++)
				if (!_intervals[i].IsEquivalentTo(obj._intervals[i]))
					return false;
			return true;
		}

		internal virtual void SaveAttributes(XmlWriter writer)
		{
		}

		internal virtual void LoadAttributes(XmlNode node)
		{
		}

		internal virtual void SaveElements(XmlWriter writer)
		{
			for (int i = 0; i < _intervals.Length; i++)
				if (!_intervals[i].Empty)
					_intervals[i].WriteToXml(writer, "interval_" + (i + 1));
		}

		internal virtual void LoadElements(XmlNode node)
		{
			for (int i = 0; i < _intervals.Length; i++)
			{
				XmlNode child = node.GetChildNode("interval_" + (i + 1));
				if (child != null)
					_intervals[i].ReadFromXml(child);
				else
					_intervals[i].Empty = true;
			}
		}

		internal void Save(XmlWriter writer, string name)
		{
			writer.WriteStartElement(name);
			SaveAttributes(writer);
			SaveElements(writer);
			writer.WriteEndElement();
		}

		// A missing node leaves the times as they are.
		internal void Load(XmlNode node)
		{
			if (node == null)
				return;
			LoadAttributes(node);
			LoadElements(node);
		}

		internal void SaveToXmlWriter(XmlWriter writer, string name) { Save(writer, name); }
		internal void LoadFromXmlNode(XmlNode node) { Load(node); }
		#endregion

		#region working time
		// Whether the whole span from dt0 to dt1 (times of day) lies in one working interval.
		internal virtual bool IsWorkingTime(DateTime dt0, DateTime dt1)
		{
			int from = dt0.Hour * 60 + dt0.Minute;
			int to = dt1.Hour * 60 + dt1.Minute;
			if (to == 0 && dt1 > dt0)
				to = 1440;
			foreach (TimeInterval ti in _intervals)
				if (!ti.Empty && ti.FromInMinutes <= from && to <= ti.ToInMinutes)
					return true;
			return false;
		}

		// The working minutes between the minutes of the day fromMinute and toMinute.
		internal int a(int fromMinute, int toMinute)
		{
			int total = 0;
			foreach (TimeInterval ti in _intervals)
			{
				if (ti.Empty)
					continue;
				int start = Math.Max(fromMinute, ti.FromInMinutes);
				int end = Math.Min(toMinute, ti.ToInMinutes);
				if (end > start && IsWorkingTime(GanttHelpers.ZeroDate.AddMinutes(start), GanttHelpers.ZeroDate.AddMinutes(end)))
					total += end - start;
			}
			return total;
		}

		// Walks forwards from date through this day's working intervals, using up to minutes working minutes.
		// When the minutes run out, date is the instant reached; else it is the end of the last interval used,
		// or the next midnight when the day had no working time left (the caller's loop goes on from there).
		internal void a(ref DateTime date, ref int minutes, DateTime day)
		{
			int now = (int)(date - day).TotalMinutes;
			bool consumed = false;
			foreach (TimeInterval ti in Sorted())
			{
				int start = Math.Max(now, ti.FromInMinutes);
				int end = ti.ToInMinutes;
				if (end <= start || !IsWorkingTime(GanttHelpers.ZeroDate.AddMinutes(start), GanttHelpers.ZeroDate.AddMinutes(end)))
					continue;
				if (minutes <= end - start)
				{
					date = day.AddMinutes(start + minutes);
					minutes = 0;
					return;
				}
				minutes -= end - start;
				now = end;
				consumed = true;
			}
			date = consumed ? day.AddMinutes(now) : day.AddDays(1d);
		}

		// Walks backwards from date through this day's working intervals; when the minutes remain, date is the
		// start of the last interval used, or the day's midnight.
		internal void b(ref DateTime date, ref int minutes, DateTime day)
		{
			int now = (int)(date - day).TotalMinutes;
			bool consumed = false;
			TimeInterval[] sorted = Sorted();
			for (int i = sorted.Length - 1; i >= 0; i--)
			{
				TimeInterval ti = sorted[i];
				int start = ti.FromInMinutes;
				int end = Math.Min(now, ti.ToInMinutes);
				if (end <= start || !IsWorkingTime(GanttHelpers.ZeroDate.AddMinutes(start), GanttHelpers.ZeroDate.AddMinutes(end)))
					continue;
				if (minutes <= end - start)
				{
					date = day.AddMinutes(end - minutes);
					minutes = 0;
					return;
				}
				minutes -= end - start;
				now = start;
				consumed = true;
			}
			date = consumed ? day.AddMinutes(now) : day;
		}

		TimeInterval[] Sorted()
		{
			System.Collections.Generic.List<TimeInterval> list = new System.Collections.Generic.List<TimeInterval>();
			foreach (TimeInterval ti in _intervals)
				if (!ti.Empty)
					list.Add(ti);
			list.Sort(delegate(TimeInterval x, TimeInterval y) { return x.FromInMinutes.CompareTo(y.FromInMinutes); });
			return list.ToArray();
		}
		#endregion

		#region events
		public event PropertyChangedEventHandler PropertyChanged;

		internal void RaisePropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
		#endregion
	}
}
