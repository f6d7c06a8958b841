using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.ComponentModel;
using C1.FenleVelClient.Scripting;
using C1.FenleVelClient.Serialization;
using System.Reflection;
using C1.FenleVelClient.NativeSerialization;
using SmartAssembly.Attributes;

namespace C1.FenleVelClient
{
	/// <summary>
	/// Style lookups that the object cannot answer itself go to its parent through IStyleOwner;
	/// with no parent they go to the document.
	/// </summary>
	[C1ClassSerialization(true)]
	[DoNotObfuscate]
	abstract class RenderObject : IStyleOwner, ICollectionOwner, IOwnedCollectionItem, IDocumentLocation, IC1NativeSerializable
	{
		internal const int c_DefZOrder = 0;
		internal const StackingRulesEnum c_DefStacking = StackingRulesEnum.BlockTopToBottom;
		internal const BreakEnum c_DefBreakBefore = BreakEnum.None;
		internal const BreakEnum c_DefBreakAfter = BreakEnum.None;
		internal const VisibilityEnum c_DefVisibility = VisibilityEnum.Visible;
		internal const BordersSplitMode c_DefBordersSplitVertMode = BordersSplitMode.None;
		internal const BordersSplitMode c_DefBordersSplitHorzMode = BordersSplitMode.None;
		/// <summary>
		/// Bit masks for _flags. SetSerializeFlags maps the first four onto the split-behaviour and
		/// border-split fields when flags are loaded.
		/// </summary>
		internal const int c_flgCanSplitVert = 1;
		internal const int c_flgCanSplitHorz = 2;
		internal const int c_flgBordersSplitHorz = 4;
		internal const int c_flgBordersSplitVert = 8;
		internal const int c_flgMaxRenderObject = 16;
		/// <summary>
		/// Equals 1 &lt;&lt; 30; this is the bit behind FireProgressEvent.
		/// </summary>
		internal const int c_flgFireProgressEvent = 1073741824;

		/// <summary>
		/// NS_DeserializeProp reads id 1 into _flags the same way as PidFlags.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int c_pidFirst = 1;
		/// <summary>
		/// Ids that pair each stored value with its field in NS_Serialize and NS_DeserializeProp.
		/// Data already written depends on these numbers, so an id must not be changed or reused.
		/// </summary>
		private const int PidDocument = 2;
		private const int PidChildren = 3;
		private const int PidName = 4;
		private const int PidUserData = 5;
		private const int PidFlags = 6;
		private const int PidStacking = 7;
		private const int PidX = 8;
		private const int PidY = 9;
		private const int PidWidth = 10;
		private const int PidHeight = 11;
		private const int PidTableCell = 12;
		private const int PidZOrder = 13;
		private const int PidLayoutChangeBefore = 14;
		private const int PidLayoutChangeAfter = 15;
		private const int PidPageNumberingChange = 16;
		private const int PidHyperlink = 17;
		private const int PidStyle = 18;
		private const int PidSplitVertBehavior = 19;
		private const int PidSplitHorzBehavior = 20;
		private const int PidKeepTogether = 21;
		private const int PidVisibility = 22;
		private const int PidClip = 23;
		private const int PidBordersSplitVertMode = 24;
		private const int PidBordersSplitHorzMode = 25;
		private const int PidAnchors = 34;

		/// <summary>
		/// Serialized as a reference to the document, not as a nested copy.
		/// </summary>
		[XmlAttribute("Document")]
		[C1Reference]
		private C1PrintDocument _document;
		/// <summary>
		/// The container that holds this object. It is set through IOwnedCollectionItem.Owner,
		/// through OwnerInt, or from the serializer's parent object in NS_Deserialize; Parent,
		/// IndexInOwner and the Name check all go through it.
		/// </summary>
		[C1ParentReference]
		private IRenderObjectContainer _owner;
		/// <summary>
		/// Stays null until Children is read; HasChildren treats null and empty the same.
		/// </summary>
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		[C1CollectionSerialization(false, true)]
		[XmlElement("Children")]
		private RenderObjectCollection _children;
		/// <summary>
		/// The Name setter stores an empty string in place of null.
		/// </summary>
		private string _name = string.Empty;
		[C1IgnoreDeserializeError]
		[C1TypeSerialization(C1TypeSerializationEnum.Default)]
		[C1CheckSerializable]
		[XmlElement("UserData")]
		private object _userData;
		/// <summary>
		/// Holds the split bits described above, the FireProgressEvent bit, and whatever bits
		/// subclasses use through GetFlag, SetFlag or m_Flags.
		/// </summary>
		private int _flags;
		[DefaultValue(StackingRulesEnum.BlockTopToBottom)]
		[XmlAttribute("Stacking")]
		private StackingRulesEnum _stacking;
		/// <summary>
		/// Auto until assigned. The X and Y setters reject non-auto expressions that depend on
		/// auto.
		/// </summary>
		[XmlAttribute("X")]
		private Unit _x = Unit.Auto;
		[XmlAttribute("Y")]
		private Unit _y = Unit.Auto;
		/// <summary>
		/// InitRenderObject sets this from GetDefaultWidth. Height is handled the same way from
		/// GetDefaultHeight.
		/// </summary>
		[XmlAttribute("Width")]
		private Unit _width;
		[XmlAttribute("Height")]
		private Unit _height;
		/// <summary>
		/// Used by GetActualWidth and GetActualHeight to look at the sizing of the table columns
		/// and rows that the object spans.
		/// </summary>
		[C1Reference]
		[XmlAttribute("TableCell")]
		private TableCell _tableCell;
		/// <summary>
		/// Zero by default. InitAsWaterMark and InitAsOverlay treat zero as unset and replace it
		/// with int.MinValue or int.MaxValue.
		/// </summary>
		[XmlAttribute("ZOrder")]
		[DefaultValue(0)]
		private int _zOrder;
		/// <summary>
		/// The concrete subclass of this object is what BreakBefore reports; BreakAfter reads
		/// _layoutChangeAfter the same way.
		/// </summary>
		[XmlElement("LayoutChangeBefore")]
		private LayoutChangeBase _layoutChangeBefore;
		[XmlElement("LayoutChangeAfter")]
		private LayoutChangeBase _layoutChangeAfter;
		[XmlAttribute("PageNumberingChange")]
		private PageNumberingChange _pageNumberingChange;
		[XmlElement("Hyperlink")]
		private C1Hyperlink _hyperlink;
		[C1CollectionSerialization(false, true)]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		[XmlElement("Anchors")]
		private C1AnchorCollection _anchors;
		[C1ReferenceDest]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		[XmlElement("Style")]
		private Style _style;
		[XmlAttribute("SplitVertBehavior")]
		private SplitBehaviorEnum _splitVertBehavior;
		[XmlAttribute("SplitHorzBehavior")]
		private SplitBehaviorEnum _splitHorzBehavior;
		/// <summary>
		/// Must be a sibling other than this object; the KeepTogether setter enforces this, but
		/// deserialization assigns it directly.
		/// </summary>
		[C1Reference]
		[XmlAttribute("KeepTogether")]
		private RenderObject _keepTogether;
		[DefaultValue(VisibilityEnum.Visible)]
		[XmlAttribute("Visibility")]
		private VisibilityEnum _visibility;
		[XmlAttribute("Clip")]
		private bool _clip;
		[XmlAttribute("BordersSplitVertMode")]
		[DefaultValue(BordersSplitMode.None)]
		private BordersSplitMode _bordersSplitVertMode;
		[XmlAttribute("BordersSplitHorzMode")]
		[DefaultValue(BordersSplitMode.None)]
		private BordersSplitMode _bordersSplitHorzMode;

