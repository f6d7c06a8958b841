using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using C1.Util;
using C1.Web.UI.Interfaces;
using System.Collections;

namespace C1.Web.UI.Controls.C1GridView
{
	/// <summary>
	/// GroupInfo object holds group information for database field.
	/// </summary>
	public class GroupInfo : ViewStateClass, IJsonEmptiable, IJsonRestore, IOwnerable, ICreateable
	{
		#region fields
		private const string DEF_COLLAPSEDIMAGEURL = "";
		private const string DEF_EXPANDEDIMAGEURL = "";
		private const string DEF_FOOTERTEXT = "";
		private const bool DEF_GROUPSINGLEROW = true;
		private const string DEF_HEADERTEXT = "";
		private const GroupPosition DEF_POSITION = GroupPosition.None;
		private const OutlineMode DEF_OUTLINEMODE = OutlineMode.StartExpanded;
		
		private C1Field _owner;
		private GroupPosition _position;
		private Dictionary<string,GroupRange> _expandInfo;

		internal TableItemStyle _hdrStyle;
		internal TableItemStyle _ftrStyle;
		#endregion

		#region props
		/// <summary>
		/// Contains group level starting from 0 for the top of grouping hierarchy to Count-1.
		/// </summary>
		internal int Level
		{
			get { return _level; }
			set { _level = value; }
		}
		/// <summary>
		/// -1 means no level is assigned. InnerState writes Level only when it is 0 or more.
		/// </summary>
		private int _level = -1;

		/// <summary>
		/// Contains group type position. None by default.
		/// </summary>
		[DefaultValue(GroupPosition.None)]
		[Json(true, true, GroupPosition.None)]
		public GroupPosition Position
		{
			get { return _position; }
			set { _position = value; }
		}

		/// <summary>
		/// Controls initial state for group, when grid is first loaded.
		/// StartExpanded mode by default.
		/// </summary>
		[Json(true, true, DEF_OUTLINEMODE)]
		[DefaultValue(DEF_OUTLINEMODE)]
		public OutlineMode OutlineMode
		{
			get { return _outlineMode; }
			set { _outlineMode = value; }
		}
		private OutlineMode _outlineMode = DEF_OUTLINEMODE;

