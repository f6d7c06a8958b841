/*
 * Design-time collection editor for WorkWeek items. New weeks get a numbered default name, a clone
 * keeps its source's schedule, and Name serves as both the unique property and the list label.
 */
using System;

using C1.Win.RenvaLin.Localization;

namespace C1.Win.RenvaLin.Design
{
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	internal class WorkWeekCollectionEditor : BaseCollectionEditor
	{
		public WorkWeekCollectionEditor(Type type)
			: base(type)
		{
		}

		protected override Type CreateCollectionItemType()
		{
			return typeof(WorkWeek);
		}

		protected override Type[] CreateNewItemTypes()
		{
			return new Type[]{ typeof(WorkWeek) };
		}
		protected override object CreateInstanceDirect(Type itemType)
		{
			return new WorkWeek();
		}
		protected override object CreateInstance(Type itemType)
		{
			// When editing a CustomCalendar, a new week is named with the localized format and the
			// count plus one, so a calendar with 2 weeks gives number 3. In other contexts the
			// name is left as created.
			WorkWeek ww = (WorkWeek)base.CreateInstance(itemType);
			if (ww != null && this.Context != null)
			{
				WorkWeekCollection col = null;
				if (this.Context.Instance is CustomCalendar)
					col = ((CustomCalendar)this.Context.Instance).WorkWeeks;
				if (col != null)
					ww.Name = String.Format(Strings.WorkTime.WorkWeekDefaultName, col.Count +1);
			}
			return ww;
		}
		protected override object PrepareClone(object obj, object sourceObj)
		{
			WorkWeek c = obj as WorkWeek;
			WorkWeek s = (WorkWeek)sourceObj;
			// The clone takes the source's schedule, so it belongs to the same schedule as the
			// week it copies.
			c.SetSchedule(s.Schedule);
			return obj;
		}
		protected override string GetUniquePropertyName()
		{
			return "Name";
		}
		protected override string GetUniquePropertyValue(object item)
		{
			return (item as WorkWeek).Name;
		}

		protected override string GetDisplayText(object value)
		{
			if (value != null)
				return (value as WorkWeek).Name;
			return base.GetDisplayText(value);
		}
	}
}