		public RenderObject()
			: this(null)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderObject(C1PrintDocument document)
		{
			_document = document;
			InitRenderObject();
		}

		internal virtual void NS_Serialize(C1WriterBase writer)
		{
			// Every property is written with its id. Value-type properties also carry a default
			// taken from the same source the constructor uses, so subclass defaults from the
			// GetDefault* overrides apply here too.
			writer.WriteRefProp(PidDocument, _document);
			writer.WriteListPropIfNotEmpty(PidChildren, _children, OwnedCollectionBaseSerializer.Instance, false);
			// Writes through the Name property, so the value stored is the one the getter returns.
			writer.WriteStringPropIfNotEmpty(PidName, Name);
			writer.WriteObjectPropIfNotNull(PidUserData, _userData, false, false);
			// Compared with GetDefaultFlags, so a subclass with different default flags gets its
			// own baseline.
			writer.WriteIntProp(PidFlags, _flags, GetDefaultFlags());
			writer.WriteEnumProp(PidStacking, (long)_stacking, 0L);
			writer.WriteStructProp(PidX, _x, Unit.Auto);
			writer.WriteStructProp(PidY, _y, Unit.Auto);
			writer.WriteStructProp(PidWidth, _width, GetDefaultWidth());
			writer.WriteStructProp(PidHeight, _height, GetDefaultHeight());
			writer.WriteRefProp(PidTableCell, _tableCell);
			writer.WriteIntProp(PidZOrder, _zOrder, 0);
			writer.WriteObjectPropIfNotNull(PidLayoutChangeBefore, _layoutChangeBefore, false, true);
			writer.WriteObjectPropIfNotNull(PidLayoutChangeAfter, _layoutChangeAfter, false, true);
			writer.WriteObjectPropIfNotNull(PidPageNumberingChange, _pageNumberingChange, false, false);
			writer.WriteObjectPropIfNotNull(PidHyperlink, _hyperlink, false, false);
			writer.WriteListPropIfNotEmpty(PidAnchors, _anchors, OwnedCollectionBaseSerializer.Instance, false);
			writer.WriteStylePropIfNotEmpty(PidStyle, _style);
			writer.WriteEnumProp(PidSplitVertBehavior, (long)_splitVertBehavior, (long)GetDefaultSplitVertBehavior());
			writer.WriteEnumProp(PidSplitHorzBehavior, (long)_splitHorzBehavior, (long)GetDefaultSplitHorzBehavior());
			writer.WriteRefProp(PidKeepTogether, _keepTogether);
			writer.WriteEnumProp(PidVisibility, (long)_visibility, 0L);
			writer.WriteBoolProp(PidClip, _clip, GetDefaultClip());
			writer.WriteEnumProp(PidBordersSplitVertMode, (long)_bordersSplitVertMode, 0L);
			writer.WriteEnumProp(PidBordersSplitHorzMode, (long)_bordersSplitHorzMode, 0L);
		}

		internal virtual void NS_Deserialize(C1ReaderBase reader)
		{
			// _owner is set before any property is read, so a Name read later passes through the
			// owner's CheckRenderObjectName, just as a normal assignment would.
			_owner = reader.Serializer.ParentObject as IRenderObjectContainer;
			// Reads one property at a time until ReadProp returns false. Ids that match no case in
			// NS_DeserializeProp read nothing here, and subclasses can override that method to
			// handle their own ids.
			while (reader.ReadProp())
			{
				NS_DeserializeProp(reader);
			}
		}

