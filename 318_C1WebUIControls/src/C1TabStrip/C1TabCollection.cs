/*
 * Keeps an ordered list of C1Tab objects that belong to one owner, and hands that owner to each
 * tab added through Add, AddRange or Insert. The lookups scan in list order and return the first
 * match, or null.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Hosting;
using System.Web.UI;
using System.Web.UI.Design;


namespace C1.Web.UI.Controls.C1TabStrip
{
	#region ** C1TabCollection

    public class C1TabCollection : CollectionBase
	{
		private ITabOwner _owner;

		internal C1TabCollection(ITabOwner owner)
		{
			_owner = owner;
		}

		public void Add(C1Tab tab)
		{
			// Appending goes through Insert, so the tab also gets its owner.
			Insert(List.Count, tab);
		}

		public void AddRange(C1Tab[] tabs)
		{
			// A null array adds nothing.
			if (tabs != null)
			{
				foreach (C1Tab tab in tabs)
				{
					Add(tab);
				}
			}
		}

		public void Insert(int index, C1Tab tab)
		{
			List.Insert(index, tab);
			// The owner is set only after List.Insert succeeds, so an index that is out of range
			// leaves the tab without an owner.
			tab.SetOwner(_owner);
		}

		public void Remove(C1Tab tab)
		{
			List.Remove(tab);
		}

		public int IndexOf(C1Tab tab)
		{
			return List.IndexOf(tab);
		}

		public C1Tab this[int index]
		{
			get
			{
				return (C1Tab)List[index];
			}
			set
			{
				List[index] = value;
			}
		}

		internal C1Tab FindTabByNavigateUrl(string url, Page page)
		{
			// When several tabs match, the earliest one wins.
			foreach (C1Tab tab in this)
			{
				if (tab.IsNavigateUrl(url, page))
				{
					return tab;
				}
			}
			return null;
		}
    
		public C1Tab FindTabByText(string text)
		{
			foreach (C1Tab tab in this)
			{
				// The == operator on strings compares case-sensitively and ordinally.
				if (tab.Text == text)
				{
					return tab;
				}
			}
			return null;
		}

		public C1Tab FindTabByValue(string value)
		{
			foreach (C1Tab tab in this)
			{
				if (tab.Value == value)
				{
					return tab;
				}
			}
			return null;
		}

	}

	#endregion ** C1TabCollection
}
