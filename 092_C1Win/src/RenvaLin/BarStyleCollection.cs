/*
 * A bindable list of BarStyle items that keeps each item's view in step with the collection's own
 * view, and can save and load itself as XML. Inserting or replacing an item hands it the current
 * view, but only when one is set. Replacing, removing or clearing gives the old items a null view.
 * Setting View pushes the new value to every item already held.
 */
namespace C1.Win.RenvaLin
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Xml;
	using System.Collections;

	[ListBindable(false)]
	public class BarStyleCollection : BindingList<BarStyle>
	{
		public BarStyleCollection()
		{
		}

		internal void WriteBarStyles(XmlWriter writer, string name)
		{
			// An empty collection writes nothing, not even the wrapping element.
			if (this.Count == 0)
				return;

			writer.WriteStartElement(name);	

			foreach (BarStyle s in this.Items)
				s.Save(writer, "barStyle");

			writer.WriteEndElement();	
		}

		internal void ReadBarStyles(XmlNode node)
		{
			// Existing styles are disposed first. Only element children named barStyle become
			// items; any other nodes are skipped.
			this.ClearAndDispose();

			foreach (XmlNode n in node.ChildNodes)
			{
				if (n.NodeType == XmlNodeType.Element && n.Name == "barStyle")
				{
					BarStyle s = new BarStyle();
					s.Load(n);
					this.Add(s);
				}
			}
		}

		public BarStyle Search(BarType barType)
		{
			// Returns the first match in list order, or null when none matches.
			IList<BarStyle> items = this.Items;

			for (int i = 0; i < items.Count; ++i)
				if (items[i].BarType == barType)
					return items[i];
			
			return null;
		}

		public int IndexOf(BarType barType)
		{
			IList<BarStyle> items = this.Items;

			for (int i = 0; i < items.Count; ++i)
				if (items[i].BarType == barType)
					return i;
			
			return -1;
		}

		public void ClearAndDispose()
		{
			if (this.Count == 0)
				return;

			// Items are copied out before Clear, so they can still be disposed after Clear has
			// detached them.
			BarStyle[] items = new BarStyle[this.Count];
			this.Items.CopyTo(items, 0);
			this.Clear();

			for (int i = 0; i < items.Length; ++i)
				items[i].Dispose();
		}

		protected override void InsertItem(int index, BarStyle newItem)
		{
			if (view != null)
				Attach(newItem);
			
			base.InsertItem(index, newItem);
		}

		protected override void SetItem(int index, BarStyle newItem)
		{
			BarStyle i = this.Items[index];

			if (i != newItem)
			{
				if (view != null)
					Attach(newItem);

				// The new item is attached before it enters the list, and the old one is detached
				// only after it leaves.
				base.SetItem(index, newItem);
				Detach(i);
			}
		}

		protected override void RemoveItem(int index)
		{
			BarStyle i = this.Items[index];
			base.RemoveItem(index);
			Detach(i);
		}

		protected override void ClearItems()
		{
			// The copy keeps the removed items reachable so that each one can be detached after
			// the base clear.
			BarStyle[] items = new BarStyle[this.Count];
			this.Items.CopyTo(items, 0);
			base.ClearItems();

			for (int i = 0; i < items.Length; ++i)
				Detach(items[i]);
		}

		internal RenvaLin View
		{
			get { return view; }
			set
			{
				view = value;
				IList<BarStyle> items = this.Items;

				for (int i = 0; i < items.Count; ++i)
					items[i].SetView(value);
			}
		}

		private void Detach(BarStyle item)
		{
			item.SetView(null);
		}

		private void Attach(BarStyle item)
		{
			item.SetView(view);
		}

		private RenvaLin view;
	}
}
