/*
 * Holds the alarm zones of one 2D plot area and keeps their names unique within the collection. On
 * insert, an unnamed zone receives the first free name of the form zone0, zone1 and so on, while a
 * zone whose name is already taken is rejected. After insert, the zone's Parent is set to this
 * collection, and it is cleared again on removal.
 */
namespace C1.Win.FlexReport.Chart
{
	using System;
	using C1.Win.BeldaTor.Serialization;
	using System.Xml.Serialization;
	using C1.Win.Localization;

	public class ChartAlarmZonesCollection : ChartObjectCollection<ChartAlarmZone>
	{
		private readonly Chart2DPlotArea _parent;

		internal ChartAlarmZonesCollection(Chart2DPlotArea parent)
		{
			_parent = parent;
		}

		internal Chart2DPlotArea PlotArea
		{
			get
			{
				return _parent;
			}
		}

		internal override void SerializeAdd(object obj)
		{
			ChartAlarmZone zone = (ChartAlarmZone)obj;
			InternalAdd(zone);
		}

		internal override void OnInsert(int index, ChartAlarmZone alarmZone)
		{
			// Runs before the zone is stored, so a generated name cannot collide with the zone
			// itself. Null and empty names both count as unnamed.
			if (string.IsNullOrEmpty(alarmZone.Name))
				alarmZone.Name = GetUniqueName();
			else
				if (!IsValidName(alarmZone.Name))
					throw new ArgumentException(DevStrings.ChartFieldExceptionAlarmZonesUniqueName);
			base.OnInsert(index, alarmZone);
		}

		internal override void OnInsertComplete(int index, ChartAlarmZone alarmZone)
		{
			if (alarmZone.Parent != null)
				throw new ArgumentException(string.Format(DevStrings.ChartFieldExceptionItemNotBelong,
					"ChartAlarmZone"));
			base.OnInsertComplete(index, alarmZone);
			alarmZone.Parent = this;
		}

		internal override void OnRemove(int index, ChartAlarmZone alarmZone)
		{
			base.OnRemove(index, alarmZone);
			alarmZone.Parent = null;
		}

		internal override void OnClear()
		{
			base.OnClear();
			foreach (ChartAlarmZone zone in this)
			{
				zone.Parent = null;
			}
		}

		public void Add(ChartAlarmZone alarmZone)
		{
			InternalAdd(alarmZone);
		}

		public ChartAlarmZone AddNewAlarmZone()
		{
			ChartAlarmZone zone = new ChartAlarmZone();
			Add(zone);
			return zone;
		}

		public void RemoveAt(int index)
		{
			InternalRemoveAt(index);
		}

		public void Remove(ChartAlarmZone alarmZone)
		{
			int index = this.IndexOf(alarmZone);
			if (index >= 0)
				RemoveAt(index);
		}

		public void Clear()
		{
			InternalClear();
		}

		public ChartAlarmZone this[string name]
		{
			get
			{
				// Linear search that returns the first zone with an exactly equal name, or null
				// when no zone matches.
				foreach (ChartAlarmZone zone in this)
				{
					if (zone.Name == name)
						return zone;
				}
				return null;
			}
		}

		private string GetUniqueName()
		{
			string name;
			int nameIndex = 0;
			// Example: with zones named zone0 and zone2, zone0 is taken, so the loop tries zone1,
			// finds it free and returns it.
			do
			{
				name = "zone" + nameIndex.ToString();
				nameIndex++;
			}
			while (this[name] != null);
			return name;
		}

		private bool IsValidName(string name)
		{
			foreach (ChartAlarmZone zone in this)
			{
				// Ordinal, case-sensitive comparison, so zone0 and Zone0 may both be present.
				if (string.Equals(zone.Name, name))
					return false;
			}
			return true;
		}
	}
}
