/*
 * Column display settings such as format, mask, width, alignment and lookup items are kept per
 * style and resolved through an inheritance chain. Each property getter calls GetPropertyValue.
 * While that property's bit is set in the inherit mask, the call goes to the owner's base style.
 * Otherwise it reads the style's own value bag, then the shared defaults. Setters write the bag
 * and clear the bit, so a value set locally stops inheriting, and LookupItemList clears the
 * ItemList bit when an item is inserted. ColumnStyleRuleCollection returns the first rule that
 * matches a view column by data type or key role.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace C1.C1DataExtender
{
	/// <summary>
	/// None of the public properties has a backing field: every value goes through the inherit mask
	/// and property bag below. NotifyParentProperty and RefreshProperties make a designer refresh
	/// the property grid when one of them changes.
	/// </summary>
	public abstract class ColumnStyleBase
	{
		#region Public Properties

		[RefreshProperties(RefreshProperties.All),
		NotifyParentProperty(true)]
		public string Format
		{
			get => (string) this.GetPropertyValue(ColumnStylePropertyFlags.Format);
		    set => this.SetPropertyValue(ColumnStylePropertyFlags.Format, value);
		}

		[RefreshProperties(RefreshProperties.All),
		NotifyParentProperty(true)]
		public string EditMask
		{
			get => (string) this.GetPropertyValue(ColumnStylePropertyFlags.EditMask);
		    set => this.SetPropertyValue(ColumnStylePropertyFlags.EditMask, value);
		}

		[RefreshProperties(RefreshProperties.All),
		NotifyParentProperty(true)]
		public string NullText
		{
			get => (string) this.GetPropertyValue(ColumnStylePropertyFlags.NullText);
		    set => this.SetPropertyValue(ColumnStylePropertyFlags.NullText, value);
		}

		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public bool Visible
		{
			// Visible and the other value-type properties unbox whatever the resolution chain
			// returns, so the bag or the defaults must hold a value of the matching type for the
			// property.
			get => (bool) this.GetPropertyValue(ColumnStylePropertyFlags.Visible);
		    set => this.SetPropertyValue(ColumnStylePropertyFlags.Visible, value);
		}

		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public ItemListTypeEnum ItemListType
		{
			get => (ItemListTypeEnum) this.GetPropertyValue(ColumnStylePropertyFlags.ItemListType);
		    set => this.SetPropertyValue(ColumnStylePropertyFlags.ItemListType, value);
		}

		[Editor(typeof(Design.LookupItemListCollectionEditor), typeof(UITypeEditor)),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		RefreshProperties(RefreshProperties.All),
		NotifyParentProperty(true)]
		public LookupItemList ItemList => this.itemList;

		[Browsable( false ),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public LookupItemList ItemListEffective
		{
			// The list actually in force: the base style's list while ItemList is inherited and a
			// base style exists, otherwise this style's own list. It is hidden from the property
			// grid and from serialization.
			get => (LookupItemList)this.GetPropertyValue(ColumnStylePropertyFlags.ItemList);
		}

		[RefreshProperties(RefreshProperties.All),
		NotifyParentProperty(true)]
		public bool ItemListValidate
		{
			get => (bool) this.GetPropertyValue(ColumnStylePropertyFlags.ItemListValidate);
		    set => this.SetPropertyValue(ColumnStylePropertyFlags.ItemListValidate, value);
		}

		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public int Width
		{
			get => (int) this.GetPropertyValue(ColumnStylePropertyFlags.Width);
		    set => this.SetPropertyValue(ColumnStylePropertyFlags.Width, value);
		}

		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public HorizontalAlignmentEnum HorizontalAlignment
		{
			get => (HorizontalAlignmentEnum) this.GetPropertyValue(ColumnStylePropertyFlags.HorizontalAlignment);
		    set => this.SetPropertyValue(ColumnStylePropertyFlags.HorizontalAlignment, value);
		}

		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public bool NumericInput
		{
			get => (bool) this.GetPropertyValue(ColumnStylePropertyFlags.NumericInput);
		    set => this.SetPropertyValue(ColumnStylePropertyFlags.NumericInput, value);
		}

		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public bool NumericAutoMask
		{
			get => (bool) this.GetPropertyValue(ColumnStylePropertyFlags.NumericAutoMask);
		    set => this.SetPropertyValue(ColumnStylePropertyFlags.NumericAutoMask, value);
		}

		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public int IntegralLength
		{
			get => (int) this.GetPropertyValue(ColumnStylePropertyFlags.IntegralLength);
		    set => this.SetPropertyValue(ColumnStylePropertyFlags.IntegralLength, value);
		}

		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public int DecimalLength
		{
			get => (int) this.GetPropertyValue(ColumnStylePropertyFlags.DecimalLength);
		    set => this.SetPropertyValue(ColumnStylePropertyFlags.DecimalLength, value);
		}

		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public bool DateTimeInput
		{
			get => (bool) this.GetPropertyValue(ColumnStylePropertyFlags.DateTimeInput);
		    set => this.SetPropertyValue(ColumnStylePropertyFlags.DateTimeInput, value);
		}

		#endregion Public Properties

		#region Internal (and Protected) Items

		/// <summary>
		/// When this is null, or when it returns no base style, every property resolves locally
		/// even if its inherit bit is set.
		/// </summary>
		private ColumnStyleOwner owner;
		/// <summary>
		/// Starts with every bit set, so a new style inherits everything until a setter or an item
		/// insertion clears a bit.
		/// </summary>
		private ColumnStylePropertyFlags inherit = ColumnStylePropertyFlags.InheritAll;
		/// <summary>
		/// Holds values keyed by a single property flag; an entry exists only for properties set
		/// locally since that flag was last reset.
		/// </summary>
		private readonly ColumnStyleDefaults bag = new ColumnStyleDefaults();
		private readonly LookupItemList itemList;

		internal ColumnStyleBase()
		{
			// The list keeps a back-reference to this style so that item insertions can call
			// ResetInherit.
			this.itemList  = new LookupItemList( this );
		}

		internal ColumnStyleOwner Owner
		{
			get => this.owner;
		    set => this.owner = value;
		}

		/// <summary>
		/// Only clears bits and never removes stored values; LookupItemList calls it after an
		/// insertion.
		/// </summary>
		internal void ResetInherit( ColumnStylePropertyFlags flags )
		{
			this.UpdatePropertyInheritance( flags, false );
		}

		/// <summary>
		/// Assigning a different mask drops the stored values of every property whose bit is set in
		/// the new mask, so the base style's values show through again; assigning the same mask
		/// does nothing.
		/// </summary>
		protected virtual
			ColumnStylePropertyFlags InheritImpl
		{
			get => this.inherit;
		    set
			{
				if(this.inherit != value)
				{
					this.inherit = value;
					this.ResetOverriddenProperties( this.inherit );
				}
			}
		}

		/// <summary>
		/// For a combined flag value this is true when any one of its bits is inherited, not only
		/// when all of them are.
		/// </summary>
		protected internal
			bool IsInherited( ColumnStylePropertyFlags property )
		{
			return (this.InheritImpl & property) != 0;
		}

		protected virtual
			ColumnStyleBase GetBaseStyle()
		{
			if(this.Owner != null)
			{
				return this.Owner.GetBaseColumnStyle( this );
			}
			return null;
		}

		private ColumnStyleDefaults PropertyBag
		{
			get => this.bag;
		}

		/// <summary>
		/// Turning inheritance on for flags also discards their local values, and for the ItemList
		/// bit it clears the item list; turning it off leaves values in place.
		/// </summary>
		private void UpdatePropertyInheritance(
			ColumnStylePropertyFlags flags,
			bool inherits )
		{
			if(inherits)
			{
				this.InheritImpl |= flags;
				this.ResetOverriddenProperties( flags );
			}
			else
			{
				this.InheritImpl &= ~flags;
			}
		}

		/// <summary>
		/// Traced for Width with its bit set: the owner's base style is asked recursively, so a
		/// chain of styles resolves at the first style that does not inherit Width. With no owner
		/// or no base style, the own bag is tried, then the shared defaults, then null. ItemList
		/// returns this style's list before the bag is read.
		/// </summary>
		private
			object GetPropertyValue( ColumnStylePropertyFlags property )
		{
			ColumnStyleBase baseStyle;
			if(this.IsInherited( property ) &&
				this.Owner != null)
			{
				baseStyle = this.Owner.GetBaseColumnStyle( this );
				if(baseStyle != null)
				{
					return baseStyle.GetPropertyValue( property );
				}
			}
			object value;
			if(property == ColumnStylePropertyFlags.ItemList)
			{
				return this.itemList;
			}
			if (this.PropertyBag.TryGetValue(property, out value))
			{
				return value;
			}
			// Look up in default style.
			if (ColumnStyleDefaults.GetDefaults().TryGetValue(property, out value))
			{
				return value;
			}
			return null;
		}

		private void SetPropertyValue(
			ColumnStylePropertyFlags property,
			object value )
		{
			// The bit is cleared after the value is stored. The mask setter then removes only the
			// values of properties that are still inherited, so this value survives.
			this.PropertyBag[property] = value;
			this.UpdatePropertyInheritance( property, false );
		}

		/// <summary>
		/// Walks each declared enum value other than InheritAll and zero, and drops the local value
		/// of each one selected by the argument. Example: passing Format|Width removes both bag
		/// entries and leaves the rest.
		/// </summary>
		private void ResetOverriddenProperties( ColumnStylePropertyFlags property )
		{
			Array arr = Enum.GetValues( typeof(ColumnStylePropertyFlags) );
			foreach(ColumnStylePropertyFlags i in arr)
			{
				if(i != ColumnStylePropertyFlags.InheritAll &&
				    i != 0 &&
					(i & property) != 0)
				{
					if(i == ColumnStylePropertyFlags.ItemList)
					{
						// Clear runs LookupItemList.OnClear, which only detaches the items and
						// does not call ResetInherit, so restoring inheritance is not undone here.
						this.itemList.Clear();
					}
					else
					{
						this.PropertyBag.Remove(i);
					}
				}
			}
		}

		/// <summary>
		/// Returns true when the property does not inherit. ItemList always returns true, so its
		/// items are written even while the list is inherited.
		/// </summary>
		private bool
			InheritableProperty( ColumnStylePropertyFlags property )
		{
			return !this.IsInherited( property ) || property == ColumnStylePropertyFlags.ItemList;
		}

		#region Reset/Should-Serialize

		/// <summary>
		/// The designer serializer finds these ShouldSerialize methods by their names, so each name
		/// must match its property exactly; as a result, inherited values are left out of generated
		/// code.
		/// </summary>
		private bool ShouldSerializeFormat()
		{
			return InheritableProperty( ColumnStylePropertyFlags.Format );
		}

		private bool ShouldSerializeEditMask()
		{
			return InheritableProperty( ColumnStylePropertyFlags.EditMask );
		}

		private bool ShouldSerializeNullText()
		{
			return InheritableProperty( ColumnStylePropertyFlags.NullText );
		}

		private bool ShouldSerializeVisible()
		{
			return InheritableProperty( ColumnStylePropertyFlags.Visible );
		}

		private bool ShouldSerializeItemListType()
		{
			return InheritableProperty( ColumnStylePropertyFlags.ItemListType );
		}

		private bool ShouldSerializeItemList()
		{
			return InheritableProperty( ColumnStylePropertyFlags.ItemList );
		}

		private bool ShouldSerializeItemListValidate()
		{
			return InheritableProperty( ColumnStylePropertyFlags.ItemListValidate );
		}

		private bool ShouldSerializeWidth()
		{
			return InheritableProperty( ColumnStylePropertyFlags.Width );
		}

		private bool ShouldSerializeHorizontalAlignment()
		{
			return InheritableProperty( ColumnStylePropertyFlags.HorizontalAlignment );
		}

		private bool ShouldSerializeNumericInput()
		{
			return InheritableProperty( ColumnStylePropertyFlags.NumericInput );
		}

		private bool ShouldSerializeNumericAutoMask()
		{
			return InheritableProperty( ColumnStylePropertyFlags.NumericAutoMask );
		}

		private bool ShouldSerializeIntegralLength()
		{
			return InheritableProperty( ColumnStylePropertyFlags.IntegralLength );
		}

		private bool ShouldSerializeDecimalLength()
		{
			return InheritableProperty( ColumnStylePropertyFlags.DecimalLength );
		}

		private bool ShouldSerializeDateTimeInput()
		{
			return InheritableProperty( ColumnStylePropertyFlags.DateTimeInput );
		}

		#endregion Reset/Should-Serialize

		#endregion Internal (and Protected) Items
	}

	/// <summary>
	/// OnValidate rejects anything that is not a ColumnStyleRule before each add, insert, set or
	/// remove.
	/// </summary>
	public class ColumnStyleRuleCollection : System.Collections.CollectionBase
	{
		public int Add( ColumnStyleRule rule )
		{
			return List.Add( rule );
		}

		public ColumnStyleRule this[int index] => (ColumnStyleRule)InnerList[index];

		/// <summary>
		/// Rules are tried in list order and the first match wins. With a TypeBased rule for int at
		/// index 0 and a PrimaryKey rule at index 1, an int primary-key column gets the first rule.
		/// Returns null for a null column or when no rule matches.
		/// </summary>
		internal ColumnStyleRule FindMatch( IViewColumn column )
		{
			if(column == null)
			{
				return null;
			}
			foreach(ColumnStyleRule rule in this)
			{
				if(rule.Matches( column ))
				{
					return rule;
				}
			}
			return null;
		}

		protected override void OnValidate( object value )
		{
			base.OnValidate( value );
			if(!(value is ColumnStyleRule))
			{
				throw new ArgumentException();
			}
		}
	}

    /// <summary>
    /// Each rule selects columns by one criterion; ColumnType is used only when Rule is TypeBased.
    /// </summary>
    public class ColumnStyleRule
    {
        #region Public Properties

        [DefaultValue(ColumnStyleRuleEnum.TypeBased)]
        public ColumnStyleRuleEnum Rule
        {
            get => this.rule;
            set => this.rule = value;
        }

        [DefaultValue(null)]
        [TypeConverter(typeof(DataColumnTypeTypeConverter))]
        public Type ColumnType
        {
            get => this.columnType;
            set => this.columnType = value;
        }

        [DefaultValue("")]
        public string ColumnStyleName
        {
            get => this.columnStyleName;
            set => this.columnStyleName = NullHelper.GetString(value);
        }


        #endregion Public Properties

        #region Private

        private Type columnType;
        private ColumnStyleRuleEnum rule = ColumnStyleRuleEnum.TypeBased;
        private string columnStyleName = "";

        /// <summary>
        /// Type matching compares Type objects for equality, so a rule for int does not match a
        /// column whose DataType is a nullable int. Enum values outside the three cases never
        /// match.
        /// </summary>
        internal bool Matches( IViewColumn column )
		{
			if(column == null)
			{
				return false;
			}
			switch(this.Rule)
			{
				case ColumnStyleRuleEnum.TypeBased:
					return this.ColumnType == column.DataType;
				case ColumnStyleRuleEnum.PrimaryKey:
					return column.IsPrimaryKey;
				case ColumnStyleRuleEnum.ForeignKey:
					return column.IsForeignKey;
				default:
					return false;
			}
		}

		#endregion Private
	}

	/// <summary>
	/// Each item holds a back-reference to the list it belongs to; it is set on insertion and
	/// cleared on removal and on clear.
	/// </summary>
	public class LookupItemList : System.Collections.CollectionBase
	{
		private readonly ColumnStyleBase style;

		/// <summary>
		/// The style is required because insertions report back to it.
		/// </summary>
		internal LookupItemList( ColumnStyleBase style )
		{
			if(style == null)
			{
				throw new ArgumentNullException();
			}
			this.style = style;
		}

		public LookupItem this[int index] => (LookupItem)List[index];

		public int Add( LookupItem item )
		{
			return List.Add( item );
		}

		protected override void OnValidate( object value )
		{
			base.OnValidate( value );
			if(!(value is LookupItem))
			{
				throw new ArgumentException();
			}
		}

		/// <summary>
		/// Runs after the item is already in the list. Attaching the item and clearing the ItemList
		/// inherit bit make this style's own list the effective one from then on.
		/// </summary>
		protected override void OnInsertComplete( int index, Object value )
		{
			base.OnInsertComplete( index, value );
			((LookupItem)value).SetCollection( this );
			this.ChildChanged();
		}

		/// <summary>
		/// Removal detaches the item but leaves the inherit mask unchanged.
		/// </summary>
		protected override void OnRemove( int index, Object value )
		{
			base.OnRemove( index, value );
			((LookupItem)value).SetCollection( null );
		}

		/// <summary>
		/// CollectionBase calls this before it empties the list, so the items can still be
		/// enumerated here.
		/// </summary>
		protected override void OnClear()
		{
			base.OnClear();
			foreach(LookupItem item in this)
			{
				item.SetCollection( null );
			}
		}

		internal ColumnStyleBase Style => this.style;

		private void ChildChanged()
		{
			this.Style.ResetInherit( ColumnStylePropertyFlags.ItemList );
		}
	}
}
