using System;
using System.Drawing;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Collections;

using C1.FenleVel.Serialization;
using Strings = C1.FenleVel.Localization.Strings;

namespace C1.FenleVel
{
	/// <summary>
	/// Base class for an object which changes document layouting.
	/// </summary>
	[C1ClassSerialization(true)]
	abstract public class LayoutChangeBase : ICloneable
	{
		virtual internal void SetDocument(C1PrintDocument doc)
		{}
		virtual internal void GetFonts(C1PrintDocument.UniqueFonts fonts)
		{}

		virtual public void AssignFrom(LayoutChangeBase source)
		{
		}
		/// <summary>
		/// Creates a new instance of the runtime type through its parameterless constructor, public
		/// or not, and then copies state through the virtual AssignFrom. A derived type must keep
		/// such a constructor and override AssignFrom for any fields it adds.
		/// </summary>
		public LayoutChangeBase Clone()
		{
			System.Reflection.ConstructorInfo constInfo = GetType().GetConstructor(
				System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public, null, Utils.EmptyTypeArray, null);
			LayoutChangeBase result = (LayoutChangeBase)constInfo.Invoke(null);
			result.AssignFrom(this);
			return result;
		}
		object ICloneable.Clone()
		{
			return Clone();
		}

		virtual internal void ClearFragments()
		{}
	}

	/// <summary>
	/// Represents an object, which sets a column break in the document layout.
	/// </summary>
	/// <remarks>This object is converted into a column break action during document layouting.</remarks>
	/// See also: <see cref="C1PrintDocument.PageColumns"/>.
	public class LayoutChangeNewColumn : LayoutChangeBase
	{
	}

	/// <summary>
	/// Represents an object, which sets a new line in the document layout.
	/// </summary>
	/// <remarks>This object is converted into a new ine action during document layouting.</remarks>
	/// See also: <see cref="C1PrintDocument.PageColumns"/>.
	public class LayoutChangeNewLine : LayoutChangeBase
	{
	}

	/// <summary>
	/// Contains information when an action that may take a lot of time has progressed.
	/// </summary>
	/// <remarks>
	/// This object is used to pass information to the <see cref="C1PrintDocument.ProgressChanged"/>
	/// event handler.
	/// </remarks>
	public class LongOperationEventArgs : EventArgs
	{
		bool _canCancel;
		bool _cancel;
		double _complete;

		/// <summary>
		/// Initialize a new instance of the <see cref="LongOperationEventArgs"/> class.
		/// </summary>
		public LongOperationEventArgs()
		{
		}
		/// <summary>
		/// Initialize a new instance of the <see cref="LongOperationEventArgs"/> class with
		/// specified value of the <see cref="Complete"/> property.
		/// </summary>
		public LongOperationEventArgs(double complete)
		{
			// Complete is a fraction from 0 to 1, so 0.25 means a quarter done; values outside the
			// range throw. The constructors that take no fraction leave it at 0.
			if (complete < 0 || complete > 1)
				throw new ArgumentOutOfRangeException();
			_complete = complete;
		}
		/// <summary>
		/// Initialize a new instance of the <see cref="LongOperationEventArgs"/> class with
		/// specified values of the <see cref="Complete"/> and <see cref="CanCancel"/> properties.
		/// </summary>
		public LongOperationEventArgs(double complete, bool canCancel) : this(complete)
		{
			_canCancel = canCancel;
		}
		/// <summary>
		/// Initialize a new instance of the <see cref="LongOperationEventArgs"/> class with
		/// specified value of the <see cref="CanCancel"/> property.
		/// </summary>
		public LongOperationEventArgs(bool canCancel)
		{
			_canCancel = canCancel;
		}

		/// <summary>
		/// Gets the portion of work that has been completed.
		/// </summary>
		public double Complete
		{
			get { return _complete; }
		}
		/// <summary>
		/// Gets a flag indicating that the operation can be canceled.
		/// </summary>
		public bool CanCancel
		{
			get { return _canCancel; }
		}
		/// <summary>
		/// Gets or sets a value indicating whether the operation should be canceled.
		/// </summary>
		public bool Cancel
		{
			get { return _cancel; }
			// Setting the flag, even to false, throws when the operation was reported as not
			// cancellable.
			set
			{
				if (!CanCancel)
					throw new ArgumentOutOfRangeException();
				_cancel = value;
			}
		}
	}

#if !PRINT_CORE // the older copies: 155's src/FenleVel/Framework/Collections.cs builds NamedCollection and NamedCollectionItem with these members joined
	/// <summary>
	/// Defines the base class for any collection with indexed and named items.
	/// </summary>
	/// <remarks>
	/// This collection preserves the item order, supports efficient retrieval of an item
	/// by its ordinal index or by its name. To provide these facilities, it maintains
	/// an internal <see cref="Hashtable"/>, associating each item name with a reference
	/// to the item. Item names are not required to be unique; however, if specified, they
	/// must not contain duplicate values.
	/// </remarks>
	public abstract class NamedCollection : OwnedCollection
	{
		NamesHashTable _namesTable;

