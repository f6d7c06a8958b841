/*
 * Designer collection editor for WorkWeek items, with Name as the unique key and the display text.
 * New weeks are numbered from the calendar being edited, and clones keep their source's schedule.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing.Design;
using C1.Win.RenvaLin.Localization;

namespace C1.Win.RenvaLin.Design
{
    internal class WorkWeekCollectionEditor : BaseCollectionEditor
    {
        public WorkWeekCollectionEditor(Type type)	: base(type) { }

        #region overrides
        protected override Type CreateCollectionItemType()
        {
            return typeof(WorkWeek);
        }

        protected override Type[] CreateNewItemTypes()
        {
            return new Type[] { typeof(WorkWeek) };
        }

        protected override object CreateInstanceDirect(Type itemType)
        {
            return new WorkWeek();
        }

		protected override object CreateInstance(Type itemType)
		{
			WorkWeek item = (WorkWeek)base.CreateInstance(itemType);
			// Numbering uses the WorkWeeks count of the CustomCalendar in the editing context
			// rather than the list box, so with one week present the new one gets index 2. Any
			// other context instance leaves the name as constructed.
			if ((item != null) && (this.Context != null))
			{
				WorkWeekCollection workWeeks= null;
				if(this.Context.Instance is CustomCalendar)
				{
					workWeeks = ((CustomCalendar)this.Context.Instance).WorkWeeks;
				}
				if (workWeeks != null)
				{
					item.Name = string.Format(Strings.WorkTime.WorkWeekDefaultName, workWeeks.Count + 1);
				}
			}
			return item;
		}

		protected override object PrepareClone(object obj, object sourceObj)
		{
			WorkWeek workWeek = (WorkWeek)obj;
			WorkWeek sourceWorkWeek = (WorkWeek)sourceObj;

			// Unlike the calendar and resource editors, no ID is copied; only the schedule link
			// carries over.
			workWeek.SetSchedule(sourceWorkWeek.Schedule);

			return obj;
		}

		protected override string GetUniquePropertyName()
		{
			return "Name";
		}

		protected override string GetUniquePropertyValue(object item)
		{
			return ((WorkWeek)item).Name;
		}

		protected override string GetDisplayText(object value)
		{
			if(value != null)
				return ((WorkWeek)value).Name;
            
			return base.GetDisplayText (value);
		}
		#endregion

    }
}