		internal virtual void NS_DeserializeProp(C1ReaderBase reader)
		{
			switch (reader.PropId)
			{
				case PidDocument:
					// A reference is delivered through the setter callback instead of being
					// returned, so the field is assigned whenever the reader resolves it.
					reader.ReadRef(SetDocumentReference);
					break;
				case PidChildren:
					_children = (RenderObjectCollection)reader.ReadObject(_children, OwnedCollectionBaseSerializer.Instance, typeof(RenderObjectCollection));
					break;
				case PidName:
					Name = reader.ReadString();
					break;
				case PidUserData:
					_userData = reader.ReadObject(null, null, null);
					break;
				case PidFlags:
				case c_pidFirst:
					// Assigns _flags directly, not through SetSerializeFlags, so loading flags
					// here leaves the split and border fields as they were.
					_flags = reader.ReadInt();
					break;
				case PidStacking:
					_stacking = (StackingRulesEnum)reader.ReadEnum();
					break;
				case PidX:
					// The struct is filled in place through the ref argument.
					reader.ReadStruct(ref _x);
					break;
				case PidY:
					reader.ReadStruct(ref _y);
					break;
				case PidWidth:
					reader.ReadStruct(ref _width);
					break;
				case PidHeight:
					reader.ReadStruct(ref _height);
					break;
				case PidTableCell:
					reader.ReadRef(SetTableCellReference);
					break;
				case PidZOrder:
					_zOrder = reader.ReadInt();
					break;
				case PidLayoutChangeBefore:
					_layoutChangeBefore = (LayoutChangeBase)reader.ReadObject(_layoutChangeBefore, null, null);
					break;
				case PidLayoutChangeAfter:
					_layoutChangeAfter = (LayoutChangeBase)reader.ReadObject(_layoutChangeAfter, null, null);
					break;
				case PidPageNumberingChange:
					_pageNumberingChange = (PageNumberingChange)reader.ReadObject(_pageNumberingChange, null, typeof(PageNumberingChange));
					break;
				case PidHyperlink:
					_hyperlink = (C1Hyperlink)reader.ReadObject(_hyperlink, null, typeof(C1Hyperlink));
					break;
				case PidAnchors:
					_anchors = (C1AnchorCollection)reader.ReadObject(_anchors, ListSerializer.Instance, typeof(C1AnchorCollection));
					break;
				case PidStyle:
					_style = reader.ReadStyle(_style);
					break;
				case PidSplitVertBehavior:
					_splitVertBehavior = (SplitBehaviorEnum)reader.ReadEnum();
					break;
				case PidSplitHorzBehavior:
					_splitHorzBehavior = (SplitBehaviorEnum)reader.ReadEnum();
					break;
				case PidKeepTogether:
					reader.ReadRef(SetKeepTogetherReference);
					break;
				case PidVisibility:
					_visibility = (VisibilityEnum)reader.ReadEnum();
					break;
				case PidClip:
					_clip = reader.ReadBool();
					break;
				case PidBordersSplitVertMode:
					_bordersSplitVertMode = (BordersSplitMode)reader.ReadEnum();
					break;
				case PidBordersSplitHorzMode:
					_bordersSplitHorzMode = (BordersSplitMode)reader.ReadEnum();
					break;
			}
		}

		/// <summary>
		/// Each ShouldSerialize* method follows the .NET naming convention that pairs it with the
		/// member of the same name. It returns true only when the value differs from the default
		/// used at construction.
		/// </summary>
		[DoNotObfuscate]
		protected virtual bool ShouldSerializeClip()
		{
			return _clip != GetDefaultClip();
		}

		/// <summary>
		/// Copies only those flag bits that differ from the default into the matching fields, then
		/// stores all of value. Example with base defaults (0) and value 5: bit 1 differs, so
		/// _splitVertBehavior becomes SplitIfNeeded; bit 4 differs, so _bordersSplitHorzMode
		/// becomes Square; bits 2 and 8 match the default, so their fields keep their current
		/// values; _flags ends as 5.
		/// </summary>
		internal virtual void SetSerializeFlags(int value)
		{
			int defaultFlags = GetDefaultFlags();
			if ((value & c_flgCanSplitHorz) != (defaultFlags & c_flgCanSplitHorz))
			{
				_splitHorzBehavior = (value & c_flgCanSplitHorz) == 0 ? SplitBehaviorEnum.Never : SplitBehaviorEnum.SplitIfNeeded;
			}
			if ((value & c_flgCanSplitVert) != (defaultFlags & c_flgCanSplitVert))
			{
				_splitVertBehavior = (value & c_flgCanSplitVert) == 0 ? SplitBehaviorEnum.Never : SplitBehaviorEnum.SplitIfNeeded;
			}
			if ((value & c_flgBordersSplitHorz) != (defaultFlags & c_flgBordersSplitHorz))
			{
				_bordersSplitHorzMode = (value & c_flgBordersSplitHorz) == 0 ? BordersSplitMode.None : BordersSplitMode.Square;
			}
			if ((value & c_flgBordersSplitVert) != (defaultFlags & c_flgBordersSplitVert))
			{
				_bordersSplitVertMode = (value & c_flgBordersSplitVert) == 0 ? BordersSplitMode.None : BordersSplitMode.Square;
			}
			_flags = value;
		}

		/// <summary>
		/// The XML "Flags" attribute is loaded through SetSerializeFlags, so legacy split bits
		/// still set the newer split fields.
		/// </summary>
		[XmlAttribute("Flags")]
		private int SerializeFlags
		{
			get { return _flags; }
			set { SetSerializeFlags(value); }
		}

		[DoNotObfuscate]
		protected virtual bool ShouldSerializeFlags()
		{
			return _flags != GetDefaultFlags();
		}

		[DoNotObfuscate]
		protected virtual bool ShouldSerializeName()
		{
			return _name != null && _name.Length > 0;
		}

		[DoNotObfuscate]
		protected virtual bool ShouldSerializeX()
		{
			return !_x.IsAuto;
		}

		[DoNotObfuscate]
		protected virtual bool ShouldSerializeY()
		{
			return !_y.IsAuto;
		}

		[DoNotObfuscate]
		protected virtual bool ShouldSerializeWidth()
		{
			// Width is compared in boxed form against the subclass's default, not against Auto.
			return !_width.Equals((object)GetDefaultWidth());
		}

		[DoNotObfuscate]
		protected virtual bool ShouldSerializeHeight()
		{
			return !_height.Equals((object)GetDefaultHeight());
		}