		/// <summary>
		/// Initializes a new instance of the <see cref="NamedCollection"/> class.
		/// </summary>
		internal NamedCollection()
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="NamedCollection"/> class.
		/// </summary>
		public NamedCollection(ICollectionOwner owner) : base(owner)
		{
		}

		/// <summary>
		/// Gets the type of elements stored in the underlying <see cref="OwnedCollection.Array">list</see>.
		/// </summary>
		/// <returns>A <see cref="Type"/> that represents the allowed element type.</returns>
		protected override Type GetItemType()
		{
			return typeof(NamedCollectionItem);
		}

		/// <summary>
		/// Dropping the whole table is enough after a clear; CheckName rebuilds it lazily from the
		/// next named item.
		/// </summary>
		protected override void OnClearComplete()
		{
			_namesTable = null;
		}
		/// <summary>
		/// The item is already gone from the list at this point; its name is freed so a later item
		/// can reuse it.
		/// </summary>
		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete (index, value);
			if (_namesTable != null)
				_namesTable.Remove(((NamedCollectionItem)value).Name);
		}
		/// <summary>
		/// The replacement item's name was already added to the table by OnSet, unless it equals
		/// the old item's name, in which case the entry is pointed at the replacement; otherwise
		/// the old item's name is removed here, once the set has succeeded.
		/// </summary>
		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			base.OnSetComplete (index, oldValue, newValue);
			if (_namesTable != null)
			{
				string oldName = ((NamedCollectionItem)oldValue).Name;
				if (oldName == ((NamedCollectionItem)newValue).Name)
				{
					if (_namesTable.ContainsKey(oldName))
						_namesTable[oldName] = newValue;
				}
				else
					_namesTable.Remove(oldName);
			}
		}
		/// <summary>
		/// Runs before the item is stored, so a duplicate name throws and leaves the collection
		/// unchanged.
		/// </summary>
		protected override void OnSet(int index, object oldValue, object newValue)
		{
			base.OnSet (index, oldValue, newValue);
			if (((NamedCollectionItem)newValue).Name != ((NamedCollectionItem)oldValue).Name)
				CheckName((NamedCollectionItem)newValue, ((NamedCollectionItem)newValue).Name);
		}
		/// <summary>
		/// Runs before the item is stored, so inserting an item whose name is taken throws and
		/// nothing is added.
		/// </summary>
		protected override void OnInsert(int index, object value)
		{
			base.OnInsert (index, value);
			CheckName((NamedCollectionItem)value, ((NamedCollectionItem)value).Name);
		}

		/// <summary>
		/// Registers a non-empty name against the item in the lookup table, which is created on the
		/// first named item. Null and empty names are never registered, so any number of unnamed
		/// items may coexist. Throws if another item already holds the name; the comparison is the
		/// table's default ordinal, case-sensitive string match.
		/// </summary>
		internal void CheckName(NamedCollectionItem item, string newName)
		{
			if (newName == null || newName.Length == 0)
			{
				ReleaseOldName(item, newName);
				return;
			}
			if (_namesTable == null)
				_namesTable = new NamesHashTable();
			if (_namesTable.ContainsKey(newName))
				throw new Exception(string.Format(Strings.NamedCollection.Errors.NameAlreadyExists, newName));
			_namesTable.Add(newName, item);
			ReleaseOldName(item, newName);
		}

		private void ReleaseOldName(NamedCollectionItem item, string newName)
		{
			if (_namesTable != null && !string.IsNullOrEmpty(item.Name) && item.Name != newName && _namesTable[item.Name] == item)
				_namesTable.Remove(item.Name);
		}
		/// <summary>
		/// Gets an index of the item with the specified name.
		/// </summary>
		/// <param name="name">Name of the item whose index should be determined.</param>
		/// <returns></returns>
		public int IndexOfName(string name)
		{
			if (name == null || name.Length == 0 || _namesTable==null || _namesTable.Count == 0)
				return -1;
			// A missing key yields null from the Hashtable, and IndexOf of null then gives -1
			// rather than throwing.
			NamedCollectionItem val = (NamedCollectionItem)_namesTable[name];
			return IndexOf(val);
		}

		class NamesHashTable : Hashtable
		{
		}
	}

	/// <summary>
	/// Represent a member of the <see cref="NamedCollection"/> class.
	/// </summary>
	[C1ClassSerialization(true)]
	public abstract class NamedCollectionItem : IOwnedCollectionItem, ICloneable
	{
		[C1ParentReference]
		NamedCollection _owner;
		string _name;

		public abstract void AssignFrom(NamedCollectionItem source);

		/// <summary>
		/// XML deserialization goes through SetName, so loaded names get the same uniqueness check
		/// as names set in code.
		/// </summary>
		[XmlAttribute("Name")]
		string SerializeName
		{
			get {return _name;}
			set { SetName(value); }
		}

		/// <summary>
		/// Sets the name property to a new value without checking the name for uniqueness.
		/// </summary>
		/// <param name="newName">New value of the <see cref="Name"/> property.</param>
		protected void SetNameInt(string newName)
		{
			_name = newName;
		}

		/// <summary>
		/// Changes the name of the item.
		/// </summary>
		/// <param name="newName">New value of the <see cref="Name"/> property.</param>
		protected virtual void SetName(string newName)
		{
			if (_name == newName)
				return;
			if (_owner != null)
				_owner.CheckName(this, newName);
			_name = newName;
		}

		/// <summary>
		/// Creates a new copy of this collection item.
		/// </summary>
		/// <returns>The <b>NamedCollectionItem</b> object, which is a copy of this object.</returns>
		public NamedCollectionItem Clone()
		{
			System.Reflection.ConstructorInfo constInfo = GetType().GetConstructor(
				System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public, null, Utils.EmptyTypeArray, null);
			if (constInfo == null)
				throw new NotSupportedException();
			NamedCollectionItem newItem = (NamedCollectionItem)constInfo.Invoke(null);
			newItem.AssignFrom(this);
			// Assigned directly, bypassing SetName, because the copy has no owner yet and would
			// clash with this item once both sit in one collection; the name is checked when the
			// copy is added.
			newItem._name = _name;
			return newItem;
		}

		/// <summary>Gets the collection that owns this object.</summary>
		[Browsable(false)]
		public NamedCollection Owner
		{
			get { return _owner; }
		}
		/// <summary>Gets or sets the name of this object.</summary>
		public string Name
		{
			// A null name reads as an empty string, so callers never see null.
			get
			{
				if (_name != null)
					return _name;
				else
					return string.Empty;
			}
			set
			{
				SetName(value);
			}
		}

		#region IOwnedCollectionItem interface

		object IOwnedCollectionItem.Owner
		{
			get { return _owner; }
			set { _owner = (NamedCollection)value; }
		}

		#endregion

		#region ICloneable interface

		object ICloneable.Clone()
		{
			return Clone();
		}

		#endregion
	}
