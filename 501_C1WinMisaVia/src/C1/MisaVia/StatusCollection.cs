// The statuses of a storage, which start with the four built-in ones (Free, Tentative, Busy, Out of
// office): written from its callers (StatusStorage, AppointmentCollection, the iCal writer, the views)
// after the UWP schedule's StatusCollection (566_C1), whose texts come from that platform's resources;
// here they come from Status itself (Strings.Statuses).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace C1.MisaVia
{
	/// <summary>
	/// Represents a collection of <see cref="Status"/> objects.
	/// </summary>
	public class StatusCollection : BaseCollection<Status>
	{
		static readonly StatusTypeEnum[] s_defaults = { StatusTypeEnum.Busy, StatusTypeEnum.Free, StatusTypeEnum.OutOfOffice, StatusTypeEnum.Tentative };

		public StatusCollection()
			: this(null)
		{
		}

		internal StatusCollection(object owner)
			: base(owner)
		{
			LoadDefaults();
		}

		CultureInfo Culture
		{
			get
			{
				StatusStorage ss = OwnerInternal as StatusStorage;
				return ss == null ? CalendarInfo.Culture : ((MisaViaStorage)ss.ScheduleStorage).Info.CultureInfo;
			}
		}

		/// <summary>Replaces the statuses with the built-in ones; a stored status with the same Id is kept.</summary>
		public void LoadDefaults()
		{
			CultureInfo culture = Culture;
			List<Status> list = new List<Status>();
			foreach (StatusTypeEnum type in s_defaults)
			{
				Status status = new Status(type, culture);
				list.Add(Contains(status.Id) ? this[status.Id] : status);
			}
			Clear();
			AddRange(list.ToArray());
		}

		/// <summary>Gives the built-in statuses the texts of the current culture.</summary>
		internal void RefreshDefaults()
		{
			CultureInfo culture = Culture;
			foreach (StatusTypeEnum type in s_defaults)
			{
				Status status = this[type];
				if (status != null)
					status.Text = status.MenuCaption = new Status(type, culture).Text;
			}
		}

		/// <summary>The first status of the given built-in type, or null.</summary>
		public Status this[StatusTypeEnum type]
		{
			get
			{
				foreach (Status s in Items)
					if (s.StatusType == type)
						return s;
				return null;
			}
		}
	}
}
