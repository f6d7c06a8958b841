/*
 * Adapts the shared collection editor to CalendarException lists. New and duplicated entries get a
 * numbered default name. Snapshot clones get the source's schedule. Name is the property checked
 * for duplicates and shown in the list.
 */
using System;
using C1.Win.RenvaLin.Localization;

namespace C1.Win.RenvaLin.Design
{
	internal class CalendarExceptionCollectionEditor : BaseCollectionEditor
	{
		public CalendarExceptionCollectionEditor(Type type)
			: base(type)
		{
		}

		protected override Type CreateCollectionItemType()
		{
			return typeof(CalendarException);
		}

		protected override Type[] CreateNewItemTypes()
		{
			return new Type[] { typeof(CalendarException) };
		}

		protected override object CreateInstanceDirect(Type itemType)
		{
			return new CalendarException();
		}

		/// <summary>
		/// Runs for both new and duplicated exceptions, so a duplicate also gets a fresh default
		/// name; for example, with 4 entries listed the format receives 5.
		/// </summary>
		protected override object CreateInstance(Type itemType)
		{
			CalendarException exception = (CalendarException)base.CreateInstance(itemType);
			if (exception != null && this.ListBox != null)
			{
				exception.Name = string.Format(Strings.WorkTime.ExceptionDefaultName, this.ListBox.Items.Count + 1);
			}
			return exception;
		}

		/// <summary>
		/// The schedule is carried over explicitly so that a restored snapshot keeps the original
		/// schedule.
		/// </summary>
		protected override object PrepareClone(object obj, object sourceObj)
		{
			CalendarException dstException = (CalendarException)obj;
			CalendarException srcException = (CalendarException)sourceObj;
			dstException.SetSchedule(srcException.Schedule);
			return obj;
		}

		protected override string GetUniquePropertyName()
		{
			return "Name";
		}

		protected override string GetUniquePropertyValue(object item)
		{
			return ((CalendarException)item).Name;
		}

		protected override string GetDisplayText(object value)
		{
			if (value != null)
				return ((CalendarException)value).Name;
			return base.GetDisplayText(value);
		}
	}
}