		[DoNotObfuscate]
		protected virtual bool ShouldSerializeSplitVertBehavior()
		{
			return _splitVertBehavior != GetDefaultSplitVertBehavior();
		}

		[DoNotObfuscate]
		protected virtual bool ShouldSerializeSplitHorzBehavior()
		{
			return _splitHorzBehavior != GetDefaultSplitHorzBehavior();
		}

		[DoNotObfuscate]
		protected virtual bool ShouldSerializeStyle()
		{
			// Written only when a style exists and reports something to write. Testing _style
			// instead of Style avoids creating an empty inline style.
			return _style != null && _style.ShouldSerialize();
		}

		[DoNotObfuscate]
		protected virtual bool ShouldSerializeChildren()
		{
			return HasChildren;
		}

		/// <summary>
		/// Uses reflection to find a public instance constructor that takes exactly one
		/// C1PrintDocument. Every concrete subclass that is cloned needs one; if it is missing,
		/// GetConstructor returns null and the Invoke call throws. The copy shares this object's
		/// document but starts with no owner.
		/// </summary>
		protected virtual RenderObject CreateSame()
		{
			ConstructorInfo constructor = GetType().GetConstructor(BindingFlags.Instance | BindingFlags.Public, null, new Type[] { typeof(C1PrintDocument) }, null);
			return (RenderObject)constructor.Invoke(new object[] { _document });
		}

		/// <summary>
		/// Sets the starting state from the same virtual defaults that serialization compares
		/// against, so a new object writes nothing for these properties.
		/// </summary>
		protected virtual void InitRenderObject()
		{
			_width = GetDefaultWidth();
			_height = GetDefaultHeight();
			_flags = GetDefaultFlags();
			_splitVertBehavior = GetDefaultSplitVertBehavior();
			_splitHorzBehavior = GetDefaultSplitHorzBehavior();
			_clip = GetDefaultClip();
		}

		protected virtual bool GetDefaultClip()
		{
			return true;
		}

		protected virtual Unit GetDefaultWidth()
		{
			return Unit.Auto;
		}

		protected virtual Unit GetDefaultHeight()
		{
			return Unit.Auto;
		}

		protected virtual int GetDefaultFlags()
		{
			return 0;
		}

		protected virtual SplitBehaviorEnum GetDefaultSplitVertBehavior()
		{
			return SplitBehaviorEnum.Never;
		}

		protected virtual SplitBehaviorEnum GetDefaultSplitHorzBehavior()
		{
			return SplitBehaviorEnum.Never;
		}

		protected bool GetFlag(int flagMask)
		{
			return Utils.GetFlag(_flags, flagMask);
		}

		protected void SetFlag(int flagMask, bool value)
		{
			Utils.SetFlag(ref _flags, flagMask, value);
		}

		/// <summary>
		/// Base no-op hooks. The ICollectionOwner callbacks call them after a child is inserted,
		/// removed or replaced in _children.
		/// </summary>
		protected internal virtual void OnChildAdd(RenderObject child)
		{
		}

		protected internal virtual void OnChildRemove(RenderObject child)
		{
		}

		protected internal virtual void OnParentAdd(RenderObject parent)
		{
		}

		protected internal virtual void OnParentRemove(RenderObject parent)
		{
		}

		protected virtual Unit GetWidth()
		{
			return _width;
		}

		protected virtual void SetWidth(Unit value)
		{
			_width = value;
		}

		protected virtual Unit GetHeight()
		{
			return _height;
		}

		protected virtual void SetHeight(Unit value)
		{
			_height = value;
		}

		protected virtual void SetSplitVertBehavior(SplitBehaviorEnum value)
		{
			_splitVertBehavior = value;
		}

		protected virtual void SetSplitHorzBehavior(SplitBehaviorEnum value)
		{
			_splitHorzBehavior = value;
		}

		/// <summary>
		/// Called on the parent by a child's IStyleOwner.GetAmbientPropValue. Null means the parent
		/// supplies no value; containers override this to supply values for specific children.
		/// </summary>
		protected virtual object GetAmbientPropValueForChild(RenderObject roChild, int propKey, IScriptContext context)
		{
			return null;
		}

		protected virtual object GetNonAmbientPropValueForChild(RenderObject roChild, int propKey, IScriptContext context)
		{
			return null;
		}

		/// <summary>
		/// AssignFrom copies children only when this returns true for the object receiving the
		/// copy.
		/// </summary>
		protected virtual bool GetAssignChildren()
		{
			return true;
		}

		/// <summary>
		/// Raw access to _flags. Setting it bypasses SetSerializeFlags, so the split fields are not
		/// updated.
		/// </summary>
		protected int m_Flags
		{
			get { return _flags; }
			set { _flags = value; }
		}

