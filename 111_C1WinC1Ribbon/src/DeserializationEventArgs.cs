namespace C1.Win.C1Ribbon
{
	#region Item Events

	/// <summary>
	/// Defines the arguments used when a control host is created from an XML node.
	/// </summary>
	public class ControlHostFromXmlNodeEventArgs : System.EventArgs
	{
		private System.Xml.XmlNode _node;
		/// <summary>
		/// Starts as null; the constructor never sets it, so it stays null unless a handler assigns
		/// ControlHost.
		/// </summary>
		private RibbonControlHost _host;
		/// <summary>
		/// Initializes a new instance of the <see cref="ControlHostFromXmlNodeEventArgs"/> class.
		/// </summary>
		/// <param name="node">The XML node.</param>
		public ControlHostFromXmlNodeEventArgs(System.Xml.XmlNode node)
		{
			// The node is kept as passed, not copied, so handlers see and can change the same
			// instance the caller holds.
			_node = node;
		}
		/// <summary>
		/// Gets the name of the XML node.
		/// </summary>
		public string NodeName 
		{
			get
			{
				// The constructor stores the node without a null check, so a null node surfaces
				// here as a NullReferenceException rather than at construction.
				return _node.Name;
			}
		}
		/// <summary>
		/// Gets the XML node.
		/// </summary>
		public System.Xml.XmlNode XmlNode
		{
			get
			{
				return _node;
			}
		}
		/// <summary>
		/// Gets or sets the new control host.
		/// </summary>
		public RibbonControlHost ControlHost
		{
			get
			{
				return _host;
			}
			// Settable so that a handler can supply the control host to be used for this node;
			// nothing here validates the value.
			set
			{
				_host = value;
			}
		}
	}

	/// <summary>
	/// Defines the arguments used by <see cref="C1Ribbon.ItemDeserialized"/> event.
	/// </summary>
	public class ItemDeserializedEventArgs : System.EventArgs
	{
		/// <summary>
		/// Set only by the constructor and exposed read-only, so handlers can inspect and alter the
		/// item but not replace it.
		/// </summary>
		private RibbonItem _item;

		/// <summary>
		/// Initializes a new instance of the <see cref="ItemDeserializedEventArgs"/> class.
		/// </summary>
		/// <param name="item">The item.</param>
		public ItemDeserializedEventArgs(RibbonItem item)
		{
			_item = item;
		}

		/// <summary>
		/// Gets the item.
		/// </summary>
		public RibbonItem Item
		{
			get
			{
				return _item;
			}
		}
	}
	#endregion

	/// <summary>
	/// Defines the arguments used by <see cref="C1Ribbon.GroupDeserialized"/> event.
	/// </summary>
	public class GroupDeserializedEventArgs : System.EventArgs
	{
		/// <summary>
		/// As with the item arguments, the group is fixed at construction and exposed without a
		/// setter.
		/// </summary>
		private RibbonGroup _group;

		/// <summary>
		/// Initializes a new instance of the <see cref="GroupDeserializedEventArgs"/> class.
		/// </summary>
		/// <param name="group">The group.</param>
		public GroupDeserializedEventArgs(RibbonGroup group)
		{
			_group = group;
		}

		/// <summary>
		/// Gets the group.
		/// </summary>
		public RibbonGroup Group
		{
			get
			{
				return _group;
			}
		}
	}

	/// <summary>
	/// Defines the arguments used by <see cref="C1Ribbon.TabDeserialized"/> event.
	/// </summary>
	public class TabDeserializedEventArgs : System.EventArgs
	{
		private RibbonTab _tab;

		/// <summary>
		/// Initializes a new instance of the <see cref="TabDeserializedEventArgs"/> class.
		/// </summary>
		/// <param name="tab">The tab.</param>
		public TabDeserializedEventArgs(RibbonTab tab)
		{
			_tab = tab;
		}

		/// <summary>
		/// Gets the tab.
		/// </summary>
		public RibbonTab Tab
		{
			get
			{
				return _tab;
			}
		}
	}

	/// <summary>
	/// Defines the arguments used by <see cref="C1Ribbon.TabGroupDeserialized"/> event.
	/// </summary>
	public class TabGroupDeserializedEventArgs : System.EventArgs
	{
		private RibbonContextualTabGroup _tabGroup;

		/// <summary>
		/// Initializes a new instance of the <see cref="TabGroupDeserializedEventArgs"/> class.
		/// </summary>
		/// <param name="tabGroup">The tab group.</param>
		public TabGroupDeserializedEventArgs(RibbonContextualTabGroup tabGroup)
		{
			_tabGroup = tabGroup;
		}

		/// <summary>
		/// Gets the tab group.
		/// </summary>
		public RibbonContextualTabGroup TabGroup
		{
			get
			{
				return _tabGroup;
			}
		}
	}
}