		/// <summary>
		/// Gets or sets the path to an image to display for collapsed group.
		/// </summary>
		[Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[Json(true, true, DEF_COLLAPSEDIMAGEURL)]
		[DefaultValue(DEF_COLLAPSEDIMAGEURL)]
		public string CollapsedImageUrl
		{
			get { return _collapsedImageUrl; }
			set { _collapsedImageUrl = value; }
		}
		private string _collapsedImageUrl = DEF_COLLAPSEDIMAGEURL;

		/// <summary>
		///  Gets or sets the path to an image to display for expanded group.
		/// </summary>
		[Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[Json(true, true, DEF_EXPANDEDIMAGEURL)]
		[DefaultValue(DEF_EXPANDEDIMAGEURL)]
		public string ExpandedImageUrl
		{
			get { return _expandedImageUrl; }
			set { _expandedImageUrl = value; }
		}
		private string _expandedImageUrl = DEF_EXPANDEDIMAGEURL;
		
		/// <summary>
		/// Determines whether to display whole group in one row or in multiple rows.
		/// </summary>
		[Json(true, true, DEF_GROUPSINGLEROW)]
		[DefaultValue(DEF_GROUPSINGLEROW)]
		public bool GroupSingleRow
		{
			get { return _groupSingleRow; }
			set { _groupSingleRow = value; }
		}
		private bool _groupSingleRow = DEF_GROUPSINGLEROW;

		/// <summary>
		/// Text that are displayed in group header.
		/// Could contain up to three placeholders (" {0} "," {1} ", " {2} ")
		/// that are displayed as follows: {0} - group value, {1} - count of records,
		/// {2} - the column footer calculated value.
		/// </summary>
		[TypeConverter("C1.Web.UI.Design.C1GridViewGroupTextConverter, C1.Web.UI.Design.3")]
		[DefaultValue(DEF_HEADERTEXT)]
		[Json(true, true, DEF_HEADERTEXT)]
		public string HeaderText
		{
			get { return _headerText; }
			set { _headerText = value; }
		}
		private string _headerText = DEF_HEADERTEXT;

		/// <summary>
		/// Text that are displayed in group footer.
		/// Could contain up to three placeholders (" {0} "," {1} ", " {2} ")
		/// that are displayed as follows: {0} - group value, {1} - count of records,
		/// {2} - the column footer calculated value.
		/// </summary>
		[Json(true, true, DEF_FOOTERTEXT)]
		[DefaultValue(DEF_FOOTERTEXT)]
		[TypeConverter("C1.Web.UI.Design.C1GridViewGroupTextConverter, C1.Web.UI.Design.3")]
		public string FooterText
		{
			get { return _footerText; }
			set { _footerText = value; }
		}
		private string _footerText = DEF_FOOTERTEXT;

		/// <summary>
		/// Gets the style properties of the group footer.
		/// </summary>
		[NotifyParentProperty(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[Json(false)]
		public virtual TableItemStyle FooterStyle
		{
			get
			{
				if (_ftrStyle == null)
				{
					_ftrStyle = new TableItemStyle();
					// A style created after tracking has started must track too. Otherwise changes
					// made to it in this request would be missing from the saved ViewState.
					if (IsTrackingViewState)
					{
						((IStateManager)_ftrStyle).TrackViewState();
					}
				}
				return _ftrStyle;
			}
		}

		/// <summary>
		/// Gets the style properties of the group header.
		/// </summary>
		[NotifyParentProperty(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[Json(false)]
		public virtual TableItemStyle HeaderStyle
		{
			get
			{
				if (_hdrStyle == null)
				{
					_hdrStyle = new TableItemStyle();
					if (IsTrackingViewState)
					{
						((IStateManager)_hdrStyle).TrackViewState();
					}
				}
				return _hdrStyle;
			}
		}
		#endregion

		#region iface

		/// <summary>
		///  Displays group description, on control page, at design-time.
		/// </summary>
		/// <returns>Group description.</returns>
		public override string ToString()
		{
			// The design-time description shows only Position.
			return Position.ToString();
		}

		#region internals

		// Dictionary holds group info ("group node path" -> K, group range -> V ).
		internal Dictionary<string,GroupRange> ExpandInfo
		{
			get
			{
				if (_expandInfo == null)
				{
					_expandInfo = new Dictionary<string, GroupRange>();
				}
				return _expandInfo;
			}
		}

		// Group owner.
		internal C1Field Owner
		{
			get { return _owner; }
			set { _owner = value; }
		}

		// Copy GroupInfo properties from other in depth.
		internal void CopyFrom(GroupInfo other)
		{
			CollapsedImageUrl = other.CollapsedImageUrl;
			ExpandedImageUrl = other.ExpandedImageUrl;
			// Reset comes first because TableItemStyle.CopyFrom copies only the values set in
			// other. Without it, values unset there would stay from this style.
			FooterStyle.Reset();
			FooterStyle.CopyFrom(other.FooterStyle);
			FooterText = other.FooterText;
			GroupSingleRow = other.GroupSingleRow;
			HeaderStyle.Reset();
			HeaderStyle.CopyFrom(other.HeaderStyle);
			HeaderText = other.HeaderText;
			OutlineMode = other.OutlineMode;
			Position = other.Position;
			ExpandInfo.Clear();
			foreach (KeyValuePair<string, GroupRange> kvp in other.ExpandInfo)
			{
				// Only the expanded flag is copied. The ranges of other are not carried over.
				ExpandInfo.Add(kvp.Key, new GroupRange(kvp.Value.IsExpanded));
			}
		}

		// Exchange _expandInfo in two objects.
		internal void ExchangeExpandInfo(GroupInfo gi)
		{
			// Both sides are copied out before either is cleared, so the swap also works when gi
			// is this object. The GroupRange instances are moved, not copied.
			DictionaryEntry[] dee1 = new DictionaryEntry[ExpandInfo.Count];
			((ICollection)ExpandInfo).CopyTo(dee1, 0);
			DictionaryEntry[] dee2 = new DictionaryEntry[gi.ExpandInfo.Count];
			((ICollection)gi.ExpandInfo).CopyTo(dee2, 0);
			ExpandInfo.Clear();
			for (int i = 0; i < dee2.Length; i++) ExpandInfo.Add((string)dee2[i].Key, (GroupRange)dee2[i].Value);
			gi.ExpandInfo.Clear();
			for (int i = 0; i < dee1.Length; i++) gi.ExpandInfo.Add((string)dee1[i].Key, (GroupRange)dee1[i].Value);
		}
		#endregion

		#endregion

		#region ViewState
		/// <summary>
		/// Loads the group's ViewState.
		/// </summary>
		/// <param name="savedState">Previously saved state.</param>
		protected override void LoadViewState(object savedState)
		{
			if (savedState != null)
			{
				// The slot order must match SaveViewState: First is the base state, Second the
				// footer style, Third the header style.
				Triplet t = (Triplet)savedState;
				if (t.First != null)
					base.LoadViewState(t.First);
				if (t.Second != null)
					((IStateManager)FooterStyle).LoadViewState(t.Second);
				if (t.Third != null)
					((IStateManager)HeaderStyle).LoadViewState(t.Third);
			}
		}

		/// <summary>
		/// Saves the group's ViewState.
		/// </summary>
		/// <returns>Current state.</returns>
		protected override object SaveViewState()
		{
			Triplet t = new Triplet();
			t.First = base.SaveViewState();
			// Styles never read are not created here. Their slots stay null and LoadViewState
			// skips them.
			t.Second = _ftrStyle != null ? ((IStateManager)_ftrStyle).SaveViewState() : null;
			t.Third = _hdrStyle != null ? ((IStateManager)_hdrStyle).SaveViewState() : null;
			// Returns null when nothing changed, so the group adds no entry to ViewState.
			if (t.First == null && t.Second == null && t.Third == null) return null;
			return t;
		}

		/// <summary>
		///  Starts tracking the group's ViewState.
		/// </summary>
		protected override void TrackViewState()
		{
			base.TrackViewState();
			// Only styles that already exist start tracking here. Styles created later start in
			// their getters.
			if (_hdrStyle != null) ((IStateManager)_hdrStyle).TrackViewState();
			if (_ftrStyle != null) ((IStateManager)_ftrStyle).TrackViewState();
		}
		#endregion

		#region IJsonEmptiable Members

		bool IJsonEmptiable.IsEmpty
		{
			// Only Position and OutlineMode decide emptiness. Texts, images and styles are
			// ignored.
			get { return Position == GroupPosition.None && OutlineMode == DEF_OUTLINEMODE; }
		}

		#endregion

		#region IJsonRestore Members

		[Json(true, true, null)]
		[Layout(LayoutType.None)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Hashtable InnerState
		{
			get
			{
				Hashtable hState = new JsonEmptiableHashtable();
				List<int[]> list = new List<int[]>(ExpandInfo.Count);
				foreach (GroupRange gr in ExpandInfo.Values)
				{
					if (gr.Start < 0) continue; // exclude empty group ranges
					// Each group is saved as start, length and expanded flag. For example, a range
					// from 4 to 9 that is expanded becomes {4, 5, 1}.
					list.Add(new int[] { gr.Start, (gr.End - gr.Start), gr.IsExpanded ? 1 : 0 });
				}
				if (list.Count > 0) hState["Groups"] = list;
				if (_level >= 0) hState["Level"] = _level;
				return hState;
			}
		}

		void IJsonRestore.RestoreStateFromJson(object state)
		{
			Hashtable hState = (Hashtable)state;
			if (hState != null)
			{
				object val = hState["InnerState"];
				if (val != null)
				{
					Hashtable subState = (Hashtable)val;
					// _level is set before the loop because makeID uses it to build each path. A
					// missing Level restores -1.
					_level = (val = subState["Level"]) != null ? (int)val : -1;
					ArrayList groups = (ArrayList)subState["Groups"];
					if (groups != null)
					{
						for (int i = 0; i < groups.Count; i++)
						{
							ArrayList item = (ArrayList)groups[i];
							// Keys are rebuilt from the list position and _level, not from the
							// saved start. Only the expanded flag is restored into the new
							// GroupRange. Add throws if the path is already present, because
							// ExpandInfo is not cleared first.
							string path = C1GridViewRow.makeID(i, C1GridViewRowType.GroupHeader, _level);
							ExpandInfo.Add(path, new GroupRange((int)item[2] == 1));
						}
					}

				}
			}

			// A null state resets only the plain properties. ExpandInfo, Level and the styles keep
			// their values.
			if (hState == null)
			{
				_collapsedImageUrl = DEF_COLLAPSEDIMAGEURL;
				_expandedImageUrl = DEF_EXPANDEDIMAGEURL;
				_footerText = DEF_FOOTERTEXT;
				_groupSingleRow = DEF_GROUPSINGLEROW;
				_headerText = DEF_HEADERTEXT;
				_outlineMode = DEF_OUTLINEMODE;
				_position = DEF_POSITION;
				return;
			}

			object val2;
			val2 = hState["Position"];
			// A missing key falls back to the default value of that property.
			_position = (GroupPosition)(val2 != null ? (GroupPosition)val2 : DEF_POSITION);

			val2 = hState["OutlineMode"];
			_outlineMode = (OutlineMode)(val2 != null ? (OutlineMode)val2 : DEF_OUTLINEMODE);

			val2 = hState["CollapsedImageUrl"];
			_collapsedImageUrl = val2 != null ? (string)val2 : DEF_COLLAPSEDIMAGEURL;

			val2 = hState["ExpandedImageUrl"];
			_expandedImageUrl = val2 != null ? (string)val2 : DEF_EXPANDEDIMAGEURL;

			val2 = hState["GroupSingleRow"];
			_groupSingleRow = val2 != null ? (bool)val2 : DEF_GROUPSINGLEROW;

			val2 = hState["HeaderText"];
			_headerText = val2 != null ? (string)val2 : DEF_HEADERTEXT;

			val2 = hState["FooterText"];
			_footerText = val2 != null ? (string)val2 : DEF_FOOTERTEXT;
		}

		#endregion

		#region IOwnerable Members

		IOwnerable IOwnerable.Owner
		{
			get { return Owner; }
			set { Owner = (C1Field)value; }
		}

		#endregion

		#region ICreatable Members

		object ICreateable.CreateInstance()
		{
			// New instances cannot be created through this interface. Only copying is supported.
			throw new NotSupportedException();
		}

		void ICreateable.CopyFrom(object other)
		{
			CopyFrom((GroupInfo)other);
		}

		#endregion
	}
}
