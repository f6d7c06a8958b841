/*
 * Holds appointment statuses and seeds the four built-in ones (Busy, Free, OutOfOffice and
 * Tentative) on construction. LoadDefaults picks a culture, builds fresh built-ins and reuses any
 * existing entry with the same Id through GetDefault, then clears and refills the collection.
 * RefreshDefaults rewrites the texts of the built-ins already present. The StatusTypeEnum indexer
 * finds a built-in by type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace C1.MisaVia
{
	/// <summary>
	/// Provides a collection of statuses.
	/// </summary>
	public class StatusCollection : BaseCollection<Status>
	{
		/// <summary>
		/// Constructs an instance of the StatusCollection class.
		/// </summary>
		public StatusCollection()
			: this(null)
		{
		}

		internal StatusCollection(object owner)
			: base(owner)
		{
			this.LoadDefaults();
		}

		/// <summary>
		/// Loads default status collection.
		/// </summary>
		public void LoadDefaults()
		{
			// With no owner, or an owner that is not a StatusStorage, the cast yields null and
			// CalendarInfo.Culture is used.
			StatusStorage ss = this.OwnerInternal as StatusStorage;
            
            CultureInfo culture = ss == null ? 
                CalendarInfo.Culture :
                ((MisaViaStorage)ss.ScheduleStorage).Info.CultureInfo;
			// The list is built before Clear, so GetDefault can still find existing entries by Id.
			List<Status> al = new List<Status>();

			al.Add(this.GetDefault(new Status(StatusTypeEnum.Busy, culture)));
			al.Add(this.GetDefault(new Status(StatusTypeEnum.Free, culture)));
			al.Add(this.GetDefault(new Status(StatusTypeEnum.OutOfOffice, culture)));
			al.Add(this.GetDefault(new Status(StatusTypeEnum.Tentative, culture)));

			this.Clear();
			// Statuses other than the four built-ins are not re-added after the clear.
			this.AddRange(al.ToArray());
		}

        internal void RefreshDefaults()
        {
            StatusStorage ss = this.OwnerInternal as StatusStorage;
            CultureInfo culture;
            if (ss != null)
            {
                culture = ((MisaViaStorage)ss.ScheduleStorage).Info.CultureInfo;
            }
            else
            {
                culture = CalendarInfo.Culture;
            }

            Status status;

            // A built-in type missing from the collection gives null and is skipped.
            status = this[StatusTypeEnum.Busy];
            if (status != null)
                status.Text = status.MenuCaption = global::C1.Silverlight.Schedule.Resources.MisaVia_Statuses.Busy;

            status = this[StatusTypeEnum.Free];
            if (status != null)
                status.Text = status.MenuCaption = global::C1.Silverlight.Schedule.Resources.MisaVia_Statuses.Free;

            status = this[StatusTypeEnum.OutOfOffice];
            if (status != null)
                status.Text = status.MenuCaption = global::C1.Silverlight.Schedule.Resources.MisaVia_Statuses.OutOfOffice;

            status = this[StatusTypeEnum.Tentative];
            if (status != null)
                status.Text = status.MenuCaption = global::C1.Silverlight.Schedule.Resources.MisaVia_Statuses.Tentative;
        }

		/// <summary>
		/// Gets a value that indicates whether type with appropriate Index exists.
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		public Status this[StatusTypeEnum type]
		{
			// Linear scan that returns the first status of the given type, or null if none
			// matches.
			get
			{
				foreach (Status item in this.Items)
				{
					if (item.StatusType == type)
					{
						return item;
					}
				}
				return null;
			}
		}
        /// <summary>
        /// An existing status with the same Id is kept, with its color and brush unchanged. Only
        /// Index, Text and MenuCaption are copied from the freshly built one.
        /// </summary>
        private Status GetDefault(Status st)
        {
            if (this.Contains(st.Id))
            {
                Status ret = this[st.Id];
                ret.Index = st.Index;
                ret.Text = st.Text;
                ret.MenuCaption = st.MenuCaption;
                return ret;
            }
            return st;

        }
	}
}
