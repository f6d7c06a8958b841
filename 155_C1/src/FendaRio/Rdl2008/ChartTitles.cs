/*
 * Collection of chart titles that is written only when it holds at least one item, and that adds
 * each title to a list of script host owners.
 */
using System;
using System.Collections.Generic;
using C1.FenleVel;
using C1.FendaRio.Rdl2008.Scripting;
using C1.FenleVel.Serialization;

namespace C1.FendaRio.Rdl2008
{
	[C1ClassSerialization(true)]
	public class ChartTitles : NamedCollection
	{
		public ChartTitles(ICollectionOwner owner) : base(owner)
		{
		}

		internal bool ShouldSerialize()
		{
			return Count > 0;
		}

		internal void AddScriptHostOwners(List<IScriptHostOwner> owners)
		{
			// Each item is cast to ChartTitle, the type GetItemType reports, and an item of any
			// other type throws InvalidCastException.
			foreach (ChartTitle title in this)
			{
				owners.Add(title);
			}
		}

		protected internal override Type GetItemType()
		{
			return typeof(ChartTitle);
		}

		public ChartTitle this[int index]
		{
			get { return (ChartTitle)GetByIndex(index); }
			set { SetByIndex(index, value); }
		}
	}
}
