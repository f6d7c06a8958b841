// Written from its callers: the older ribbon's record of the quick access toolbar entries selected on a design
// surface (QatTracker) and the host contract through which its item designers reach it (RibbonQatHost), which
// stood in no part. The item designers take an entry off the record before they remove it from the toolbar.
using System.Collections.Generic;

namespace C1.Win.C1Ribbon
{
	/// <summary>The control that shows a quick access toolbar at design time.</summary>
	internal interface RibbonQatHost
	{
		/// <summary>The record of the toolbar's selected entries, or null.</summary>
		QatTracker GetQatTracker();
	}

	/// <summary>The quick access toolbar entries selected on a design surface.</summary>
	internal class QatTracker
	{
		private readonly List<RibbonItem> _selected = new List<RibbonItem>();

		/// <summary>The selected entries.</summary>
		internal IList<RibbonItem> Selected
		{
			get { return _selected; }
		}

		/// <summary>Notes an entry as selected.</summary>
		internal void Add(RibbonItem item)
		{
			if (!_selected.Contains(item))
				_selected.Add(item);
		}

		/// <summary>Takes an entry off the record (it is about to leave the toolbar).</summary>
		internal void Remove(RibbonItem item)
		{
			_selected.Remove(item);
		}
	}
}
