using System;
using System.Collections.Generic;
using C1.MisaVia;

namespace C1.Win.MisaVia.UI
{
	/// <summary>
	/// The collection of the panels corresponding to one appointment.
	/// </summary>
	/// <remarks>
	/// We will have one such collection for each appointment displayed. So if we have an appointment
	/// that starts on Sunday and occupies a work day on Monday, this collection will hold 2 panels 
	/// (2 days are affected by it, Sunday and Monday) and for each of them we will call its 
	/// method to reserve slot in it for our appointment (to reserve a place for it).
	/// The collection will also contain the method to arrange the positions of the appointment 
	/// elements (AppointmentElement class) in various day cells.
	/// </remarks>
	internal class AppointmentSlotList: List<TimeRangePanel>
	{
		#region --Constructors and overrides--
		/// <summary>
		/// Initializes a new instance of the <see cref="AppointmentSlotList"/> class.
		/// </summary>
		internal AppointmentSlotList()
		{
		}
		#endregion

		#region --Public methods--

		/// <summary>
		/// Determines the largest slot count among the panels of this collection.
		/// </summary>
		/// <returns>The largest slot count, or -1 if the collection is empty.</returns>
		internal int GetMaxSlot()
		{
			// Starts at -1 so an empty collection reports -1 rather than a slot count of zero.
			int maxSlot = -1;
			for (int i = 0; i < Count; i++)
			{
				int slotCount = this[i].SlotCount;
				if (slotCount > maxSlot)
				{
					maxSlot = slotCount;
				}
			}
			return maxSlot;
		}

		/// <summary>
		/// Determines the common slot for the appointment and marks it as occupied 
		/// in all <see cref="TimeRangePanel"/>s of this collection.
		/// </summary>
		private int ReserveSlot(Appointment appointment)
		{
			// Every panel gets the same index, so a multiday appointment sits on one row across
			// all its days.
			int slot = FindFreeSlot(appointment);
			for (int i = 0; i < Count; i++)
			{
				this[i].MarkSlotOccupied(slot);
			}
			return slot;
		}

		/// <summary>
		/// Arranges panels for current set of cells.
		/// </summary>
		private void PrepareSlots(Appointment appointment)
		{
			// Only grows each panel to the candidate slot without occupying it, so later
			// appointments still see the row as free until ReserveSlot runs.
			int slot = FindFreeSlot(appointment);
			for (int i = 0; i < Count; i++)
			{
				this[i].EnsureSlots(slot);
			}
		}

		private int FindFreeSlot(Appointment appointment)
		{
			// Calculate common index for all span panels
			int slot = GetMaxSlot();
			// Scans only indexes below the largest slot count; the first index free in every panel
			// wins, otherwise the result is that count, so a new slot opens past the last row.
			// Example: counts 2 and 3, rows 0 and 1 busy, gives slot 3.
			for (int i = 0; i < slot; i++)
			{
				bool isFree = true;
				for (int j = 0; j < Count; j++)
				{
					if (this[j].IsSlotOccupied(i, appointment))
					{
						isFree = false;
						break;
					}
				}
				if (isFree)
				{
					slot = i;
					break;
				}
			}
			return slot;
		}

		private void AlignSlots()
		{
			int maxSlot = GetMaxSlot();
			// A count of 0 or the empty-collection -1 needs no padding; otherwise panels are
			// padded up to the last index, count minus one.
			if (maxSlot > 0)
			{
				int count = Count;
				maxSlot--;
				for (int i = 0; i < count; i++)
				{
					this[i].EnsureSlots(maxSlot);
				}
			}
		}

		#endregion

		#region --Internal methods--
		/// <summary>
		/// Builds the collections of cells for each displayed appointment and arranges the appointments.
		/// </summary>
		/// <param name="view">The view that displays the appointments</param>
		/// <param name="distributeMode">The distribution mode for multiday appointments</param>
		/// <param name="cells">The cell collection</param>
		/// <param name="appsToSets">The collection of the sets of panels for each appointment</param>
		internal static void BuildSlotMap(ScheduleViewBase2 view, AppointmentScope distributeMode, ref SortedDictionary<DateTime, TimeRangePanel> cells, ref Dictionary<Appointment, AppointmentSlotList> appsToSets)
		{
			foreach (TimeRangePanel cell in cells.Values)
			{
				// Slots are cleared before rebuilding so occupancy from the previous layout does
				// not push appointments to lower rows.
				cell.ClearSlots();
				foreach (AppointmentElement pnl in cell.AppointmentItems)
				{
					Appointment app = pnl.Appointment;
					// Appointments shorter than a day belong only to the timed scope and longer
					// ones only to the all-day scope; other modes keep both.
					if (app.Duration < TimeSpan.FromDays(1))
					{
						if (distributeMode == AppointmentScope.AllDay)
						{
							continue;
						}
					}
					else if (distributeMode == AppointmentScope.Timed)
					{
						continue;
					}
					AppointmentSlotList apsc = null;
					if (!appsToSets.ContainsKey(app)){
						apsc = new AppointmentSlotList();
						appsToSets.Add(app, apsc);
					}else{
						apsc = appsToSets[app];
					}
					// A cell is listed once per appointment even if the appointment has several
					// items in it.
					if (!apsc.Contains(cell))
					{
						apsc.Add(cell);
					}
				}
			}
			ArrangeAppointments(view, ref appsToSets);
		}

		private static void ArrangeAppointments(ScheduleViewBase2 view, ref Dictionary<Appointment, AppointmentSlotList> appsToSets)
		{
			Dictionary<Appointment, List<AppointmentElement>> apps = new Dictionary<Appointment, List<AppointmentElement>>();
			List<Appointment> appKeys = new List<Appointment>(appsToSets.Keys);
			for (int i = 0; i < appKeys.Count; i++)
			{
				Appointment app = appKeys[i];
				List<AppointmentElement> list = view.GetAppointmentElements(app);
				if (list != null && list.Count > 0)
				{
					// All panels are sized before any slot is reserved, so the free-slot search
					// sees every panel's size.
					appsToSets[app].PrepareSlots(app);
					apps.Add(app,list);
				}
			}

			// Arrange the appointment containers
			foreach (Appointment app in apps.Keys)
			{
				int ind = appsToSets[app].ReserveSlot(app);
				foreach (AppointmentElement pnl in apps[app])
				{
					pnl.SetSlotIndex(ind);
				}
			}

			// Aligning runs forward and then backward so padding from sets later in the order also
			// reaches sets earlier in it, evening out row counts across shared cells.
			for (int i=0; i < appKeys.Count; i++)
			{
				appsToSets[appKeys[i]].AlignSlots();
			}
			for (int i = appKeys.Count-1; i >= 0; i--)
			{
				appsToSets[appKeys[i]].AlignSlots();
			}
		}
		#endregion
	}
}
