/*
 * Abstract base for every element in a print document tree. It holds layout settings (position,
 * size, stacking, z-order, breaks, split rules, visibility, clipping, style), an owner link, a
 * lazily created child collection, and anchors. Defaults come from virtual GetDefault* methods:
 * the constructor seeds fields from them through InitRenderObject, and the ShouldSerialize*
 * methods and NS_Serialize compare against the same values. Native serialization writes each
 * property under a numeric id, and NS_DeserializeProp maps the ids back. Clone builds a new
 * instance through the runtime type's document constructor, then AssignFrom copies fields and
 * clones children recursively. The ICollectionOwner callbacks pass the document down to inserted
 * children and run the add/remove hooks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using C1.FenleVelClient.Serialization;
using C1.FenleVelClient.Scripting;

namespace C1.FenleVelClient
{
	[SmartAssembly.Attributes.DoNotObfuscate()]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
	[C1ClassSerialization(true)]
	internal abstract class RenderObject :
			IStyleOwner,
			ICollectionOwner,
			IOwnedCollectionItem,
			IDocumentLocation,
			NativeSerialization.IC1NativeSerializable
	{
		#region Constants

		internal const int c_DefZOrder = 0;
		internal const StackingRulesEnum c_DefStacking = StackingRulesEnum.BlockTopToBottom;
		internal const BreakEnum c_DefBreakBefore = BreakEnum.None;
		internal const BreakEnum c_DefBreakAfter = BreakEnum.None;
		internal const VisibilityEnum c_DefVisibility = VisibilityEnum.Visible;
		internal const BordersSplitMode c_DefBordersSplitVertMode = BordersSplitMode.None;
		internal const BordersSplitMode c_DefBordersSplitHorzMode = BordersSplitMode.None;

		/// <summary>
		/// Bits of _flags; SetSerializeFlags maps changes in the four split and border bits onto
		/// the matching split behaviors and border modes.
		/// </summary>
		internal const int c_flgCanSplitVert = 0x0001;			// can split object vertically
		internal const int c_flgCanSplitHorz = 0x0002;			// can split object horizontally
		internal const int c_flgBordersSplitHorz = 0x0004;
		internal const int c_flgBordersSplitVert = 0x0008;
		internal const int c_flgMaxRenderObject = 0x10;

		/// <summary>
		/// Stored in the same _flags word as the split bits, so FireProgressEvent is written and
		/// read together with them as the Flags property.
		/// </summary>
		internal const int c_flgFireProgressEvent = unchecked((int)0x40000000);

		#endregion

		#region Serialization Support - Constants

		/// <summary>
		/// NS_DeserializeProp reads a property with this id into _flags, the same as c_pidFlags.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const /*DO NOT RENAME!*/ int c_pidFirst = 1;

		/// <summary>
		/// Property ids for the native stream; NS_Serialize and NS_DeserializeProp must use the
		/// same id for each field. Reading dispatches on the id, not on position, so write order
		/// does not matter.
		/// </summary>
		private const int c_pidDocument = 2;
		private const int c_pidChildren = 3;
		private const int c_pidName = 4;
		private const int c_pidUserData = 5;
		private const int c_pidFlags = 6;
		private const int c_pidStacking = 7;
		private const int c_pidX = 8;
		private const int c_pidY = 9;
		private const int c_pidWidth = 10;
		private const int c_pidHeight = 11;
		private const int c_pidTableCell = 12;
		private const int c_pidZOrder = 13;
		private const int c_pidLayoutChangeBefore = 14;
		private const int c_pidLayoutChangeAfter = 15;
		private const int c_pidPageNumberingChange = 16;
		private const int c_pidHyperlink = 17;
		private const int c_pidStyle = 18;
		private const int c_pidSplitVertBehavior = 19;
		private const int c_pidSplitHorzBehavior = 20;
		private const int c_pidKeepTogether = 21;
		private const int c_pidVisibility = 22;
		private const int c_pidClip = 23;
		private const int c_pidBordersSplitVertMode = 24;
		private const int c_pidBordersSplitHorzMode = 25;
		private const int c_pidFormatDataBindingInstanceScript = 26;
		private const int c_pidFragmentResolvedScript = 27;
		private const int c_pidObjectResolvedScript = 28;
		private const int c_pidFragments = 29;
		private const int c_pidDataBinding = 30;
		private const int c_pidOriginal = 31;
		private const int c_pidCalculatedValues = 32;
		private const int c_pidCopies = 33;
		private const int c_pidAnchors = 34;
		private const int c_pidCopiesAsInstances = 35;
		private const int c_pidCopiesAsReferences = 36;
		private const int c_pidObjectResolvingScript = 37;

		#endregion

		#region Fields

		/// <summary>
		/// Reference to the containing document, not an owned object; set by the constructor, by
		/// SetDocument, by insertion into a parent's Children, or by deserialization.
		/// </summary>
		[C1Reference]
		[System.Xml.Serialization.XmlAttribute("Document")]
		C1PrintDocument _document;

		/// <summary>
		/// Never null: the Name setter turns null into string.Empty.
		/// </summary>
		private string _name = string.Empty;
		/// <summary>
		/// Container this object sits in; Parent, Collection, IndexInOwner and the name check all
		/// go through it. Set by the owning collection via IOwnedCollectionItem.Owner, or from the
		/// serializer's parent object on load.
		/// </summary>
		[C1ParentReference]
		IRenderObjectContainer _owner;
		/// <summary>
		/// Created on first access to Children; null and empty both mean "no children" to
		/// HasChildren, which never allocates.
		/// </summary>
		[C1CollectionSerialization(false, true)]
		[System.Xml.Serialization.XmlElement("Children")]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		RenderObjectCollection _children;
		[C1IgnoreDeserializeError()]
		[C1CheckSerializable()]
		[System.Xml.Serialization.XmlElement("UserData")]
		[C1TypeSerialization(C1TypeSerializationEnum.Default)]
		object _userData;
		/// <summary>
		/// Bit word read by GetFlag/SetFlag; serialized against GetDefaultFlags.
		/// </summary>
		int _flags;
		[DefaultValue(StackingRulesEnum.BlockTopToBottom)]
		[System.Xml.Serialization.XmlAttribute("Stacking")]
		StackingRulesEnum _stacking;
		/// <summary>
		/// Auto means the position is not set; the X and Y setters refuse non-Auto expressions that
		/// depend on auto.
		/// </summary>
		[System.Xml.Serialization.XmlAttribute("X")]
		Unit _x = Unit.Auto;
		[System.Xml.Serialization.XmlAttribute("Y")]
		Unit _y = Unit.Auto;
		/// <summary>
		/// Set from GetDefaultWidth/GetDefaultHeight in InitRenderObject; read through the virtual
		/// GetWidth/GetHeight.
		/// </summary>
		[System.Xml.Serialization.XmlAttribute("Width")]
		Unit _width;
		[System.Xml.Serialization.XmlAttribute("Height")]
		Unit _height;
		/// <summary>
		/// Set from outside through TableCellInt; GetActualWidth, GetActualHeight, TableRow and
		/// TableCol read it.
		/// </summary>
		[C1Reference]
		[System.Xml.Serialization.XmlAttribute("TableCell")]
		TableCell _tableCell;
		/// <summary>
		/// Zero by default; InitAsWaterMark and InitAsOverlay replace zero with Int32.MinValue or
		/// Int32.MaxValue.
		/// </summary>
		[DefaultValue(0)]
		[System.Xml.Serialization.XmlAttribute("ZOrder")]
		int _zOrder;
		[System.Xml.Serialization.XmlElement("LayoutChangeBefore")]
		LayoutChangeBase _layoutChangeBefore;
		[System.Xml.Serialization.XmlElement("LayoutChangeAfter")]
		LayoutChangeBase _layoutChangeAfter;
		[System.Xml.Serialization.XmlAttribute("PageNumberingChange")]
		PageNumberingChange _pageNumberingChange;
		[System.Xml.Serialization.XmlElement("Hyperlink")]
		C1Hyperlink _hyperlink;
		[System.Xml.Serialization.XmlElement("Anchors")]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		[C1CollectionSerialization(false, true)]
		C1AnchorCollection _anchors;
		[C1ReferenceDest()]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		[System.Xml.Serialization.XmlElement("Style")]
		Style _style;
		[System.Xml.Serialization.XmlAttribute("SplitVertBehavior")]
		SplitBehaviorEnum _splitVertBehavior;
		[System.Xml.Serialization.XmlAttribute("SplitHorzBehavior")]
		SplitBehaviorEnum _splitHorzBehavior;
		/// <summary>
		/// Must be null or a sibling of this object; the KeepTogether setter enforces this.
		/// </summary>
		[C1Reference]
		[System.Xml.Serialization.XmlAttribute("KeepTogether")]
		RenderObject _keepTogether;
		[DefaultValue(VisibilityEnum.Visible)]
		[System.Xml.Serialization.XmlAttribute("Visibility")]
		VisibilityEnum _visibility;
		[System.Xml.Serialization.XmlAttribute("Clip")]
		bool _clip;
		[DefaultValue(BordersSplitMode.None)]
		[System.Xml.Serialization.XmlAttribute("BordersSplitVertMode")]
		BordersSplitMode _bordersSplitVertMode;
		[DefaultValue(BordersSplitMode.None)]
		[System.Xml.Serialization.XmlAttribute("BordersSplitHorzMode")]
		BordersSplitMode _bordersSplitHorzMode;

		#endregion

		#region Constructors

		/// <summary>
		/// A document can be attached later, through SetDocument or by adding this object to a
		/// parent's Children.
		/// </summary>
		public RenderObject()
			: this(null)
		{
		}

		/// <summary>
		/// InitRenderObject is virtual and runs here, so any override, and the GetDefault* methods
		/// it calls, run before a derived class's constructor body.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderObject(C1PrintDocument document)
		{
			_document = document;
			InitRenderObject();
		}

		#endregion

		#region Serialization Support

		/// <summary>
		/// Scalar properties are written along with the same defaults that InitRenderObject and the
		/// ShouldSerialize* methods use, so all three must change together. Derived classes
		/// override this to add their own properties.
		/// </summary>
		internal virtual void NS_Serialize(NativeSerialization.C1WriterBase writer)
		{
			// Written as a reference, so the document itself is not nested inside each object.
			writer.WriteRefProp(c_pidDocument, _document);
			writer.WriteListPropIfNotEmpty(c_pidChildren, _children, NativeSerialization.OwnedCollectionBaseSerializer.Instance, false);
			writer.WriteStringPropIfNotEmpty(c_pidName, Name);
			writer.WriteObjectPropIfNotNull(c_pidUserData, _userData, false, false);
			writer.WriteIntProp(c_pidFlags, _flags, GetDefaultFlags());
			writer.WriteEnumProp(c_pidStacking, (int)_stacking, (int)StackingRulesEnum.BlockTopToBottom);
			writer.WriteStructProp<Unit>(c_pidX, _x, Unit.Auto);
			writer.WriteStructProp<Unit>(c_pidY, _y, Unit.Auto);
			writer.WriteStructProp<Unit>(c_pidWidth, _width, GetDefaultWidth());
			writer.WriteStructProp<Unit>(c_pidHeight, _height, GetDefaultHeight());
			writer.WriteRefProp(c_pidTableCell, _tableCell);
			writer.WriteIntProp(c_pidZOrder, _zOrder, c_DefZOrder);
			writer.WriteObjectPropIfNotNull(c_pidLayoutChangeBefore, _layoutChangeBefore, false, true);
			writer.WriteObjectPropIfNotNull(c_pidLayoutChangeAfter, _layoutChangeAfter, false, true);
			writer.WriteObjectPropIfNotNull(c_pidPageNumberingChange, _pageNumberingChange, false, false);
			writer.WriteObjectPropIfNotNull(c_pidHyperlink, _hyperlink, false, false);
			writer.WriteListPropIfNotEmpty(c_pidAnchors, _anchors, NativeSerialization.OwnedCollectionBaseSerializer.Instance, false);
			writer.WriteStylePropIfNotEmpty(c_pidStyle, _style);
			writer.WriteEnumProp(c_pidSplitVertBehavior, (int)_splitVertBehavior, (int)GetDefaultSplitVertBehavior());
			writer.WriteEnumProp(c_pidSplitHorzBehavior, (int)_splitHorzBehavior, (int)GetDefaultSplitHorzBehavior());
			writer.WriteRefProp(c_pidKeepTogether, _keepTogether);
			writer.WriteEnumProp(c_pidVisibility, (int)_visibility, (int)VisibilityEnum.Visible);
			writer.WriteBoolProp(c_pidClip, _clip, GetDefaultClip());
			writer.WriteEnumProp(c_pidBordersSplitVertMode, (int)_bordersSplitVertMode, (int)BordersSplitMode.None);
			writer.WriteEnumProp(c_pidBordersSplitHorzMode, (int)_bordersSplitHorzMode, (int)BordersSplitMode.None);
		}

		/// <summary>
		/// Reads properties until the stream reports none left, sending each to NS_DeserializeProp.
		/// </summary>
		internal virtual void NS_Deserialize(NativeSerialization.C1ReaderBase reader)
		{
			// The owner is not written, so it comes from the serializer's current parent; the
			// as-cast leaves it null when that parent is not a container. It is set before any
			// property so the Name setter can run its owner check.
			_owner = reader.Serializer.ParentObject as IRenderObjectContainer;

			while (reader.ReadProp())
				NS_DeserializeProp(reader);
		}

		/// <summary>
		/// Ids not listed in the switch do nothing here; derived classes override this method to
		/// handle their own ids.
		/// </summary>
		internal virtual void NS_DeserializeProp(NativeSerialization.C1ReaderBase reader)
		{
			switch (reader.PropId)
			{
				case c_pidDocument:
					// The reader calls the callback to assign the reference, rather than returning
					// the value.
					reader.ReadRef((v) => { _document = (C1PrintDocument)v; });
					break;

				case c_pidChildren:
					_children = (RenderObjectCollection)reader.ReadObject(_children, NativeSerialization.OwnedCollectionBaseSerializer.Instance, typeof(RenderObjectCollection));
					break;

				case c_pidName:
					Name = reader.ReadString();
					break;

				case c_pidUserData:
					_userData = reader.ReadObject(null, null, null);
					break;

				case c_pidFlags:
				// Loads straight into _flags without SetSerializeFlags, so split behaviors and
				// border modes on this path come only from their own ids.
				case c_pidFirst:
					_flags = reader.ReadInt();
					break;

				case c_pidStacking:
					_stacking = (StackingRulesEnum)reader.ReadEnum();
					break;

				case c_pidX:
					reader.ReadStruct<Unit>(ref _x);
					break;

				case c_pidY:
					reader.ReadStruct<Unit>(ref _y);
					break;

				case c_pidWidth:
					reader.ReadStruct(ref _width);
					break;

				case c_pidHeight:
					reader.ReadStruct<Unit>(ref _height);
					break;

				case c_pidTableCell:
					reader.ReadRef((v) => { _tableCell = (TableCell)v; });
					break;

				case c_pidZOrder:
					_zOrder = reader.ReadInt();
					break;

				case c_pidLayoutChangeBefore:
					_layoutChangeBefore = (LayoutChangeBase)reader.ReadObject(_layoutChangeBefore, null, null);
					break;

				case c_pidLayoutChangeAfter:
					_layoutChangeAfter = (LayoutChangeBase)reader.ReadObject(_layoutChangeAfter, null, null);
					break;

				case c_pidPageNumberingChange:
					_pageNumberingChange = (PageNumberingChange)reader.ReadObject(_pageNumberingChange, null, typeof(PageNumberingChange));
					break;

				case c_pidHyperlink:
					_hyperlink = (C1Hyperlink)reader.ReadObject(_hyperlink, null, typeof(C1Hyperlink));
					break;

				case c_pidAnchors:
					_anchors = (C1AnchorCollection)reader.ReadObject(_anchors, NativeSerialization.ListSerializer.Instance, typeof(C1AnchorCollection));
					break;

				case c_pidStyle:
					_style = reader.ReadStyle(_style);
					break;

				case c_pidSplitVertBehavior:
					_splitVertBehavior = (SplitBehaviorEnum)reader.ReadEnum();
					break;

				case c_pidSplitHorzBehavior:
					_splitHorzBehavior = (SplitBehaviorEnum)reader.ReadEnum();
					break;

				case c_pidKeepTogether:
					reader.ReadRef((v) => { _keepTogether = (RenderObject)v; });
					break;

				case c_pidVisibility:
					_visibility = (VisibilityEnum)reader.ReadEnum();
					break;

				case c_pidClip:
					_clip = reader.ReadBool();
					break;

				case c_pidBordersSplitVertMode:
					_bordersSplitVertMode = (BordersSplitMode)reader.ReadEnum();
					break;

				case c_pidBordersSplitHorzMode:
					_bordersSplitHorzMode = (BordersSplitMode)reader.ReadEnum();
					break;
			}
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate()]
		protected virtual bool ShouldSerializeClip()
		{
            return _clip != GetDefaultClip();
		}

		/// <summary>
		/// For each of four bits that differs from GetDefaultFlags, the matching setting is forced.
		/// A cleared split bit gives Never and a set one gives SplitIfNeeded. A cleared border bit
		/// gives None and a set one gives Square. Bits equal to the default leave their setting
		/// alone. Example with default 0: value 0x0003 sets both split behaviors to SplitIfNeeded
		/// and leaves the border modes unchanged. The whole value is then stored in _flags.
		/// </summary>
		internal virtual void SetSerializeFlags(int value)
		{
			int df = GetDefaultFlags();

			if ((value & c_flgCanSplitHorz) != (df & c_flgCanSplitHorz))
			{
				if ((value & c_flgCanSplitHorz) == 0)
					_splitHorzBehavior = SplitBehaviorEnum.Never;
				else
					_splitHorzBehavior = SplitBehaviorEnum.SplitIfNeeded;
			}
			if ((value & c_flgCanSplitVert) != (df & c_flgCanSplitVert))
			{
				if ((value & c_flgCanSplitVert) == 0)
					_splitVertBehavior = SplitBehaviorEnum.Never;
				else
					_splitVertBehavior = SplitBehaviorEnum.SplitIfNeeded;
			}
			if ((value & c_flgBordersSplitHorz) != (df & c_flgBordersSplitHorz))
			{
				if ((value & c_flgBordersSplitHorz) == 0)
					_bordersSplitHorzMode = BordersSplitMode.None;
				else
					_bordersSplitHorzMode = BordersSplitMode.Square;
			}
			if ((value & c_flgBordersSplitVert) != (df & c_flgBordersSplitVert))
			{
				if ((value & c_flgBordersSplitVert) == 0)
					_bordersSplitVertMode = BordersSplitMode.None;
				else
					_bordersSplitVertMode = BordersSplitMode.Square;
			}

			_flags = value;
		}

		/// <summary>
		/// Exposes the flags as the XML attribute "Flags"; unlike the native path, the setter runs
		/// SetSerializeFlags.
		/// </summary>
		[System.Xml.Serialization.XmlAttribute("Flags")]
		int SerializeFlags
		{
			get
            {
                return _flags;
            }
			set
            {
                SetSerializeFlags(value);
            }
		}

		[SmartAssembly.Attributes.DoNotObfuscate()]
		[System.Reflection.Obfuscation(Exclude = true)]
		protected virtual bool ShouldSerializeFlags()
		{
            // Compared with GetDefaultFlags, the same baseline NS_Serialize passes.
            return _flags != GetDefaultFlags();
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate()]
		protected virtual bool ShouldSerializeName()
		{
            // A null or empty name is not written.
            return _name != null && _name.Length > 0;
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate()]
		protected virtual bool ShouldSerializeX()
		{
            // X and Y are written only when not Auto, matching the Unit.Auto default passed in
            // NS_Serialize.
            return !_x.IsAuto;
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate()]
		protected virtual bool ShouldSerializeY()
		{
            return !_y.IsAuto;
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate()]
		protected virtual bool ShouldSerializeWidth()
		{
            return !_width.Equals(GetDefaultWidth());
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate()]
		protected virtual bool ShouldSerializeHeight()
		{
            return !_height.Equals(GetDefaultHeight());
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate()]
		protected virtual bool ShouldSerializeSplitVertBehavior()
		{
            return _splitVertBehavior != GetDefaultSplitVertBehavior();
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate()]
		protected virtual bool ShouldSerializeSplitHorzBehavior()
		{
            return _splitHorzBehavior != GetDefaultSplitHorzBehavior();
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate()]
		protected virtual bool ShouldSerializeStyle()
		{
            // Checks the field, not the Style property, so asking does not create an inline style.
            return (null != _style && _style.ShouldSerialize());
		}

		[SmartAssembly.Attributes.DoNotObfuscate()]
		[System.Reflection.Obfuscation(Exclude = true)]
		protected virtual bool ShouldSerializeChildren()
		{
            // HasChildren does not allocate the collection, unlike Children.
            return HasChildren;
		}

		#endregion

		#region Public virtuals

		#endregion

		#region Protected virtuals

		/// <summary>
		/// Finds a public instance constructor that takes a C1PrintDocument on the runtime type. If
		/// there is none, ctor is null and the Invoke line throws, so every subclass that is cloned
		/// needs such a constructor. The new object shares this object's document.
		/// </summary>
		protected virtual RenderObject CreateSame()
		{
			System.Reflection.ConstructorInfo ctor = GetType().GetConstructor
				(
					System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance,
					null,
					new Type[] { typeof(C1PrintDocument) },
					null
				);
			return (RenderObject)(ctor.Invoke(new object[] { _document }));
		}

		/// <summary>
		/// Seeds the overridable settings from their GetDefault* values, so a new object reports
		/// nothing to serialize for them.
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

		/// <summary>
		/// Overriding any GetDefault* method changes both the initial value and the baseline that
		/// decides serialization.
		/// </summary>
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

		#endregion

		#region Protected members

		protected bool GetFlag(int flagMask)
		{
			return Utils.GetFlag(_flags, flagMask);
		}

		protected void SetFlag(int flagMask, bool value)
		{
			Utils.SetFlag(ref _flags, flagMask, value);
		}

		#endregion

		#region Protected internal members

		/// <summary>
		/// Empty hooks. On insert, the parent's OnChildAdd runs before the child's OnParentAdd,
		/// after the child's document is set. On remove, OnChildRemove runs before OnParentRemove.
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

		/// <summary>
		/// Width and Height go through these virtuals, but NS_Serialize and the ShouldSerialize
		/// methods read _width and _height directly, so an override of GetWidth does not change
		/// what is written.
		/// </summary>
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
		/// Called on the parent by a child's IStyleOwner.GetAmbientPropValue or
		/// GetNonAmbientPropValue; null means the parent supplies no value.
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
		/// AssignFrom copies children only when this returns true and the caller asked for
		/// children.
		/// </summary>
		protected virtual bool GetAssignChildren()
		{
			return true;
		}

		#endregion

		#region Protected properties

		/// <summary>
		/// Raw access to _flags that bypasses SetSerializeFlags.
		/// </summary>
		protected int m_Flags { get { return _flags; } set { _flags = value; } }

		#endregion

		#region Internal members

		/// <summary>
		/// Walks up through Parent. Only Collapse counts, so a Visible child under a Collapse
		/// ancestor is hidden.
		/// </summary>
		internal bool IsHidden()
		{
			for (RenderObject obj = this; obj != null; obj = obj.Parent)
			{
				if (obj.Visibility == VisibilityEnum.Collapse)
					return true;
			}
			return false;
		}

		/// <summary>
		/// A zero z-order becomes the lowest possible value, while an explicit one is kept. The
		/// page-size box is applied only when none of X, Y, Width or Height differs from its
		/// default, so explicit geometry is never overwritten.
		/// </summary>
		internal void InitAsWaterMark()
		{
			if (_zOrder == 0)
				_zOrder = Int32.MinValue;
			if (!ShouldSerializeX() && !ShouldSerializeY() && !ShouldSerializeWidth() && !ShouldSerializeHeight())
			{
				_x = Unit.Auto;
				_y = Unit.Auto;
				_width = LengthRef.Predefined.PageWidth;
				_height = LengthRef.Predefined.PageHeight;
			}
		}

		/// <summary>
		/// The same rule as InitAsWaterMark, except a zero z-order becomes the highest possible
		/// value.
		/// </summary>
		internal void InitAsOverlay()
		{
			if (_zOrder == 0)
				_zOrder = Int32.MaxValue;
			if (!ShouldSerializeX() && !ShouldSerializeY() && !ShouldSerializeWidth() && !ShouldSerializeHeight())
			{
				_x = Unit.Auto;
				_y = Unit.Auto;
				_width = LengthRef.Predefined.PageWidth;
				_height = LengthRef.Predefined.PageHeight;
			}
		}

		/// <summary>
		/// Pushes the document down through all descendants and both layout changes. Uses
		/// HasChildren, so no empty collection is created.
		/// </summary>
		internal void SetDocument(C1PrintDocument doc)
		{
			_document = doc;

			if (HasChildren)
			{
				foreach (RenderObject roChild in _children)
					roChild.SetDocument(doc);
			}
			if (_layoutChangeAfter != null)
			{
				_layoutChangeAfter.SetDocument(_document);
			}
			if (_layoutChangeBefore != null)
			{
				_layoutChangeBefore.SetDocument(_document);
			}
		}

		/// <summary>
		/// Uses _style rather than Style so objects without an inline style add nothing and
		/// allocate nothing; recurses into all children.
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
				foreach (RenderObject roChild in Children)
					roChild.GetFonts(fonts);
			}
		}

		/// <summary>
		/// Hidden objects report Unit.Empty. In a table cell with a parent-relative width, Width is
		/// returned if any spanned column is not auto-sized. If every spanned column is auto-sized,
		/// Auto is returned. Example: Col 2, SpanCols 2, with columns 2 and 3 both auto-sized,
		/// gives Auto; if column 3 were fixed, it gives Width.
		/// </summary>
		internal virtual Unit GetActualWidth()
		{
			if (IsHidden())
				return Unit.Empty;

			if (_tableCell != null)
			{
				if (Width.IsParentWidth || Width.IsParent)
				{
					for (int i = 0; i < _tableCell.SpanCols; ++i)
					{
						if (!_tableCell.Table.Cols.IsVectorAutoSize(_tableCell.Col + i))
							return Width;
					}
					return Unit.Auto;
				}
				else
					return Width;
			}
			else
				return Width;

		}

		/// <summary>
		/// Same rule as GetActualWidth, applied to the rows spanned by the cell and to Height.
		/// </summary>
		internal virtual Unit GetActualHeight()
		{
			if (IsHidden())
				return Unit.Empty;

			if (_tableCell != null)
			{
				if (Height.IsParentHeight || Height.IsParent)
				{
					for (int i = 0; i < _tableCell.SpanRows; ++i)
					{
						if (!_tableCell.Table.Rows.IsVectorAutoSize(_tableCell.Row + i))
							return Height;
					}
					return Unit.Auto;
				}
				else
					return Height;
			}
			else
				return Height;
		}

		internal Unit ActualWidth
		{
			get { return GetActualWidth(); }
		}

		internal Unit ActualHeight
		{
			get { return GetActualHeight(); }
		}

		/// <summary>
		/// Set without the name check the Name setter runs.
		/// </summary>
		internal IRenderObjectContainer OwnerInt { get { return _owner; } set { _owner = value; } }

		internal TableCell TableCellInt { get { return _tableCell; } set { _tableCell = value; } }

		#endregion

		#region Public members

		/// <summary>
		/// Copies anchors and hyperlink, not the name, and copies the style.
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
		/// Value fields are copied. _userData, _tableCell and _pageNumberingChange are shared by
		/// reference, while layout changes and the hyperlink are cloned. The document, owner and
		/// KeepTogether are never copied. Each assign flag is also passed to the child clones.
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

			// Off in the shorter overloads, so clones keep an empty name and do not trigger the
			// owner's name check.
			if (assignName)
				this.Name = source.Name;

			if (source._layoutChangeBefore != null)
				_layoutChangeBefore = source._layoutChangeBefore.Clone();
			else
				_layoutChangeBefore = null;

			if (source._layoutChangeAfter != null)
				_layoutChangeAfter = source._layoutChangeAfter.Clone();
			else
				_layoutChangeAfter = null;

			if (assignStyle)
			{
				// Goes through the Style property, so this object gets its own inline style, and
				// only non-inherited values are copied into it.
				if (source._style != null)
					this.Style.AssignNonInheritedFrom(source.Style);
				else
					_style = null;
			}

			if (assignAnchors)
			{
				if (source.HasAnchors)
				{
					// Appends the source's anchor objects to this object's collection, which is
					// created if needed.
					foreach (C1Anchor anchor in source.Anchors)
						Anchors.Add(anchor);
				}
				else
					_anchors = null;
			}
			if (assignHyperlink)
			{
				if (source.Hyperlink != null)
					_hyperlink = source.Hyperlink.Clone();
				else
					_hyperlink = null;
			}

			if (assignChildren && GetAssignChildren())
			{
				if (source.HasChildren)
				{
					// Each child is cloned with the same flags; Children.Add triggers
					// OnInsertComplete, which sets the clone's document and runs the add hooks.
					foreach (RenderObject roOld in source.Children)
						Children.Add(roOld.Clone(assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle));
				}
				else
					_children = null;
			}
		}

		/// <summary>
		/// Copies everything except the name.
		/// </summary>
		public void AssignFrom(RenderObject source)
		{
			AssignFrom(source, true, true, true, true);
		}

		public RenderObject Clone(bool assignDataBinding, bool assignChildren)
		{
			return Clone(assignDataBinding, assignChildren, true, true);
		}

		/// <summary>
		/// CreateSame, then AssignFrom; the result has no owner until it is added to a collection.
		/// </summary>
		public RenderObject Clone(bool assignDataBinding, bool assignChildren, bool assignAnchors, bool assignHyperlink, bool assignName, bool assignStyle)
		{
			RenderObject ro = CreateSame();
			ro.AssignFrom(this, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle);
			return ro;
		}

		public RenderObject Clone(bool assignDataBinding, bool assignChildren, bool assignAnchors, bool assignHyperlink)
		{
			return Clone(assignDataBinding, assignChildren, assignAnchors, assignHyperlink, false, true);
		}

		/// <summary>
		/// Clone with everything but the name, so the clone's Name is empty.
		/// </summary>
		public RenderObject Clone() 
		{
			return Clone(true, true, true, true);
		}

		/// <summary>
		/// Does not count this object. Each child adds 1 plus its own count, and page layouts of
		/// NewPage layout changes add their counts. Example: children A and B, where A has one
		/// child, gives (1+1)+(1+0)=3.
		/// </summary>
		public int GetOwnedObjectCount()
		{
			int nCount = 0;
			if (_layoutChangeBefore is LayoutChangeNewPage)
			{
				LayoutChangeNewPage lcnp = (LayoutChangeNewPage)_layoutChangeBefore;
				if (lcnp.PageLayout != null)
					nCount += lcnp.PageLayout.GetOwnedObjectCount();
			}
			if (_layoutChangeAfter is LayoutChangeNewPage)
			{
				LayoutChangeNewPage lcnp = (LayoutChangeNewPage)_layoutChangeAfter;
				if (lcnp.PageLayout != null)
					nCount += lcnp.PageLayout.GetOwnedObjectCount();
			}
			if (HasChildren)
			{
				foreach (RenderObject roChild in Children)
					nCount += 1 + roChild.GetOwnedObjectCount();
			}
			return nCount;
		}

		public int GetNestedObjectCount()
		{
			int nCount = 0;
			if (HasChildren)
				nCount += Children.GetNestedObjectCount();
			return nCount;
		}


		#endregion

		#region Public properties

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
		/// Starts at Parent, so for a table it returns the enclosing table, not the table itself.
		/// </summary>
		public RenderTable Table
		{
			get
			{
				for (RenderObject parent = this.Parent; parent != null; parent = parent.Parent)
				{
					if (parent is RenderTable)
						return (RenderTable)parent;
				}
				return null;
			}
		}

		/// <summary>
		/// Finds the first object on the path up from this one whose parent is a RenderTable, and
		/// returns that object's cell row; -1 outside any table. It relies on that object's
		/// TableCell being set.
		/// </summary>
		public int TableRow
		{
			get
			{
				for (RenderObject par = this; par != null; par = par.Parent)
				{
					RenderTable table = par.Parent as RenderTable;
					if (table != null)
						return par.TableCell.Row;
				}
				return -1;
			}
		}

		/// <summary>
		/// Same walk as TableRow, returning the cell column.
		/// </summary>
		public int TableCol
		{
			get
			{
				for (RenderObject par = this; par != null; par = par.Parent)
				{
					RenderTable table = par.Parent as RenderTable;
					if (table != null)
						return par.TableCell.Col;
				}
				return -1;
			}
		}

		public bool Clip
		{
			get
			{
				return _clip;
			}
			set
			{
				_clip = value;
			}
		}

		public C1PrintDocument Document { get { return _document; } }

		public RenderObjectCollection Collection { get { return _owner as RenderObjectCollection; } }

		/// <summary>
		/// -1 when there is no owner.
		/// </summary>
		public int IndexInOwner { get { return _owner == null ? -1 : _owner.IndexOfRenderObject(this); } }

		public RenderObject Parent { get { return _owner == null ? null : _owner.RenderObject; } }

		[System.Xml.Serialization.XmlAttribute("Name")]
		public string Name
		{
			get { return _name; }
			// An unchanged value returns early. Null becomes empty, and an empty name or a missing
			// owner skips the check. Otherwise the owner's CheckRenderObjectName runs before
			// assignment, so if it throws, the old name stays.
			set
			{
				if (_name == value)
					return;

				if (value == null || value.Length == 0 || _owner == null)
				{
					if (value == null)
						_name = string.Empty;
					else
						_name = value;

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
		/// Reading this creates an empty collection; test HasChildren to avoid that.
		/// </summary>
		public RenderObjectCollection Children
		{
			get
			{
				if (_children == null)
					_children = new RenderObjectCollection(this);
				return _children;
			}
		}

		public StackingRulesEnum Stacking
		{
			get { return _stacking; }
			set { _stacking = value; }
		}

		/// <summary>
		/// The getter reads the field, while the setter goes through the virtual
		/// SetSplitVertBehavior.
		/// </summary>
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
		/// SplitIfLarge, SplitIfNeeded and SplitNewPage read as true. Setting true stores
		/// SplitIfLarge and false stores Never.
		/// </summary>
		[Obsolete("Use SplitHorzBehavior instead")]
		public bool CanSplitHorz
		{
			get { return _splitHorzBehavior == SplitBehaviorEnum.SplitIfLarge || _splitHorzBehavior == SplitBehaviorEnum.SplitIfNeeded || _splitHorzBehavior == SplitBehaviorEnum.SplitNewPage; }
			set { _splitHorzBehavior = (value ? SplitBehaviorEnum.SplitIfLarge : SplitBehaviorEnum.Never); }
		}

		[Obsolete("Use SplitVertBehavior instead")]
		public bool CanSplitVert
		{
			get { return _splitVertBehavior == SplitBehaviorEnum.SplitIfLarge || _splitVertBehavior == SplitBehaviorEnum.SplitIfNeeded || _splitVertBehavior == SplitBehaviorEnum.SplitNewPage; }
			set { _splitVertBehavior = (value ? SplitBehaviorEnum.SplitIfLarge : SplitBehaviorEnum.Never); }
		}

		public int ZOrder
		{
			get { return _zOrder; }
			set { _zOrder = value; }
		}

		public Unit X
		{
			get { return _x; }
			// Auto itself is allowed; any other value whose expression depends on auto throws.
			// InitAsWaterMark and InitAsOverlay write _x directly.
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
			set
			{
				SetWidth(value);
			}
		}

		public Unit Height
		{
			get { return GetHeight(); }
			set
			{
				SetHeight(value);
			}
		}

		/// <summary>
		/// Derived from the runtime type of _layoutChangeBefore: any non-null object that is not a
		/// new-line or new-column change reports Page.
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
			// Replaces any existing layout change with a fresh one, dropping its settings. The new
			// object gets the document on the next SetDocument call for this object.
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

		public LayoutChangeBase LayoutChangeBefore
		{
			get { return _layoutChangeBefore; }
			// Passes this object's document to the assigned layout change.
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
		/// Created on first read as an inline style tied to this object.
		/// </summary>
		public Style Style
		{
			get 
			{
				if (_style == null)
					_style = Style.CreateInlineStyle(this);
				return _style;
			}
		}

		/// <summary>
		/// True maps to Square and false to None; any mode other than None reads back as true.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("Use BordersSplitHorzMode instead.")]
		public bool RepeatBordersHorz
		{
			get{ return BordersSplitHorzMode != BordersSplitMode.None; }
			set{ BordersSplitHorzMode = value ? BordersSplitMode.Square : BordersSplitMode.None; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("Use BordersSplitVertMode instead.")]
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
			get
			{
				return _tableCell;
			}
		}

		/// <summary>
		/// Only objects with the same Parent are accepted, checked at assignment time. Two objects
		/// that both have no parent satisfy it.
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
					if (value.Parent != this.Parent)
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

		#endregion

		#region Implementations

		#region IStyleOwner

		object IStyleOwner.GetProp(int propKey, IScriptContext context)
		{
			return null;
		}

		/// <summary>
		/// Ambient lookups go to the parent's GetAmbientPropValueForChild; a root object returns
		/// null.
		/// </summary>
		object IStyleOwner.GetAmbientPropValue(int propKey, IScriptContext context)
		{
			RenderObject par = Parent;
			return par == null ? null : par.GetAmbientPropValueForChild(this, propKey, context);
		}

		object IStyleOwner.GetNonAmbientPropValue(int propKey, IScriptContext context)
		{
			RenderObject par = Parent;
			return par == null ? null : par.GetNonAmbientPropValueForChild(this, propKey, context);
		}

		Style IStyleOwner.Style
		{
			get { return this.Style; }
		}

		/// <summary>
		/// Falls back to the document when there is no parent, and gives null when there is
		/// neither.
		/// </summary>
		IStyleOwner IStyleOwner.AmbientParent
		{
			get 
			{
				RenderObject par = Parent;
				return par == null ? (IStyleOwner)_document : par;
			}
		}

		Dictionary IStyleOwner.Dictionary
		{
			get 
			{
				return Document == null ? null : Document.Dictionary;
			}
		}
 
		#endregion

		#region ICollectionOwner

		void C1.FenleVelClient.ICollectionOwner.OnClear(object sender)
		{
		}

		void C1.FenleVelClient.ICollectionOwner.OnClearComplete(object sender)
		{
		}

		void C1.FenleVelClient.ICollectionOwner.OnInsert(object sender, int index, object item)
		{
		}

		/// <summary>
		/// Reacts only to this object's own Children collection. The document is set first so the
		/// add hooks can see it.
		/// </summary>
		void C1.FenleVelClient.ICollectionOwner.OnInsertComplete(object sender, int index, object item)
		{
			if (sender == _children)
			{
				RenderObject roItem = (RenderObject)item;
				roItem.SetDocument(_document);
				OnChildAdd(roItem);
				roItem.OnParentAdd(this);
			}
		}

		void C1.FenleVelClient.ICollectionOwner.OnRemove(object sender, int index, object item)
		{
		}

		/// <summary>
		/// Runs the remove hooks but leaves the removed child's document and owner as they are
		/// here.
		/// </summary>
		void C1.FenleVelClient.ICollectionOwner.OnRemoveComplete(object sender, int index, object item)
		{
			if (sender == _children)
			{
				RenderObject roItem = (RenderObject)item;
				OnChildRemove(roItem);
				roItem.OnParentRemove(this);
			}
		}

		void C1.FenleVelClient.ICollectionOwner.OnSet(object sender, int index, object oldValue, object newValue)
		{
		}

		/// <summary>
		/// A replacement is handled as a removal of the old item followed by an insertion of the
		/// new one.
		/// </summary>
		void C1.FenleVelClient.ICollectionOwner.OnSetComplete(object sender, int index, object oldValue, object newValue)
		{
			if (sender == _children)
			{
				RenderObject oldItem = (RenderObject)oldValue;
				OnChildRemove(oldItem);
				oldItem.OnParentRemove(this);
				RenderObject roItem = (RenderObject)newValue;
				roItem.SetDocument(_document);
				OnChildAdd(roItem);
				roItem.OnParentAdd(this);
			}
		}

		#endregion

		#region IOwnedCollectionItem

		object C1.FenleVelClient.IOwnedCollectionItem.Owner
		{
			get
			{
				return _owner;
			}
			// The cast throws if the value is not null and not an IRenderObjectContainer.
			set
			{
				_owner = (IRenderObjectContainer)value;
			}
		}

		#endregion

		#region IC1NativeSerializable Members

		/// <summary>
		/// The explicit interface members forward to the virtual NS_ methods so subclasses can
		/// extend them.
		/// </summary>
		void NativeSerialization.IC1NativeSerializable.Serialize(NativeSerialization.C1WriterBase writer)
		{
			NS_Serialize(writer);
		}

		void NativeSerialization.IC1NativeSerializable.Deserialize(NativeSerialization.C1ReaderBase reader)
		{
			NS_Deserialize(reader);
		}

		#endregion

		#endregion
    }
}
