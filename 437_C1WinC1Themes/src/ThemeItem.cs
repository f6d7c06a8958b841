using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using C1.Win.C1Themes.Serialization;

namespace C1.Win.C1Themes
{
	/// <summary>
	/// Represents single element in the theme. Refers to the part of the theme only.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ThemeItem : INamedSerializable
	{
		// ############################################################################
		#region Constants

		//--------
		// Flags
		const byte _Hidden = 1;	// Shown in designer?
		/// <summary>
		/// Bit 2 is not used by these flags.
		/// </summary>
		const byte _Disabled = 4;	// Property is disabled?
		
		//--------
		// Attorbutes
		const string a_Children = "Children";

		const string a_Ref = "Ref";

		const string a_Caption = "Caption";
		const string a_DisplayName = "DisplayName";
		const string a_Description = "Description";

		const string a_VisibleChildren = "VisibleChildren";
		const string a_HiddenChildren = "HiddenChildren";

		#endregion Constants

		// ############################################################################
		#region Private members

		byte m_Flags;
		string m_Name;

		// Backing fields for public properties:
		ThemeItemCollection m_owner;
		ThemeItemCollection m_children;
		ThemeItem m_ref;
		string m_DisplayName;
		string m_Description;
		
		internal string m_VisibleChildren;
		internal string m_HiddenChildren;

		#endregion Private members

		// ############################################################################
		#region Constructor

		/// <summary>
		/// Constructor.
		/// </summary>
		public ThemeItem()
			: this(null) { }

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="name">Name of the theme item.</param>
		public ThemeItem(string name)
		{
			m_Name = name;

			// A virtual member is called from the constructor, so a subclass's override runs
			// before that subclass's own constructor body has run.
			if ((this.Attrs & ThemeItemAttrs.InitChildren) == ThemeItemAttrs.InitChildren)
			{
				InitChildren();
			}
		}
		#endregion Constructor

		// ############################################################################
		#region Serialization

		/// <summary>
		/// Support of optional sections on-demand.
		/// Send only non-default or deviated by AttrFlags item tree to the destination.
		/// </summary>
		/// <returns>Returns true if children state should be serialized, false otherwise.</returns>
		protected virtual bool SerializeChildren()
		{
			if (!this.HasChildren)
			{
				return false;
			}

			// Items without InitChildren always write their children; items with it write only
			// when some child tree holds data.
			if ((this.Attrs & ThemeItemAttrs.InitChildren) != ThemeItemAttrs.InitChildren)
			{
				return true;
			}

			// Children have serialization attrs: InitChildren.
			// 'Empty' children are not wanted in this mode.
			foreach (ThemeItem ti in this.Children)
			{
				if (!ti.IsTreeEmpty())
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Resets object to the state defined by the type's constructor.
		/// </summary>
		protected virtual void SerializeReset()
		{
			this.SetFlag(_Hidden, false);
			m_ref = null;

			if (m_children != null)
			{
				((ISerializable)m_children).Reset();
			}
		}

		/// <summary>
		/// Deserializes property.
		/// </summary>
		/// <param name="serializer">Serializer that is responsible for the process.</param>
		/// <param name="propName">Name of the property (element of XML).</param>
		/// <param name="type">Type of the property's value.</param>
		/// <param name="objectName">Name of the parent object (that was serialized with SerializableObject attribute).</param>
		protected virtual void SerializeReadProp(Serializer serializer, string propName, Type type, string objectName)
		{
			switch (propName)
			{
				case a_Ref:
					// The reference is resolved by the serializer and passed back through
					// SetReference, which calls the Ref setter and its loop check.
					serializer.ReadRef(SetReference);
					break;
				case a_Children:
					serializer.ReadObject(this.Children);
					break;

				// The old Caption element is read into the display name.
				case a_Caption: // [DEPRECATED]
				case a_DisplayName:
					this.m_DisplayName = serializer.ReadString();
					break;
				case a_Description:
					this.m_Description = serializer.ReadString();
					break;

				case a_VisibleChildren:
					this.m_VisibleChildren = serializer.ReadString();
					break;
				case a_HiddenChildren:
					this.m_HiddenChildren = serializer.ReadString();
					break;

				default:
					((ISerializable)this.Children).ReadProp(serializer, propName, type, objectName);
					break;
			}
		}

		/// <summary>
		/// Serializes the object.
		/// </summary>
		/// <param name="serializer">Serializer containing theme.</param>
		protected virtual void SerializeWrite(Serializer serializer)
		{
			//--- display name ---//
			if (!string.IsNullOrEmpty(this.m_VisibleChildren))
			{
				serializer.WriteStringProp(a_VisibleChildren, this.m_VisibleChildren);
			}
			if (!string.IsNullOrEmpty(this.m_HiddenChildren))
			{
				serializer.WriteStringProp(a_HiddenChildren, this.m_HiddenChildren);
			}
			if (!string.IsNullOrEmpty(this.m_DisplayName))
			{
				serializer.WriteStringProp(a_DisplayName, this.m_DisplayName);
			}
			if (!string.IsNullOrEmpty(this.m_Description))
			{
				serializer.WriteStringProp(a_Description, this.m_Description);
			}

			if (this.m_ref != null)
			{
				serializer.WriteRefProp(a_Ref, this.m_ref);
			}

			// Note that always after the attributes.
			if (this.SerializeChildren())
			{
				serializer.WriteObjectProp(a_Children, this.m_children, false);
			}
		}

		void ISerializable.Reset()
		{
			this.SerializeReset();
		}
		void ISerializable.ReadProp(Serializer serializer, string propName, Type type, string objectName)
		{
			this.SerializeReadProp(serializer, propName, type, objectName);
		}
		void ISerializable.Write(Serializer serializer)
		{
			this.SerializeWrite(serializer);
		}

		/// <summary>
		/// Returns theme item name.
		/// </summary>
		string INamedSerializable.Name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		/// <summary>
		/// Initiales references via deserialized paths.
		/// </summary>
		/// <param name="serializer">Serializer containing theme.</param>
		protected virtual void SerializeAfterDeserialization(Serializer serializer)
		{
			this.PostDeserializeInitRefs();
		}

		void ISerializable.AfterDeserialization(Serializer serializer)
		{
			this.SerializeAfterDeserialization(serializer);
		}

		private void SetReference(Serializer serializer, object target)
		{
			Ref = (ThemeItem)target;
		}

		private void SetChildVisible(ThemeItem ci, bool visible)
		{
			ci.Hidden = !visible;

			if (ci.HasChildren)
			{
				foreach (ThemeItem gci in ci.Children)
				{
					SetChildVisible(gci, visible);
				}
			}
		}

		private void SetVisibleChild(ThemeItem child)
		{
			SetChildVisible(child, true);

			ThemeItem parent = child.Parent;
			// Every ancestor between the child and this item is shown too; the child must lie
			// under this item or the walk reaches null.
			while (parent != this)
			{
				parent.Hidden = false;
				parent = parent.Parent;
			}
		}

		#endregion Serialization

		// ############################################################################
		#region References
		private void AddTopRefs(ThemeItem ti, List<ThemeItem> reflIts)
		{
			foreach (ThemeItem tli in reflIts)
			{
				// Skips items that are already listed, or that lie under a listed item, so only
				// the topmost items are kept.
				if (ti == tli || ti.IsChildFor(tli))
				{
					return;
				}
			}
			reflIts.Add(ti);
		}

		private void AddReferenceReferences(ThemeItemCollection items, List<ThemeItem> reflIts, bool directReferencesOnly)
		{
			foreach (ThemeItem ti in items)
			{
				// The item's own references to itself are not counted.
				if (ti == this)
				{
					continue;
				}

				IList<ThemeItem> rities = ti.GetReferences(directReferencesOnly);
				if (rities != null && rities.Contains(this))
				{
					AddTopRefs(ti, reflIts);
				}

				if (ti.HasChildren)
				{
					AddReferenceReferences(ti.Children, reflIts, directReferencesOnly);
				}
			}
		}

		private void _InsertReferenceReferences(ThemeItemCollection items, List<ThemeItem> reflIts, bool includeChildren, bool directReferencesOnly)
		{
			AddReferenceReferences(items, reflIts, directReferencesOnly);
			if (includeChildren && this.HasChildren)
			{
				foreach (ThemeItem ci in this.Children)
				{
					ci._InsertReferenceReferences(items, reflIts, includeChildren, directReferencesOnly);
				}
			}
		}
		#endregion References

		// ############################################################################
		#region Dynamic data members

		internal void ChildrenCleared()
		{
			this.m_children = null;
		}

		/// <summary>
		/// Initializes visibility of children from the deserialized lists of visible or hidden children.
		/// </summary>
		internal void PostDeserializeInitRefs()
		{
			if (!this.HasChildren)
			{
				return;
			}

			if (!string.IsNullOrEmpty(m_VisibleChildren))
			{
				foreach (ThemeItem ci in this.Children)
				{
					this.SetChildVisible(ci, false);
				}

				foreach (string intname in m_VisibleChildren.Split(new char[] { ',' }) )
				{
					// Paths that do not resolve are skipped without error.
					ThemeItem ti = this.Children.GetItemByPath(intname.Trim());
					if (ti != null)
					{
						this.SetVisibleChild(ti);
					}
				}
			}
			else if (!string.IsNullOrEmpty(m_HiddenChildren))
			{
				foreach (string intname in m_HiddenChildren.Split(new char[] { ',' }))
				{
					ThemeItem ti = this.Children.GetItemByPath(intname.Trim());
					if (ti != null)
					{
						SetChildVisible(ti, false);
					}
				}
			}
		}

		/// <summary>
		/// Prepares the list of visible children for serialization;
		/// nothing is stored when all children are visible.
		/// </summary>
		internal void PreWriteHidden(Serializer Out)
		{
			m_VisibleChildren = null;
			m_HiddenChildren = null;

			if (!this.HasChildren)
			{
				return;
			}

			int visibleCount = 0;
			foreach (ThemeItem ci in this.Children)
			{
				if (!ci.Hidden)
				{
					visibleCount += 1;
				}
			}

			// Nothing is stored when every child is visible.
			if (visibleCount == this.Children.Count)
			{
				return;
			}

			// An empty, non-null list means all children are hidden; it is logged as a warning.
			this.m_VisibleChildren = string.Empty;
			if (visibleCount == 0)
			{
				Out.AddLog("Warnings", this.FullName, "All children are hidden"); // all hidden altogether
				return;
			}

			foreach (ThemeItem ti in Children)
			{
				if (!ti.Hidden)
				{
					m_VisibleChildren += ti.Name + ",";
				}
			}
			// Drops the trailing comma, e.g. "A,B," becomes "A,B".
			m_VisibleChildren = m_VisibleChildren.Substring(0, m_VisibleChildren.Length - 1);
			return;
		}
		#endregion Dynamic data members

		// ############################################################################
		#region Private methods

		/// <summary>
		/// Sets bit values in flags.
		/// </summary>
		/// <param name="mask">Bit mask.</param>
		/// <param name="value">Boolean value that should be stored in flags.</param>
		protected void SetFlag(byte mask, bool value)
		{
			if (value)
			{
				m_Flags |= mask;
			}
			else
			{
				// Clears just the bits in mask and leaves the others as they are.
				m_Flags &= (byte)~mask;
			}
		}

		/// <summary>
		/// Returns bit values from the flags.
		/// </summary>
		/// <param name="mask">Bit mask.</param>
		/// <returns>Boolean value of the bit.</returns>
		protected bool GetFlag(byte mask)
		{
			return (m_Flags & mask) != 0;
		}
		#endregion Private methods

		// ############################################################################
		#region Protected virtual methods

		/// <summary>
		/// Creates children for the theme item if theme item has attribute <see cref="ThemeItemAttrs.InitChildren"/> specified.
		/// </summary>
		protected virtual void InitChildren()
		{
		}
		#endregion Protected virtual methods

		// ############################################################################
		#region Public methods

		/// <summary>
		/// Get a referenced themeItem for the current themeItem.
		/// </summary>
		/// <param name="directReferencesOnly">If false, all references up in the references chain will be returned.</param>
		public virtual IList<ThemeItem> GetReferences(bool directReferencesOnly)
		{
			if (Ref == null)
			{
				return null;
			}
			return new ThemeItem[] { Ref };
		}

		/// <summary>
		/// Replaces old reference with new one if old was found.
		/// </summary>
		/// <param name="oldRef">Old reference to replace.</param>
		/// <param name="newRef">New reference to use.</param>
		public virtual void ReplaceReference(ThemeItem oldRef, ThemeItem newRef)
		{
			if (Ref == oldRef)
			{
				Ref = newRef;
			}
		}

		/// <summary>
		/// Gets a direct parent that is templated obect, ie derrived from C1.Win.C1Themes.ThemeSectionPropBag.
		/// If none is found will return null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ThemeSectionPropBag GetThemeSection()
		{
			ThemeItem ti = (ThemeItem)this;
			do
			{
				ThemeSectionPropBag pb = ti as ThemeSectionPropBag;
				if (pb != null)
				{
					return pb;
				}
				ti = ti.Parent;
			} while (ti != null && !(ti is C1Theme));

			return null;
		}

		/// <summary>
		/// Gets the referenced and refencing linked items to this item.
		/// </summary>
		/// <param name="linkedItems">Linked items are placed here.</param>
		/// <param name="includeChildren">If true then only true item tree is taken into account, direct links only are omitted.</param>
		/// <param name="directLinksOnly">Must be applied with IncludeChildren==true.
		/// If true then direct links (to TopParent) are included only (other references of children are not taken into account)
		/// If false then linked items based on TopParent reference of each child item are taken into account.
		/// </param>
		public void GetLinkedItems(
			List<ThemeItem> linkedItems,
			bool includeChildren,
			bool directLinksOnly)
		{
			ThemeItem ti = this.TopParent;
			if (ti == null)
			{
				return;
			}
			_InsertReferenceReferences(ti.Children, linkedItems, includeChildren, directLinksOnly);
		}

		/// <summary>
		/// Gets the current item name relative to
		/// the parent item 'lower' in the hierarchy path. The caller guaratees the parent item is in
		/// the path.
		/// </summary>
		/// <param name="parent">The parent object that is parent for this object (somewhere up in the hierarchy path).</param>
		public string GetRelativeName(ThemeItem parent)
		{
			StringBuilder sb = new StringBuilder(Name);
			ThemeItem ti = this;
			// Builds a backslash-separated path up to, but not including, parent, e.g. "A\B\Name";
			// gives null if parent is not an ancestor.
			while (ti != null && ti.Parent != parent)
			{
				sb.Insert(0, '\\');
				sb.Insert(0, ti.Parent.Name);
				ti = ti.Parent;
			}
			if (ti == null)
			{
				return null;
			}

			return sb.ToString();
		}

		/// <summary>
		/// Gets value indicating if themeItem can be used as reference.
		/// </summary>
		/// <returns>For singular properties: returns false if value is too deep, or target has a reference.</returns>
		public virtual bool CanReference(ThemeItem themeItem)
		{
			//--- Tema cannot be referenced without a palatte, brush and such cannot be referenced without a color.
			if (themeItem is ThemePropBase)
			{
				return false;
			}

			//--- theme item must not form 'reference loop'
			while (themeItem != null)
			{
				if (themeItem == this)
				{
					return false;
				}
				themeItem = themeItem.Ref;
			}

			return true;
		}

		/// <summary>
		/// Checks if current ThemeItem is child for given Theme item.
		/// </summary>
		/// <param name="themeItem">Themeitem that should be checked.</param>
		public bool IsChildFor(ThemeItem themeItem)
		{
			for (ThemeItem ti = this; ti != null; ti = ti.Parent)
			{
				if (ti.Parent == themeItem)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Gets a value for AlwaysDefine property for the ThemeProp.
		/// </summary>
		public virtual DefaultValue GetChildPropDefaultValue(ThemePropBase child)
		{
			return DefaultValue.NoValue;
		}

		/// <summary>
		/// Makes the item empty.
		/// </summary>
		/// <remarks>For most of the singulary properties refs are removed, for the plural property, new empty children are generated.</remarks>
		public virtual void MakeEmpty()
		{
			m_ref = null;
		}

		/// <summary>
		/// Makes item and all its children empty.
		/// </summary>
		/// <remarks>Mostly used when child item is imported from other theme and is not present in the theme.</remarks>
		public void MakeTreeEmpty()
		{
			MakeEmpty();
			if (HasChildren)
			{
				foreach (ThemeItem tci in Children)
				{
					tci.MakeTreeEmpty();
				}
			}
		}


		/// <summary>
		/// Creates the same type's instance.
		/// </summary>
		/// <returns>New instance.</returns>
		private ThemeItem CreateTypedInstance()
		{
			Type type = this.GetType();

			// A registered factory is used when one exists; otherwise the parameterless
			// constructor is called.
			Utils.CreateObjectDelegate createDel = Serialization.ThemeSerializer.DefaultTypeInfoTable.GetCreateDelegate(type);
			if (createDel == null)
			{
				return (ThemeItem)Activator.CreateInstance(type);
			}
			return (ThemeItem)createDel();
		}

		/// <summary>
		/// Get a value indicating whether the current ThemeItem and all its children are empty.
		/// </summary>
		/// <returns>True if item is empty, false otherwise.</returns>
		public virtual bool IsTreeEmpty()
		{
			if (!this.IsEmpty)
			{
				return false;
			}
			else if (!this.HasChildren)
			{
				return true;
			}

			foreach (ThemeItem ti in this.Children)
			{
				if (!ti.IsTreeEmpty())
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Copies all attributed of current theme item from other.
		/// </summary>
		/// <param name="source">Theme item which attributes should be copied.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void AssignAttrsFrom(ThemeItem source)
		{
			this.Hidden = source.Hidden;
			this.m_DisplayName = source.m_DisplayName;
			this.m_Description = source.m_Description;

			// 27.10.2014 backward compat with the old gen themes only
			this.m_VisibleChildren = source.m_VisibleChildren;
			this.m_HiddenChildren = source.m_HiddenChildren;
		}

		/// <summary>
		/// Copies all values of current theme item from other.
		/// </summary>
		/// <param name="source">Theme item which attributes should be copied.</param>
		/// <remarks>Only primary values of private fields should be copied. They will be available with public properties.
		/// Such as Color.Value etc.</remarks>
		public virtual void AssignValueFrom(ThemeItem source)
		{
			this.m_ref = source.m_ref;
		}

		/// <summary>
		/// Copies state of current theme item from other.
		/// </summary>
		/// <param name="source">Theme item which attributes should be copied.</param>
		/// <remarks>State means the values of current theme item, that's why we should call RedirectReferences to deal with
		/// incorrect references, that can not be handled in constructor.</remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AssignStateFrom(ThemeItem source)
		{
			this.AssignValueFrom(source);
			this.RedirectReferences(this.TopParent);
		}

		/// <summary>
		/// Performs a deep copy of the specified <see cref="ThemeItem">theme item</see>.
		/// </summary>
		/// <param name="source">An element from which to copy.</param>
		/// <exception cref="ArgumentNullException"><paramref name="source"/> is <b>null</b>.</exception>
		/// <remarks>Copies object reference from the other theme item.</remarks>
		public virtual void AssignFrom(ThemeItem source)
		{
			Debug.Assert(source != null && this.GetType() == source.GetType());

			// Copy attributes:
			this.AssignAttrsFrom(source);

			// Copy values:
			this.AssignValueFrom(source);

			// With no children in the source, the children this item got in its constructor are
			// dropped as well.
			if (source.m_children == null || source.m_children.Count <= 0)
			{
				// Clear all children including those generated via ctor
				this.m_children = null;
				return;
			}

			// Clear all children including those generated via ctor
			this.Children.ClearInt();

			// Copy children recursively:
			foreach (ThemeItem sti in source.Children)
			{
				ThemeItem ti = sti.CreateTypedInstance();
				Debug.Assert(ti != null);

				// The field is set directly because the Name setter throws for fixed children of a
				// C1Theme.
				ti.m_Name = sti.m_Name; // don't access property Name, since it throws for children of C1Theme

				// The copy is added before it is filled, so during AssignFrom it already has its
				// parent.
				this.Children.AddInt(ti);

				ti.AssignFrom(sti);
			}
		}

		/// <summary>
		/// Gets a copy of the theme item.
		/// </summary>
		public ThemeItem Clone()
		{
			ThemeItem newThemeItem = this.CreateTypedInstance();
			newThemeItem.m_Name = m_Name;
			newThemeItem.AssignFrom(this);
			return newThemeItem;
		}

		/// <summary>
		/// Synchronizes content of this themeItem with it's new Top Parent.
		/// </summary>
		/// <param name="newTopParent">The new top parent that this themeItem will be associated to.</param>
		public void RedirectReferences(ThemeItem newTopParent)
		{
			IList<ThemeItem> rities = GetReferences(true);
			if (rities != null)
			{
				if (rities.Count > 0)
				{
					foreach (ThemeItem rity in rities)
					{
						// A reference into another tree is re-resolved by its full path in the new
						// tree; it becomes null if that path does not exist there.
						if (rity.TopParent != newTopParent)
						{
							string path = rity.FullName;
							ReplaceReference(rity, newTopParent.Children.GetItemByPath(path));
						}
					}
				}
			}

			if (HasChildren)
			{
				foreach (ThemeItem ti in Children)
				{
					ti.RedirectReferences(newTopParent);
				}
			}
		}

		/// <summary>
		/// Indicates if passed item has the same state as the current one(ref the curent or refs to the same external item).
		/// </summary>
		/// <param name="ti">Item to check.</param>
		/// <returns>True if both have same state.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool IsStateEqual(ThemeItem ti)
		{
			return Utils.Utils.IsRefPathEqual(this.m_ref, ti.m_ref);
		}

		#endregion Public methods

		// ############################################################################
		#region Public properties

		/// <summary>
		/// This attribute is used by ThemeDesigner to decide if the element should be shown.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool Hidden
		{
			get { return GetFlag(_Hidden); }
			set { SetFlag(_Hidden, value); }
		}

		/// <summary>
		/// This attribute is used by ThemeDesigner to de- or activate the property.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool Disabled
		{
			get { return GetFlag(_Disabled); }
			set { SetFlag(_Disabled, value); }
		}

		/// <summary>
		/// Gets or sets a reference for a current theme.
		/// </summary>
		public ThemeItem Ref
		{
			get { return m_ref; }
			set
			{
				// Setting the same reference again is ignored and skips the reference check.
				if (m_ref == value)
				{
					return;
				}

				if (value != null && !this.CanReference(value))
				{
					// Reference exceeds max length, or subobject has a reference.
					// "Can't set 'ref' of {0} to {1}"
					throw new Exception(string.Format(Strings.InvalidReference, this.FullName, value.FullName));
				}

				m_ref = value;
			}
		}

		/// <summary>
		/// Gets the parent's path and the current element's relative file.
		/// </summary>
		public string Path
		{
			get
			{
				if (m_owner != null)
				{
					return m_owner.Path;
				}
				else
				{
					return string.Empty;
				}
			}
		}

		/// <summary>
		/// Gets the full name of the temiItem.
		/// </summary>
		/// <exception cref="ThemePropertyException">The theme item might have invalid owner.</exception>
		/// <example> "FullName" property of 'Global/Palette/WindowsXP/BackColor'
		/// can return value 'Global/Palette/WindowsXP/BackColor'</example>
		public string FullName
		{
			get
			{
				if (m_owner != null)
				{
					// The owner's path already ends with its separator, so the name is simply
					// appended.
					return m_owner.Path + m_Name;
				}
				else
				{
					return m_Name;
				}
			}
		}

		/// <summary>
		/// Gets attributes for theme item. Attributes are listed in ThemeItemAttrs enum.
		/// </summary>
		/// <returns>Attributes.</returns>
		public virtual ThemeItemAttrs Attrs
		{
			get
			{
				return ThemeItemAttrs.None;
			}
		}

		/// <summary>
		/// Gets the index of the current element.
		/// </summary>
		/// <exception cref="ThemePropertyException">The theme item might have invalid owner.</exception>
		/// <example> "Index" property of 'Global/Palette/WindowsXP/BackColor'
		/// can return value 2.</example>
		public int Index
		{
			get
			{
				if (m_owner == null)
				{
					return -1;
				}
				return m_owner.IndexOf(this);
			}
		}

		/// <summary>
		/// Gets the top parent of the element.
		/// </summary>
		/// <example> "TopParent" property of 'Global/Palette/WindowsXP/BackColor'
		/// can return value 'Global'.</example>
		public ThemeItem TopParent
		{
			get
			{
				// Climbs recursively to the item that has no owner.
				ThemeItem ti = Parent;
				if (ti != null)
				{
					return ti.TopParent;
				}
				return this;
			}
		}

		/// <summary>
		/// Gets top parent ThemeSection.
		/// </summary>
		public ThemeSectionPropBag ThemeSection
		{
			get
			{
				ThemeItem ti = (ThemeItem)this;
				while (!(ti is ThemeSectionPropBag) && ti != null)
				{
					ti = ti.Parent;
				}
				return (ThemeSectionPropBag)ti;
			}
		}

		/// <summary>
		/// Internally used indexer.
		/// </summary>
		public ThemeItemCollection Owner
		{
			get { return m_owner; }
			internal set { m_owner = value; }
		}

		/// <summary>
		/// Gets the child collection of the element.
		/// </summary>
		public ThemeItemCollection Children
		{
			get
			{
				if (m_children == null)
				{
					// Created on first use, so reading Children on an empty item allocates a
					// collection; HasChildren does not.
					m_children = new ThemeItemCollection(this);
				}

				return m_children;
			}
		}

		/// <summary>
		/// Gets the value indicating if the element has children elements.
		/// </summary>
		public bool HasChildren
		{
			get { return (m_children != null && m_children.Count > 0); }
		}

		/// <summary>
		/// Gets the parent of the element.
		/// </summary>
		/// <example> "Parent" property of 'Global/Palette/WindowsXP/BackColor'
		/// can return object referenced by path 'Global/Palette/WindowsXP'.</example>
		public ThemeItem Parent
		{
			get
			{
				if (m_owner != null)
				{
					return m_owner.Owner;
				}
				return null;
			}
		}

		/// <summary>
		/// Indicates if object does not refer anything.
		/// </summary>
		public virtual bool IsEmpty
		{
			get { return (this.Ref == null); }
		}

		/// <summary>
		/// Name of the theme item.
		/// </summary>
		/// <exception cref="ThemePropertyException">The theme already contains an
		/// element with specified path.
		/// </exception>
		public string Name
		{
			get { return m_Name; }
			set
			{
				if (m_Name == value)
				{
					return;
				}

				if (m_owner != null)
				{
					// check if item is fixed:
					if (this.Fixed)
					{
						// "Unable to change the name of the item '{0}' because it is fixed."
						throw new Exception(string.Format(Strings.ItemNameCanNotBeChanged, this.FullName));
					}

					// The owner is told first so it can check for duplicate names; if it throws,
					// the name stays unchanged.
					m_owner.ChangeChildName(this, value);
				}
				m_Name = value;
			}
		}

		/// <summary>
		/// Indicates if child theme items can be renamed or removed.
		/// </summary>
		/// <returns>Returns true if child items cannot be removed or renamed. False otherwise.</returns>
		public bool FixedChildren
		{
			get
			{
				if ((Attrs & ThemeItemAttrs.FixedChildren) != 0 ||
						(Attrs & ThemeItemAttrs.FixedTree) != 0)
				{
					return true;
				}

				ThemeItem ti = Parent;
				while (ti != null)
				{
					// A FixedTree attribute on any ancestor fixes the whole subtree below it.
					if ((ti.Attrs & ThemeItemAttrs.FixedTree) != 0)
					{
						return true;
					}
					ti = ti.Parent;
				}

				return false;
			}
		}

		/// <summary>
		/// Indicates if item can be renamed or removed.
		/// </summary>
		public bool Fixed
		{
			get
			{
				ThemeItem ti = Parent;
				return ti != null && ti.FixedChildren;
			}
		}

		/// <summary>
		/// Gets/sets display name of theme item.
		/// </summary>
		public string DisplayName
		{
			get { return m_DisplayName; }
			set { m_DisplayName = value; }
		}

		/// <summary>
		/// Gets/sets description of theme item.
		/// </summary>
		public string Description
		{
			get { return m_Description; }
			set { m_Description = value; }
		}
		#endregion Public properties
	}
}
