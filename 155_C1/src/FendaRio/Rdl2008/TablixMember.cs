/*
 * Models one member of a tablix row or column hierarchy: a node holding a group, sort expressions,
 * a header cell, nested child members, custom properties, visibility and paging and data-output
 * flags. Members form a tree. A Tablix owns a TablixHierarchy, the hierarchy holds a TablixMembers
 * collection, and each TablixMember holds another TablixMembers. Each member's _owner, set through
 * IOwnedCollectionItem.Owner, points back to its collection, and that collection's Owner is either
 * the hierarchy or the parent member. Parent, Hierarchy, Tablix and Report walk up these links and
 * return null as soon as one is missing. Recursive methods walk down the tree to visit header
 * report items, add them to or remove them from the report, and collect script host owners.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Serialization;
using C1.FenleVel;
using C1.FenleVel.Serialization;
using SmartAssembly.Attributes;

namespace C1.FendaRio.Rdl2008
{
	// This class describes a specific Tablix member.
	// It can be used to specify a grouping for a dynamically sized Tablix,
	// or it can be used to specify individual columns or rows as in a statically
	// sized Tablix.

	[C1ClassSerialization(true)]
	public class TablixMember : IOwnedCollectionItem, ICollectionOwner, IDataObject
	{
		/// <summary>
		/// These defaults feed the DefaultValue attributes on the matching fields below.
		/// </summary>
		private const KeepWithGroup		c_DefKeepWithGroup = KeepWithGroup.None;
		private const DataElementOutput c_DefDataElementOutput = DataElementOutput.Auto;

		private const bool c_DefFixedData = false;
		private const bool c_DefHideIfNoRows = false;
		private const bool c_DefRepeatOnNewPage = false;
		private const bool c_DefKeepTogether = false;

		/// <summary>
		/// The collection that contains this member; it stays null until the collection assigns it
		/// through IOwnedCollectionItem.Owner.
		/// </summary>
		[C1ParentReference]
		private TablixMembers	_owner;

		[XmlElement("Group")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		private Group			_group;
		[XmlElement("SortExpressions")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		private SortExpressions	_sortExpressions;
		[XmlElement("TablixHeader")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		private TablixHeader	_header;
		[XmlElement("TablixMembers")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		private TablixMembers	_members;
		private CustomProperties _customProperties;

		[XmlElement("CustomProperties")]                                        // <R2008_v14>
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		private CustomPropertiesData SerializeCustomProperties
		{
			// Converts to and from a separate data form, so the live object is never replaced on
			// load, only refilled.
			get { return _customProperties.GetSerializeData(); }
			set { _customProperties.SetSerializeData(value); }
		}

		[Obfuscation(Exclude = true), DoNotObfuscate]
		private bool ShouldSerializeCustomProperties()
		{
			// Defers to the custom properties' own test of whether there is anything to write.
			return _customProperties.ShouldSerialize();
		}                                                                       // </R2008_v14>

		[XmlElement("FixedData")]
		[System.ComponentModel.DefaultValue(c_DefFixedData)]
		private bool			_fixedData;
		[XmlElement("Visibility")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		private Visibility		_visibility;

		[Obfuscation(Exclude = true), DoNotObfuscate]
		private bool ShouldSerializeVisibility()
		{
			return _visibility.ShouldSerialize();
		}                                                                       // </R2008_v13>

		[XmlElement("HideIfNoRows")]
		[System.ComponentModel.DefaultValue(c_DefHideIfNoRows)]
		private bool			_hideIfNoRows;
		[XmlElement("KeepWithGroup")]
		[System.ComponentModel.DefaultValue(c_DefKeepWithGroup)]
		private KeepWithGroup	_keepWithGroup;
		[XmlElement("RepeatOnNewPage")]
		[System.ComponentModel.DefaultValue(c_DefRepeatOnNewPage)]
		private bool			_repeatOnNewPage;

		[XmlElement("DataElementName")]
		private string			_dataElementName;
		[XmlElement("DataElementOutput")]
		[System.ComponentModel.DefaultValue(c_DefDataElementOutput)]
		private DataElementOutput _dataElementOutput;

		[XmlElement("KeepTogether")]
		[System.ComponentModel.DefaultValue(c_DefKeepTogether)]
		private bool			_keepTogether;

		internal int Ordinal;
		internal int OrdinalCount;
		internal int Level;

		[Obfuscation(Exclude = true), DoNotObfuscate]
		private bool ShouldSerializeGroup()
		{
			return _group.ShouldSerialize();
		}                                                           // </R2008_v14>

		[Obfuscation(Exclude = true), DoNotObfuscate]
		private bool ShouldSerializeTablixHeader()
		{
			return _header.ShouldSerialize();
		}                                                           // </R2008_v6>


		/// <summary>
		/// Every sub-object is created here, so the getters and recursive walks below never meet a
		/// null. Sort expressions, header and child members receive this member as their owner; the
		/// child collection's owner is what makes each child's Parent resolve to this member.
		/// </summary>
		public TablixMember()
		{
			_group = new Group();
			_sortExpressions = new SortExpressions(this);
			_header = new TablixHeader(this);
			_members = new TablixMembers(this);
			_customProperties = new CustomProperties();                         // R2008_v15/14
			_visibility = new Visibility();                                     // R2008_v15/13
		}

		/// <summary>
		/// Depth-first, pre-order: this member's header item comes first, then each child's whole
		/// subtree. For headers A on this member and B, C on two children, the callback sees A,
		/// then B and B's descendants, then C.
		/// </summary>
		internal void EnumerateChildren(EnumerateReportItemDelegate method, object callbackData)
		{
			ReportItem reportItem = _header.CellContents.ReportItem;
			// A header cell may hold no report item, so it is skipped rather than passed to the
			// callback as null.
			if (reportItem != null) method(reportItem, callbackData);  // be safe; reportItem may be empty

			foreach (TablixMember member in _members)
				member.EnumerateChildren(method, callbackData);
		}

		/// <summary>
		/// Uses the same traversal as EnumerateChildren, removing each header item found in this
		/// subtree from the report.
		/// </summary>
		internal void RemoveChildrenReportItemsFromReport(FendaRioReport report)
		{
			ReportItem reportItem = _header.CellContents.ReportItem;
			if (reportItem != null) report.RemoveReportItem(reportItem);  // be safe; reportItem may be empty

			foreach (TablixMember member in _members)
				member.RemoveChildrenReportItemsFromReport(report);
		}

		/// <summary>
		/// Mirror of the removal walk, registering every header item of this subtree with the
		/// report.
		/// </summary>
		internal void AddChildrenReportItemsToReport(FendaRioReport report)
		{
			ReportItem reportItem = _header.CellContents.ReportItem;
			if (reportItem != null) report.AddReportItem(reportItem);  // be safe; reportItem may be empty

			foreach (TablixMember member in _members)
				member.AddChildrenReportItemsToReport(report);
		}

		/// <summary>
		/// Appends in a fixed order: group, visibility, header item if present, each sort
		/// expression, the custom properties' owners, and then all children recursively. The list
		/// is only added to, never cleared or checked for duplicates.
		/// </summary>
		internal void GetScriptHostOwners(List<Scripting.IScriptHostOwner> owners) // <R2008_v14>
		{
			owners.Add(_group);

			owners.Add(_visibility);                                                // <R2008_v13>

			if (TablixHeader.CellContents.ReportItem != null)
				owners.Add(TablixHeader.CellContents.ReportItem);

			foreach (SortExpression s in _sortExpressions)                          // <R2008_v16>
				owners.Add(s);

			_customProperties.GetScriptHostOwners(owners);                          // <R2008_v15>

			_members.GetScriptHostOwners(owners);
		}                                                                           // <R2008_v14/>

		/// <summary>
		/// Climbs the Parent chain and returns true at the first member whose group is defined. It
		/// returns false once it reaches a top-level member, whose collection belongs to the
		/// hierarchy, so Parent is null.
		/// </summary>
		internal bool IsSelfOrParentDefineGroup()
		{
			if (_group.Defined)
				return true;

			TablixMember parent = Parent;
			if (parent == null)
				return false;

			return parent.IsSelfOrParentDefineGroup();
		}
		/// <summary>
		/// Sub-objects are filled in place rather than replaced, so their existing owner links
		/// survive. _owner is not copied, so this member stays where it is in its own tree.
		/// </summary>
		public void AssignFrom(TablixMember source)
		{
			_group.AssignFrom(source._group);
			_sortExpressions.AssignFrom(source._sortExpressions);                    // <R2008_v16>
			_header.AssignFrom(source._header);
			_members.AssignFrom(source._members);
			_customProperties.AssignFrom(source._customProperties);                 // <R2008_v15>
			_fixedData = source._fixedData;
			_visibility.AssignFrom(source._visibility);                             // <R2008_v14/13>
			_hideIfNoRows = source._hideIfNoRows;
			_keepWithGroup = source._keepWithGroup;
			_repeatOnNewPage = source._repeatOnNewPage;
			_dataElementName = source._dataElementName;
			_dataElementOutput = source._dataElementOutput;
			_keepTogether = source._keepTogether;
		}

		public TablixMember Parent // <R2011_v2>
		{
			// The 'as' cast yields null for a top-level member, whose collection is owned by a
			// TablixHierarchy rather than a member.
			get { return (_owner == null) ? null : _owner.Owner as TablixMember; }
		}
		public TablixMembers  Owner
		{ get { return _owner; } }
		public FendaRioReport   Report   // <R2011_v2>
		{ get { return (_owner == null) ? null : _owner.Report; } }
		public TablixHierarchy Hierarchy
		{ get { return (_owner == null) ? null : _owner.Hierarchy; } }
		/// <summary>
		/// Null when this member is not yet attached anywhere in a hierarchy.
		/// </summary>
		public Tablix        Tablix
		{ get { return (Hierarchy == null) ? null : Hierarchy.Owner; } }

		public Group         Group
		{ get { return _group; } }
		public SortExpressions SortExpressions                                  // <R2008_v16>
		{ get { return _sortExpressions; } }
		public TablixHeader  TablixHeader
		{ get { return _header; } }
		public TablixMembers Members
		{ get { return _members; } }                                            // </R2008_v6>

		public CustomProperties CustomProperties                                // <R2008_v15>
		{ get { return _customProperties; } }
		public bool FixedData
		{
			get { return _fixedData; }
			set { _fixedData = value; }
		}
		public Visibility    Visibility                                         // <R2008_v14/13>
		{ get { return _visibility; } }

		public bool HideIfNoRows
		{
			get { return _hideIfNoRows; }
			set { _hideIfNoRows = value; }
		}
		public KeepWithGroup KeepWithGroup
		{
			get { return _keepWithGroup; }
			set { _keepWithGroup = value; }
		}
		public bool RepeatOnNewPage
		{
			get { return _repeatOnNewPage; }
			set { _repeatOnNewPage = value; }
		}

		public string        DataElementName                                    // <R2008_v6>
		{
			get { return _dataElementName; }
			set { _dataElementName = value; }
		}
		public DataElementOutput DataElementOutput
		{
			get { return _dataElementOutput; }
			set { _dataElementOutput = value; }
		}

		public bool KeepTogether
		{
			get { return _keepTogether; }
			set { _keepTogether = value; }
		}                                                                    // </R2008_v6>

		////////////////////////////////////////////////////////////////////////
		// ICollectionOwner
		////////////////////////////////////////////////////////////////////////

		#region ICollectionOwner Members...
		void ICollectionOwner.OnClear(object sender)
		{
		}
		/// <summary>
		/// The member needs no reaction to changes in its child collection, so all of these
		/// notifications are empty.
		/// </summary>
		void ICollectionOwner.OnClearComplete(object sender)
		{
		}
		void ICollectionOwner.OnInsert(object sender, int index, object item)
		{
		}
		void ICollectionOwner.OnInsertComplete(object sender, int index, object item)
		{
		}
		void ICollectionOwner.OnRemove(object sender, int index, object item)
		{
		}
		void ICollectionOwner.OnRemoveComplete(object sender, int index, object item)
		{
		}
		void ICollectionOwner.OnSet(object sender, int index, object oldValue, object newValue)
		{
		}
		void ICollectionOwner.OnSetComplete(object sender, int index, object oldValue, object newValue)
		{
		}

		object IOwnedCollectionItem.Owner
		{
			get { return _owner; }
			// The cast throws if given anything other than a TablixMembers; null is accepted and
			// detaches the member.
			set { _owner = (TablixMembers)value; }
		}
		#endregion

		////////////////////////////////////////////////////////////////////////

		#region IDataObject Members
		string IDataObject.ScopeName
		{
			// The scope name is the group's name even when no group is defined, so it may be null
			// or empty.
			get { return (_group == null) ? null : _group.Name; }
		}
		ScopeTypeEnum IDataObject.ScopeType
		{
			// Always reports a group scope, whether or not this member defines a group.
			get { return ScopeTypeEnum.Group; }
		}
		#endregion
	}

	/// <summary>
	/// A typed collection of tablix members whose owner is either a TablixHierarchy or a parent
	/// TablixMember.
	/// </summary>
	[C1ClassSerialization(true)]
	public class TablixMembers : OwnedCollection
	{
		public TablixMembers(ICollectionOwner owner)
			: base(owner)
		{
		}

		/// <summary>
		/// Tells the base collection which item type it holds.
		/// </summary>
		protected internal override Type GetItemType()
		{
			return typeof(TablixMember);
		}

		internal void GetScriptHostOwners(List<Scripting.IScriptHostOwner> owners)
		{
			foreach (TablixMember member in this)
				member.GetScriptHostOwners(owners);
		}

		public FendaRioReport Report // <R2011_v2>
		{
			get { return (Hierarchy == null) ? null : Hierarchy.Report; }
		}
		/// <summary>
		/// Recurses upward through member levels until it reaches a hierarchy. For members nested
		/// two deep, this collection's owner member asks its own collection, whose owner is the
		/// hierarchy. It returns null for any other kind of owner.
		/// </summary>
		public TablixHierarchy Hierarchy
		{
			get
			{
				if (Owner is TablixHierarchy)
					return (TablixHierarchy)Owner;

				if (Owner is TablixMember)
					return ((TablixMember)Owner).Hierarchy;

				return null;
			}
		}
		/// <summary>
		/// Hides the base indexer to give typed access; assigning a non-member makes later reads
		/// fail the cast.
		/// </summary>
		public new TablixMember this[int index]
		{
			get { return (TablixMember)GetByIndex(index); }
			set { SetByIndex(index, value); }
		}
	}

	/// <summary>
	/// Root of one member tree inside a Tablix, holding its top-level members.
	/// </summary>
	[C1ClassSerialization(true)]
	public class TablixHierarchy : ICollectionOwner
	{
		// owner (Parent)
		[C1ParentReference]
		private Tablix					_owner;

		// content
		[XmlElement("TablixMembers")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		private TablixMembers			_members;


		internal TablixHierarchy(Tablix owner)
		{
			_owner = owner;
			_members = new TablixMembers(this);
		}

		/// <summary>
		/// An empty hierarchy is left out of the output.
		/// </summary>
		internal bool ShouldSerialize()
		{
			return (_members.Count > 0);
		}

		internal void EnumerateChildren(EnumerateReportItemDelegate method, object callbackData)
		{
			foreach (TablixMember member in _members)
				member.EnumerateChildren(method, callbackData);
		}

		internal void RemoveChildrenReportItemsFromReport(FendaRioReport report)
		{
			foreach (TablixMember member in _members)
				member.RemoveChildrenReportItemsFromReport(report);
		}

		internal void AddChildrenReportItemsToReport(FendaRioReport report)
		{
			foreach (TablixMember member in _members)
				member.AddChildrenReportItemsToReport(report);
		}

		/// <summary>
		/// Copies only the member tree; the owning tablix stays the same.
		/// </summary>
		public void AssignFrom(TablixHierarchy source)
		{
			_members.AssignFrom(source._members);
		}

		public Tablix        Owner
		{ get { return _owner; } }
		public FendaRioReport   Report   // <R2011_v2>
		{ get { return (_owner == null) ? null : _owner.Report; } }
		public TablixMembers Members
		{ get { return _members; } }

		////////////////////////////////////////////////////////////////////////
		// ICollectionOwner
		////////////////////////////////////////////////////////////////////////

		#region ICollectionOwner Members...
		void ICollectionOwner.OnClear(object sender)
		{
		}
		void ICollectionOwner.OnClearComplete(object sender)
		{
		}
		void ICollectionOwner.OnInsert(object sender, int index, object item)
		{
		}
		void ICollectionOwner.OnInsertComplete(object sender, int index, object item)
		{
		}
		void ICollectionOwner.OnRemove(object sender, int index, object item)
		{
		}
		void ICollectionOwner.OnRemoveComplete(object sender, int index, object item)
		{
		}
		void ICollectionOwner.OnSet(object sender, int index, object oldValue, object newValue)
		{
		}
		void ICollectionOwner.OnSetComplete(object sender, int index, object oldValue, object newValue)
		{
		}
		#endregion // ICollectionOwner
	}
}