		/// <summary>
		/// Walks from this object up through every ancestor. A Collapse value anywhere on that path
		/// hides it; no other visibility value is checked.
		/// </summary>
		internal bool IsHidden()
		{
			for (RenderObject ro = this; ro != null; ro = ro.Parent)
			{
				if (ro.Visibility == VisibilityEnum.Collapse)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Gives the lowest possible z-order unless a non-zero one was set. Only when X, Y, Width
		/// and Height all still equal their defaults is the object set to auto position and page
		/// width and height; a single custom value leaves all four unchanged.
		/// </summary>
		internal void InitAsWaterMark()
		{
			if (_zOrder == 0)
				_zOrder = int.MinValue;
			if (!ShouldSerializeX() && !ShouldSerializeY() && !ShouldSerializeWidth() && !ShouldSerializeHeight())
			{
				_x = (Unit)LengthBase.Auto;
				_y = (Unit)LengthBase.Auto;
				_width = (Unit)(LengthBase)LengthRef.Predefined.PageWidth;
				_height = (Unit)(LengthBase)LengthRef.Predefined.PageHeight;
			}
		}

		/// <summary>
		/// The same as InitAsWaterMark, except that an unset z-order becomes int.MaxValue.
		/// </summary>
		internal void InitAsOverlay()
		{
			if (_zOrder == 0)
				_zOrder = int.MaxValue;
			if (!ShouldSerializeX() && !ShouldSerializeY() && !ShouldSerializeWidth() && !ShouldSerializeHeight())
			{
				_x = (Unit)LengthBase.Auto;
				_y = (Unit)LengthBase.Auto;
				_width = (Unit)(LengthBase)LengthRef.Predefined.PageWidth;
				_height = (Unit)(LengthBase)LengthRef.Predefined.PageHeight;
			}
		}

		/// <summary>
		/// Pushes the document down recursively to all children and to both layout changes. Style,
		/// hyperlink and anchors are not touched.
		/// </summary>
		internal void SetDocument(C1PrintDocument doc)
		{
			_document = doc;
			if (HasChildren)
			{
				foreach (RenderObject child in _children)
					child.SetDocument(doc);
			}
			if (_layoutChangeAfter != null)
				_layoutChangeAfter.SetDocument(_document);
			if (_layoutChangeBefore != null)
				_layoutChangeBefore.SetDocument(_document);
		}

		/// <summary>
		/// Collects fonts from this object's own style, both layout changes and all descendants. It
		/// checks _style rather than Style so that no inline style is created just for the scan.
		/// </summary>
		internal virtual void GetFonts(C1PrintDocument.UniqueFonts fonts)
		{
			if (_style != null)
				fonts.AddStyle(_style);
			if (_layoutChangeBefore != null)
				_layoutChangeBefore.GetFonts(fonts);
			if (_layoutChangeAfter != null)
				_layoutChangeAfter.GetFonts(fonts);
			if (HasChildren)
			{
				foreach (RenderObject child in Children)
					child.GetFonts(fonts);
			}
		}

		/// <summary>
		/// Empty when the object or an ancestor is collapsed. Otherwise it returns Width, except
		/// when the object sits in a table cell, its width is relative to the parent, and every
		/// spanned column is auto-sized; then it returns Auto. Example: a cell at Col 2 with
		/// SpanCols 3 checks columns 2, 3 and 4, and the first column that is not auto-sized
		/// returns Width.
		/// </summary>
		internal virtual Unit GetActualWidth()
		{
			if (IsHidden())
				return Unit.Empty;
			if (_tableCell == null)
				return Width;
			if (!Width.IsParentWidth && !Width.IsParent)
				return Width;
			for (int col = 0; col < _tableCell.SpanCols; col++)
			{
				if (!_tableCell.Table.Cols.IsVectorAutoSize(_tableCell.Col + col))
					return Width;
			}
			return Unit.Auto;
		}

		/// <summary>
		/// Follows the same rules as GetActualWidth, applied to Height and to the rows from Row
		/// through Row + SpanRows - 1.
		/// </summary>
		internal virtual Unit GetActualHeight()
		{
			if (IsHidden())
				return Unit.Empty;
			if (_tableCell == null)
				return Height;
			if (!Height.IsParentHeight && !Height.IsParent)
				return Height;
			for (int row = 0; row < _tableCell.SpanRows; row++)
			{
				if (!_tableCell.Table.Rows.IsVectorAutoSize(_tableCell.Row + row))
					return Height;
			}
			return Unit.Auto;
		}

		internal Unit ActualWidth
		{
			get { return GetActualWidth(); }
		}

		internal Unit ActualHeight
		{
			get { return GetActualHeight(); }
		}

		internal IRenderObjectContainer OwnerInt
		{
			get { return _owner; }
			set { _owner = value; }
		}

		internal TableCell TableCellInt
		{
			get { return _tableCell; }
			set { _tableCell = value; }
		}

		/// <summary>
		/// Passes assignAnchors and assignHyperlink as true. The overload below then passes
		/// assignName as false and assignStyle as true.
		/// </summary>
		public void AssignFrom(RenderObject source, bool assignDataBinding, bool assignChildren)
		{
			AssignFrom(source, assignDataBinding, assignChildren, true, true);
		}

		public void AssignFrom(RenderObject source, bool assignDataBinding, bool assignChildren, bool assignAnchors, bool assignHyperlink)
		{
			AssignFrom(source, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, false, true);
		}

		/// <summary>
		/// Value fields are copied directly. _userData, _tableCell and _pageNumberingChange are
		/// assigned directly; layout changes and the hyperlink are cloned. Document, owner and
		/// KeepTogether are not copied, and assignDataBinding is only passed on to child clones.
		/// </summary>
		public virtual void AssignFrom(RenderObject source, bool assignDataBinding, bool assignChildren, bool assignAnchors, bool assignHyperlink, bool assignName, bool assignStyle)
		{
			_userData = source._userData;
			_flags = source._flags;
			_stacking = source._stacking;
			_x = source._x;
			_y = source._y;
			_width = source._width;
			_height = source._height;
			_tableCell = source._tableCell;
			_zOrder = source._zOrder;
			_pageNumberingChange = source._pageNumberingChange;
			_splitHorzBehavior = source._splitHorzBehavior;
			_splitVertBehavior = source._splitVertBehavior;
			_visibility = source._visibility;
			_clip = source._clip;
			_bordersSplitVertMode = source._bordersSplitVertMode;
			_bordersSplitHorzMode = source._bordersSplitHorzMode;
			if (assignName)
				Name = source.Name;
			_layoutChangeBefore = source._layoutChangeBefore != null ? source._layoutChangeBefore.Clone() : null;
			_layoutChangeAfter = source._layoutChangeAfter != null ? source._layoutChangeAfter.Clone() : null;
			if (assignStyle)
			{
				// Reading Style creates an inline style on the target if it has none, and then
				// only non-inherited values are copied. A source without a style clears the
				// target's style.
				if (source._style != null)
					this.Style.AssignNonInheritedFrom(source.Style);
				else
					_style = null;
			}
			if (assignAnchors)
			{
				if (source.HasAnchors)
				{
					// The source's anchor objects are added to whatever anchors the target already
					// holds. If the source has none, the target's collection is dropped.
					foreach (C1Anchor anchor in source.Anchors)
						Anchors.Add(anchor);
				}
				else
					_anchors = null;
			}
			if (assignHyperlink)
			{
				_hyperlink = source.Hyperlink != null ? source.Hyperlink.Clone() : null;
			}
			if (assignChildren && GetAssignChildren())
			{
				if (source.HasChildren)
				{
					// Each child is cloned with the same options and appended. Add triggers
					// OnInsertComplete, which gives the clone this object's document.
					foreach (RenderObject child in source.Children)
						Children.Add(child.Clone(assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle));
				}
				else
					_children = null;
			}
		}

		public void AssignFrom(RenderObject source)
		{
			AssignFrom(source, true, true, true, true);
		}

		public RenderObject Clone(bool assignDataBinding, bool assignChildren)
		{
			return Clone(assignDataBinding, assignChildren, true, true);
		}

		/// <summary>
		/// Because AssignFrom is virtual, subclasses copy their own extra state in their override;
		/// this method only picks the concrete type through CreateSame.
		/// </summary>
		public RenderObject Clone(bool assignDataBinding, bool assignChildren, bool assignAnchors, bool assignHyperlink, bool assignName, bool assignStyle)
		{
			RenderObject result = CreateSame();
			result.AssignFrom(this, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle);
			return result;
		}

		public RenderObject Clone(bool assignDataBinding, bool assignChildren, bool assignAnchors, bool assignHyperlink)
		{
			return Clone(assignDataBinding, assignChildren, assignAnchors, assignHyperlink, false, true);
		}

		/// <summary>
		/// Copies everything except the name, which is left empty, most likely so the copy can be
		/// added beside the original without a name clash.
		/// </summary>
		public RenderObject Clone()
		{
			return Clone(true, true, true, true);
		}

		/// <summary>
		/// Counts each descendant once, plus objects owned by the page layout of any new-page
		/// layout change on this object or its descendants. Example: two children, one of which has
		/// one child, gives (1 + 0) + (1 + 1) = 3.
		/// </summary>
		public int GetOwnedObjectCount()
		{
			int count = 0;
			LayoutChangeNewPage newPage = _layoutChangeBefore as LayoutChangeNewPage;
			if (newPage != null && newPage.PageLayout != null)
				count += newPage.PageLayout.GetOwnedObjectCount();
			newPage = _layoutChangeAfter as LayoutChangeNewPage;
			if (newPage != null && newPage.PageLayout != null)
				count += newPage.PageLayout.GetOwnedObjectCount();
			if (HasChildren)
			{
				foreach (RenderObject child in Children)
					count += 1 + child.GetOwnedObjectCount();
			}
			return count;
		}

		public int GetNestedObjectCount()
		{
			int count = 0;
			if (HasChildren)
				count += Children.GetNestedObjectCount();
			return count;
		}

		public bool FireProgressEvent
		{
			get { return GetFlag(c_flgFireProgressEvent); }
			set { SetFlag(c_flgFireProgressEvent, value); }
		}

		public BordersSplitMode BordersSplitVertMode
		{
			get { return _bordersSplitVertMode; }
			set { _bordersSplitVertMode = value; }
		}

		public BordersSplitMode BordersSplitHorzMode
		{
			get { return _bordersSplitHorzMode; }
			set { _bordersSplitHorzMode = value; }
		}

		/// <summary>
		/// Starts from the parent, so a table never reports itself. Returns the nearest ancestor
		/// table, or null.
		/// </summary>
		public RenderTable Table
		{
			get
			{
				for (RenderObject ro = Parent; ro != null; ro = ro.Parent)
				{
					RenderTable table = ro as RenderTable;
					if (table != null)
						return table;
				}
				return null;
			}
		}

		/// <summary>
		/// Starts at this object and returns the row of the first object on the path up whose
		/// parent is a RenderTable, or -1 if there is none. TableCol works the same way for
		/// columns.
		/// </summary>
		public int TableRow
		{
			get
			{
				for (RenderObject ro = this; ro != null; ro = ro.Parent)
				{
					if (ro.Parent is RenderTable)
						return ro.TableCell.Row;
				}
				return -1;
			}
		}

		public int TableCol
		{
			get
			{
				for (RenderObject ro = this; ro != null; ro = ro.Parent)
				{
					if (ro.Parent is RenderTable)
						return ro.TableCell.Col;
				}
				return -1;
			}
		}

		public bool Clip
		{
			get { return _clip; }
			set { _clip = value; }
		}

		public C1PrintDocument Document
		{
			get { return _document; }
		}

		/// <summary>
		/// Null when the owner is not a RenderObjectCollection.
		/// </summary>
		public RenderObjectCollection Collection
		{
			get { return _owner as RenderObjectCollection; }
		}

		public int IndexInOwner
		{
			get
			{
				if (_owner != null)
					return _owner.IndexOfRenderObject(this);
				return -1;
			}
		}

		public RenderObject Parent
		{
			get
			{
				if (_owner != null)
					return _owner.RenderObject;
				return null;
			}
		}

		/// <summary>
		/// Assigning the same value does nothing. An empty or null name, or an object with no
		/// owner, is stored without any check; otherwise the owner's CheckRenderObjectName runs
		/// before the name is stored.
		/// </summary>
		[XmlAttribute("Name")]
		public string Name
		{
			get { return _name; }
			set
			{
				if (_name == value)
					return;
				if (value == null || value.Length == 0 || _owner == null)
				{
					_name = value ?? string.Empty;
					return;
				}
				_owner.CheckRenderObjectName(this, value);
				_name = value;
			}
		}

		public object UserData
		{
			get { return _userData; }
			set { _userData = value; }
		}

		public bool HasChildren
		{
			get { return _children != null && _children.Count > 0; }
		}

		/// <summary>
		/// Reading this creates an empty collection owned by this object, so use HasChildren to
		/// test for children without creating one.
		/// </summary>
		public RenderObjectCollection Children
		{
			get
			{
				if (_children == null)
					_children = new RenderObjectCollection((ICollectionOwner)this);
				return _children;
			}
		}

		public StackingRulesEnum Stacking
		{
			get { return _stacking; }
			set { _stacking = value; }
		}

		public SplitBehaviorEnum SplitVertBehavior
		{
			get { return _splitVertBehavior; }
			set { SetSplitVertBehavior(value); }
		}

		public SplitBehaviorEnum SplitHorzBehavior
		{
			get { return _splitHorzBehavior; }
			set { SetSplitHorzBehavior(value); }
		}

		/// <summary>
		/// True for any of the three splitting values. The setter writes the field directly, so an
		/// override of SetSplitHorzBehavior is not called; CanSplitVert behaves the same way.
		/// </summary>
		[Obsolete("Use SplitHorzBehavior instead")]
		public bool CanSplitHorz
		{
			get
			{
				return _splitHorzBehavior == SplitBehaviorEnum.SplitIfLarge || _splitHorzBehavior == SplitBehaviorEnum.SplitIfNeeded || _splitHorzBehavior == SplitBehaviorEnum.SplitNewPage;
			}
			set { _splitHorzBehavior = value ? SplitBehaviorEnum.SplitIfNeeded : SplitBehaviorEnum.Never; }
		}

		[Obsolete("Use SplitVertBehavior instead")]
		public bool CanSplitVert
		{
			get
			{
				return _splitVertBehavior == SplitBehaviorEnum.SplitIfLarge || _splitVertBehavior == SplitBehaviorEnum.SplitIfNeeded || _splitVertBehavior == SplitBehaviorEnum.SplitNewPage;
			}
			set { _splitVertBehavior = value ? SplitBehaviorEnum.SplitIfNeeded : SplitBehaviorEnum.Never; }
		}

		public int ZOrder
		{
			get { return _zOrder; }
			set { _zOrder = value; }
		}

		/// <summary>
		/// Auto itself is accepted, but an expression that merely depends on auto is rejected,
		/// because it cannot be used as a coordinate.
		/// </summary>
		public Unit X
		{
			get { return _x; }
			set
			{
				if (!value.IsAuto && value.DependsOnAuto)
					throw new Exception(string.Format("[{0}] cannot be used as a coordinate of an object because it uses 'auto' in the expression.", value));
				_x = value;
			}
		}

		public Unit Y
		{
			get { return _y; }
			set
			{
				if (!value.IsAuto && value.DependsOnAuto)
					throw new Exception(string.Format("[{0}] cannot be used as a coordinate of an object because it uses 'auto' in the expression.", value));
				_y = value;
			}
		}

		public Unit Width
		{
			get { return GetWidth(); }
			set { SetWidth(value); }
		}

		public Unit Height
		{
			get { return GetHeight(); }
			set { SetHeight(value); }
		}

		/// <summary>
		/// Derived from the type of the layout change: any non-null object that is not a new-line
		/// or new-column change reports Page. The setter always installs a new object of the
		/// matching type, and any other value clears it.
		/// </summary>
		public BreakEnum BreakBefore
		{
			get
			{
				if (_layoutChangeBefore == null)
					return BreakEnum.None;
				if (_layoutChangeBefore is LayoutChangeNewLine)
					return BreakEnum.Line;
				if (_layoutChangeBefore is LayoutChangeNewColumn)
					return BreakEnum.Column;
				return BreakEnum.Page;
			}
			set
			{
				switch (value)
				{
					case BreakEnum.Line:
						_layoutChangeBefore = new LayoutChangeNewLine();
						break;
					case BreakEnum.Column:
						_layoutChangeBefore = new LayoutChangeNewColumn();
						break;
					case BreakEnum.Page:
						_layoutChangeBefore = new LayoutChangeNewPage();
						break;
					default:
						_layoutChangeBefore = null;
						break;
				}
			}
		}

		public BreakEnum BreakAfter
		{
			get
			{
				if (_layoutChangeAfter == null)
					return BreakEnum.None;
				if (_layoutChangeAfter is LayoutChangeNewLine)
					return BreakEnum.Line;
				if (_layoutChangeAfter is LayoutChangeNewColumn)
					return BreakEnum.Column;
				return BreakEnum.Page;
			}
			set
			{
				switch (value)
				{
					case BreakEnum.Line:
						_layoutChangeAfter = new LayoutChangeNewLine();
						break;
					case BreakEnum.Column:
						_layoutChangeAfter = new LayoutChangeNewColumn();
						break;
					case BreakEnum.Page:
						_layoutChangeAfter = new LayoutChangeNewPage();
						break;
					default:
						_layoutChangeAfter = null;
						break;
				}
			}
		}

		/// <summary>
		/// A layout change that is assigned here receives this object's document right away.
		/// </summary>
		public LayoutChangeBase LayoutChangeBefore
		{
			get { return _layoutChangeBefore; }
			set
			{
				_layoutChangeBefore = value;
				if (_layoutChangeBefore != null)
					_layoutChangeBefore.SetDocument(Document);
			}
		}

		public LayoutChangeBase LayoutChangeAfter
		{
			get { return _layoutChangeAfter; }
			set
			{
				_layoutChangeAfter = value;
				if (_layoutChangeAfter != null)
					_layoutChangeAfter.SetDocument(Document);
			}
		}

		/// <summary>
		/// Created on first read as an inline style bound to this object. IStyleOwner.HasStyle
		/// tests the field so it does not trigger that creation.
		/// </summary>
		public Style Style
		{
			get
			{
				if (_style == null)
					_style = C1.FenleVelClient.Style.CreateInlineStyle(this);
				return _style;
			}
		}

		/// <summary>
		/// Maps true to Square and false to None; any mode other than None reads as true.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("Use BordersSplitHorzMode instead.")]
		public bool RepeatBordersHorz
		{
			get { return BordersSplitHorzMode != BordersSplitMode.None; }
			set { BordersSplitHorzMode = value ? BordersSplitMode.Square : BordersSplitMode.None; }
		}

		[Obsolete("Use BordersSplitVertMode instead.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool RepeatBordersVert
		{
			get { return BordersSplitVertMode != BordersSplitMode.None; }
			set { BordersSplitVertMode = value ? BordersSplitMode.Square : BordersSplitMode.None; }
		}

		public PageNumberingChange PageNumberingChange
		{
			get { return _pageNumberingChange; }
			set { _pageNumberingChange = value; }
		}

		public C1Hyperlink Hyperlink
		{
			get { return _hyperlink; }
			set { _hyperlink = value; }
		}

		/// <summary>
		/// Created on first read; HasAnchors tests for anchors without creating the collection.
		/// </summary>
		public C1AnchorCollection Anchors
		{
			get
			{
				if (_anchors == null)
					_anchors = new C1AnchorCollection();
				return _anchors;
			}
		}

		public bool HasAnchors
		{
			get { return _anchors != null && _anchors.Count > 0; }
		}

		public TableCell TableCell
		{
			get { return _tableCell; }
		}

		/// <summary>
		/// Null is always allowed. A non-null value must be a different object that has the same
		/// parent at the moment of assignment, checked through Parent.
		/// </summary>
		public RenderObject KeepTogether
		{
			get { return _keepTogether; }
			set
			{
				if (_keepTogether == value)
					return;
				if (value != null)
				{
					if (value == this)
						throw new ArgumentException("KeepTogether property cannot be set to the current object.");
					if (value.Parent != Parent)
						throw new ArgumentException("Object assigned to KeepTogether property must have the same parent as the current object.");
				}
				_keepTogether = value;
			}
		}

		public VisibilityEnum Visibility
		{
			get { return _visibility; }
			set { _visibility = value; }
		}

		object IStyleOwner.GetProp(int propKey, IScriptContext context)
		{
			return null;
		}

		/// <summary>
		/// Root objects resolve no ambient value; otherwise the parent decides through
		/// GetAmbientPropValueForChild.
		/// </summary>
		object IStyleOwner.GetAmbientPropValue(int propKey, IScriptContext context)
		{
			RenderObject parent = Parent;
			if (parent == null)
				return null;
			return parent.GetAmbientPropValueForChild(this, propKey, context);
		}

		object IStyleOwner.GetNonAmbientPropValue(int propKey, IScriptContext context)
		{
			RenderObject parent = Parent;
			if (parent == null)
				return null;
			return parent.GetNonAmbientPropValueForChild(this, propKey, context);
		}

		bool IStyleOwner.HasStyle
		{
			get { return _style != null; }
		}

		Style IStyleOwner.Style
		{
			get { return this.Style; }
		}

		/// <summary>
		/// At the root, ambient lookup continues with the document.
		/// </summary>
		IStyleOwner IStyleOwner.AmbientParent
		{
			get
			{
				RenderObject parent = Parent;
				if (parent == null)
					return _document;
				return parent;
			}
		}

		Dictionary IStyleOwner.Dictionary
		{
			get
			{
				if (Document != null)
					return Document.Dictionary;
				return null;
			}
		}

		void ICollectionOwner.OnClear(object sender)
		{
		}

		void ICollectionOwner.OnClearComplete(object sender)
		{
		}

		void ICollectionOwner.OnInsert(object sender, int index, object item)
		{
		}

		/// <summary>
		/// Reacts only to this object's own child collection. The order is: give the child the
		/// document, run this object's OnChildAdd, then run the child's OnParentAdd.
		/// </summary>
		void ICollectionOwner.OnInsertComplete(object sender, int index, object item)
		{
			if (sender == _children)
			{
				RenderObject child = (RenderObject)item;
				child.SetDocument(_document);
				OnChildAdd(child);
				child.OnParentAdd(this);
			}
		}

		void ICollectionOwner.OnRemove(object sender, int index, object item)
		{
		}

		void ICollectionOwner.OnRemoveComplete(object sender, int index, object item)
		{
			// Mirrors the insert callback, but the document reference is left on the removed
			// child.
			if (sender == _children)
			{
				RenderObject child = (RenderObject)item;
				OnChildRemove(child);
				child.OnParentRemove(this);
			}
		}

		void ICollectionOwner.OnSet(object sender, int index, object oldValue, object newValue)
		{
		}

		void ICollectionOwner.OnSetComplete(object sender, int index, object oldValue, object newValue)
		{
			if (sender == _children)
			{
				// As a remove of the replaced child and an insert of the new one.
				RenderObject oldChild = (RenderObject)oldValue;
				OnChildRemove(oldChild);
				oldChild.OnParentRemove(this);
				RenderObject child = (RenderObject)newValue;
				child.SetDocument(_document);
				OnChildAdd(child);
				child.OnParentAdd(this);
			}
		}

		/// <summary>
		/// The setter's cast throws for an owner that is not an IRenderObjectContainer.
		/// </summary>
		object IOwnedCollectionItem.Owner
		{
			get { return _owner; }
			set { _owner = (IRenderObjectContainer)value; }
		}

		void IC1NativeSerializable.Serialize(C1WriterBase writer)
		{
			NS_Serialize(writer);
		}

		void IC1NativeSerializable.Deserialize(C1ReaderBase reader)
		{
			NS_Deserialize(reader);
		}

		/// <summary>
		/// Callbacks passed to ReadRef; each one assigns the resolved reference to its field.
		/// </summary>
		private void SetDocumentReference(object value)
		{
			_document = (C1PrintDocument)value;
		}

		private void SetTableCellReference(object value)
		{
			_tableCell = (TableCell)value;
		}

		private void SetKeepTogetherReference(object value)
		{
			_keepTogether = (RenderObject)value;
		}
	}
}
