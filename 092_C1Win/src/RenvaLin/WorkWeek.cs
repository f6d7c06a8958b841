using System;
using System.Collections.Generic;
using System.Xml;
using System.ComponentModel;
using C1.Win.RenvaLin.Localization;

namespace C1.Win.RenvaLin
{
	/// <summary>
	/// Represents a work week.
	/// </summary>
	[TypeConverter(typeof(WorkWeekConverter))]
	public class WorkWeek : BaseWorkWeek, ICloneable
	{
		#region fields

		DateTime _start;
		DateTime _finish;
		string _name = string.Empty;

		#endregion

		#region ctors

		/// <summary>
		/// Initializes a new instance of the <see cref="WorkWeek"/> class.
		/// </summary>
		public WorkWeek()
		{
			// A new week covers a single day, today, until the start and finish dates are set.
			_start = DateTime.Today;
			_finish = _start;
		}

		#endregion

		#region ICloneable Members

		/// <summary>
		/// The clone is detached from any schedule, because CopyTo does not copy the owner.
		/// </summary>
		object ICloneable.Clone()
		{
			WorkWeek workWeek = new WorkWeek();
			this.CopyTo(workWeek);
			return workWeek;
		}

		#endregion

		#region internal members

		internal override void CopyTo(object obj)
		{
			base.CopyTo(obj);
			WorkWeek workWeek = (WorkWeek)obj;
			workWeek._start = this._start;
			workWeek._finish = this._finish;
			workWeek._name = this._name;
		}

		internal override void SaveAttributes(XmlWriter writer)
		{
			writer.WriteAttribute("name", Name, string.Empty);
			writer.WriteAttribute("startDate", StartDate);
			writer.WriteAttribute("finishDate", FinishDate);

			base.SaveAttributes(writer);
		}

		internal override void LoadAttributes(XmlNode node)
		{
			// Name, start and finish go through their property setters, so loading raises change
			// notifications and truncates dates to midnight.
			Name = node.ReadAttribute("name", string.Empty);
			StartDate = node.ReadDateAttribute("startDate");
			FinishDate = node.ReadDateAttribute("finishDate");

			base.LoadAttributes(node);
		}

		#endregion

		#region public members

		#region properties

		/// <summary>
		/// Specifies the start day of work week.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Description("WorkWeek.StartDate", "Specifies the start date of a work week.")]
		public DateTime StartDate
		{
			get { return _start; }
			set
			{
				// The time part is dropped. If the new start is later than the finish, the finish
				// moves with it, so start is never after finish.
				value = value.Date;
				if (_start != value)
				{
					_start = value;
					if (value > _finish)
					{
						_finish = value;
					}
					NotifyPropertyChanged("StartDate");
				}
			}
		}

		/// <summary>
		/// Specifies the finish day of work week.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Description("WorkWeek.FinishDate", "Specifies the finish date of a work week.")]
		public DateTime FinishDate
		{
			get { return _finish; }
			set
			{
				// If the new finish is earlier than the start, the start is pulled back, keeping
				// start no later than finish.
				value = value.Date;
				if (_finish != value)
				{
					_finish = value;
					if (value < _start)
					{
						_start = value;
					}
					NotifyPropertyChanged("FinishDate");
				}
			}
		}

		/// <summary>
		/// Gets or sets the name of a work week.
		/// </summary>
		[C1Description("WorkWeek.Name", "Specifies the name of a work week.")]
		[DefaultValue("")]
		public string Name
		{
			get { return _name; }
			// A null name is stored as an empty string, and no change notification is raised.
			set { _name = value ?? string.Empty; }
		}

		#endregion

		#region methods

		internal override bool IsWorkingDay(int dow, DateTime dt0, DateTime dt1)
		{
			// The range is clipped to this week's days, the finish date included. For example, a week
			// from Mar 4 to Mar 8 with dt0 = Mar 2 and dt1 = Mar 10 is checked as Mar 4 to Mar 9.
			if (_start > dt0)
				dt0 = _start;
			if (_finish.AddDays(1) < dt1)
				dt1 = _finish.AddDays(1);

			// If the clipped range is empty, which includes a range lying outside the week, the
			// day counts as working here and no day rules are applied.
			return (dt0 < dt1) ? base.IsWorkingDay(dow, dt0, dt1) : true;
		}

		#endregion

		#endregion
	}
}
