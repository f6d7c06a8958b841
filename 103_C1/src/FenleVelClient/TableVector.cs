/*
 * Base for a table row or column entry: it holds the entry's ordinal in its collection plus size,
 * flags, two lazily created styles, and page-break, sizing and split settings. Subclasses add only
 * the cell lookup along their axis and their own extra fields. Native serialization writes these
 * fields under ids 1–8 and reads them back through a virtual per-id hook that subclasses extend,
 * after first taking the owner from the serializer. As a style owner, it takes ambient values from
 * its collection's groups and names the table as its ambient parent.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Xml.Serialization;
using C1.FenleVelClient.NativeSerialization;
using C1.FenleVelClient.Scripting;
using C1.FenleVelClient.Serialization;
using SmartAssembly.Attributes;

namespace C1.FenleVelClient
{
	[C1ClassSerialization(true)]
	[DoNotObfuscateType]
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal abstract class TableVector : IComparable, IStyleOwner, IDocumentLocation, IC1NativeSerializable
	{
		/// <summary>
		/// Bit masks for _flags. Bit 2 marks a hidden vector (see Visible), so the default of 0
		/// means visible, and bit 1 is read by the SerializeFlags setter.
		/// </summary>
		internal const int c_flgCanSplit = 1;

		internal const int c_flgVisible = 2;

		internal const int c_flgMax = 4;

		internal const PageBreakBehaviorEnum c_DefPageBreakBehavior = PageBreakBehaviorEnum.Default;

		internal const TableSizingModeEnum c_DefSizingMode = TableSizingModeEnum.Default;

		internal const SplitBehaviorEnum c_DefSplitBehavior = SplitBehaviorEnum.Never;

		internal const int c_DefFlags = 0;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int c_pidFirst = 1;

		/// <summary>
		/// Native property ids for the base fields; subclasses start at 1001 to stay clear of them.
		/// </summary>
		private const int c_pidOrdinal = 1;

		private const int c_pidFlags = 2;

		private const int c_pidSize = 3;

		private const int c_pidStyle = 4;

		private const int c_pidSellaRex = 5;

		private const int c_pidPageBreakBehavior = 6;

		private const int c_pidSizingMode = 7;

		private const int c_pidSplitBehavior = 8;

		/// <summary>
		/// Set by the collection that creates the vector or, when deserializing, from the
		/// serializer's parent object; the parameterless constructor leaves it null.
		/// </summary>
		[C1ParentReference]
		private TableVectorCollection _owner;

		[XmlAttribute("Number")]
		private int _ordinal;

		private int _flags;

		[XmlElement("Style")]
		[C1ReferenceDest]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		private Style _style;

		[XmlElement("SellaRex")]
		[C1ReferenceDest]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		private Style _sellaRex;

		[XmlAttribute("PageBreakBehavior")]
		[DefaultValue(PageBreakBehaviorEnum.Default)]
		private PageBreakBehaviorEnum _pageBreakBehavior;

		[DefaultValue(TableSizingModeEnum.Default)]
		[XmlAttribute("SizingMode")]
		private TableSizingModeEnum _sizingMode;

		[XmlAttribute("SplitBehavior")]
		[DefaultValue(SplitBehaviorEnum.Never)]
		private SplitBehaviorEnum _splitBehavior;

		/// <summary>
		/// Starts as Unit.Auto, which ShouldSerializeSize and NS_Serialize treat as the default.
		/// </summary>
		[XmlAttribute("Size")]
		private Unit _size = Unit.Auto;

		internal TableVector()
		{
		}

		internal TableVector(TableVectorCollection owner, int ordinal)
		{
			_owner = owner;
			_ordinal = ordinal;
		}

		internal abstract TableCell GetCell(int rowColOrdinal);

		internal virtual void NS_Serialize(C1WriterBase writer)
		{
			// Writes ids 1–8 in order, each call passing the value the field starts with as its
			// default; styles are written only through the if-not-empty call.
			writer.WriteIntProp(1, _ordinal, 0);
			writer.WriteIntProp(2, _flags, 0);
			writer.WriteStructProp(3, _size, Unit.Auto);
			writer.WriteStylePropIfNotEmpty(4, _style);
			writer.WriteStylePropIfNotEmpty(5, _sellaRex);
			writer.WriteEnumProp(6, (long)_pageBreakBehavior, 0L);
			writer.WriteEnumProp(7, (long)_sizingMode, 0L);
			writer.WriteEnumProp(8, (long)_splitBehavior, 0L);
		}

		internal virtual void NS_Deserialize(C1ReaderBase reader)
		{
			// The owner comes from the serializer's current parent, not from the stream; each
			// property is then handed to the virtual NS_DeserializeProp, so subclass ids reach the
			// override first.
			_owner = (TableVectorCollection)reader.Serializer.ParentObject;
			while (reader.ReadProp())
			{
				NS_DeserializeProp(reader);
			}
		}

		internal virtual void NS_DeserializeProp(C1ReaderBase reader)
		{
			// An id not listed here changes no field.
			switch (reader.PropId)
			{
			case 1:
				_ordinal = reader.ReadInt();
				break;
			case 2:
				_flags = reader.ReadInt();
				break;
			case 3:
				reader.ReadStruct(ref _size);
				break;
			case 4:
				_style = reader.ReadStyle(_style);
				break;
			case 5:
				_sellaRex = reader.ReadStyle(_sellaRex);
				break;
			case 6:
				_pageBreakBehavior = (PageBreakBehaviorEnum)reader.ReadEnum();
				break;
			case 7:
				_sizingMode = (TableSizingModeEnum)reader.ReadEnum();
				break;
			case 8:
				_splitBehavior = (SplitBehaviorEnum)reader.ReadEnum();
				break;
			}
		}

		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		protected bool ShouldSerializeSize()
		{
			return !_size.IsAuto;
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		protected bool ShouldSerializeStyle()
		{
			// A null style, or one whose ShouldSerialize returns false, is not serialized.
			return _style != null && _style.ShouldSerialize();
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		protected bool ShouldSerializeSellaRex()
		{
			return _sellaRex != null && _sellaRex.ShouldSerialize();
		}

		[XmlAttribute("Flags")]
		[DefaultValue(0)]
		private int SerializeFlags
		{
			get
			{
				return _flags;
			}
			set
			{
				// With oldFlags fixed at 0, only a set bit 1 in the incoming value changes
				// anything, and it sets split behavior to SplitIfNeeded. A clear bit leaves split
				// behavior as it was, and the whole value is then stored unchanged.
				int oldFlags = 0;
				int newFlags = value;
				if ((newFlags & 1) != (oldFlags & 1))
				{
					if ((newFlags & 1) == 0)
					{
						_splitBehavior = SplitBehaviorEnum.Never;
					}
					else
					{
						_splitBehavior = SplitBehaviorEnum.SplitIfNeeded;
					}
				}
				_flags = value;
			}
		}

		internal bool GetFlag(int flagMask)
		{
			return Utils.GetFlag(_flags, flagMask);
		}

		internal void SetFlag(int flagMask, bool value)
		{
			Utils.SetFlag(ref _flags, flagMask, value);
		}

		internal void GetFonts(C1.FenleVelClient.C1PrintDocument.UniqueFonts fonts)
		{
			// Only styles that already exist are added; reading Style here would create empty
			// ones.
			if (_style != null)
			{
				fonts.AddStyle(_style);
			}
			if (_sellaRex != null)
			{
				fonts.AddStyle(_sellaRex);
			}
		}

		internal TableVectorCollection OwnerInt
		{
			get
			{
				return _owner;
			}
			set
			{
				_owner = value;
			}
		}

		internal int OrdinalInt
		{
			get
			{
				return _ordinal;
			}
			set
			{
				_ordinal = value;
			}
		}

		internal bool HasStyle
		{
			get
			{
				return _style != null;
			}
		}

		internal bool HasSellaRex
		{
			get
			{
				return _sellaRex != null;
			}
		}

		/// <summary>
		/// Copies the scalar fields directly and the styles through the properties. A source style
		/// makes this vector create its own if needed and copy the source's non-inherited settings
		/// into it, and a missing one drops this vector's style. Owner and ordinal are not copied,
		/// so the copy keeps the place where it was created.
		/// </summary>
		public virtual void AssignFrom(TableVector source)
		{
			_flags = source._flags;
			_pageBreakBehavior = source._pageBreakBehavior;
			_size = source._size;
			_sizingMode = source._sizingMode;
			_splitBehavior = source._splitBehavior;
			if (source._style != null)
			{
				Style.AssignNonInheritedFrom(source.Style);
			}
			else
			{
				_style = null;
			}
			if (source._sellaRex != null)
			{
				SellaRex.AssignNonInheritedFrom(source.SellaRex);
			}
			else
			{
				_sellaRex = null;
			}
		}

		public TableVectorCollection Owner
		{
			get
			{
				return _owner;
			}
		}

		public RenderTable Table
		{
			get
			{
				// Throws NullReferenceException when the vector has no owner, as with one built by
				// the parameterless constructor before deserialization sets the owner.
				return _owner.Owner;
			}
		}

		public int Ordinal
		{
			get
			{
				return _ordinal;
			}
		}

		[Obsolete("Use Ordinal instead.", false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int Number
		{
			get
			{
				return _ordinal;
			}
		}

		public Unit Size
		{
			get
			{
				return _size;
			}
			set
			{
				_size = value;
			}
		}

		public PageBreakBehaviorEnum PageBreakBehavior
		{
			get
			{
				return _pageBreakBehavior;
			}
			set
			{
				_pageBreakBehavior = value;
			}
		}

		public SplitBehaviorEnum SplitBehavior
		{
			get
			{
				return _splitBehavior;
			}
			set
			{
				_splitBehavior = value;
			}
		}

		[Obsolete("Use SplitBehavior instead")]
		public bool CanSplit
		{
			get
			{
				// SplitIfLarge, SplitIfNeeded and SplitNewPage read as true and any other value as
				// false. Setting true stores SplitIfNeeded, so writing back what was read turns
				// SplitIfLarge into SplitIfNeeded.
				if (_splitBehavior != SplitBehaviorEnum.SplitIfLarge && _splitBehavior != SplitBehaviorEnum.SplitIfNeeded)
				{
					return _splitBehavior == SplitBehaviorEnum.SplitNewPage;
				}
				return true;
			}
			set
			{
				_splitBehavior = (value ? SplitBehaviorEnum.SplitIfNeeded : SplitBehaviorEnum.Never);
			}
		}

		public bool Visible
		{
			get
			{
				// The flag bit means hidden, so it is inverted here: Visible = false sets bit 2.
				return !GetFlag(2);
			}
			set
			{
				SetFlag(2, !value);
			}
		}

		public Style Style
		{
			get
			{
				// Created on first read, so this getter never returns null; HasStyle checks for a
				// style without creating one.
				if (_style == null)
				{
					_style = Style.CreateInlineStyle(this);
				}
				return _style;
			}
		}

		public Style SellaRex
		{
			get
			{
				if (_sellaRex == null)
				{
					_sellaRex = Style.CreateInlineStyle(this);
				}
				return _sellaRex;
			}
		}

		public TableSizingModeEnum SizingMode
		{
			get
			{
				return _sizingMode;
			}
			set
			{
				_sizingMode = value;
			}
		}

		int IComparable.CompareTo(object obj)
		{
			if (obj is TableVector)
			{
				// Compares by ordinal against either another vector or a boxed int ordinal; for
				// example, ordinal 5 against 3 gives 2.
				return _ordinal - ((TableVector)obj)._ordinal;
			}
			return _ordinal - (int)obj;
		}

		object IStyleOwner.GetProp(int propKey, IScriptContext context)
		{
			// A vector has no source for plain or non-ambient lookups, so both return null.
			return null;
		}

		object IStyleOwner.GetAmbientPropValue(int propKey, IScriptContext context)
		{
			// Ambient values come from the owning collection's vector groups at this ordinal.
			return _owner.Groups.GetPropValueNoDefTable(_ordinal, propKey, context);
		}

		object IStyleOwner.GetNonAmbientPropValue(int propKey, IScriptContext context)
		{
			return null;
		}

		Style IStyleOwner.Style
		{
			get
			{
				return Style;
			}
		}

		IStyleOwner IStyleOwner.AmbientParent
		{
			get
			{
				return Table;
			}
		}

		Dictionary IStyleOwner.Dictionary
		{
			get
			{
				return ((IStyleOwner)Table).Dictionary;
			}
		}

		void IC1NativeSerializable.Serialize(C1WriterBase writer)
		{
			NS_Serialize(writer);
		}

		void IC1NativeSerializable.Deserialize(C1ReaderBase reader)
		{
			NS_Deserialize(reader);
		}
	}
}
