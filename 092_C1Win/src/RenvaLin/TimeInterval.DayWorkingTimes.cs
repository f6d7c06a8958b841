/*
 * Adds a DayTimesKind setting on top of the inherited WorkingTimes intervals, and that setting
 * decides whether the intervals matter. Unless the kind is SpecificTimes, working-time checks
 * return false and each interval reports that it should not be serialized. Copying, schedule
 * comparison and XML attribute saving and loading each run the base logic and also handle the
 * kind. The kind is stored as the "dayTimesKind" attribute, with UseDefaultTimes as the default.
 */
using System;
using System.ComponentModel;
using System.Xml;

using C1.Win.RenvaLin.Localization;

namespace C1.Win.RenvaLin
{
	/// <summary>
	/// Represents working times for a day.
	/// </summary>
	public class DayWorkingTimes : WorkingTimes
	{   
		private DayTimesKind _dayTimesKind;

		/// <summary>
		/// Copies the base state first and then the kind; obj must be a DayWorkingTimes or the cast
		/// throws.
		/// </summary>
		internal override void CopyTo(object obj)
		{
            base.CopyTo(obj);
			DayWorkingTimes dst = (DayWorkingTimes)obj;
            dst._dayTimesKind = _dayTimesKind;
        }

        /// <summary>
        /// The kind is compared first, so a different kind returns false without the base
        /// comparison running.
        /// </summary>
        internal bool IsSameSchedule(DayWorkingTimes obj)
        {
            return _dayTimesKind == obj._dayTimesKind && base.IsSameSchedule((WorkingTimes)obj);
        }

        internal override void SaveAttributes(XmlWriter writer)
		{
			base.SaveAttributes(writer);
            // UseDefaultTimes is also the fallback when loading, so the save and load defaults
            // match.
            XmlAttributeHelper.WriteAttribute<DayTimesKind>(writer, "dayTimesKind", this.DayTimesKind, DayTimesKind.UseDefaultTimes);
        }

		internal override void LoadAttributes(XmlNode node)
		{
            base.LoadAttributes(node);
            // Assigning through the property raises PropertyChanged when the loaded kind differs
            // from the current one.
            this.DayTimesKind = XmlAttributeHelper.ReadAttribute<DayTimesKind>(node, "dayTimesKind", DayTimesKind.UseDefaultTimes);
		}

		#region Properties
		[C1Description("WorkingTimes.DayTimesKind", "Specifies the working time scheduling options.")]
		[DefaultValue(DayTimesKind.UseDefaultTimes)]
		public DayTimesKind DayTimesKind
		{
			get
			{
				return _dayTimesKind;
			}
			set
			{
				if( _dayTimesKind != value )
				{
					_dayTimesKind = value;
					RaisePropertyChanged("DayTimesKind");
				}
			}
		}
		#endregion

		#region Internals

		/// <summary>
		/// True only for SpecificTimes with at least one of the five inherited intervals in use;
		/// SpecificTimes with all five Empty gives false.
		/// </summary>
		internal bool HasSpecificTimes()
		{
			return _dayTimesKind == DayTimesKind.SpecificTimes &&
				(!Interval_1.Empty || !Interval_2.Empty || !Interval_3.Empty||
				!Interval_4.Empty || !Interval_5.Empty);
		}

		/// <summary>
		/// Any kind other than SpecificTimes makes the whole span non-working, whatever the
		/// intervals hold.
		/// </summary>
		internal override bool IsWorkingTime(DateTime dt0, DateTime dt1)
		{
			if( _dayTimesKind != DayTimesKind.SpecificTimes )
				return false;
			return base.IsWorkingTime (dt0, dt1);
		}

        /// <summary>
        /// Interval values set under another kind stay in memory but are reported as not to
        /// serialize; the same guard repeats for Interval_2 to Interval_5.
        /// </summary>
        internal override bool ShouldSerializeInterval_1()
        {
            if (_dayTimesKind != DayTimesKind.SpecificTimes)
                return false;
            return base.ShouldSerializeInterval_1();
        }

        internal override bool ShouldSerializeInterval_2()
        {
            if (_dayTimesKind != DayTimesKind.SpecificTimes)
                return false;
            return base.ShouldSerializeInterval_2();
        }


        internal override bool ShouldSerializeInterval_3()
        {
            if (_dayTimesKind != DayTimesKind.SpecificTimes)
                return false;
            return base.ShouldSerializeInterval_3();
        }

        internal override bool ShouldSerializeInterval_4()
        {
            if (_dayTimesKind != DayTimesKind.SpecificTimes)
                return false;
            return base.ShouldSerializeInterval_4();
        }

        internal override bool ShouldSerializeInterval_5()
        {
            if (_dayTimesKind != DayTimesKind.SpecificTimes)
                return false;
            return base.ShouldSerializeInterval_5();
        }
		#endregion
	}
}