#endif

	/// <summary>
	/// Defines a strongly typed collection of <see cref="OutlineNode"/> items.
	/// </summary>
	public class OutlineNodeCollection : OwnedCollection
	{
		internal OutlineNodeCollection() : base()
		{
		}
		internal OutlineNodeCollection(ICollectionOwner owner) : base(owner)
		{
		}

		/// <summary>
		/// Gets the most generic type of <see cref="NamedCollectionItem">items</see> allowed for this collection.
		/// </summary>
		protected internal override Type GetItemType()
		{
			return typeof(OutlineNode);
		}

		/// <summary>
		/// Adds a specified <see cref="OutlineNode"/> to the current collection.
		/// </summary>
		/// <param name="node">The <b>OutlineNode</b> object to add.</param>
		/// <returns>The newly created item's index in the collection.</returns>
		public int Add(OutlineNode node)
		{
			return AddInt(node);
		}

		public int Add(string caption, IDocumentLocation location)
		{
			return Add(new OutlineNode(caption, location));
		}
		public int Add(string caption, IDocumentLocation location, Icon icon)
		{
			return Add(new OutlineNode(caption, location, icon));
		}
		/// <summary>
		/// Removes a specified outline node from the collection.
		/// </summary>
		/// <param name="node">The <b>OutlineItem</b> object to remove.</param>
		public void Remove(OutlineNode node)
		{
			RemoveInt(node);
		}
		/// <summary>
		/// Gets or sets an <see cref="OutlineNode"/> object at the specified position.
		/// </summary>
		public OutlineNode this[int index]
		{
			get { return (OutlineNode)GetByIndex(index); }
			set { SetByIndex(index, value); }
		}
	}

	/// <summary>
	/// The PageColumnDef class is a simple object that defines a width and spacing of a page column.
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(PageColumnDef.TypeConverter2))]
	[Serializable]
	[C1ClassSerialization(true, true)]
	public class PageColumnDef : ICloneable
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="PageColumnDef"/> class.
		/// </summary>
		public PageColumnDef()
		{}

		/// <summary>
		/// Initializes a new instance of the <see cref="PageColumnDef"/> class with specified width and spacing.
		/// </summary>
		/// <param name="width">Default Width of a page column.</param>
		/// <param name="spacing">Default Spacing of a page column.</param>
		public PageColumnDef(string width, string spacing)
		{
			_width = new Unit(width);
			_spacing = new Unit(spacing);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PageColumnDef"/> class with specified width and spacing.
		/// </summary>
		/// <param name="width">Default Width of a page column.</param>
		/// <param name="spacing">Default Spacing of a page column.</param>
		public PageColumnDef(Unit width, Unit spacing)
		{
			_width = width;
			_spacing = spacing;
		}

		#endregion

		#region Private implementation part

		/// <summary>
		/// Defaults used by the field initializers and by the serialization checks below: the width
		/// is worked out from the content, and columns sit 5 mm apart.
		/// </summary>
		internal static LengthBase c_DefWidth = LengthBase.Auto;
		internal static LengthAbs c_DefSpacing = new LengthAbs(5, UnitTypeEnum.Mm);

		private Unit _width = c_DefWidth;
		private Unit _spacing = c_DefSpacing;

		/// <summary>
		/// Width is omitted from serialized output only when it is Auto, which matches the default.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeWidth()
		{
			return !_width.IsAuto;
		}
		/// <summary>
		/// Spacing is omitted only when it equals the 5 mm default.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeSpacing()
		{
			return !_spacing.Equals(c_DefSpacing);
		}

		#endregion

		#region aux Public functions

		/// <summary>
		/// Creates the new copy of this object.
		/// </summary>
		/// <returns>New <see cref="PageColumnDef"/> object which duplicates this object.</returns>
		public PageColumnDef Clone()
		{
			PageColumnDef result = new PageColumnDef();
			result.AssignFrom(this);
			return result;
		}

		/// <summary>
		/// Initializes values of this object from another <see cref="PageColumnDef"/> object.
		/// </summary>
		/// <param name="source">Existing <see cref="PageColumnDef"/> object to copy values from.</param>
		public void AssignFrom(PageColumnDef source)
		{
			_width = source._width;
			_spacing = source._spacing;
		}

		/// <summary>
		/// Compares this object with another <see cref="PageColumnDef"/> object.
		/// </summary>
		/// <param name="other"><see cref="PageColumnDef"/> object to compare with this one.</param>
		/// <returns>true if the objects are equal, false otherwise.</returns>
		public bool Compare(PageColumnDef other)
		{
			return _width == other._width && _spacing == other._spacing;
		}

		#endregion

		#region public properties
		/// <summary>
		/// Width of a page column, in the current <see cref="C1PrintDocument.Measurement"/> units.
		/// </summary>
		/// <remarks>
		/// If you use relative width (Percent), spaces defined by a spacing properties are calculated as
		/// the sum of all spaces is equal to one of all widths. The Auto value means that the width should
		/// be calculated from the content.
		/// </remarks>
		[XmlAttribute("Width")]
		public Unit Width
		{
			get { return _width; }
			set
			{
				// Only absolute lengths and Auto are accepted; any other kind of Unit throws.
				if (!value.IsAbs && !value.IsAuto)
					throw new ArgumentException(Strings.PageColumnDef.Errors.InvalidWidth);
				_width = value;
			}
		}

		/// <summary>
		/// Spacing between page columns, in the current <see cref="C1PrintDocument.Measurement"/> units.
		/// </summary>
		/// <remarks>
		/// The spacing must be absolute - to calculate widths of the space according its relative value,
		/// use <see cref="C1PrintDocument.PageColumns"/> property.
		/// </remarks>
		[XmlAttribute("Spacing")]
		public Unit Spacing
		{
			get { return _spacing; }
			set
			{
				// Spacing must be absolute; Auto also throws here.
				if (!value.IsAbs)
					throw new ArgumentException(Strings.PageColumnDef.Errors.InvalidSpacing);
				_spacing = value;
			}
		}

		#endregion

		#region ICloneable Members

		object ICloneable.Clone()
		{
			return Clone();
		}

		#endregion

		public class TypeConverter2 : System.ComponentModel.TypeConverter
		{
			public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, Type type)
			{
				if (type == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
					return true;
				return base.CanConvertTo (context, type);
			}
			/// <summary>
			/// For designer code generation, an instance is described as a call to the (string,
			/// string) constructor with the width and spacing in their string form.
			/// </summary>
			public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type type)
			{
				if (type == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
				{
					PageColumnDef def = (PageColumnDef)value;
					System.Reflection.ConstructorInfo ci = typeof(PageColumnDef).GetConstructor(new Type[]{typeof(string), typeof(string)});
					if (ci != null)
						return new System.ComponentModel.Design.Serialization.InstanceDescriptor(ci, new object[]{def.Width.ToString(), def.Spacing.ToString()});
				}
				return base.ConvertTo (context, culture, value, type);
			}
		}
	}

	/// <summary>
	/// The PageColumnDefCollection class represent a collection of
	/// <see cref="PageColumnDef"/> items.
	/// </summary>
	[Serializable]
	public class PageColumnDefCollection : CollectionBase
	{
		/// <summary>
		/// Adds a specified <see cref="PageColumnDef"/> object to the collection.
		/// </summary>
		/// <param name="pageColumnDef"><see cref="PageColumnDef"/> object to add.</param>
		/// <returns>Index of the newly added collection item.</returns>
		public int Add(PageColumnDef pageColumnDef)
		{
			InnerList.Add(pageColumnDef);
			return InnerList.Count - 1;
		}

		/// <summary>
		/// Adds a new column definition to the collection.
		/// </summary>
		/// <param name="columnWidth">A width of the new page column.</param>
		/// <param name="columnSpacing">A spacing of the new page column.</param>
		/// <returns>Index of the newly added collection item.</returns>
		public int Add(Unit columnWidth, Unit columnSpacing)
		{
			return Add(new PageColumnDef(columnWidth, columnSpacing));
		}
		
		/// <summary>
		/// Adds a new page column definition to the collection.
		/// </summary>
		/// <returns></returns>
		public int Add()
		{
			return Add(new PageColumnDef());
		}

		/// <summary>
		/// Inserts a specified <see cref="PageColumnDef"/> object in the collection.
		/// </summary>
		/// <param name="index">Index, at which the object should be inserted.</param>
		/// <param name="pageColumnDef"><see cref="PageColumnDef"/> object to insert.</param>
		public void Insert(int index, PageColumnDef pageColumnDef)
		{
			InnerList.Insert(index, pageColumnDef);
		}

		/// <summary>
		/// Removes a specified <see cref="PageColumnDef"/> object from the collection.
		/// </summary>
		/// <param name="pageColumnDef"><see cref="PageColumnDef"/> object to remove.</param>
		public void Remove(PageColumnDef pageColumnDef)
		{
			InnerList.Remove(pageColumnDef);
		}

		/// <summary>
		/// Gets an index of a specified <see cref="PageColumnDef"/> object in the collection.
		/// </summary>
		/// <param name="pageColumnDef"></param>
		/// <returns></returns>
		public int IndexOf(PageColumnDef pageColumnDef)
		{
			return InnerList.IndexOf(pageColumnDef);
		}

		/// <summary>
		/// Gets or sets the <see cref="PageColumnDef"/> object at a specified position.
		/// </summary>
		public PageColumnDef this[int index]
		{
			get { return (PageColumnDef)InnerList[index]; }
			set { InnerList[index] = value; }
		}

		/// <summary>
		/// Compares this object with another <see cref="PageColumnDefCollection"/> object.
		/// </summary>
		/// <param name="other"><see cref="PageColumnDefCollection"/> object to compare to.</param>
		/// <returns>True if both objects are equal, false otherwise.</returns>
		public bool Compare(PageColumnDefCollection other)
		{
			if (Count != other.Count)
				return false;
			for (int i = 0; i < Count; i++)
			{
				if (!this[i].Compare(other[i]))
					return false;
			}
			return true;
		}
	}
}
