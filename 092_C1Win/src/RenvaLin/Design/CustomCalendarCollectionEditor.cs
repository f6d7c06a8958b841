/*
 * Designer collection editor for CustomCalendar items. The base editor calls these overrides to
 * learn the item type, build new items, clone existing ones and label them in its list. Name
 * serves as both the unique-property key and the display text.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing.Design;
using C1.Win.RenvaLin.Localization;

namespace C1.Win.RenvaLin.Design
{
    internal class CustomCalendarCollectionEditor : BaseCollectionEditor
    {
        public CustomCalendarCollectionEditor(Type type) : base(type) { }

        #region overrides
        protected override Type CreateCollectionItemType()
        {
            return typeof(CustomCalendar);
        }

        protected override Type[] CreateNewItemTypes()
        {
            return new Type[] { typeof(CustomCalendar) };
        }

        protected override object CreateInstanceDirect(Type itemType)
        {
            return new CustomCalendar();
        }

		/// <summary>
		/// A new calendar is named from the localized format and one more than the current list
		/// count, so with two calendars listed it gets index 3. Without a list box, the name stays
		/// as constructed.
		/// </summary>
		protected override object CreateInstance(Type itemType)
		{
			CustomCalendar item = (CustomCalendar)base.CreateInstance(itemType);
			if ((item != null) && (this.ListBox != null))
			{
				item.Name = string.Format(Strings.NewCalendar.CalendarDefaultName, this.ListBox.Items.Count + 1);
			}
			return item;
		}

		/// <summary>
		/// The copy keeps the source's ID and its schedule link, so it stands for the same calendar
		/// rather than a new one.
		/// </summary>
		protected override object PrepareClone(object obj, object sourceObj)
		{
			CustomCalendar customCalendar = (CustomCalendar)obj;
			CustomCalendar sourceCustCal = (CustomCalendar)sourceObj;

			customCalendar.ID = sourceCustCal.ID;
			customCalendar.AttachSchedule(sourceCustCal.Schedule);
			
			return obj;
		}

		protected override string GetUniquePropertyName()
		{
			return "Name";
		}

		protected override string GetUniquePropertyValue(object item)
		{
			return ((CustomCalendar)item).Name;
		}

		protected override string GetDisplayText(object value)
		{
			if(value != null)
				return ((CustomCalendar)value).Name;
            
			return base.GetDisplayText (value);
		}
		#endregion

    }
}
