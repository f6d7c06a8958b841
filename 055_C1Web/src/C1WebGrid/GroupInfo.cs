using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Util;
using C1.Web.C1WebGrid.Design;

namespace C1.Web.C1WebGrid
{
	/// <summary>
	/// <see cref="GroupInfo"/> class describes how to group items in our grid.
	/// </summary>
	public class GroupInfo : IStateManager
	{
		#region Fields

		C1Column		_col;
		StateBag		_bag;
		TableItemStyle	_headerStyle;
		TableItemStyle	_footerStyle;

		#endregion

		#region Constructors

		/// <summary>
		/// Create a new instance of the <see cref="GroupInfo"/>.
		/// </summary>
		public GroupInfo()
		{
			// View-state tracking starts in the constructor, so every value set after construction
			// is saved, including values set from markup.
			_bag				= new StateBag();
			_headerStyle		= new TableItemStyle();
			_footerStyle		= new TableItemStyle();

			((IStateManager)this).TrackViewState();
		}

		#endregion
		
		#region Implementation IStateManager

		bool IStateManager.IsTrackingViewState
		{
			get { return ((IStateManager)_bag).IsTrackingViewState; }
		}

		void IStateManager.TrackViewState()
		{
			((IStateManager)_bag).TrackViewState();
			((IStateManager)_headerStyle).TrackViewState();
			((IStateManager)_footerStyle).TrackViewState();
		}

		/// <summary>
		/// The three states are saved in a fixed order: bag, header style, footer style.
		/// LoadViewState reads them back by index, so that order must not change.
		/// </summary>
		object IStateManager.SaveViewState()
		{
			object first	= ((IStateManager)_bag).SaveViewState();
			object second	= ((IStateManager)_headerStyle).SaveViewState();
			object third	= ((IStateManager)_footerStyle).SaveViewState();
		
			object[] arr	= new object[] {first, second, third};

			return arr;
		}

		void IStateManager.LoadViewState(object val)
		{
			object [] arr = (object[])val;
		
			// A null slot means that part had no changes, so that part is left untouched.
			if (arr[0] != null)
				((IStateManager)_bag).LoadViewState(arr[0]);
			
			if (arr[1] != null) 
				((IStateManager)_headerStyle).LoadViewState(arr[1]);
			
			if (arr[2] != null) 
				((IStateManager)_footerStyle).LoadViewState(arr[2]);
		}

		#endregion

		/// <summary>
		/// Round-trips the other group's view state, so only tracked changes are copied and values
		/// still at their defaults are not.
		/// </summary>
		internal void CopyViewStateFrom(GroupInfo g)
		{
			object state = ((IStateManager)g).SaveViewState();

			((IStateManager)this).LoadViewState(state);
		}

		#region Internal properties

		internal C1Column OwnerColumn
		{
			get { return _col; }
			set { _col = value; }
		}

