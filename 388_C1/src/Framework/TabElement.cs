using System.Windows.Forms;

namespace C1.Framework
{
	// Container element to show tabs and content.
	internal class TabElement : DockPanel
	{
		#region constructor

		public TabElement(Style style)
			: base(style)
		{
			// tab area:
			var tabstrip = new RowPanel();
			// The tab strip is docked at the top as child 0, and the content area fills the rest
			// as child 1. TabArea and ContentArea read these indexes.
			AddChild(tabstrip, DockStyle.Top);

			// content area:
			var tabcontent = new RowPanel();
			Children.Add(tabcontent);
		}

		public TabElement()
			: this(null)
		{
		}
		#endregion

		#region object model

		public RowPanel TabArea
		{
			get { return Children[0] as RowPanel; }
		}

		public RowPanel ContentArea
		{
			get { return Children[1] as RowPanel; }
		}

		public TabPageElement SelectedTab
		{
			get
			{
				// The selected tab is the first checked tab page. If none is checked, the result
				// is null.
				foreach (var element in TabArea.Children)
				{
					var tab = element as TabPageElement;
					if (tab != null && tab.Checked)
					{
						return tab;
					}
				}

				return null;
			}
			set
			{	// must be part of this tab.
				// Assigning null does nothing: no tab is unchecked.
				if (value != null)
				{
					if (!TabArea.Children.Contains(value))
					{	// tab not in child collection!
						// Only pages in TabArea can be selected.
						throw new System.ArgumentException("Element is not a member of the TabArea.Children collection");
					}

					// okay.
					// check the tab and let check callback update the visible tab.
					value.Checked = true;		// OnCheckedChanged
				}
			}
		}

		public ElementList TabPages
		{
			get { return TabArea.Children; }
		}

		public void Clear()
		{
			// TabPages is the same list as TabArea.Children. Neither call clears the content area.
			TabArea.Children.Clear();
			TabPages.Clear();
		}

		public TabPageElement GetParentTab(Element childElement)
		{
			// This returns the first tab whose content contains the element.
			foreach (var element in TabArea.Children)
			{
				var tab = element as TabPageElement;
				if (tab != null && childElement.IsChildOf(tab.Content))
				{
					return tab;
				}
			}

			return null;
		}
		#endregion

		#region implementation

		/// <summary>
		/// Page content is added to the content area if it is missing, but it is never removed.
		/// Only the selected tab's content is left visible.
		/// </summary>
		internal void UpdateContentArea()
		{
			var contentArea = ContentArea.Children;

			// build the content collection from the tab page collection.
			foreach (var element in TabArea.Children)
			{
				var tab = element as TabPageElement;
				if (tab == null || tab.Content == null)
					continue;

				// if the element in the tab area doesn't exist then we need to add it.
				if (!contentArea.Contains(tab.Content))
				{
					contentArea.Add(tab.Content);
				}
			}

			// make visible the selected tab's content.
			var selTab = SelectedTab;
			foreach (var element in contentArea)
			{
				element.Visible = selTab != null && element == selTab.Content;
			}
		}

		protected virtual void OnSelectedTabChanged()
		{
		}
		#endregion
	}
}
