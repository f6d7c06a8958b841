using System;
using System.Windows.Forms;
using System.Xml.Serialization;
using C1.Win.C1DynamicHelp;
using C1.Win.C1DynamicHelp.Const;

namespace C1.Win.C1DynamicHelp
{
	/// <summary>
	/// Allows to assign and show <see cref="Url"/> for the exact <see cref="UIElement"/>.
	/// </summary>
	public class MapItem
	{	
		#region Fields

		private MapItemType _itemType;
		private object _control;
		private bool _assigned;
		private string _url;
		private HelpTopic _helpTopic;
		private bool _showDefaultTopicFirst = false;
		private bool _isTopLevelControl = false;
		private HelpTopicTrigger _showTopicOnEvents;
		private HelpTopicTrigger _subscribedOnEvents;
		private bool _useDefaultTrigger = true;
		#endregion

		#region Ctors

		/// <summary>
		/// Creates the new instance of P:C1Win.C1DynamicHelp.MapItem.
		/// </summary>
		public MapItem()
		{
		}

		#endregion

		#region Methods

		private void RaiseChangeEvent()
		{
			if (Changed != null)
				Changed(this, EventArgs.Empty);
		}
		#endregion

		#region Events

		internal event EventHandler Changed;

		#endregion

		#region Internal properties

		internal bool IsTopLevelControl
		{
			get { return _isTopLevelControl; }
			set { _isTopLevelControl = value; }
		}

		internal HelpTopicTrigger SubscribedOnEvents
		{
			// Tracks events already hooked, which may differ from the requested HelpTopicTrigger.
			get { return _subscribedOnEvents; }
			set { _subscribedOnEvents = value; }
		}

		internal bool Assigned
		{
			get { return _assigned; }
			set { _assigned = value; }
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets events on which the help should be shown on
		/// hover or focus. See H:C1.Win.C1DynamicHelp.HelpTopicTrigger for possible values.
		/// </summary>
		public HelpTopicTrigger HelpTopicTrigger
		{
			get { return _showTopicOnEvents; }
			set
			{
				// Changed is raised on every set, even when the value is the same.
				_showTopicOnEvents = value;
				RaiseChangeEvent();
			}
		}

		/// <summary>
		/// Gets or sets object which is associated with this <see cref="MapItem"/> class.
		/// </summary>
		public object UIElement
		{
			get
			{
				return _control;
			}
			set
			{
				// The element can be set once. Setting it again to the same object is allowed, and
				// null clears it so that another element can be set later.
				if(_control == null || value == null)
					_control = value;
				else if(_control != value)
					throw new NotSupportedException(Strings.PropertyCanBeAssignedOnce);
			}
		}

		/// <summary>
		/// Gets or sets path to the help file which should be shown for exact control.
		/// </summary>
		public string Url
		{
			get { return _url; }
			set
			{
				_url = value;
				RaiseChangeEvent();
			}
		}

		/// <summary>
		/// Gets or sets the boolean value which defines whether should be default topic opened 
		/// instead of topic specified in topic map.
		/// </summary>
		public bool ShowDefaultTopicFirst
		{
			get { return _showDefaultTopicFirst; }
			set
			{
				_showDefaultTopicFirst = value;
				RaiseChangeEvent();
			}
		}

		/// <summary>
		/// Gets or sets a value which defines whether <see cref="HelpTopicTrigger"/> property should be taken
		/// from the specified dynamic/static topic map or from the default value of the topic map.
		/// </summary>
		public bool UseDefaultTrigger
		{
			get { return _useDefaultTrigger; }
			set
			{
				_useDefaultTrigger = value;
				RaiseChangeEvent();
			}
		}

		/// <summary>
		/// Static or dynamic origin of the entry. Setting it does not raise Changed.
		/// </summary>
		public MapItemType ItemType
		{
			get { return _itemType; }
			set { _itemType = value; }
		}

		public HelpTopic HelpTopic
		{
			get { return _helpTopic; }
			// Set only by this assembly; the setter raises no Changed event.
			internal set { _helpTopic = value; }
		}

		#endregion

		#region Object overrides

		/// <summary>
		/// Returns string representation of the <see cref="MapItem"/>.
		/// </summary>
		/// <returns>String representation.</returns>
		public override string ToString()
		{
			// Null when no Url has been set.
			return _url;
		}

		#endregion
	}
}