		/// <summary>
		/// Created on first access and stored in the bag. Entries are read back by integer key i
		/// from 0 to Count-1, each as an ArrayList.
		/// </summary>
		internal Hashtable ExpandInfo
		{
			get
			{
				object d = _bag["ExpandInfo"];
				
				if (d == null) 
				{
					d = new Hashtable();
					_bag["ExpandInfo"] = d;
				}
				return (Hashtable)d;
			}
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Gets or sets where the group rows are placed relative to the data rows.
		/// </summary>
		[DefaultValue(GroupPositionEnum.None)]
		public GroupPositionEnum Position
		{
			get
			{
				object result = _bag["Position"];
				if (result == null)
					return GroupPositionEnum.None;
				return (GroupPositionEnum)result;
			}

			set 
			{
				_bag["Position"] = (object)value;
			}
		}

		/// <summary>
		/// The outline mode gets or sets a value indicating how to show children
		/// row when group row is creating. 
		/// </summary>
		[DefaultValue(OutlineModeEnum.StartExpanded)]
		public OutlineModeEnum OutlineMode
		{
			get
			{
				object result = _bag["OutlineMode"];
				if (result == null)
					return OutlineModeEnum.StartExpanded;
				return (OutlineModeEnum)result;
			}

			set 
			{
				object temp = _bag["OutlineMode"];
				// The value is written only when it differs, so setting the current value does not
				// mark the bag entry dirty.
				if (temp == null || (OutlineModeEnum)temp != value)
					_bag["OutlineMode"] = (object)value;
			}
		}

		/// <summary>
		///  Gets or sets the path to the image displayed when a group row isn't expanded.
		/// </summary>
		[DefaultValue("/c1webgrid_client/v1_13/plus.gif")]
		[Editor(typeof(C1UrlImageEditor), typeof(UITypeEditor))] 
		public string ImageCollapsed
		{
			get
			{
				object result = _bag["ImageCollapsed"];
				if (result == null)
					return "/c1webgrid_client/v1_13/plus.gif";
				return (string)result;
			}

			set 
			{
				_bag["ImageCollapsed"] = (object)value;
			}
		}
	
		/// <summary>
		///  Gets or sets the path to the image displayed when a group row is expanded.
		/// </summary>
		[DefaultValue("/c1webgrid_client/v1_13/minus.gif")]
		[Editor(typeof(C1UrlImageEditor), typeof(UITypeEditor))] 
		public string ImageExpanded
		{
			get
			{
				object result = _bag["ImageExpanded"];
				if (result == null)
					return "/c1webgrid_client/v1_13/minus.gif";
				return (string)result;
			}

			set 
			{
				_bag["ImageExpanded"] = (object)value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether if group must have single row
		/// or several, one by each item grouping.
		/// </summary>
		[DefaultValue(true)]
		public bool GroupSingleRow
		{
			get
			{
				object result = _bag["GroupSingleRow"];
				if (result == null)
					return true;
				return (bool)result;
			}

			set 
			{
				_bag["GroupSingleRow"] = (object)value;
			}
		}

		/// <summary>
		/// Gets or sets the custom headers text to display in the grouping rows.
		/// </summary>
		[DefaultValue("")]
		[TypeConverter(typeof(GroupTextConverter))]
		public string HeaderText
		{
			get
			{
				object result = _bag["HeaderText"];
				if (result == null)
					return string.Empty;
				return (string)result;
			}

			set 
			{
				_bag["HeaderText"] = (object)value;
			}
		}
        
		/// <summary> 
		/// Gets or sets the custom footer text to display in the grouping rows.
		/// </summary>
		[DefaultValue("")]
		[TypeConverter(typeof(GroupTextConverter))]
		public string FooterText
		{
			get
			{
				object result = _bag["FooterText"];
				if (result == null)
					return string.Empty;
				return (string)result;
			}

			set 
			{
				_bag["FooterText"] = (object)value;
			}
		}
		/// <summary>
		/// Gets a <see cref="TableItemStyle"/> object that allows you to specify how cells in
		/// the <see cref="C1WebGrid.C1WebGrid"/> column header will look.
		/// </summary>
		[NotifyParentProperty(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		PersistenceMode(PersistenceMode.InnerProperty)] 
		public virtual TableItemStyle HeaderStyle 
		{ 
			get
			{
				// Both styles are set in the constructor. This lazy path only runs if a style
				// becomes null, and it then restarts tracking to match the owner.
				if (_headerStyle == null)
				{
					_headerStyle = new TableItemStyle();
					if (((IStateManager)this).IsTrackingViewState)
					{
						((IStateManager)_headerStyle).TrackViewState();
					}
				}
				return _headerStyle; 
			} 
		}
		
		/// <summary>
		/// Gets a <see cref="TableItemStyle"/> object that allows you to specify how cells in
		/// the <see cref="C1WebGrid.C1WebGrid"/> column footer will look.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		NotifyParentProperty(true),
		PersistenceMode(PersistenceMode.InnerProperty)]
		public virtual TableItemStyle FooterStyle 
		{ 
			get
			{
				if (_footerStyle == null)
				{
					_footerStyle = new TableItemStyle();
					if (((IStateManager)this).IsTrackingViewState) 
					{
						((IStateManager)_footerStyle).TrackViewState();
					}
				}
				return _footerStyle; 
			} 
		}

		#endregion
		
		#region Miscellaneous methods

		/// <summary>
		/// Gets a <see cref="string"/> that represents the <see cref="GroupInfo"/>.
		/// </summary>
		public override string ToString()
		{
			return Position.ToString();
		}
        
		/// <summary>
		/// Group values are compared by concatenating their ToString forms, so different lists can
		/// collide. For example, ["1","23"] and ["12","3"] both give "123".
		/// </summary>
		internal bool TryFindMatchingGroup(ArrayList al, out int itemListIdx)
		{
			if (al != null)
			{
				string condition = "";

				for (int k=0; k< al.Count; k++)
				{
					condition += al[k].ToString();
				}

				for (int i=0; i < ExpandInfo.Count; i++)
				{
					string hashCondition = "";
					itemListIdx = i;
					for (int j=0; j < ((ArrayList)ExpandInfo[i]).Count; j++)
					{
						hashCondition += ((ArrayList)ExpandInfo[i])[j].ToString();
					}

					if (condition == hashCondition)
					{
						return true;
					}
				}
			}
			// itemListIdx is 0 when nothing matches, so callers must check the return value first.
			itemListIdx = 0;
			return false; 
		}

		#endregion
    }
}
