/*
 * Stores the layout and text formatting values of a rendered item as a sparse table keyed by small
 * integer constants. When a value is not set locally, it resolves the value through an inheritance
 * chain. Public properties, private serialization accessors and the nested view classes keep their
 * values only in _props. A lookup goes from the local table to the owner, then up Parent or
 * AmbientParent (s_PropDescs says which for each key), and finally to the s_PropDescs default. A
 * whole Font and its separate name, size and style parts can each be set, and GetFont merges them.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Xml.Serialization;
using System.Collections.Generic;

using C1.FenleVel.Serialization;
using Strings = C1.FenleVel.Localization.Strings;
namespace C1.FenleVel
{
	#region Style
	/// <summary>
	/// Style class.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	[C1ClassSerialization(true)]
	public partial class Style : IDictionaryItemLinkOwner
	{
		/// <summary>
		/// Fallback font family and point size. s_PropDescs uses them for the Font default, a
		/// single Font built when the static table is initialised, and for the FontName and
		/// FontSize defaults.
		/// </summary>
		internal const string		c_DefFontName = "Arial";
		internal const float		c_DefFontSize = 10;

		// Optimization: do not change numerical order of these property keys
		internal const int			c_propParent = 0;
		/// <summary>
		/// Keys 0 to 2 are structural links (parent, children collection, ambient parent), not
		/// formatting values. Every key is also an index into s_PropDescs, so each constant must
		/// equal the position of its PropDesc entry.
		/// </summary>
		internal const int			c_propChildren = 1;
		internal const int			c_propAmbientParent = 2;
		/// <summary>
		/// Upper bound of the structural keys. AssignNonInheritedFrom treats keys at or below it as
		/// links and every key above it as a formatting value.
		/// </summary>
		internal const int			c_propMaxPropIndex = 2;
		internal const int			c_propSpacingLeft = 3;
		internal const int			c_propSpacingTop = 4;
		internal const int			c_propSpacingRight = 5;
		internal const int			c_propSpacingBottom = 6;
		internal const int			c_propBorderLeft = 7;
		internal const int			c_propBorderTop = 8;
		internal const int			c_propBorderRight = 9;
		internal const int			c_propBorderBottom = 10;
		internal const int			c_propPaddingLeft = 11;
		internal const int			c_propPaddingTop = 12;
		internal const int			c_propPaddingRight = 13;
		internal const int			c_propPaddingBottom = 14;
		internal const int			c_propImageAlignAlignHorz = 15;
		internal const int			c_propImageAlignAlignVert = 16;
		internal const int			c_propImageAlignStretchHorz = 17;
		internal const int			c_propImageAlignStretchVert = 18;
		internal const int			c_propImageAlignKeepAspectRatio = 19;
		internal const int			c_propImageAlignTileHorz = 20;
		internal const int			c_propImageAlignTileVert = 21;
		internal const int			c_propBackgroundImageAlignAlignHorz = 22;
		internal const int			c_propBackgroundImageAlignAlignVert = 23;
		internal const int			c_propBackgroundImageAlignStretchHorz = 24;
		internal const int			c_propBackgroundImageAlignStretchVert = 25;
		internal const int			c_propBackgroundImageAlignKeepAspectRatio = 26;
		internal const int			c_propBackgroundImageAlignTileHorz = 27;
		internal const int			c_propBackgroundImageAlignTileVert = 28;
		internal const int			c_propBackgroundImage = 29;
		internal const int			c_propFont = 30;
		internal const int			c_propBrush = 31;
		internal const int			c_propTextColor = 32;
		internal const int			c_propTextAngle = 33;
		internal const int			c_propTextAlignHorz = 34;
		internal const int			c_propTextAlignVert = 35;
		internal const int			c_propLineSpacing = 36;
		internal const int			c_propWordWrap = 37;
		internal const int			c_propTextPosition = 38;
		internal const int			c_propVisitedHyperlinkAttrs = 39;
		internal const int			c_propHoverHyperlinkAttrs = 40;
		internal const int			c_propTreatLastLineNotEndOfParagraph = 41;
		internal const int			c_propEolIsEndOfParagraph = 42;
		internal const int			c_propMeasureTrailingSpaces = 43;
		internal const int			c_propGridLineLeft = 44;
		internal const int			c_propGridLineTop = 45;
		internal const int			c_propGridLineRight = 46;
		internal const int			c_propGridLineBottom = 47;
		internal const int			c_propGridLineVert = 48;
		internal const int			c_propGridLineHorz = 49;
		internal const int			c_propBackColor = 50;
		internal const int			c_propMinOrphanLines = 51;
		internal const int			c_propClientAreaOnly = 52;
		internal const int			c_propShapeLine = 53;
		internal const int			c_propShapeFillBrush = 54;
		internal const int			c_propShapeFillColor = 55;
		internal const int			c_propHyperlinkAttrs = 56;
		internal const int			c_propActiveHyperlinkAttrs = 57;
		internal const int			c_propFlowAlign = 58;
		internal const int			c_propFlowAlignChildren = 59;
		internal const int			c_propTextIndent = 60;
		internal const int			c_propFontName = 61;
		internal const int			c_propFontSize = 62;
		internal const int			c_propFontBold = 63;
		internal const int			c_propFontItalic = 64;
		internal const int			c_propFontUnderline = 65;
		internal const int			c_propFontStrikeout = 66;
		internal const int			c_propCharSpacing = 67;
		internal const int			c_propCharWidth = 68;
		/// <summary>
		/// The border radius keys come last, matching the RadiusX and RadiusY entries at the end of
		/// s_PropDescs.
		/// </summary>
		internal const int			c_propBorderRadiusX = 69;
		internal const int			c_propBorderRadiusY = 70;
		/// <summary>
		/// Highest key in use. c_propMax is one more, which is the 71 entries of s_PropDescs for
		/// keys 0 through 70.
		/// </summary>
		internal const int			c_propMaxAttrIndex  = 70;
		internal const int			c_propMax = 71;

		/// <summary>
		/// Supplies local overrides, ambient and non-ambient fallbacks, embedded fonts and the
		/// dictionary. When it is null, every owner step of the lookup is skipped.
		/// </summary>
		private IStyleOwner			_owner;
		/// <summary>
		/// Counts the Parent and AmbientParent links from other styles that point at this one. The
		/// setters on the referring style keep it, so a style used as both parent and ambient
		/// parent by one child counts twice.
		/// </summary>
		private int					_childCount;

		/// <summary>
		/// Sparse store of locally set values: parallel Keys and Values arrays plus Flags.
		/// GetPropIndex returns -1 for an absent key, and every accessor here reads that as "not
		/// set locally".
		/// </summary>
		private StylePropsHashtable	_props;

		/// <summary>
		/// Starts with an empty table and no owner or links. CreateInlineStyle builds on this
		/// constructor and then sets only the owner.
		/// </summary>
		internal Style()
		{
			_props = new StylePropsHashtable();
		}

		/// <summary>
		/// Attaches the new style under the owner's style. It is appended to that style's children
		/// and both links point to it, so the owner's style gains two in _childCount. A null owner
		/// throws NullReferenceException at the first dereference.
		/// </summary>
		internal Style(IStyleOwner owner) : this()
		{
			_owner = owner;
			_owner.Style.Children.AppendInner(this);
			Parent =  _owner.Style;
			AmbientParent = _owner.Style;
		}

		#region Serialization
		/// <summary>
		/// Serialization hook for the owner reference. The _font setter stores the raw Font text,
		/// and this setter turns that text into a Font using the owner's embedded fonts, storing it
		/// under the same key. With no Font entry, an entry that is already a Font, or a null
		/// owner, only the owner is stored.
		/// </summary>
		[XmlAttribute("Owner")]
		[C1Reference()]
		private IStyleOwner SerializeOwner
		{
			get {return _owner;}
			set
			{
				_owner = value;
				if (_owner == null)
					return;
				int index = GetPropIndex(c_propFont);
				if (index == -1)
					return;
				string s = _props.Values[index] as string;
				if (s == null)
					return;
				SetPropValue(c_propFont, EmbeddedFontCollection.ParseFont(_owner.EmbeddedFonts, s, null, null));
			}
		}

		/// <summary>
		/// Raw local read for the serialization accessors: the stored value or null, with no font
		/// decomposition, owner step, inheritance or default. Unboxing a null into bool, float,
		/// Color, int or an enum throws, so the value-type accessors below depend on the key being
		/// present.
		/// </summary>
		private object GetProp(int propKey)
		{
			int index = GetPropIndex(propKey);
			if (index != -1)
				return _props.Values[index];
			else
				return null;
		}

		/// <summary>
		/// Serialized as a reference. The setter goes through Parent so that the parent's
		/// _childCount changes exactly as on a direct assignment.
		/// </summary>
		[C1Reference()]
		[XmlAttribute("Parent")]
		private Style _parent
		{
			get {return (Style)GetProp(c_propParent);}
			set {Parent = value;}
		}
		/// <summary>
		/// True only when a parent link is stored locally in this style.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeParent()
		{
			return (GetProp(c_propParent) != null);
		}

		/// <summary>
		/// Same as _parent, but for the ambient link. Writes go through AmbientParent for the count
		/// bookkeeping.
		/// </summary>
		[C1Reference()]
		[XmlAttribute("AmbientParent")]
		private Style _ambientParent
		{
			get {return (Style)GetProp(c_propAmbientParent);}
			set {AmbientParent = value;}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeAmbientParent()
		{
			return (GetProp(c_propAmbientParent) != null);
		}

		/// <summary>
		/// Reads and writes the raw collection entry. Unlike the Children getter it never creates a
		/// collection, so null here means Children was never read or assigned.
		/// </summary>
		[XmlElement("Children")]
		[C1CollectionSerialization(false, true)]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		private StyleCollection _children
		{
			get { return (StyleCollection)GetProp(c_propChildren); }
			set {SetPropValue(c_propChildren, value);}
		}
		/// <summary>
		/// Skips an empty collection, including one that the Children getter created just by being
		/// read.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeChildren()
		{
			int index = GetPropIndex(c_propChildren);
			return (index != -1 && ((StyleCollection)_props.Values[index]).Count > 0);
		}

		/// <summary>
		/// Most serialization accessors follow one pattern. A private property named after the XML
		/// attribute reads the local value with GetProp and writes with SetPropValue. A matching
		/// ShouldSerialize method is true only when the key is in the local table. Inherited and
		/// default values are never written, so reloading restores exactly the locally set entries.
		/// </summary>
		[XmlAttribute("SpacingLeft")]
		private LengthBase _spacingLeft
		{
			get {return (LengthBase)GetProp(c_propSpacingLeft);}
			set {SetPropValue(c_propSpacingLeft, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeSpacingLeft()
		{
			return (GetPropIndex(c_propSpacingLeft) != -1);
		}

		/// <summary>
		/// The attributes appear in the order left, right, top, bottom, while the keys run left,
		/// top, right, bottom. The key passed to GetProp and SetPropValue decides where each value
		/// lands, not the order.
		/// </summary>
		[XmlAttribute("SpacingRight")]
		private LengthBase _spacingRight
		{
			get {return (LengthBase)GetProp(c_propSpacingRight);}
			set {SetPropValue(c_propSpacingRight, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeSpacingRight()
		{
			return (GetPropIndex(c_propSpacingRight) != -1);
		}

		[XmlAttribute("SpacingTop")]
		private LengthBase _spacingTop
		{
			get {return (LengthBase)GetProp(c_propSpacingTop);}
			set {SetPropValue(c_propSpacingTop, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeSpacingTop()
		{
			return (GetPropIndex(c_propSpacingTop) != -1);
		}

		[XmlAttribute("SpacingBottom")]
		private LengthBase _spacingBottom
		{
			get {return (LengthBase)GetProp(c_propSpacingBottom);}
			set {SetPropValue(c_propSpacingBottom, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeSpacingBottom()
		{
			return (GetPropIndex(c_propSpacingBottom) != -1);
		}

		/// <summary>
		/// Padding keys 11 to 14 mirror the spacing keys 3 to 6. The public Padding and Spacing
		/// properties reach both groups through OffsetsTemp.
		/// </summary>
		[XmlAttribute("PaddingLeft")]
		private LengthBase _paddingLeft
		{
			get {return (LengthBase)GetProp(c_propPaddingLeft);}
			set {SetPropValue(c_propPaddingLeft, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializePaddingLeft()
		{
			return (GetPropIndex(c_propPaddingLeft) != -1);
		}

		[XmlAttribute("PaddingRight")]
		private LengthBase _paddingRight
		{
			get {return (LengthBase)GetProp(c_propPaddingRight);}
			set {SetPropValue(c_propPaddingRight, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializePaddingRight()
		{
			return (GetPropIndex(c_propPaddingRight) != -1);
		}

		[XmlAttribute("PaddingTop")]
		private LengthBase _paddingTop
		{
			get {return (LengthBase)GetProp(c_propPaddingTop);}
			set {SetPropValue(c_propPaddingTop, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializePaddingTop()
		{
			return (GetPropIndex(c_propPaddingTop) != -1);
		}

		[XmlAttribute("PaddingBottom")]
		private LengthBase _paddingBottom
		{
			get {return (LengthBase)GetProp(c_propPaddingBottom);}
			set {SetPropValue(c_propPaddingBottom, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializePaddingBottom()
		{
			return (GetPropIndex(c_propPaddingBottom) != -1);
		}

		/// <summary>
		/// Border sides are stored as LineDef objects. The two corner radii are stored separately
		/// as lengths.
		/// </summary>
		[XmlAttribute("BorderLeft")]
		private LineDef _borderLeft
		{
			get {return (LineDef)GetProp(c_propBorderLeft);}
			set {SetPropValue(c_propBorderLeft, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeBorderLeft()
		{
			return (GetPropIndex(c_propBorderLeft) != -1);
		}

		[XmlAttribute("BorderRight")]
		private LineDef _borderRight
		{
			get {return (LineDef)GetProp(c_propBorderRight);}
			set {SetPropValue(c_propBorderRight, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeBorderRight()
		{
			return (GetPropIndex(c_propBorderRight) != -1);
		}

		[XmlAttribute("BorderTop")]
		private LineDef _borderTop
		{
			get {return (LineDef)GetProp(c_propBorderTop);}
			set {SetPropValue(c_propBorderTop, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeBorderTop()
		{
			return (GetPropIndex(c_propBorderTop) != -1);
		}

		[XmlAttribute("BorderBottom")]
		private LineDef _borderBottom
		{
			get {return (LineDef)GetProp(c_propBorderBottom);}
			set {SetPropValue(c_propBorderBottom, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeBorderBottom()
		{
			return (GetPropIndex(c_propBorderBottom) != -1);
		}

		/// <summary>
		/// Corner radii live in keys 69 and 70. BordersTemp.IsRound reports a rounded border only
		/// when both resolve to non-empty LengthAbs values.
		/// </summary>
		[XmlAttribute("BorderRadiusX")]
		private LengthBase _borderRadiusX
		{
			get {return (LengthBase)GetProp(c_propBorderRadiusX);}
			set {SetPropValue(c_propBorderRadiusX, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeBorderRadiusX()
		{
			return (GetPropIndex(c_propBorderRadiusX) != -1);
		}

		[XmlAttribute("BorderRadiusY")]
		private LengthBase _borderRadiusY
		{
			get {return (LengthBase)GetProp(c_propBorderRadiusY);}
			set {SetPropValue(c_propBorderRadiusY, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeBorderRadiusY()
		{
			return (GetPropIndex(c_propBorderRadiusY) != -1);
		}

		/// <summary>
		/// The IA_ attributes hold the seven foreground image alignment values under keys 15 to 21.
		/// s_PropDescs marks them ambient, so an unset one resolves along AmbientParent.
		/// </summary>
		[XmlAttribute("IA_AlignHorz")]
		private ImageAlignHorzEnum _imageAlign_AlignHorz
		{
			get {return (ImageAlignHorzEnum)GetProp(c_propImageAlignAlignHorz);}
			set {SetPropValue(c_propImageAlignAlignHorz, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeIA_AlignHorz()
		{
			return (GetPropIndex(c_propImageAlignAlignHorz) != -1);
		}

		[XmlAttribute("IA_AlignVert")]
		private ImageAlignVertEnum _imageAlign_AlignVert
		{
			get {return (ImageAlignVertEnum)GetProp(c_propImageAlignAlignVert);}
			set {SetPropValue(c_propImageAlignAlignVert, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeIA_AlignVert()
		{
			return (GetPropIndex(c_propImageAlignAlignVert) != -1);
		}

		[XmlAttribute("IA_StretchHorz")]
		private bool _imageAlign_StretchHorz
		{
			get {return (bool)GetProp(c_propImageAlignStretchHorz);}
			set {SetPropValue(c_propImageAlignStretchHorz, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeIA_StretchHorz()
		{
			return (GetPropIndex(c_propImageAlignStretchHorz) != -1);
		}

		[XmlAttribute("IA_StretchVert")]
		private bool _imageAlign_StretchVert
		{
			get {return (bool)GetProp(c_propImageAlignStretchVert);}
			set {SetPropValue(c_propImageAlignStretchVert, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeIA_StretchVert()
		{
			return (GetPropIndex(c_propImageAlignStretchVert) != -1);
		}
		
		[XmlAttribute("IA_KeepAspectRatio")]
		private bool _imageAlign_KeepAspectRatio
		{
			get {return (bool)GetProp(c_propImageAlignKeepAspectRatio);}
			set {SetPropValue(c_propImageAlignKeepAspectRatio, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeIA_KeepAspectRatio()
		{
			return (GetPropIndex(c_propImageAlignKeepAspectRatio) != -1);
		}

		[XmlAttribute("IA_TileHorz")]
		private bool _imageAlign_TileHorz
		{
			get {return (bool)GetProp(c_propImageAlignTileHorz);}
			set {SetPropValue(c_propImageAlignTileHorz, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeIA_TileHorz()
		{
			return (GetPropIndex(c_propImageAlignTileHorz) != -1);
		}

		[XmlAttribute("IA_TileVert")]
		private bool _imageAlign_TileVert
		{
			get {return (bool)GetProp(c_propImageAlignTileVert);}
			set {SetPropValue(c_propImageAlignTileVert, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeIA_TileVert()
		{
			return (GetPropIndex(c_propImageAlignTileVert) != -1);
		}

		/// <summary>
		/// The BIA_ attributes hold the same seven fields for the background image under keys 22 to
		/// 28. These are non-ambient and resolve along Parent.
		/// </summary>
		[XmlAttribute("BIA_AlignHorz")]
		private ImageAlignHorzEnum _backgroundImageAlign_AlignHorz
		{
			get {return (ImageAlignHorzEnum)GetProp(c_propBackgroundImageAlignAlignHorz);}
			set {SetPropValue(c_propBackgroundImageAlignAlignHorz, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeBIA_AlignHorz()
		{
			return (GetPropIndex(c_propBackgroundImageAlignAlignHorz) != -1);
		}

		[XmlAttribute("BIA_AlignVert")]
		private ImageAlignVertEnum _backgroundImageAlign_AlignVert
		{
			get {return (ImageAlignVertEnum)GetProp(c_propBackgroundImageAlignAlignVert);}
			set {SetPropValue(c_propBackgroundImageAlignAlignVert, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeBIA_AlignVert()
		{
			return (GetPropIndex(c_propBackgroundImageAlignAlignVert) != -1);
		}

		[XmlAttribute("BIA_StretchHorz")]
		private bool _backgroundImageAlign_StretchHorz
		{
			get {return (bool)GetProp(c_propBackgroundImageAlignStretchHorz);}
			set {SetPropValue(c_propBackgroundImageAlignStretchHorz, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeBIA_StretchHorz()
		{
			return (GetPropIndex(c_propBackgroundImageAlignStretchHorz) != -1);
		}

		[XmlAttribute("BIA_StretchVert")]
		private bool _backgroundImageAlign_StretchVert
		{
			get {return (bool)GetProp(c_propBackgroundImageAlignStretchVert);}
			set {SetPropValue(c_propBackgroundImageAlignStretchVert, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeBIA_StretchVert()
		{
			return (GetPropIndex(c_propBackgroundImageAlignStretchVert) != -1);
		}

		[XmlAttribute("BIA_KeepAspectRatio")]
		private bool _backgroundImageAlign_KeepAspectRatio
		{
			get {return (bool)GetProp(c_propBackgroundImageAlignKeepAspectRatio);}
			set {SetPropValue(c_propBackgroundImageAlignKeepAspectRatio, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeBIA_KeepAspectRatio()
		{
			return (GetPropIndex(c_propBackgroundImageAlignKeepAspectRatio) != -1);
		}

		[XmlAttribute("BIA_TileHorz")]
		private bool _backgroundImageAlign_TileHorz
		{
			get {return (bool)GetProp(c_propBackgroundImageAlignTileHorz);}
			set {SetPropValue(c_propBackgroundImageAlignTileHorz, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeBIA_TileHorz()
		{
			return (GetPropIndex(c_propBackgroundImageAlignTileHorz) != -1);
		}

		[XmlAttribute("BIA_TileVert")]
		private bool _backgroundImageAlign_TileVert
		{
			get {return (bool)GetProp(c_propBackgroundImageAlignTileVert);}
			set {SetPropValue(c_propBackgroundImageAlignTileVert, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeBIA_TileVert()
		{
			return (GetPropIndex(c_propBackgroundImageAlignTileVert) != -1);
		}

		/// <summary>
		/// Written as a nested element containing the DictionaryImageLink object, so the link's own
		/// serialization decides how the image or its item name appears.
		/// </summary>
		[XmlElement("BackgroundImage")]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		private DictionaryImageLink _backgroundImage
		{
			get {return (DictionaryImageLink)GetProp(c_propBackgroundImage);}
			set	{SetPropValue(c_propBackgroundImage, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeBackgroundImage()
		{
			return (GetPropIndex(c_propBackgroundImage) != -1);
		}

		/// <summary>
		/// Brushes are wrapped in C1DBrush for serialization. The getter wraps the stored Brush,
		/// and the setter turns the loaded C1DBrush back into a Brush with BuildBrush before
		/// storing it. A null C1DBrush passed to the setter throws.
		/// </summary>
		[XmlElement("Brush")]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		private C1DBrush _brush
		{
			get {return new C1DBrush((Brush)GetProp(c_propBrush));}
			set  {SetPropValue(c_propBrush, value.BuildBrush());}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeBrush()
		{
			return (GetPropIndex(c_propBrush) != -1);
		}

		/// <summary>
		/// Ambient, with Color.Black as default. Only a locally set color is written.
		/// </summary>
		[XmlAttribute("TextColor")]
		private Color _textColor
		{
			get {return (Color)GetProp(c_propTextColor);}
			set {SetPropValue(c_propTextColor, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeTextColor()
		{
			return (GetPropIndex(c_propTextColor) != -1);
		}

		/// <summary>
		/// Unboxed as float, so the stored object must be a boxed float; an int or double in the
		/// entry makes the cast throw.
		/// </summary>
		[XmlAttribute("TextAngle")]
		private float _textAngle
		{
			get {return (float)GetProp(c_propTextAngle);}
			set {SetPropValue(c_propTextAngle, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeTextAngle()
		{
			return (GetPropIndex(c_propTextAngle) != -1);
		}

		[XmlAttribute("TextAlignHorz")]
		private AlignHorzEnum _textAlignHorz
		{
			get {return (AlignHorzEnum)GetProp(c_propTextAlignHorz);}
			set {SetPropValue(c_propTextAlignHorz, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeTextAlignHorz()
		{
			return (GetPropIndex(c_propTextAlignHorz) != -1);
		}

		[XmlAttribute("TextAlignVert")]
		private AlignVertEnum _textAlignVert
		{
			get {return (AlignVertEnum)GetProp(c_propTextAlignVert);}
			set {SetPropValue(c_propTextAlignVert, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeTextAlignVert()
		{
			return (GetPropIndex(c_propTextAlignVert) != -1);
		}

		/// <summary>
		/// The default in s_PropDescs is 100f, and that default is never serialized.
		/// </summary>
		[XmlAttribute("LineSpacing")]
		private float _lineSpacing
		{
			get {return (float)GetProp(c_propLineSpacing);}
			set {SetPropValue(c_propLineSpacing, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeLineSpacing()
		{
			return (GetPropIndex(c_propLineSpacing) != -1);
		}

		[XmlAttribute("WordWrap")]
		private bool _wordWrap
		{
			get {return (bool)GetProp(c_propWordWrap);}
			set {SetPropValue(c_propWordWrap, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeWordWrap()
		{
			return (GetPropIndex(c_propWordWrap) != -1);
		}

		[XmlAttribute("TextPosition")]
		private TextPositionEnum _textPosition
		{
			get {return (TextPositionEnum)GetProp(c_propTextPosition);}
			set {SetPropValue(c_propTextPosition, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeTextPosition()
		{
			return (GetPropIndex(c_propTextPosition) != -1);
		}

		/// <summary>
		/// The obsolete paragraph flags keep their own attribute names. JustifyLastLine and
		/// JustifyEndOfLines store into these same keys, so files written through either API use
		/// these attributes.
		/// </summary>
		[XmlAttribute("TreatLastLineNotEndOfParagraph")]
		private bool _treatLastLineNotEndOfParagraph
		{
			get {return (bool)GetProp(c_propTreatLastLineNotEndOfParagraph);}
			set {SetPropValue(c_propTreatLastLineNotEndOfParagraph, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeTreatLastLineNotEndOfParagraph()
		{
			return (GetPropIndex(c_propTreatLastLineNotEndOfParagraph) != -1);
		}

		/// <summary>
		/// JustifyEndOfLines is the negation of this value, so false stored here means
		/// JustifyEndOfLines reads true.
		/// </summary>
		[XmlAttribute("EolIsEndOfParagraph")]
		private bool _eolIsEndOfParagraph
		{
			get {return (bool)GetProp(c_propEolIsEndOfParagraph);}
			set {SetPropValue(c_propEolIsEndOfParagraph, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeEolIsEndOfParagraph()
		{
			return (GetPropIndex(c_propEolIsEndOfParagraph) != -1);
		}

		[XmlAttribute("MeasureTrailingSpaces")]
		private bool _measureTrailingSpaces
		{
			get {return (bool)GetProp(c_propMeasureTrailingSpaces);}
			set {SetPropValue(c_propMeasureTrailingSpaces, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeMeasureTrailingSpaces()
		{
			return (GetPropIndex(c_propMeasureTrailingSpaces) != -1);
		}

		[XmlAttribute("BackColor")]
		private Color _backColor
		{
			get {return (Color)GetProp(c_propBackColor);}
			set {SetPropValue(c_propBackColor, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeBackColor()
		{
			return (GetPropIndex(c_propBackColor) != -1);
		}

		/// <summary>
		/// Unlike the neighbouring accessors, this getter goes through GetPropValue and yields the
		/// inherited or default value. ShouldSerialize still limits writing to a locally stored
		/// entry. The three hyperlink accessors below work the same way.
		/// </summary>
		[XmlElement("ActiveHyperlinkAttrs")]
		private C1HyperlinkAttrs _activeHyperlinkAttrs
		{
			get {return (C1HyperlinkAttrs)GetPropValue(c_propActiveHyperlinkAttrs);}
			set {SetPropValue(c_propActiveHyperlinkAttrs, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeActiveHyperlinkAttrs()
		{
			return (GetPropIndex(c_propActiveHyperlinkAttrs) != -1);
		}

		[XmlElement("HyperlinkAttrs")]
		private C1HyperlinkAttrs _hyperlinkAttrs
		{
			get {return (C1HyperlinkAttrs)GetPropValue(c_propHyperlinkAttrs);}
			set {SetPropValue(c_propHyperlinkAttrs, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeHyperlinkAttrs()
		{
			return (GetPropIndex(c_propHyperlinkAttrs) != -1);
		}

		[XmlElement("VisitedHyperlinkAttrs")]
		private C1HyperlinkAttrs _visitedHyperlinkAttrs
		{
			get {return (C1HyperlinkAttrs)GetPropValue(c_propVisitedHyperlinkAttrs);}
			set {SetPropValue(c_propVisitedHyperlinkAttrs, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeVisitedHyperlinkAttrs()
		{
			return (GetPropIndex(c_propVisitedHyperlinkAttrs) != -1);
		}

		[XmlElement("HoverHyperlinkAttrs")]
		private C1HyperlinkAttrs _hoverHyperlinkAttrs
		{
			get {return (C1HyperlinkAttrs)GetPropValue(c_propHoverHyperlinkAttrs);}
			set {SetPropValue(c_propHoverHyperlinkAttrs, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeHoverHyperlinkAttrs()
		{
			return (GetPropIndex(c_propHoverHyperlinkAttrs) != -1);
		}

		/// <summary>
		/// Unboxed as int, so the stored object must be a boxed int.
		/// </summary>
		[XmlAttribute("MinOrphanLines")]
		private int _minOrphanLines
		{
			get {return (int)GetProp(c_propMinOrphanLines);}
			set {SetPropValue(c_propMinOrphanLines, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeMinOrphanLines()
		{
			return (GetPropIndex(c_propMinOrphanLines) != -1);
		}

		[XmlAttribute("ClientAreaOnly")]
		private bool _clientAreaOnly
		{
			get {return (bool)GetProp(c_propClientAreaOnly);}
			set {SetPropValue(c_propClientAreaOnly, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeClientAreaOnly()
		{
			return (GetPropIndex(c_propClientAreaOnly) != -1);
		}

		/// <summary>
		/// The default is Color.Transparent. IsShapeFillDefined looks at this color before the
		/// brush.
		/// </summary>
		[XmlAttribute("ShapeFillColor")]
		private Color _shapeFillColor
		{
			get {return (Color)GetProp(c_propShapeFillColor);}
			set {SetPropValue(c_propShapeFillColor, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeShapeFillColor()
		{
			return (GetPropIndex(c_propShapeFillColor) != -1);
		}

		/// <summary>
		/// Uses the same C1DBrush wrapping as _brush: the stored Brush is wrapped on write and
		/// rebuilt with BuildBrush on read.
		/// </summary>
		[XmlElement("ShapeFillBrush")]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		private C1DBrush _shapeFillBrush
		{
			get { return new C1DBrush((Brush)GetProp(c_propShapeFillBrush)); }
			set { SetPropValue(c_propShapeFillBrush, value.BuildBrush()); }
		}
		[System.Reflection.Obfuscation(Exclude = true)]
		protected bool ShouldSerializeShapeFillBrush()
		{
			return (GetPropIndex(c_propShapeFillBrush) != -1);
		}

		/// <summary>
		/// The default is LineDef.Default rather than null, so the public ShapeLine getter always
		/// resolves to a line definition.
		/// </summary>
		[XmlAttribute("ShapeLine")]
		private LineDef _shapeLine
		{
			get {return (LineDef)GetProp(c_propShapeLine);}
			set {SetPropValue(c_propShapeLine, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeShapeLine()
		{
			return (GetPropIndex(c_propShapeLine) != -1);
		}

		/// <summary>
		/// Non-ambient. The defaults are FlowAlignEnum.Default here and FlowAlignEnum.Near for
		/// FlowAlignChildren.
		/// </summary>
		[XmlAttribute("FlowAlign")]
		private FlowAlignEnum _flowAlign
		{
			get {return (FlowAlignEnum)GetProp(c_propFlowAlign);}
			set {SetPropValue(c_propFlowAlign, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeFlowAlign()
		{
			return (GetPropIndex(c_propFlowAlign) != -1);
		}

		[XmlAttribute("FlowAlignChildren")]
		private FlowAlignEnum _flowAlignChildren
		{
			get {return (FlowAlignEnum)GetProp(c_propFlowAlignChildren);}
			set {SetPropValue(c_propFlowAlignChildren, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeFlowAlignChildren()
		{
			return (GetPropIndex(c_propFlowAlignChildren) != -1);
		}

		/// <summary>
		/// Stored as a LengthBase. The public TextIndent property wraps it in a Unit on read.
		/// </summary>
		[XmlAttribute("TextIndent")]
		private LengthBase _textIndent
		{
			get {return (LengthBase)GetProp(c_propTextIndent);}
			set {SetPropValue(c_propTextIndent, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeTextIndent()
		{
			return (GetPropIndex(c_propTextIndent) != -1);
		}

		/// <summary>
		/// Raw store of the length. The absolute-unit check lives only in the public CharSpacing
		/// setter.
		/// </summary>
		[XmlAttribute("CharSpacing")]
		private LengthBase _charSpacing
		{
			get {return (LengthBase)GetProp(c_propCharSpacing);}
			set {SetPropValue(c_propCharSpacing, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeCharSpacing()
		{
			return (GetPropIndex(c_propCharSpacing) != -1);
		}

		/// <summary>
		/// Stored as a float with an ambient default of 100f.
		/// </summary>
		[XmlAttribute("CharWidth")]
		private float _charWidth
		{
			get {return (float)GetProp(c_propCharWidth);}
			set {SetPropValue(c_propCharWidth, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeCharWidth()
		{
			return (GetPropIndex(c_propCharWidth) != -1);
		}

		#region GridLines
		/// <summary>
		/// Grid lines use six keys (44 to 49): the four outer sides plus the inner vertical and
		/// horizontal lines. All are non-ambient with null defaults, which IsHasGridLines relies
		/// on.
		/// </summary>
		[XmlAttribute("GridLineLeft")]
		private LineDef _gridLineLeft
		{
			get {return (LineDef)GetProp(c_propGridLineLeft);}
			set {SetPropValue(c_propGridLineLeft, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeGridLineLeft()
		{
			return (GetPropIndex(c_propGridLineLeft) != -1);
		}

		[XmlAttribute("GridLineRight")]
		private LineDef _gridLineRight
		{
			get {return (LineDef)GetProp(c_propGridLineRight);}
			set {SetPropValue(c_propGridLineRight, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeGridLineRight()
		{
			return (GetPropIndex(c_propGridLineRight) != -1);
		}

		[XmlAttribute("GridLineTop")]
		private LineDef _gridLineTop
		{
			get {return (LineDef)GetProp(c_propGridLineTop);}
			set {SetPropValue(c_propGridLineTop, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeGridLineTop()
		{
			return (GetPropIndex(c_propGridLineTop) != -1);
		}

		[XmlAttribute("GridLineBottom")]
		private LineDef _gridLineBottom
		{
			get {return (LineDef)GetProp(c_propGridLineBottom);}
			set {SetPropValue(c_propGridLineBottom, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeGridLineBottom()
		{
			return (GetPropIndex(c_propGridLineBottom) != -1);
		}

		[XmlAttribute("GridLineVert")]
		private LineDef _gridLineVert
		{
			get {return (LineDef)GetProp(c_propGridLineVert);}
			set {SetPropValue(c_propGridLineVert, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeGridLineVert()
		{
			return (GetPropIndex(c_propGridLineVert) != -1);
		}

		[XmlAttribute("GridLineHorz")]
		private LineDef _gridLineHorz
		{
			get {return (LineDef)GetProp(c_propGridLineHorz);}
			set {SetPropValue(c_propGridLineHorz, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeGridLineHorz()
		{
			return (GetPropIndex(c_propGridLineHorz) != -1); 
		}
		#endregion
		#region Font
		/// <summary>
		/// True only when a whole Font is stored locally. The Font attribute itself is produced by
		/// _font below.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeFont()
		{
			return (GetPropIndex(c_propFont) != -1);
		}

		/// <summary>
		/// Writes the Font as text with the Font type converter in the invariant culture, so the
		/// text does not vary with the current culture. On load the setter stores the text
		/// unchanged, and the entry stays a string until SerializeOwner parses it into a Font.
		/// </summary>
		[XmlAttribute("Font")]
		private string _font
		{
			get {return System.ComponentModel.TypeDescriptor.GetConverter(typeof(Font)).ConvertToString(null, CultureInfo.InvariantCulture, GetProp(c_propFont));}
			set {SetPropValue(c_propFont, value);}
		}

		/// <summary>
		/// The font parts are serialized apart from a whole Font. The public Font and part setters
		/// keep both from being stored locally at once, so normally only one form is written.
		/// </summary>
		[XmlAttribute("FontName")]
		private string _fontName
		{
			get {return (string)GetProp(c_propFontName);}
			set {SetPropValue(c_propFontName, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeFontName()
		{
			return (GetPropIndex(c_propFontName) != -1);
		}

		[XmlAttribute("FontSize")]
		private float _fontSize
		{
			get {return (float)GetProp(c_propFontSize);}
			set {SetPropValue(c_propFontSize, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeFontSize()
		{
			return (GetPropIndex(c_propFontSize) != -1);
		}

		[XmlAttribute("FontBold")]
		private bool _fontBold
		{
			get {return (bool)GetProp(c_propFontBold);}
			set {SetPropValue(c_propFontBold, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeFontBold()
		{
			return (GetPropIndex(c_propFontBold) != -1);
		}

		[XmlAttribute("FontItalic")]
		private bool _fontItalic
		{
			get {return (bool)GetProp(c_propFontItalic);}
			set {SetPropValue(c_propFontItalic, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeFontItalic()
		{
			return (GetPropIndex(c_propFontItalic) != -1);
		}

		[XmlAttribute("FontUnderline")]
		private bool _fontUnderline
		{
			get {return (bool)GetProp(c_propFontUnderline);}
			set {SetPropValue(c_propFontUnderline, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeFontUnderline()
		{
			return (GetPropIndex(c_propFontUnderline) != -1);
		}

		[XmlAttribute("FontStrikeout")]
		private bool _fontStrikeout
		{
			get {return (bool)GetProp(c_propFontStrikeout);}
			set {SetPropValue(c_propFontStrikeout, value);}
		}
		[System.Reflection.Obfuscation(Exclude=true)]
		protected bool ShouldSerializeFontStrikeout()
		{
			return (GetPropIndex(c_propFontStrikeout) != -1);
		}

		/// <summary>
		/// Answers a font-part key from a whole Font stored locally. With a local Font of Arial 12,
		/// the key FontSize returns 12f. With no local Font, or for any non-part key, it returns
		/// null, which callers read as "not set here". The local entry must hold a Font object for
		/// the cast.
		/// </summary>
		private object GetFontProperty(int propKey)
		{
			int index = 0;
			switch (propKey)
			{
				case c_propFontName :
					index = _props.GetPropIndex(c_propFont);
					if (index != -1)
						return ((Font)_props.Values[index]).Name;
					break;
				case c_propFontSize :
					index = _props.GetPropIndex(c_propFont);
					if (index != -1)
						return ((Font)_props.Values[index]).Size;
					break;
				case c_propFontBold :
					index = _props.GetPropIndex(c_propFont);
					if (index != -1)
						return ((Font)_props.Values[index]).Bold;
					break;
				case c_propFontItalic :
					index = _props.GetPropIndex(c_propFont);
					if (index != -1)
						return ((Font)_props.Values[index]).Italic;
					break;
				case c_propFontUnderline :
					index = _props.GetPropIndex(c_propFont);
					if (index != -1)
						return ((Font)_props.Values[index]).Underline;
					break;
				case c_propFontStrikeout :
					index = _props.GetPropIndex(c_propFont);
					if (index != -1)
						return ((Font)_props.Values[index]).Strikeout;
					break;
			}
			return null;
		}
		#endregion
		#endregion

		#region Internals
		/// <summary>
		/// First step of GetPropValueNoDef: the local entry, or else a part read out of a local
		/// whole Font.
		/// </summary>
		internal object InternalGetPropValue(int propKey)
		{
			int index = GetPropIndex(propKey);
			if (index != -1)
				return _props.Values[index];
			else
				return GetFontProperty(propKey);
		}

		/// <summary>
		/// Returns -1 when the key is not stored locally.
		/// </summary>
		internal int GetPropIndex(int propKey)
		{
			return _props.GetPropIndex(propKey);
		}

		/// <summary>
		/// Adds or replaces the local entry with no link bookkeeping. The Parent and AmbientParent
		/// setters wrap it with the child count updates.
		/// </summary>
		internal void SetPropValue(int propKey, object value)
		{
			_props.SetPropValue(propKey, value);
		}

		/// <summary>
		/// The default comes straight from s_PropDescs by key; a key outside 0 to 70 throws
		/// IndexOutOfRangeException.
		/// </summary>
		internal object GetDefaultPropValue(int propKey)
		{
			return s_PropDescs[propKey].DefaultValue;
		}

		/// <summary>
		/// Effective value: the GetPropValueNoDef chain, then the s_PropDescs default. Keys with a
		/// null default, such as borders, grid lines, brushes, spacing and padding, can still
		/// return null. Reference casts are fine, but value-type casts need a non-null default.
		/// </summary>
		internal object GetPropValue(int propKey)
		{
			object value = GetPropValueNoDef(propKey);
			if (value == null)
				value = s_PropDescs[propKey].DefaultValue;
			return value;
		}

		/// <summary>
		/// Walks the lookup chain without defaults: local table and local Font parts, the owner's
		/// own value, then the ambient or non-ambient chain chosen by s_PropDescs. Each parent
		/// repeats the whole walk, owner step included, so the links must not form a cycle. For
		/// example, TextColor is ambient: if neither this style nor its owner sets it, the
		/// AmbientParent chain answers first.
		/// </summary>
		internal object GetPropValueNoDef(int propKey)
		{
			object value = InternalGetPropValue(propKey);
			if (value != null)
				return value;

			// Check in owner's "local" style
			if (_owner != null)
			{
				// The owner's own value outranks every inherited value, for ambient and
				// non-ambient keys alike.
				value = _owner.GetProp(propKey, null);
				if (value != null)
					return value;
			}

			Style parent;
			// Ambient keys follow the AmbientParent link, not Parent.
			if (s_PropDescs[propKey].Ambient)
			{
				// Ambient property
				parent = AmbientParent;
				if (parent != null)
				{
					value = parent.GetPropValueNoDef(propKey);
					if (value != null)
						return value;
				}

				// If the ambient parent chain finds nothing, the owner gets two more chances.
				// First its own ambient value, then the full lookup on the style of the owner's
				// ambient parent, whose result is returned even when null.
				if (_owner != null)
				{
					// Try owner's own value
					value = _owner.GetAmbientPropValue(propKey, null);
					if (value != null)
						return value;

					// Try owner's owner-parent value
					IStyleOwner ownerParentOwner = _owner.AmbientParent;
					if (ownerParentOwner != null)
						return ownerParentOwner.Style.GetPropValueNoDef(propKey);
				}
			}
			else
			{
				// Non ambient property
				parent = Parent;
				// Non-ambient keys follow Parent and then fall back to the owner's non-ambient
				// value. No owner-parent step exists on this path.
				if (parent != null)
				{
					value = parent.GetPropValueNoDef(propKey);
					if (value != null)
						return value;
				}
				if (_owner != null)
				{
					value = _owner.GetNonAmbientPropValue(propKey, null);
					if (value != null)
						return value;
				}
			}

			return null;
		}

		/// <summary>
		/// Same walk as GetPropValueNoDef but through styles only. Every owner step is skipped, so
		/// the result reflects what the style tree itself defines, still without defaults.
		/// </summary>
		internal object GetPropValueNoDefTable(int propKey)
		{
			int index = GetPropIndex(propKey);
			if (index != -1)
				return _props.Values[index];

			object value = GetFontProperty(propKey);
			if (value != null)
				return value;

			Style parent;
			if (s_PropDescs[propKey].Ambient)
			{
				// Ambient property
				parent = AmbientParent;
				if (parent != null)
				{
					value = parent.GetPropValueNoDefTable(propKey);
					if (value != null)
						return value;
				}
			}
			else
			{
				// Non ambient property
				parent = Parent;
				if (parent != null)
				{
					value = parent.GetPropValueNoDefTable(propKey);
					if (value != null)
						return value;
				}
			}

			return null;
		}

		/// <summary>
		/// Local-only read with a caller-supplied fallback: no font decomposition, owner or
		/// inheritance. The link properties use it so that Parent, AmbientParent and Children never
		/// report an inherited link.
		/// </summary>
		internal object GetPropValue(int propKey, object defaultValue)
		{
			int index = GetPropIndex(propKey);
			if (index != -1)
				return _props.Values[index];
			else
				return defaultValue;
		}

		/// <summary>
		/// Skips the write when the effective value, with inheritance and defaults, already equals
		/// the new one, so no redundant local entry appears. If TextColor resolves to the default
		/// Color.Black, passing Black stores nothing, while Red adds an entry. Two nulls count as
		/// equal; a null new value against a non-null current one is stored.
		/// </summary>
		internal void SetPropValueIfNotSame(int propKey, object value)
		{
			object v = GetPropValue(propKey);
			if (v == null && value == null)
				return;
			if (v != null && v.Equals(value))
				return;
			SetPropValue(propKey, value);
		}

		// Return: 
		//   If native font - local font; if not - local or parent font combined with
		//   "small" local elemets like FontName, FontSize etc.
		internal Font GetFont(out bool created)
		{
			created = false;
			// A locally stored whole Font wins outright and is returned unchanged, ignoring any
			// part entries. created stays false, so the caller must not dispose it.
			if (_props.IsPropExists(c_propFont))
				return (Font)GetPropValue(c_propFont);

			// Without a local Font, the inherited or default Font (Arial 10) is the base. Each
			// part is looked up without defaults, so null means nothing in the chain set that
			// part.
			Font itemFont = (Font)GetPropValue(c_propFont);
			object fontName =  GetPropValueNoDef(c_propFontName);
			object fontSize =  GetPropValueNoDef(c_propFontSize);
			object fontBold =  GetPropValueNoDef(c_propFontBold);
			object fontItalic =  GetPropValueNoDef(c_propFontItalic);
			object fontUnderline = GetPropValueNoDef(c_propFontUnderline);
			object fontStrikeout = GetPropValueNoDef(c_propFontStrikeout);
			// If any part is found, a new Font is built and every missing part comes from the
			// base: base Arial 10 Regular plus a FontBold of true gives Arial 10 Bold. A Font
			// stored on an ancestor also answers part lookups through GetFontProperty, so
			// inheriting from such a style leads here as well.
			if (fontName != null || fontSize != null || fontBold != null || 
				fontItalic != null || fontStrikeout != null || fontUnderline != null)
			{
				FontStyle fontStyle = FontStyle.Regular;
				string name = fontName == null ? itemFont.Name : (string)fontName;
				float size = fontSize == null ? itemFont.Size : (float)fontSize;
				if (fontBold == null ? itemFont.Bold : (bool)fontBold) fontStyle |= FontStyle.Bold;
				if (fontItalic == null ? itemFont.Italic : (bool)fontItalic) fontStyle |= FontStyle.Italic;
				if (fontUnderline == null ? itemFont.Underline : (bool)fontUnderline) fontStyle |= FontStyle.Underline;
				if (fontStrikeout == null ? itemFont.Strikeout : (bool)fontStrikeout) fontStyle |= FontStyle.Strikeout;
				// The caller now owns the new Font and should dispose it; FontRef carries that
				// duty. Building requires a non-null owner, because its embedded fonts are passed
				// to CreateFont.
				created = true;
				return EmbeddedFontCollection.CreateFont(_owner.EmbeddedFonts, name, size, fontStyle, GraphicsUnit.Point);
			}
			else
				return itemFont;
		}

		// 
		// Wrapper around Style.GetFont(out bool)
		// 
		internal struct FontRef : IDisposable
		{
			/// <summary>
			/// Pairs a Font with whether it must be disposed, so a caller can wrap GetFont() in a
			/// using block and dispose only fonts built from parts. Each struct copy has its own
			/// fields, and clearing _font in one copy leaves the others pointing at the font, so
			/// dispose through one copy only.
			/// </summary>
			private Font	_font;
			private bool	_disposeFont;

			public FontRef(Font font, bool disposeFont)
			{
				_font = font;
				_disposeFont = disposeFont;
			}

			/// <summary>
			/// Leaves shared fonts alone. Only a created font is disposed, then this copy's
			/// reference is cleared so a second Dispose on it does nothing.
			/// </summary>
			public void Dispose()
			{
				if (_disposeFont && _font != null)
				{
					_font.Dispose();
					_font = null;
				}
			}

			/// <summary>
			/// Lets a FontRef be passed wherever a Font is expected, while disposal stays with the
			/// FontRef.
			/// </summary>
			public static implicit operator Font(FontRef value)
			{
				return value._font;
			}
			public Font Font
			{
				get { return _font; }
			}
		}

		/// <summary>
		/// Packages the created flag of GetFont(out bool) so that disposal can be tied to a using
		/// block.
		/// </summary>
		internal FontRef GetFont()
		{
			bool created;
			Font font = GetFont(out created);
			return new FontRef(font, created);
		}

		/// <summary>
		/// After removal, reads of the key fall back to the owner, the parents or the default.
		/// </summary>
		internal void DeletePropValue(int propKey)
		{
			_props.DeletePropValue(propKey);
		}

		/// <summary>
		/// Works on effective values. A ShapeFillColor that GraphicsUtils.IsColorEmpty does not
		/// treat as empty decides the result; otherwise a non-null effective ShapeFillBrush does.
		/// The brush default is null.
		/// </summary>
		internal bool IsShapeFillDefined()
		{
			if (! GraphicsUtils.IsColorEmpty(ShapeFillColor))
				return true;
			return ShapeFillBrush != null;
		}

		/// <summary>
		/// Binds a style to an owner for owner lookups, embedded fonts and the dictionary. Unlike
		/// the owner constructor, it does not add the style to the owner style's children or set
		/// Parent or AmbientParent.
		/// </summary>
		internal static Style CreateInlineStyle(IStyleOwner owner)
		{
			Style style = new Style();
			style._owner = owner;
			return style;
		}

		/// <summary>
		/// Raw parallel arrays of the table: Values[i] belongs to Keys[i]. AssignNonInheritedFrom
		/// reads another style's entries through them.
		/// </summary>
		internal object[] Values
		{
			get { return _props.Values; }
		}
		
		internal int[] Keys
		{
			get { return _props.Keys; }
		}

		/// <summary>
		/// True when any of the six grid line keys resolves to a value anywhere in the chain. All
		/// six defaults are null, so only a value set somewhere counts.
		/// </summary>
		internal bool IsHasGridLines()
		{
			return GetPropValue(c_propGridLineLeft) != null ||
				GetPropValue(c_propGridLineVert) != null ||
				GetPropValue(c_propGridLineRight) != null ||
				GetPropValue(c_propGridLineTop) != null ||
				GetPropValue(c_propGridLineHorz) != null ||
				GetPropValue(c_propGridLineBottom) != null;
		}

		/// <summary>
		/// Considers local entries only; inherited values do not make a style non-empty.
		/// </summary>
		internal bool IsEmpty()
		{
			return _props.IsEmpty();
		}

		/// <summary>
		/// Number of incoming Parent and AmbientParent links, as kept by those setters.
		/// </summary>
		internal int ChildCount
		{
			get {return _childCount;}
		}
		#endregion Internals

		#region Clear
		/// <summary>
		/// Cleans up all store properties and removes all parents
		/// and children links.
		/// </summary>
		public void Clear()
		{
			// Parent, AmbientParent and Children are stored in _props like any other value, so
			// clearing the table drops them here too. Only _childCount lives outside it and is
			// reset on its own.
			_props.Clear();
			_childCount = 0;
		}
		#endregion

		#region Assign
		/// <summary>
		/// Assigns style properties that are not inherited from the other style.
		/// </summary>
		/// <param name="source"></param>
		public void AssignNonInheritedFrom(Style source)
		{
			// Rebuilds the table from source in two passes and replaces every current entry. The
			// first pass takes Parent and AmbientParent but not Children; the second takes each
			// formatting key. Source keys [Children, Parent, Font] become [Parent, Font], and this
			// style's own Children entry is gone. A source with no keys leaves this style empty.
			// The stored object references are the source's own, except the background image link.
			List<int> keys = new List<int>();
			List<object> values = new List<object>();
			PropFlags newKeys = new PropFlags();

			// Copy non inherited properties
			if (source.Keys != null)
				for (int i = 0; i < source.Keys.Length; i++)
					if (source.Keys[i] <= c_propMaxPropIndex && source.Keys[i] != c_propChildren)
					{
						// Flags gets one bit per copied key, and is rebuilt alongside Keys and
						// Values.
						newKeys.SetBit(source.Keys[i], true);
						keys.Add(source.Keys[i]);
						values.Add(source.Values[i]);
					}

			// Copy inheritable properties from image align to max property index
			if (source.Keys != null)
				for (int i = 0; i < source.Keys.Length; i++)
					if (source.Keys[i] > c_propMaxPropIndex)
					{
						newKeys.SetBit(source.Keys[i], true);
						keys.Add(source.Keys[i]);
						// DictionaryImageLink is created with the style that owns it, so a fresh
						// link bound to this style copies the source link's content instead of
						// storing the source's link object.
						if (source.Keys[i] == c_propBackgroundImage)
						{
							DictionaryImageLink image = new DictionaryImageLink(this);
							image.AssignFrom((DictionaryImageLink)source.Values[i]);
							values.Add(image);
						}
						else
							values.Add(source.Values[i]);
					}

			// All three parts of the table are replaced together, after both passes have finished.
			_props.Keys = keys.ToArray();
			_props.Values = values.ToArray();
			_props.Flags = newKeys;
		}
		#endregion

		#region Owner
		/// <summary>
		/// Gets an owner.
		/// </summary>
		public IStyleOwner Owner
		{
			get {return _owner;}
		}
		#endregion

		#region Parent
		/// <summary>
		/// Gets or sets a style parent.
		/// </summary>
		public Style Parent
		{
			get
			{
				// Reads the local entry only: a parent link is never inherited from the owner or
				// another style.
				return (Style)GetPropValue(c_propParent, null);
			}
			set
			{
				// Moves the reference count: the old parent loses one and the new parent gains
				// one. Assigning the current parent decrements and then increments the same style,
				// so its count is unchanged; assigning null only decrements.
				Style parent = (Style)GetPropValue(c_propParent, null);
				if (parent != null)
					parent._childCount--;
				SetPropValue(c_propParent, value);
				if (value != null)
					value._childCount++;
			}
		}
		#endregion

		#region Parents
		/// <summary>
		/// Gets or sets style parent and ambient parent.
		/// This is write only property.
		/// </summary>
		public Style Parents
		{
			// Sets both links to the same style, so that style's child count rises by two.
			set
			{
				Parent = value;				
				AmbientParent = value;				
			}
		}
		#endregion

		#region Children
		/// <summary>
		/// Gets style children.
		/// </summary>
		public StyleCollection Children
		{
			get
			{
				// Created on first read and stored, so reading Children adds an empty collection
				// entry to the table. From then on HasChildren reports true, while
				// ShouldSerializeChildren still checks the count.
				StyleCollection styleCollection = (StyleCollection)GetPropValue(c_propChildren, null);
				if (styleCollection == null)
				{
					styleCollection = new StyleCollection(this);
					SetPropValue(c_propChildren, styleCollection);
				}
				return styleCollection;
			}
		}
		#endregion

		#region HasChildren
		/// <summary>
		/// Gets a value indicating whether the style has children.
		/// </summary>
		public bool HasChildren
		{
			// Reports whether a collection entry exists, not whether it holds any styles.
			get { return GetPropValue(c_propChildren, null) != null; }
		}
		#endregion
		
		// Ambient parent
		#region AmbientParent
		/// <summary>
		/// Gets or sets style ambient parent.
		/// </summary>
		public Style AmbientParent
		{
			get { return (Style)GetPropValue(c_propAmbientParent, null); }
			set
			{
				// Same count bookkeeping as the Parent setter, applied to the ambient link.
				Style parent = (Style)GetPropValue(c_propAmbientParent, null);
				if (parent != null)
					parent._childCount--;
				SetPropValue(c_propAmbientParent, value);
				if (value != null)
					value._childCount++;
			}
		}
		#endregion

		#region BackgroundImage
		/// <summary>
		/// Gets or sets a background image.
		/// </summary>
		public Image BackgroundImage
		{
			get
			{
				// Uses the full non-ambient lookup, so a link found along the Parent chain
				// supplies the image. The result is null when no style in the chain has a link.
				DictionaryImageLink link = (DictionaryImageLink)GetPropValue(c_propBackgroundImage);
				if (link != null)
					return link.Image;
				else
					return null;
			}
			set
			{
				// When the lookup yields no link, a new link bound to this style is stored first.
				// The image is then assigned to whichever link was obtained.
				DictionaryImageLink link = (DictionaryImageLink)GetPropValue(c_propBackgroundImage);
				if (link == null)
				{
					link = new DictionaryImageLink(this);
					SetPropValue(c_propBackgroundImage, link);
				}
				link.Image = value;
			}
		}
		#endregion

		#region BackgroundImageName
		/// <summary>
		/// Gets or sets a background image name.
		/// </summary>
		public string BackgroundImageName
		{
			get
			{
				// The item name goes through the same DictionaryImageLink as BackgroundImage, so
				// both properties work on one link object.
				DictionaryImageLink link = (DictionaryImageLink)GetPropValue(c_propBackgroundImage);
				if (link != null)
					return link.ItemName;
				else
					return null;
			}
			set
			{
				DictionaryImageLink link = (DictionaryImageLink)GetPropValue(c_propBackgroundImage);
				if (link == null)
				{
					link = new DictionaryImageLink(this);
					SetPropValue(c_propBackgroundImage, link);
				}
				link.ItemName = value;
			}
		}
		#endregion

		#region BackgroundMetafile
		internal Metafile BackgroundMetafile
		{
			get
			{
				// A third view of the same link, exposing its metafile. It creates the link on
				// write the same way the image and name setters do.
				DictionaryImageLink link = (DictionaryImageLink)GetPropValue(c_propBackgroundImage);
				if (link != null)
					return link.Metafile;
				else
					return null;
			}
			set
			{
				DictionaryImageLink link = (DictionaryImageLink)GetPropValue(c_propBackgroundImage);
				if (link == null)
				{
					link = new DictionaryImageLink(this);
					SetPropValue(c_propBackgroundImage, link);
				}
				link.Metafile = value;
			}
		}
		#endregion

		#region Brush
		/// <summary>
		/// Gets or sets a text brush.
		/// </summary>
		public Brush Brush
		{
			get
			{
				// Non-ambient with a null default, so the result is null when no style on the
				// Parent chain and no owner supplies a brush.
				return (Brush)GetPropValue(c_propBrush);
			}
			set
			{
				SetPropValue(c_propBrush, value);
			}
		}
		#endregion

		// Text stuff
		#region TextColor
		/// <summary>
		/// Gets or sets a text color.
		/// </summary>
		public Color TextColor
		{
			get
			{
				// Ambient: resolves along AmbientParent and defaults to Color.Black.
				return (Color)GetPropValue(c_propTextColor);
			}
			set
			{
				SetPropValue(c_propTextColor, value);
			}
		}
		#endregion

		#region TextAngle
		/// <summary>
		/// Gets or sets a text angle.
		/// </summary>
		public float TextAngle
		{
			get
			{
				return (float)GetPropValue(c_propTextAngle);
			}
			set
			{
				SetPropValue(c_propTextAngle, value);
			}
		}
		#endregion

		#region TextAlignHorz
		/// <summary>
		/// Gets or sets a text horizontal alignment inside the rectangle.
		/// </summary>
		public AlignHorzEnum TextAlignHorz
		{
			get
			{
				return (AlignHorzEnum)GetPropValue(c_propTextAlignHorz);
			}
			set
			{
				SetPropValue(c_propTextAlignHorz, value);
			}
		}
		#endregion

		#region TextAlignVert
		/// <summary>
		/// Gets or sets a text vertical alignment inside the rectangle.
		/// </summary>
		public AlignVertEnum TextAlignVert
		{
			get
			{
				return (AlignVertEnum)GetPropValue(c_propTextAlignVert);
			}
			set
			{
				SetPropValue(c_propTextAlignVert, value);
			}
		}
		#endregion

		#region LineSpacing
		/// <summary>
		/// Gets or sets a value representing proportional distance between two paragraph lines.
		/// Value 1.0 sets 100% of the text height.
		/// Default value is 1.0.
		/// </summary>
		public float LineSpacing
		{
			get
			{
				// The stored default is 100f; values go into the table exactly as given.
				return (float)GetPropValue(c_propLineSpacing);
			}
			set
			{
				SetPropValue(c_propLineSpacing, value);
			}
		}
		#endregion

		#region WordWrap
		/// <summary>
		/// Gets or sets a value indicating whether the text should be word-wrapped.
		/// </summary>
		public bool WordWrap
		{
			get
			{
				// Ambient, with true as the default.
				return (bool)GetPropValue(c_propWordWrap);
			}
			set
			{
				SetPropValue(c_propWordWrap, value);
			}
		}
		#endregion

		#region TextPosition
		/// <summary>
		/// Gets or sets a value indicating how text should be positioned across the
		/// whole render box as a group, as opposite to apply alignment for each
		/// text paragraph separately.
		/// </summary>
		public TextPositionEnum TextPosition
		{
			get
			{
				// Non-ambient, so positioning is inherited along Parent; the default is
				// TextPositionEnum.Normal.
				return (TextPositionEnum)GetPropValue(c_propTextPosition);
			}
			set
			{
				SetPropValue(c_propTextPosition, value);
			}
		}
		#endregion

		#region HyperlinkAttrs
		/// <summary>
		/// Gets a values indicating how hyperlink text attributes should be
		/// modified with default hyperlink arrtibutes.
		/// </summary>
		public C1HyperlinkAttrs HyperlinkAttrs
		{
			get
			{
				// Ambient. Defaults to C1HyperlinkTextAttrs.NormalDefault; the visited and hover
				// variants have their own defaults.
				return (C1HyperlinkAttrs)GetPropValue(c_propHyperlinkAttrs);
			}
			set
			{
				SetPropValue(c_propHyperlinkAttrs, value);
			}
		}
		#endregion

		#region VisitedHyperlinkAttrs
		/// <summary>
		/// Gets a values indicating how visited hyperlink text attributes should be
		/// modified with default visited hyperlink arrtibutes.
		/// </summary>
		public C1HyperlinkAttrs VisitedHyperlinkAttrs
		{
			get
			{
				return (C1HyperlinkAttrs)GetPropValue(c_propVisitedHyperlinkAttrs);
			}
			set
			{
				SetPropValue(c_propVisitedHyperlinkAttrs, value);
			}
		}
		#endregion

		#region HoverHyperlinkAttrs
		/// <summary>
		/// Gets a values indicating how hover hyperlink text attributes should be
		/// modified with default hover hyperlink arrtibutes.
		/// </summary>
		public C1HyperlinkAttrs HoverHyperlinkAttrs
		{
			get
			{
				return (C1HyperlinkAttrs)GetPropValue(c_propHoverHyperlinkAttrs);
			}
			set
			{
				SetPropValue(c_propHoverHyperlinkAttrs, value);
			}
		}
		#endregion

		#region ActiveHyperlinkAttrs
		/// <summary>
		/// Gets a values indicating how active hyperlink text attributes should be
		/// modified with default active hyperlink arrtibutes.
		/// </summary>
		public C1HyperlinkAttrs ActiveHyperlinkAttrs
		{
			get
			{
				// Ambient with a null default, so the result can be null when no style in the
				// chain sets it.
				return (C1HyperlinkAttrs)GetPropValue(c_propActiveHyperlinkAttrs);
			}
			set
			{
				SetPropValue(c_propActiveHyperlinkAttrs, value);
			}
		}
		#endregion

		#region TreatLastLineNotEndOfParagraph
		/// <summary>
		/// Gets or sets a value indicating whether the last line of the paragraph
		/// is the end of the paragraph.
		/// </summary>
		[Obsolete("Use JustifyLastLine instead.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool TreatLastLineNotEndOfParagraph
		{
			get
			{
				return (bool)GetPropValue(c_propTreatLastLineNotEndOfParagraph);
			}
			set
			{
				SetPropValue(c_propTreatLastLineNotEndOfParagraph, value);
			}
		}
		#endregion

		#region EolIsEndOfParagraph
		/// <summary>
		/// Gets or sets a value indicating whether the EOL symbol
		/// is the end of the paragraph even with justified align.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("Use JustifyEndOfLines instead.")]
		public bool EolIsEndOfParagraph
		{
			get
			{
				return (bool)GetPropValue(c_propEolIsEndOfParagraph);
			}
			set
			{
				SetPropValue(c_propEolIsEndOfParagraph, value);
			}
		}
		#endregion

		#region MeasureTrailingSpaces
		/// <summary>
		/// Gets or sets a value indicating whether the measured string
		/// should include the trailing spaces.
		/// </summary>
		public bool MeasureTrailingSpaces
		{
			get
			{
				// Ambient, with false as the default.
				return (bool)GetPropValue(c_propMeasureTrailingSpaces);
			}
			set
			{
				SetPropValue(c_propMeasureTrailingSpaces, value);
			}
		}
		#endregion

		#region Offsets, spacing/padding
		/// <summary>
		/// Gets or sets a padding.
		/// </summary>
		/// <example>
		/// This sample demonstrates how to set a style padding.
		/// <code>
		/// 	style.Padding.Left = new Unit(value.StringValue);
		/// </code>
		/// </example>
		public IOffsets Padding
		{
			// Each read returns a new OffsetsTemp, a live view rather than a copy:
			// style.Padding.Left = x writes key 11 of this style at once. The setter copies four
			// sides from another IOffsets through its getters and stores their unit forms.
			get {return new OffsetsTemp(this, c_propPaddingLeft, c_propPaddingTop, c_propPaddingRight, c_propPaddingBottom);}
			set {
				SetPropValue(c_propPaddingLeft, value.Left.AsUnit);
				SetPropValue(c_propPaddingTop, value.Top.AsUnit);
				SetPropValue(c_propPaddingRight, value.Right.AsUnit);
				SetPropValue(c_propPaddingBottom, value.Bottom.AsUnit);}
		}

		/// <summary>
		/// Gets or sets a spacing.
		/// </summary>
		/// <example>
		/// This sample demonstrates how to set a style spacing.
		/// <code>
		/// 	style.Spacing.Left = new Unit(value.StringValue);
		/// </code>
		/// </example>
		public IOffsets Spacing
		{
			// Same live view as Padding, over spacing keys 3 to 6.
			get {return new OffsetsTemp(this, c_propSpacingLeft, c_propSpacingTop, c_propSpacingRight, c_propSpacingBottom);}
			set {
				SetPropValue(c_propSpacingLeft, value.Left.AsUnit);
				SetPropValue(c_propSpacingTop, value.Top.AsUnit);
				SetPropValue(c_propSpacingRight, value.Right.AsUnit);
				SetPropValue(c_propSpacingBottom, value.Bottom.AsUnit);}
		}
		#endregion

		#region Borders
		/// <summary>
		/// Gets or sets border.
		/// </summary>
		/// <example>
		/// This sample demonstrates how to set a style border.
		/// <code>
		/// 	style.Borders.SetBorders(Color.Black, new Unit(1, UnitTypeEnum.Pixel), LineDashStyleEnum.Solid);
		/// </code>
		/// </example>
		public IBorders Borders
		{
			// A new BordersTemp view over the four side keys and the two radius keys. Assigning
			// one copies the sides as LineDef references and the radii as units.
			get {return new BordersTemp(this, c_propBorderLeft, c_propBorderTop, c_propBorderRight, c_propBorderBottom, c_propBorderRadiusX, c_propBorderRadiusY);}
			set {
				SetPropValue(c_propBorderLeft, value.Left);
				SetPropValue(c_propBorderTop, value.Top);
				SetPropValue(c_propBorderRight, value.Right);
				SetPropValue(c_propBorderBottom, value.Bottom);
				SetPropValue(c_propBorderRadiusX, value.RadiusX.AsUnit);
				SetPropValue(c_propBorderRadiusY, value.RadiusY.AsUnit);}
		}
		#endregion

		#region GridLines
		/// <summary>
		/// Gets or sets grid lines.
		/// </summary>
		/// <example>
		/// This sample demonstrates how to set a style grid lines.
		/// <code>
		/// 	style.GridLines.All = new LineDef(Color.Black, new Unit(1, UnitTypeEnum.Pixel), LineDashStyleEnum.Solid);
		/// </code>
		/// </example>
		public IGridLines GridLines
		{
			// A new GridLinesTemp view over keys 44 to 49. Assigning one copies all six LineDef
			// values, including the inner vertical and horizontal lines.
			get {return new GridLinesTemp(this, c_propGridLineLeft, c_propGridLineTop, c_propGridLineRight, c_propGridLineBottom, c_propGridLineVert, c_propGridLineHorz);}
			set
			{
				SetPropValue(c_propGridLineLeft, value.Left);
				SetPropValue(c_propGridLineTop, value.Top);
				SetPropValue(c_propGridLineRight, value.Right);
				SetPropValue(c_propGridLineBottom, value.Bottom);
				SetPropValue(c_propGridLineVert, value.Vert);
				SetPropValue(c_propGridLineHorz, value.Horz);
			}
		}
		#endregion

		#region ImageAlign
		/// <summary>
		/// Image align/stretch.
		/// </summary>
		public IImageAlign ImageAlign
		{
			get
			{
				// The arguments follow the ImageAlignTemp constructor order (align, keep-aspect,
				// stretch, tile), not the numeric key order. Swapping two of them would exchange
				// settings without any error.
				return new ImageAlignTemp(this, 
					c_propImageAlignAlignHorz, 
					c_propImageAlignAlignVert,
					c_propImageAlignKeepAspectRatio, 
					c_propImageAlignStretchHorz, 
					c_propImageAlignStretchVert, 
					c_propImageAlignTileHorz, 
					c_propImageAlignTileVert);
			}
			set
			{
				SetPropValue(c_propImageAlignAlignHorz, value.AlignHorz);
				SetPropValue(c_propImageAlignAlignVert, value.AlignVert);
				SetPropValue(c_propImageAlignKeepAspectRatio, value.KeepAspectRatio);
				SetPropValue(c_propImageAlignStretchHorz, value.StretchHorz);
				SetPropValue(c_propImageAlignStretchVert, value.StretchVert);
				SetPropValue(c_propImageAlignTileHorz, value.TileHorz);
				SetPropValue(c_propImageAlignTileVert, value.TileVert);
			}
		}
		#endregion

		#region BackgroundImageAlign
		/// <summary>
		/// Background image align/stretch.
		/// </summary>
		public IImageAlign BackgroundImageAlign
		{
			get
			{
				// Same view over the background keys 22 to 28, which are non-ambient and therefore
				// resolve along Parent.
				return new ImageAlignTemp(this, 
					c_propBackgroundImageAlignAlignHorz, 
					c_propBackgroundImageAlignAlignVert,
					c_propBackgroundImageAlignKeepAspectRatio, 
					c_propBackgroundImageAlignStretchHorz, 
					c_propBackgroundImageAlignStretchVert, 
					c_propBackgroundImageAlignTileHorz, 
					c_propBackgroundImageAlignTileVert);
			}
			set
			{
				SetPropValue(c_propBackgroundImageAlignAlignHorz, value.AlignHorz);
				SetPropValue(c_propBackgroundImageAlignAlignVert, value.AlignVert);
				SetPropValue(c_propBackgroundImageAlignKeepAspectRatio, value.KeepAspectRatio);
				SetPropValue(c_propBackgroundImageAlignStretchHorz, value.StretchHorz);
				SetPropValue(c_propBackgroundImageAlignStretchVert, value.StretchVert);
				SetPropValue(c_propBackgroundImageAlignTileHorz, value.TileHorz);
				SetPropValue(c_propBackgroundImageAlignTileVert, value.TileVert);
			}
		}
		#endregion

		#region BackColor
		/// <summary>
		/// Gets or sets back color of the style.
		/// </summary>
		public Color BackColor
		{
			// The default is Color.Empty, and BackColor is resolved along Parent.
			get {return (Color)GetPropValue(c_propBackColor);}
			set {SetPropValue(c_propBackColor, value);}
		}
		#endregion

		#region MinOrphanLines
		/// <summary>
		/// Gets or sets minimal orphan lines number when breaking the text.
		/// </summary>
		public int MinOrphanLines
		{
			// Defaults to 0; the value is stored as a boxed int and unboxed as one.
			get {return (int)GetPropValue(c_propMinOrphanLines);}
			set {SetPropValue(c_propMinOrphanLines, value);}
		}
		#endregion

		#region ClientAreaOnly
		/// <summary>
		/// Gets or sets a value indicating whether this block is rendered in client area only.
		/// </summary>
		public bool ClientAreaOnly
		{
			get {return (bool)GetPropValue(c_propClientAreaOnly);}
			set {SetPropValue(c_propClientAreaOnly, value);}
		}
		#endregion

		#region Shape
		/// <summary>
		/// Gets or sets shape brush.
		/// </summary>
		public Brush ShapeFillBrush
		{
			// Non-ambient with a null default; IsShapeFillDefined checks it only after
			// ShapeFillColor.
			get {return (Brush)GetPropValue(c_propShapeFillBrush);}
			set {SetPropValue(c_propShapeFillBrush, value);}
		}

		/// <summary>
		/// Gets or sets shape color.
		/// </summary>
		public Color ShapeFillColor
		{
			// Defaults to Color.Transparent.
			get {return (Color)GetPropValue(c_propShapeFillColor);}
			set {SetPropValue(c_propShapeFillColor, value);}
		}

		/// <summary>
		/// Gets or sets shape border.
		/// </summary>
		public LineDef ShapeLine
		{
			// Never null through the default chain, because s_PropDescs supplies LineDef.Default.
			get {return (LineDef)GetPropValue(c_propShapeLine);}
			set {SetPropValue(c_propShapeLine, value);}
		}
		
		#endregion

		#region FlowAlign
		/// <summary>
		/// Gets or sets the way of positioning box relative to parent flow box.
		/// </summary>
		public FlowAlignEnum FlowAlign
		{
			// Non-ambient with FlowAlignEnum.Default as the default.
			get {return (FlowAlignEnum)GetPropValue(c_propFlowAlign);}
			set {SetPropValue(c_propFlowAlign, value);}
		}

		/// <summary>
		/// Gets or sets the way children inside flow box should be aligned relative to the flow box.
		/// </summary>
		public FlowAlignEnum FlowAlignChildren
		{
			// Non-ambient with FlowAlignEnum.Near as the default.
			get {return (FlowAlignEnum)GetPropValue(c_propFlowAlignChildren);}
			set {SetPropValue(c_propFlowAlignChildren, value);}
		}
		#endregion

		#region Indent
		/// <summary>
		/// Gets or set the first line indent.
		/// </summary>
		/// <remarks>
		/// The indent is visualized as a space before the first
		/// line of the paragraph. Indent should always be positive value.
		/// </remarks>
		public Unit TextIndent
		{
			// Wraps the effective length, whose default is null, in a new Unit on each read. The
			// setter stores the unit form.
			get {return new Unit((LengthBase)GetPropValue(c_propTextIndent));}
			set	{SetPropValue(c_propTextIndent, value.AsUnit);}
		}
		#endregion

		#region CharSpacing
		/// <summary>
		/// Gets or sets the additional space between characters measured in Unit value.
		/// </summary>
		public Unit CharSpacing
		{
			get {return new Unit((LengthBase)GetPropValue(c_propCharSpacing));}
			set	
			{ 
				// Only absolute units are accepted. A relative value throws before anything is
				// stored, with the message formatted from that value.
				if (!value.IsAbs)
					throw new Exception(string.Format(Strings.Style.Errors.CharSpacingNotAbs, value));
				SetPropValue(c_propCharSpacing, value.AsUnit);
			}
		}
		#endregion

		#region CharWidth
		/// <summary>
		/// Gets or set additional scalable size tuner.
		/// </summary>
		public float CharWidth
		{
			// Ambient, with a default of 100f.
			get {return (float)GetPropValue(c_propCharWidth);}
			set {SetPropValue(c_propCharWidth, value);}
		}
		#endregion

		#region JustifyLastLine/JustifyEndOfLines
		/// <summary>
		/// Gets or sets a value indicating whether the last line of the paragraph
		/// should be treated as not the end of the paragraph.
		/// </summary>
		public bool JustifyLastLine
		{
			// Shares its key with the obsolete TreatLastLineNotEndOfParagraph, so the two
			// properties always read the same value.
			get { return (bool)GetPropValue(c_propTreatLastLineNotEndOfParagraph); }
			set { SetPropValue(c_propTreatLastLineNotEndOfParagraph, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether to treat EOL symbols
		/// as the ends of the paragraph for baseline-aligned and justified texts.
		/// </summary>
		public bool JustifyEndOfLines
		{
			// Stored inverted in the key of EolIsEndOfParagraph. With that key's default of true,
			// this property reads false until something sets it.
			get { return !(bool)GetPropValue(c_propEolIsEndOfParagraph); }
			set { SetPropValue(c_propEolIsEndOfParagraph, !value); }
		}
		#endregion

		#region Font
		/// <summary>
		/// Gets or sets a font associated with the render block.
		/// </summary>
		public Font Font
		{
			// Drops the created flag. A Font assembled from parts is a new object on every read,
			// and nothing here disposes it; GetFont() with FontRef is the form that allows
			// disposal.
			get { bool created;	return GetFont(out created); }
			set
			{
				// After storing the Font, removes the six local part entries, which GetFont would
				// ignore while a local Font exists. The table then never holds two conflicting
				// font descriptions.
				SetPropValue(c_propFont, value);
				_props.DeletePropValue(c_propFontName);
				_props.DeletePropValue(c_propFontSize);
				_props.DeletePropValue(c_propFontBold);
				_props.DeletePropValue(c_propFontItalic);
				_props.DeletePropValue(c_propFontUnderline);
				_props.DeletePropValue(c_propFontStrikeout);
			}
		}

		/// <summary>
		/// Gets or sets a font name to override parent or defatult value.
		/// </summary>
		public string FontName
		{
			get { return (string)GetPropValue(c_propFontName); }
			set
			{
				// With a local Font, the new name is folded into a new Font that keeps the size,
				// style, unit, character set and vertical flag. Otherwise only the name part is
				// stored, so a part entry never sits beside a local Font.
				int i = _props.GetPropIndex(c_propFont);
				if (i != -1)
				{
					Font font = (Font)_props.Values[i];
					SetPropValue(c_propFont, new Font(value, font.Size, font.Style, font.Unit, font.GdiCharSet, font.GdiVerticalFont));
				}
				else
					_props.SetPropValue(c_propFontName, value);
			}
		}

		/// <summary>
		/// Gets or sets a font size to override parent or defatult value.
		/// </summary>
		public float FontSize
		{
			get { return (float)GetPropValue(c_propFontSize); }
			set
			{
				// Same folding as FontName, rebuilt from the font family: Arial 10 with value 12
				// becomes Arial 12 with the same style and unit.
				int i = _props.GetPropIndex(c_propFont);
				if (i != -1)
				{
					Font font = (Font)_props.Values[i];
					SetPropValue(c_propFont, new Font(font.FontFamily, value, font.Style, font.Unit, font.GdiCharSet, font.GdiVerticalFont));
				}
				else
					_props.SetPropValue(c_propFontSize, value);
			}
		}

		/// <summary>
		/// Gets or sets a font bold property to override parent or defatult value.
		/// </summary>
		public bool FontBold
		{
			get { return (bool)GetPropValue(c_propFontBold); }
			set
			{
				// Sets or clears the Bold flag on a local Font's style: Bold plus Italic with
				// value false becomes Italic alone. The other attributes of the font carry over
				// unchanged.
				int i = _props.GetPropIndex(c_propFont);
				if (i != -1)
				{
					Font font = (Font)_props.Values[i];
					FontStyle style = font.Style;
					if (value) style |= FontStyle.Bold;
					else style &= ~FontStyle.Bold;
					SetPropValue(c_propFont, new Font(font, style));
				}
				else
					_props.SetPropValue(c_propFontBold, value);
			}
		}

		/// <summary>
		/// Gets or sets a font italic property to override parent or defatult value.
		/// </summary>
		public bool FontItalic
		{
			get { return (bool)GetPropValue(c_propFontItalic); }
			set
			{
				// Same fold as FontBold, applied to the Italic flag; without a local Font only the
				// part entry is stored.
				int i = _props.GetPropIndex(c_propFont);
				if (i != -1)
				{
					Font font = (Font)_props.Values[i];
					FontStyle style = font.Style;
					if (value) style |= FontStyle.Italic;
					else style &= ~FontStyle.Italic;
					SetPropValue(c_propFont, new Font(font, style));
				}
				else
					_props.SetPropValue(c_propFontItalic, value);
			}
		}

		/// <summary>
		/// Gets or sets a font underline property to override parent or defatult value.
		/// </summary>
		public bool FontUnderline
		{
			get { return (bool)GetPropValue(c_propFontUnderline); }
			set
			{
				// Same fold as FontBold, applied to the Underline flag.
				int i = _props.GetPropIndex(c_propFont);
				if (i != -1)
				{
					Font font = (Font)_props.Values[i];
					FontStyle style = font.Style;
					if (value) style |= FontStyle.Underline;
					else style &= ~FontStyle.Underline;
					SetPropValue(c_propFont, new Font(font, style));
				}
				else
					_props.SetPropValue(c_propFontUnderline, value);
			}
		}

		/// <summary>
		/// Gets or sets a font strikeout property to override parent or defatult value.
		/// </summary>
		public bool FontStrikeout
		{
			get { return (bool)GetPropValue(c_propFontStrikeout); }
			set
			{
				// Same fold as FontBold, applied to the Strikeout flag.
				int i = _props.GetPropIndex(c_propFont);
				if (i != -1)
				{
					Font font = (Font)_props.Values[i];
					FontStyle style = font.Style;
					if (value) style |= FontStyle.Strikeout;
					else style &= ~FontStyle.Strikeout;
					SetPropValue(c_propFont, new Font(font, style));
				}
				else
					_props.SetPropValue(c_propFontStrikeout, value);
			}
		}
		#endregion

		/// <summary>
		/// Gives DictionaryImageLink objects bound to this style access to the owner's dictionary.
		/// A null owner makes this throw NullReferenceException.
		/// </summary>
		Dictionary IDictionaryItemLinkOwner.Dictionary
		{
			get { return _owner.Dictionary; }
		}

		#region PropHandler						
		/// <summary>
		/// Metadata for one key: whether it resolves along AmbientParent (true) or Parent (false),
		/// and the fallback value that GetPropValue returns.
		/// </summary>
		private struct PropDesc
		{
			public string	Name;
			public bool		Ambient;
			public object	DefaultValue;
			public PropDesc(string name, bool ambient, object defaultValue)
			{
				Name = name;
				Ambient = ambient;
				DefaultValue = defaultValue;
			}
		}
		/// <summary>
		/// Indexed directly by key, so entry n must describe key n, from Parent at 0 to RadiusY at
		/// 70. Default objects such as the Font are created once and shared by every style that
		/// falls back to them.
		/// </summary>
		private static PropDesc[] s_PropDescs = new PropDesc[]
			{
				// MinPropIndex...
				new PropDesc("Parent", false, null),
				new PropDesc("Children", false, null),
				new PropDesc("AmbientParent", false, null),

				new PropDesc("SpacingLeft", false, null),
				new PropDesc("SpacingTop", false, null),
				new PropDesc("SpacingRight", false, null),
				new PropDesc("SpacingBottom", false, null),

				new PropDesc("BorderLeft", false, null),
				new PropDesc("BorderTop", false, null),
				new PropDesc("BorderRight", false, null),
				new PropDesc("BorderBottom", false, null),

				new PropDesc("PaddingLeft", false, null),
				new PropDesc("PaddingTop", false, null),
				new PropDesc("PaddingRight", false, null),
				new PropDesc("PaddingBottom", false, null),

				// Image align
				new PropDesc("ImageAlign_AlignHorz", true, ImageAlignHorzEnum.Left),
				new PropDesc("ImageAlign_AlignVert", true, ImageAlignVertEnum.Top),
				new PropDesc("ImageAlign_StretchHorz", true, true),
				new PropDesc("ImageAlign_StretchVert", true, true),
				new PropDesc("ImageAlign_KeepAspectRatio", true, true),
				new PropDesc("ImageAlign_TileHorz", true, false),
				new PropDesc("ImageAlign_TileVert", true, false),

				new PropDesc("BackgroundImageAlign_AlignHorz", false, ImageAlignHorzEnum.Left),
				new PropDesc("BackgroundImageAlign_AlignVert", false, ImageAlignVertEnum.Top),
				new PropDesc("BackgroundImageAlign_StretchHorz", false, true),
				new PropDesc("BackgroundImageAlign_StretchVert", false, true),
				new PropDesc("BackgroundImageAlign_KeepAspectRatio", false, true),
				new PropDesc("BackgroundImageAlign_TileHorz", false, false),
				new PropDesc("BackgroundImageAlign_TileVert", false, false),

				new PropDesc("BackgroundImage", false, null),

				// Text
				new PropDesc("Font", true, new Font(c_DefFontName, c_DefFontSize)),
				new PropDesc("Brush", false, null),
				new PropDesc("TextColor", true, Color.Black),
				new PropDesc("TextAngle", true, 0f),
				new PropDesc("TextAlignHorz", true, AlignHorzEnum.Left),
				new PropDesc("TextAlignVert", true, AlignVertEnum.Top),
				new PropDesc("LineSpacing", true, 100f),
				new PropDesc("WordWrap", true, true),
				new PropDesc("TextPosition", false, TextPositionEnum.Normal),
				new PropDesc("VisitedHyperlinkAttrs", true, C1HyperlinkTextAttrs.VisitedDefault),
				new PropDesc("HoverHyperlinkAttrs", true, C1HyperlinkTextAttrs.HoverDefault),
				new PropDesc("TreatLastLineNotEndOfParagraph", true, false),
				new PropDesc("EolIsEndOfParagraph", true, true),
				new PropDesc("MeasureTrailingSpaces", true, false),
				
				// GridLines
				new PropDesc("GridLineLeft", false, null),
				new PropDesc("GridLineTop", false, null),
				new PropDesc("GridLineRight", false, null),
				new PropDesc("GridLineBottom", false, null),
				new PropDesc("GridLineVert", false, null),
				new PropDesc("GridLineHorz", false, null),

				new PropDesc("BackColor", false, Color.Empty),
				new PropDesc("MinOrphanLines", false, 0),
				new PropDesc("ClientAreaOnly", false, false),

				// Shape lines and fill
				new PropDesc("ShapeLine", false, LineDef.Default),
				new PropDesc("ShapeFillBrush", false, null),
				new PropDesc("ShapeFillColor", false, Color.Transparent),

				new PropDesc("HyperlinkAttrs", true, C1HyperlinkTextAttrs.NormalDefault),
				new PropDesc("ActiveHyperlinkAttrs", true, null),

				new PropDesc("FlowAlign", false, FlowAlignEnum.Default),
				new PropDesc("FlowAlignChildren", false, FlowAlignEnum.Near),

				new PropDesc("TextIndent", false, null),

				new PropDesc("FontName", true, c_DefFontName),
				new PropDesc("FontSize", true, c_DefFontSize),
				new PropDesc("FontBold", true, false),
				new PropDesc("FontItalic", true, false),
				new PropDesc("FontUnderline", true, false),
				new PropDesc("FontStrikeout", true, false),
				new PropDesc("CharSpacing", true, LengthAbs.Predefined.Empty),
				new PropDesc("CharWidth", true, 100f),
				new PropDesc("RadiusX", false, null),
				new PropDesc("RadiusY", false, null),
			};
		/// <summary>
		/// Base of the views returned by Padding, Spacing, Borders, GridLines, ImageAlign and
		/// BackgroundImageAlign. It keeps only the style that reads and writes go to.
		/// </summary>
		private class StyleTempObject
		{
			protected Style			m_Style;
			public StyleTempObject(Style style)
			{ m_Style = style; }
		}
		/// <summary>
		/// View over four length keys. Reads resolve through the full lookup, so a side can show an
		/// inherited or default value, while writes always go to this style's table.
		/// </summary>
		private class OffsetsTemp : StyleTempObject, IOffsets
		{
			private int _left;
			private int _top;
			private int _right;
			private int _bottom;

			public OffsetsTemp(Style style, int left, int top, int right, int bottom) : base(style)
			{
				_left = left;
				_top = top;
				_right = right;
				_bottom = bottom;
			}

			/// <summary>
			/// Rejects a relative unit for any side before it is stored.
			/// </summary>
			private void CheckWidth(Unit width)
			{
				if (!width.IsAbs)
					throw new Exception(string.Format(Strings.Style.Errors.OffsetNotAbs, width));
			}

			public Unit Left
			{
				get{return new Unit((LengthBase)m_Style.GetPropValue(_left));}
				set
				{
					CheckWidth(value);
					m_Style.SetPropValue(_left, value.AsUnit);
				}
			}
			public Unit Top
			{
				get{return new Unit((LengthBase)m_Style.GetPropValue(_top));}
				set
				{
					CheckWidth(value);
					m_Style.SetPropValue(_top, value.AsUnit);
				}
			}
			public Unit Right
			{
				get{return new Unit((LengthBase)m_Style.GetPropValue(_right));}
				set
				{
					CheckWidth(value);
					m_Style.SetPropValue(_right, value.AsUnit);
				}
			}
			public Unit Bottom
			{
				get{return new Unit((LengthBase)m_Style.GetPropValue(_bottom));}
				set
				{
					CheckWidth(value);
					m_Style.SetPropValue(_bottom, value.AsUnit);
				}
			}
			/// <summary>
			/// Write-only: checks once, then stores the same unit under all four keys.
			/// </summary>
			public Unit All
			{
				set
				{
					CheckWidth(value);
					m_Style.SetPropValue(_left, value.AsUnit);
					m_Style.SetPropValue(_top, value.AsUnit);
					m_Style.SetPropValue(_right, value.AsUnit);
					m_Style.SetPropValue(_bottom, value.AsUnit);
				}
			}
		}
		private partial class BordersTemp : StyleTempObject, IBorders
		{
			/// <summary>
			/// The six keys this view reads and writes: four border sides and the two radii.
			/// </summary>
			private int		_left;
			private int		_top;
			private int		_right;
			private int		_bottom;
			private int		_radiusX;
			private int		_radiusY;

			public BordersTemp(Style style, int left, int top, int right, int bottom, int radiusX, int radiusY) : base(style)
			{
				_left = left;
				_top = top;
				_right = right;
				_bottom = bottom;
				_radiusX = radiusX;
				_radiusY = radiusY;
			}

			/// <summary>
			/// Applies to the radii only, which is why the message names the radius; the sides are
			/// LineDef values and are not checked.
			/// </summary>
			private void CheckWidth(Unit width)
			{
				if (!width.IsAbs)
					throw new Exception(string.Format(Strings.Style.Errors.RadiusNotAbs, width));
			}

			public LineDef Left
			{
				get{return (LineDef)m_Style.GetPropValue(_left);}
				set{m_Style.SetPropValue(_left, value);}
			}
			public LineDef Top
			{
				get{return (LineDef)m_Style.GetPropValue(_top);}
				set{m_Style.SetPropValue(_top, value);}
			}
			public LineDef Right
			{
				get{return (LineDef)m_Style.GetPropValue(_right);}
				set{m_Style.SetPropValue(_right, value);}
			}
			public LineDef Bottom
			{
				get{return (LineDef)m_Style.GetPropValue(_bottom);}
				set{m_Style.SetPropValue(_bottom, value);}
			}
			/// <summary>
			/// Sets the four sides to the same LineDef but leaves both radii as they are.
			/// </summary>
			public LineDef All
			{
				set{
					m_Style.SetPropValue(_left, value);
					m_Style.SetPropValue(_top, value);
					m_Style.SetPropValue(_right, value);
					m_Style.SetPropValue(_bottom, value);}
			}
			public Unit RadiusX
			{
				get { return new Unit((LengthBase)m_Style.GetPropValue(_radiusX)); }
				set
				{
					CheckWidth(value);
					m_Style.SetPropValue(_radiusX, value.AsUnit);
				}
			}
			public Unit RadiusY
			{
				get { return new Unit((LengthBase)m_Style.GetPropValue(_radiusY)); }
				set
				{
					CheckWidth(value);
					m_Style.SetPropValue(_radiusY, value.AsUnit);
				}
			}
			/// <summary>
			/// Needs both radii to resolve to non-empty LengthAbs values. A missing value or a
			/// non-LengthAbs length on either axis means square corners.
			/// </summary>
			public bool IsRound
			{
				get
				{
					LengthAbs RX = (m_Style.GetPropValue(_radiusX) as LengthAbs);
					if (RX == null || RX.IsEmpty)
						return false;
					LengthAbs RY = (m_Style.GetPropValue(_radiusY) as LengthAbs);
					if (RY == null || RY.IsEmpty)
						return false;
					return true;
				}
			}
		}
		private class ImageAlignTemp : StyleTempObject, IImageAlign
		{
			/// <summary>
			/// One key per field. The Style getters pass either the foreground keys (15 to 21) or
			/// the background keys (22 to 28).
			/// </summary>
			private int			_alignHorz;
			private int			_alignVert;
			private int			_keepAspectRatio;
			private int			_stretchHorz;
			private int			_stretchVert;
			private int			_tileHorz;
			private int			_tileVert;
		
			public ImageAlignTemp(Style style, int alignHorz, int alignVert, int keepAspectRatio, int stretchHorz, int stretchVert, int tileHorz, int tileVert)
				: base(style)
			{
				_alignHorz = alignHorz;
				_alignVert = alignVert;
				_keepAspectRatio = keepAspectRatio;
				_stretchHorz = stretchHorz;
				_stretchVert = stretchVert;
				_tileHorz = tileHorz;
				_tileVert = tileVert;
			}
		
			public ImageAlignHorzEnum AlignHorz
			{
				get {return (ImageAlignHorzEnum)m_Style.GetPropValue(_alignHorz);}
				set{m_Style.SetPropValue(_alignHorz, value);}
			}
			public ImageAlignVertEnum AlignVert
			{
				get {return (ImageAlignVertEnum)m_Style.GetPropValue(_alignVert);}
				set{m_Style.SetPropValue(_alignVert, value);}
			}
			public bool KeepAspectRatio
			{
				get {return (bool)m_Style.GetPropValue(_keepAspectRatio);}
				set{m_Style.SetPropValue(_keepAspectRatio, value);}
			}

			public bool StretchHorz
			{
				get {return (bool)m_Style.GetPropValue(_stretchHorz);}
				set{m_Style.SetPropValue(_stretchHorz, value);}
			}
			public bool StretchVert
			{
				get {return (bool)m_Style.GetPropValue(_stretchVert);}
				set{m_Style.SetPropValue(_stretchVert, value);}
			}
			public bool TileHorz
			{
				get {return (bool)m_Style.GetPropValue(_tileHorz);}
				set{m_Style.SetPropValue(_tileHorz, value);}
			}
			public bool TileVert
			{
				get {return (bool)m_Style.GetPropValue(_tileVert);}
				set{m_Style.SetPropValue(_tileVert, value);}
			}
			/// <summary>
			/// True only when both stretch flags and KeepAspectRatio are on. Setting true turns all
			/// three on. Setting false turns off only KeepAspectRatio and leaves stretching as it
			/// was, so BestFit then reads false.
			/// </summary>
			public bool BestFit
			{
				get {return StretchHorz && StretchVert && KeepAspectRatio;}
				set
				{
					// Comparing with the current value first means that assigning an unchanged
					// BestFit writes no local entries.
					if (BestFit != value)
					{
						if (value)
						{
							StretchHorz = true;
							StretchVert = true;
							KeepAspectRatio = true;
						}
						else
							KeepAspectRatio = false;
					}
				}
			}
		}
		private partial class GridLinesTemp : StyleTempObject, IGridLines
		{
			/// <summary>
			/// Live view over the six grid line keys, following the same read-through and
			/// write-local pattern as the other views.
			/// </summary>
			private int		_left;
			private int		_top;
			private int		_right;
			private int		_bottom;
			private int		_vert;
			private int		_horz;

			public GridLinesTemp(Style style, int left, int top, int right, int bottom, int vert, int horz) : base(style)
			{
				_left = left;
				_top = top;
				_right = right;
				_bottom = bottom;
				_vert = vert;
				_horz = horz;
			}

			public LineDef Left
			{
				get{return (LineDef)m_Style.GetPropValue(_left);}
				set{m_Style.SetPropValue(_left, value);}
			}
			public LineDef Top
			{
				get{return (LineDef)m_Style.GetPropValue(_top);}
				set{m_Style.SetPropValue(_top, value);}
			}
			public LineDef Right
			{
				get{return (LineDef)m_Style.GetPropValue(_right);}
				set{m_Style.SetPropValue(_right, value);}
			}
			public LineDef Bottom
			{
				get{return (LineDef)m_Style.GetPropValue(_bottom);}
				set{m_Style.SetPropValue(_bottom, value);}
			}
			public LineDef Vert
			{
				get{return (LineDef)m_Style.GetPropValue(_vert);}
				set{m_Style.SetPropValue(_vert, value);}
			}
			public LineDef Horz
			{
				get{return (LineDef)m_Style.GetPropValue(_horz);}
				set{m_Style.SetPropValue(_horz, value);}
			}
			/// <summary>
			/// Write-only: stores the same LineDef under all six keys, inner lines included.
			/// </summary>
			public LineDef All
			{
				set{
					m_Style.SetPropValue(_left, value);
					m_Style.SetPropValue(_top, value);
					m_Style.SetPropValue(_right, value);
					m_Style.SetPropValue(_bottom, value);
					m_Style.SetPropValue(_vert, value);
					m_Style.SetPropValue(_horz, value);
				}
			}
		}

		#endregion PropHandler
	}
	#endregion Style
}
