// The outline children of a task, written from its callers (no part declares it): an ordered list of rows
// that tells its owner (event aaa) when a child is added, removed or replaced.
using System;
using System.Collections.ObjectModel;

namespace C1.Win.RenvaLin
{
	internal class ChildCollection : Collection<BaseTask>
	{
		internal event EventHandler aaa;

		void Changed()
		{
			if (aaa != null)
				aaa(this, EventArgs.Empty);
		}

		protected override void InsertItem(int index, BaseTask item) { base.InsertItem(index, item); Changed(); }
		protected override void RemoveItem(int index) { base.RemoveItem(index); Changed(); }
		protected override void SetItem(int index, BaseTask item) { base.SetItem(index, item); Changed(); }
		protected override void ClearItems() { base.ClearItems(); Changed(); }
	}
}
