/*
 * Stores a sparse set of formatting properties keyed by integer index. Any property not set
 * locally is resolved through the owner, then a chain of parent styles, then a per-index default
 * table. Values live in a PropsHashtable, and the props_ table gives, for each index, the fallback
 * default and whether lookup follows the AmbientParent chain or the Parent chain. Public
 * properties read through value() and write through setValue(). The private XML-tagged members
 * expose only locally stored entries, and their ShouldSerialize methods limit output to entries
 * that exist. A font can be stored as a whole Font or as separate name, size and style parts,
 * which derivedFont merges. The nested view classes give grouped access to padding, spacing,
 * borders, grid lines and image alignment, including per-property expression strings.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Drawing;

using C1.FenleVelClient.Serialization;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing.Text;

namespace C1.FenleVelClient
{
    [C1.FenleVelClient.Serialization.C1ClassSerialization(true)]
	[System.ComponentModel.TypeConverterAttribute(typeof(ExpandableObjectConverter))]

    internal partial class Style : IDictionaryItemLinkOwner
    {

		#region internal constants
		/// <summary>
		/// Family and size of the shared default Font built in props_; the same constants are the
		/// defaults of the FontName and FontSize entries.
		/// </summary>
		internal const string FontDefaultFamily = "Arial";	
		internal const float FontDefaultSize = 10.0f;
		#endregion
		#region internal enums
		/// <summary>
		/// These are keys into hashtable_ and positions in props_. Each constant must equal the
		/// position of its entry in props_, because value() and the lookup methods index that array
		/// directly with the key.
		/// </summary>
		internal const int Index_Parent = 0;
		internal const int Index_Children = 1;
		internal const int Index_AmbientParent = 2;
		/// <summary>
		/// Index_Parents has the same value as Index_AmbientParent. CopyFrom uses it as the upper
		/// bound of the link keys 0 to 2, so it has to remain the highest of the three link
		/// indices.
		/// </summary>
		internal const int Index_Parents = 2;
		/// <summary>
		/// Numbers passed to the owner are shifted: derivedStyleValue passes index -
		/// Index_SpacingLeft. So SpacingLeft becomes 0 on the owner side and, for example,
		/// TextColor (32) becomes 29.
		/// </summary>
		internal const int Index_SpacingLeft = 3;
		internal const int Index_SpacingTop = 4;
		internal const int Index_SpacingRight = 5;
		internal const int Index_SpacingBottom = 6;
		internal const int Index_BorderLeft = 7;
		internal const int Index_BorderTop = 8;
		internal const int Index_BorderRight = 9;
		internal const int Index_BorderBottom = 10;
		internal const int Index_PaddingLeft = 11;
		internal const int Index_PaddingTop = 12;
		internal const int Index_PaddingRight = 13;
		internal const int Index_PaddingBottom = 14;
		internal const int Index_ImageAlign_AlignHorz = 15;
		internal const int Index_ImageAlign_AlignVert = 16;
		internal const int Index_ImageAlign_StretchHorz = 17;
		internal const int Index_ImageAlign_StretchVert = 18;
		internal const int Index_ImageAlign_KeepAspectRatio = 19;
		internal const int Index_ImageAlign_TileHorz = 20;
		internal const int Index_ImageAlign_TileVert = 21;
		internal const int Index_BackgroundImageAlign_AlignHorz = 22;
		internal const int Index_BackgroundImageAlign_AlignVert = 23;
		internal const int Index_BackgroundImageAlign_StretchHorz = 24;
		internal const int Index_BackgroundImageAlign_StretchVert = 25;
		internal const int Index_BackgroundImageAlign_KeepAspectRatio = 26;
		internal const int Index_BackgroundImageAlign_TileHorz = 27;
		internal const int Index_BackgroundImageAlign_TileVert = 28;
		internal const int Index_BackgroundImage = 29;
		internal const int Index_Font = 30;
		internal const int Index_Brush = 31;
		internal const int Index_TextColor = 32;
		internal const int Index_TextAngle = 33;
		internal const int Index_TextAlignHorz = 34;
		internal const int Index_TextAlignVert = 35;
		internal const int Index_LineSpacing = 36;
		internal const int Index_WordWrap = 37;
		internal const int Index_TextPosition = 38;
		internal const int Index_VisitedHyperlinkAttrs = 39;
		internal const int Index_HoverHyperlinkAttrs = 40;
		internal const int Index_TreatLastLineNotEndOfParagraph = 41;
		internal const int Index_EolIsEndOfParagraph = 42;
		internal const int Index_MeasureTrailingSpaces = 43;
		internal const int Index_GridLineLeft = 44;
		internal const int Index_GridLineTop = 45;
		internal const int Index_GridLineRight = 46;
		internal const int Index_GridLineBottom = 47;
		internal const int Index_GridLineVert = 48;
		internal const int Index_GridLineHorz = 49;
		internal const int Index_BackColor = 50;
		internal const int Index_MinOrphanLines = 51;
		internal const int Index_ClientAreaOnly = 52;
		internal const int Index_ShapeLine = 53;
		internal const int Index_ShapeFillBrush = 54;
		internal const int Index_ShapeFillColor = 55;
		internal const int Index_HyperlinkAttrs = 56;
		internal const int Index_ActiveHyperlinkAttrs = 57;
		internal const int Index_FlowAlign = 58;
		internal const int Index_FlowAlignChildren = 59;
		internal const int Index_TextIndent = 60;
		/// <summary>
		/// Index_Font holds a whole Font object, while the six entries from 61 to 66 hold its parts
		/// separately; derivedFont merges the two forms and derivedValue extracts parts from a
		/// stored Font.
		/// </summary>
		internal const int Index_FontName = 61;
		internal const int Index_FontSize = 62;
		internal const int Index_FontBold = 63;
		internal const int Index_FontItalic = 64;
		internal const int Index_FontUnderline = 65;
		internal const int Index_FontStrikeout = 66;
		internal const int Index_BorderRadiusX = 67;
		internal const int Index_BorderRadiusY = 68;

		/// <summary>
		/// Last_Index is 68, so valid keys run from 0 to Last_Index, and Index_Count, 69, is the
		/// number of entries props_ must contain.
		/// </summary>
		internal const int Last_Index = Index_BorderRadiusY;
		internal const int Index_Count = 69;
		#endregion
		#region private vars and construction

		/// <summary>
		/// Metadata for one index. InheritDefault decides whether derivedStyleValue and
		/// optionalStyleValue follow AmbientParent (true) or Parent (false). Default is what
		/// value() returns when nothing along that chain yields a value.
		/// </summary>
		private struct Prop
		{
			public string Name;
			public bool InheritDefault;
			public object Default;
			public Prop(string name, bool inheritDefault, object defaultValue)
			{
				this.Name = name; this.InheritDefault = inheritDefault; this.Default = defaultValue;
			}
		}

		/// <summary>
		/// Entry n describes Index constant n, so inserting or reordering entries shifts every
		/// lookup. A null default means value() can return null when the property is unset
		/// everywhere, as for borders, grid lines, brushes and ActiveHyperlinkAttrs. The Font
		/// default is one static instance, shared by every style that resolves to it.
		/// </summary>
		private static Prop[] props_ = new Prop[]{
				new Prop( "Parent"							, false, null ),
				new Prop( "Children"						, false, null ),
				new Prop( "AmbientParent"					, false, null ),
				new Prop( "SpacingLeft"						, false, null ),
				new Prop( "SpacingTop"						, false, null ),
				new Prop( "SpacingRight"					, false, null ),
				new Prop( "SpacingBottom"					, false, null ),
				new Prop( "BorderLeft"						, false, null ),
				new Prop( "BorderTop"						, false, null ),
				new Prop( "BorderRight"						, false, null ),
				new Prop( "BorderBottom"					, false, null ),
				new Prop( "PaddingLeft"						, false, null ),
				new Prop( "PaddingTop"						, false, null ),
				new Prop( "PaddingRight"					, false, null ),
				new Prop( "PaddingBottom"					, false, null ),
				new Prop( "ImageAlign_AlignHorz"			, true, ImageAlignHorzEnum.Left ),
				new Prop( "ImageAlign_AlignVert"			, true, ImageAlignVertEnum.Top ),
				new Prop( "ImageAlign_StretchHorz"			, true, true ),
				new Prop( "ImageAlign_StretchVert"			, true, true ),
				new Prop( "ImageAlign_KeepAspectRatio"		, true, true ),
				new Prop( "ImageAlign_TileHorz"				, true, false ),
				new Prop( "ImageAlign_TileVert"				, true, false ),
				new Prop( "BackgroundImageAlign_AlignHorz"	, false, ImageAlignHorzEnum.Left ),
				new Prop( "BackgroundImageAlign_AlignVert"	, false, ImageAlignVertEnum.Top ),
				new Prop( "BackgroundImageAlign_StretchHorz", false, true ),
				new Prop( "BackgroundImageAlign_StretchVert", false, true ),
				new Prop( "BackgroundImageAlign_KeepAspectRatio", false, true ),
				new Prop( "BackgroundImageAlign_TileHorz"	, false, false ),
				new Prop( "BackgroundImageAlign_TileVert"	, false, false ),
				new Prop( "BackgroundImage"					, false, null ),
				new Prop( "Font"							, true, new Font( FontDefaultFamily, FontDefaultSize ) ),
				new Prop( "Brush"							, false, null ),
				new Prop( "TextColor"						, true, Color.Black ),
				new Prop( "TextAngle"						, true, 0.0f ),
				new Prop( "TextAlignHorz"					, true, AlignHorzEnum.Left ),
				new Prop( "TextAlignVert"					, true, AlignVertEnum.Top ),
				new Prop( "LineSpacing"						, true, 100.0f ),
				new Prop( "WordWrap"						, true, true ),
				new Prop( "TextPosition"					, false, TextPositionEnum.Normal ),
				new Prop( "VisitedHyperlinkAttrs"			, true, C1HyperlinkTextAttrs.VisitedDefault ),
				new Prop( "HoverHyperlinkAttrs"				, true, C1HyperlinkTextAttrs.HoverDefault ),
				new Prop( "TreatLastLineNotEndOfParagraph"	, true, false ),
				new Prop( "EolIsEndOfParagraph"				, true, false ),
				new Prop( "MeasureTrailingSpaces"			, true, false ),
				new Prop( "GridLineLeft"					, false, null ),
				new Prop( "GridLineTop"						, false, null ),
				new Prop( "GridLineRight"					, false, null ),
				new Prop( "GridLineBottom"					, false, null ),
				new Prop( "GridLineVert"					, false, null ),
				new Prop( "GridLineHorz"					, false, null ),
				new Prop( "BackColor"						, false, Color.Empty ),
				new Prop( "MinOrphanLines"					, false, 0 ),
				new Prop( "ClientAreaOnly"					, false, false ),
				new Prop( "ShapeLine"						, false, LineDef.Default ),
				new Prop( "ShapeFillBrush"					, false, null ),
				new Prop( "ShapeFillColor"					, false, Color.Transparent ),
				new Prop( "HyperlinkAttrs"					, true, C1HyperlinkTextAttrs.NormalDefault ),
				new Prop( "ActiveHyperlinkAttrs"			, true, null ),
				new Prop( "FlowAlign"						, false, FlowAlignEnum.Default ),
				new Prop( "FlowAlignChildren"				, false, FlowAlignEnum.Near ),
				new Prop( "TextIndent"						, false, null ),
				new Prop( "FontName"						, true, FontDefaultFamily ),
				new Prop( "FontSize"						, true, FontDefaultSize ),
				new Prop( "FontBold"						, true, false ),
				new Prop( "FontItalic"						, true, false ),
				new Prop( "FontUnderline"					, true, false ),
				new Prop( "FontStrikeout"					, true, false ),
				new Prop( "BorderRadiusX"					, false, null ),
				new Prop( "BorderRadiusY"					, false, null )
			};

		/// <summary>
		/// The object this style belongs to. derivedStyleValue asks it for values before and
		/// between parent lookups, and its Dictionary serves image links, so those paths need it to
		/// be set.
		/// </summary>
		private IStyleOwner styleOwner_;
		/// <summary>
		/// Counts Parent and AmbientParent links pointing at this style, maintained only by those
		/// two setters. A child that uses this style for both links counts twice.
		/// </summary>
		private int childCount_;
		/// <summary>
		/// Holds only the properties set on this style, keyed by the Index constants; unset
		/// properties have no entry at all.
		/// </summary>
		private PropsHashtable hashtable_;
		// the expressions given for properties in the XML (IBorders.LeftExpr, ...), by property index
		private Dictionary<int, string> expressions_;
		
        /// <summary>
        /// Creates an ownerless style with an empty table and no links; createForSerialization
        /// builds on it and assigns the owner afterwards.
        /// </summary>
        internal Style()
        {
			hashtable_ = new PropsHashtable();
        }

        /// <summary>
        /// Registers the new style in the owner style's Children and makes that style both its
        /// Parent and AmbientParent. This raises the owner style's childCount_ by two, and requires
        /// the owner's Style to exist already.
        /// </summary>
        internal Style(IStyleOwner owner) : this()
        {
            styleOwner_ = owner;
            styleOwner_.Style.Children.AddChild(this);
            this.Parent = styleOwner_.Style;
            this.AmbientParent = styleOwner_.Style;
        }

		/// <summary>
		/// Assigned while reading XML. If the Font entry holds a string at that moment, as _font's
		/// setter stores it, the string is converted to a Font here. A string stored after the
		/// owner was assigned is not converted by this setter.
		/// </summary>
		[XmlAttribute("Owner")]
		[C1Reference]
		IStyleOwner SerializeOwner 
		{
			get { return styleOwner_; }
			set 
			{ 
				styleOwner_ = value; 
				if (styleOwner_ == null)
					return;
				int i = this.findIndex( Index_Font );
				if(i == -1)
					return;
				string aName = hashtable_.Values[i] as string;
				if(aName == null)
					return;
					
				// The converted Font replaces the string under Index_Font, so later reads through
				// value() and derivedValue can cast the entry to Font.
				setValue( Index_Font, EmbeddedFontCollection.StringToFont( null, aName, null, null ) );
			}
		}

		/// <summary>
		/// Returns only the locally stored entry, or null when there is none, with no inheritance,
		/// owner lookup or default. The XML members below use it so that inherited values are never
		/// written out as if local.
		/// </summary>
		object serializableValue(int index)
		{
			int i = findIndex( index );
			return ( (i == -1) ? null : hashtable_.Values[i] );
		}
		/// <summary>
		/// Parent links are read back through setValue, which bypasses the Parent and AmbientParent
		/// setters, so loading them leaves childCount_ of the referenced styles unchanged.
		/// </summary>
		[C1Reference]	
		[XmlAttribute("Parent")]
		Style _parent 
		{ 
			get { return (Style) serializableValue( Index_Parent ); } 
			set { setValue( Index_Parent, value ); } 
		}
		protected bool ShouldSerializeParent() 
		{ 
			return ( serializableValue( Index_Parent ) != null ); 
		}

		[C1Reference]	
		[XmlAttribute("AmbientParent")]
		Style _ambientParent 
		{ 
			get { return (Style) serializableValue( Index_AmbientParent ); } 
			set { setValue( Index_AmbientParent, value ); } 
		}
		protected bool ShouldSerializeAmbientParent() 
		{ 
			return ( serializableValue( Index_AmbientParent ) != null ); 
		}

		/// <summary>
		/// The Children collection is written as an element of this style.
		/// </summary>
		[C1CollectionSerialization(false,true)]
		[XmlElement("Children")]
		StyleCollection _children 
		{ 
			get { return (StyleCollection) serializableValue( Index_Children ); } 
			set { setValue( Index_Children, value ); } 
		}
		protected bool ShouldSerializeChildren() 
		{ 
			int i = findIndex( Index_Children );
			// Both tests are needed because the Children getter creates and stores an empty
			// collection on first read, so an existing entry may still have a Count of 0.
			return ( i != -1 && ((StyleCollection)hashtable_.Values[i]).Count > 0 );
		}

		/// <summary>
		/// The pairs from here on share one pattern: the getter casts the local entry, the setter
		/// stores through setValue, and ShouldSerialize returns true only when a local entry
		/// exists. For value types such as bool, float or enums, the cast would throw on a missing
		/// entry, so the getter is only meaningful when ShouldSerialize is true.
		/// </summary>
		[XmlAttribute("SpacingLeft")]
		LengthBase _spacingLeft 
		{ 
			get { return (LengthBase) serializableValue( Index_SpacingLeft ); } 
			set { setValue( Index_SpacingLeft, value ); } 
		} 
		protected bool ShouldSerializeSpacingLeft() 
		{ 
			return ( findIndex( Index_SpacingLeft ) != -1 ); 
		}

		[XmlAttribute("SpacingRight")]
		LengthBase _spacingRight 
		{ 
			get { return (LengthBase) serializableValue( Index_SpacingRight ); } 
			set { setValue( Index_SpacingRight, value ); } 
		} 
		protected bool ShouldSerializeSpacingRight() 
		{ 
			return ( findIndex( Index_SpacingRight ) != -1 ); 
		}

		[XmlAttribute("SpacingTop")]
		LengthBase _spacingTop 
		{ 
			get { return (LengthBase) serializableValue( Index_SpacingTop ); } 
			set { setValue( Index_SpacingTop, value ); } 
		} 
		protected bool ShouldSerializeSpacingTop() 
		{ 
			return ( findIndex( Index_SpacingTop ) != -1 ); 
		}

		[XmlAttribute("SpacingBottom")]
		LengthBase _spacingBottom 
		{ 
			get { return (LengthBase) serializableValue( Index_SpacingBottom ); } 
			set { setValue( Index_SpacingBottom, value ); } 
		} 
		protected bool ShouldSerializeSpacingBottom() 
		{ 
			return ( findIndex( Index_SpacingBottom ) != -1 ); 
		}

		[XmlAttribute("PaddingLeft")]
		LengthBase _paddingLeft 
		{ 
			get { return (LengthBase) serializableValue( Index_PaddingLeft ); } 
			set { setValue( Index_PaddingLeft, value ); } 
		} 
		protected bool ShouldSerializePaddingLeft() 
		{ 
			return ( findIndex( Index_PaddingLeft ) != -1 ); 
		}

		[XmlAttribute("PaddingRight")]
		LengthBase _paddingRight 
		{ 
			get { return (LengthBase) serializableValue( Index_PaddingRight ); } 
			set { setValue( Index_PaddingRight, value ); } 
		} 
		protected bool ShouldSerializePaddingRight() 
		{ 
			return ( findIndex( Index_PaddingRight ) != -1 ); 
		}

		[XmlAttribute("PaddingTop")]
		LengthBase _paddingTop 
		{ 
			get { return (LengthBase) serializableValue( Index_PaddingTop ); } 
			set { setValue( Index_PaddingTop, value ); } 
		} 
		protected bool ShouldSerializePaddingTop() 
		{ 
			return ( findIndex( Index_PaddingTop ) != -1 ); 
		}

		[XmlAttribute("PaddingBottom")]
		LengthBase _paddingBottom 
		{ 
			get { return (LengthBase) serializableValue( Index_PaddingBottom ); } 
			set { setValue( Index_PaddingBottom, value ); } 
		} 
		protected bool ShouldSerializePaddingBottom() 
		{ 
			return ( findIndex( Index_PaddingBottom ) != -1 ); 
		}

		[XmlAttribute("BorderLeft")]
		LineDef _borderLeft 
		{ 
			get { return (LineDef) serializableValue( Index_BorderLeft ); } 
			set { setValue( Index_BorderLeft, value ); } 
		} 
		protected bool ShouldSerializeBorderLeft() 
		{ 
			return ( findIndex( Index_BorderLeft ) != -1 ); 
		}

		[XmlAttribute("BorderRight")]
		LineDef _borderRight 
		{ 
			get { return (LineDef) serializableValue( Index_BorderRight ); } 
			set { setValue( Index_BorderRight, value ); } 
		} 
		protected bool ShouldSerializeBorderRight() 
		{ 
			return ( findIndex( Index_BorderRight ) != -1 ); 
		}

		[XmlAttribute("BorderTop")]
		LineDef _borderTop 
		{ 
			get { return (LineDef) serializableValue( Index_BorderTop ); } 
			set { setValue( Index_BorderTop, value ); } 
		} 
		protected bool ShouldSerializeBorderTop() 
		{ 
			return ( findIndex( Index_BorderTop ) != -1 ); 
		}

		[XmlAttribute("BorderBottom")]
		LineDef _borderBottom 
		{ 
			get { return (LineDef) serializableValue( Index_BorderBottom ); } 
			set { setValue( Index_BorderBottom, value ); } 
		} 
		protected bool ShouldSerializeBorderBottom() 
		{ 
			return ( findIndex( Index_BorderBottom ) != -1 ); 
		}

		/// <summary>
		/// These seven attributes cover the image alignment entries 15 to 21, which inherit through
		/// AmbientParent according to props_.
		/// </summary>
		[XmlAttribute("IA_AlignHorz")]
		ImageAlignHorzEnum _imageAlign_AlignHorz 
		{ 
			get { return (ImageAlignHorzEnum) serializableValue( Index_ImageAlign_AlignHorz ); } 
			set { setValue( Index_ImageAlign_AlignHorz, value ); } 
		} 
		protected bool ShouldSerializeIA_AlignHorz() 
		{ 
			return ( findIndex( Index_ImageAlign_AlignHorz ) != -1 ); 
		}

		[XmlAttribute("IA_AlignVert")]
		ImageAlignVertEnum _imageAlign_AlignVert 
		{ 
			get { return (ImageAlignVertEnum) serializableValue( Index_ImageAlign_AlignVert ); } 
			set { setValue( Index_ImageAlign_AlignVert, value ); } 
		} 
		protected bool ShouldSerializeIA_AlignVert() 
		{ 
			return ( findIndex( Index_ImageAlign_AlignVert ) != -1 ); 
		}

		[XmlAttribute("IA_StretchHorz")]
		bool _imageAlign_StretchHorz 
		{ 
			get { return (bool) serializableValue( Index_ImageAlign_StretchHorz ); } 
			set { setValue( Index_ImageAlign_StretchHorz, value ); } 
		} 
		protected bool ShouldSerializeIA_StretchHorz() 
		{ 
			return ( findIndex( Index_ImageAlign_StretchHorz ) != -1 ); 
		}

		[XmlAttribute("IA_StretchVert")]
		bool _imageAlign_StretchVert 
		{ 
			get { return (bool) serializableValue( Index_ImageAlign_StretchVert ); } 
			set { setValue( Index_ImageAlign_StretchVert, value ); } 
		} 
		protected bool ShouldSerializeIA_StretchVert() 
		{ 
			return ( findIndex( Index_ImageAlign_StretchVert ) != -1 ); 
		}

		[XmlAttribute("IA_KeepAspectRatio")]
		bool _imageAlign_KeepAspectRatio 
		{ 
			get { return (bool) serializableValue( Index_ImageAlign_KeepAspectRatio ); } 
			set { setValue( Index_ImageAlign_KeepAspectRatio, value ); } 
		} 
		protected bool ShouldSerializeIA_KeepAspectRatio() 
		{ 
			return ( findIndex( Index_ImageAlign_KeepAspectRatio ) != -1 ); 
		}

		[XmlAttribute("IA_TileHorz")]
		bool _imageAlign_TileHorz 
		{ 
			get { return (bool) serializableValue( Index_ImageAlign_TileHorz ); } 
			set { setValue( Index_ImageAlign_TileHorz, value ); } 
		} 
		protected bool ShouldSerializeIA_TileHorz() 
		{ 
			return ( findIndex( Index_ImageAlign_TileHorz ) != -1 ); 
		}

		[XmlAttribute("IA_TileVert")]
		bool _imageAlign_TileVert 
		{ 
			get { return (bool) serializableValue( Index_ImageAlign_TileVert ); } 
			set { setValue( Index_ImageAlign_TileVert, value ); } 
		} 
		protected bool ShouldSerializeIA_TileVert() 
		{ 
			return ( findIndex( Index_ImageAlign_TileVert ) != -1 ); 
		}

		/// <summary>
		/// The background image alignment entries, 22 to 28, share the defaults of the image ones,
		/// but props_ marks them non-inheriting, so they follow the Parent chain.
		/// </summary>
		[XmlAttribute("BIA_AlignHorz")]
		ImageAlignHorzEnum _backgroundImageAlign_AlignHorz 
		{ 
			get { return (ImageAlignHorzEnum) serializableValue( Index_BackgroundImageAlign_AlignHorz ); } 
			set { setValue( Index_BackgroundImageAlign_AlignHorz, value ); } 
		} 
		protected bool ShouldSerializeBIA_AlignHorz() 
		{ 
			return ( findIndex( Index_BackgroundImageAlign_AlignHorz ) != -1 ); 
		}

		[XmlAttribute("BIA_AlignVert")]
		ImageAlignVertEnum _backgroundImageAlign_AlignVert 
		{ 
			get { return (ImageAlignVertEnum) serializableValue( Index_BackgroundImageAlign_AlignVert ); } 
			set { setValue( Index_BackgroundImageAlign_AlignVert, value ); } 
		} 
		protected bool ShouldSerializeBIA_AlignVert() 
		{ 
			return ( findIndex( Index_BackgroundImageAlign_AlignVert ) != -1 ); 
		}

		[XmlAttribute("BIA_StretchHorz")]
		bool _backgroundImageAlign_StretchHorz 
		{ 
			get { return (bool) serializableValue( Index_BackgroundImageAlign_StretchHorz ); } 
			set { setValue( Index_BackgroundImageAlign_StretchHorz, value ); } 
		} 
		protected bool ShouldSerializeBIA_StretchHorz() 
		{ 
			return ( findIndex( Index_BackgroundImageAlign_StretchHorz ) != -1 ); 
		}

		[XmlAttribute("BIA_StretchVert")]
		bool _backgroundImageAlign_StretchVert 
		{ 
			get { return (bool) serializableValue( Index_BackgroundImageAlign_StretchVert ); } 
			set { setValue( Index_BackgroundImageAlign_StretchVert, value ); } 
		} 
		protected bool ShouldSerializeBIA_StretchVert() 
		{ 
			return ( findIndex( Index_BackgroundImageAlign_StretchVert ) != -1 ); 
		}

		[XmlAttribute("BIA_KeepAspectRatio")]
		bool _backgroundImageAlign_KeepAspectRatio 
		{ 
			get { return (bool) serializableValue( Index_BackgroundImageAlign_KeepAspectRatio ); } 
			set { setValue( Index_BackgroundImageAlign_KeepAspectRatio, value ); } 
		} 
		protected bool ShouldSerializeBIA_KeepAspectRatio() 
		{ 
			return ( findIndex( Index_BackgroundImageAlign_KeepAspectRatio ) != -1 ); 
		}

		[XmlAttribute("BIA_TileHorz")]
		bool _backgroundImageAlign_TileHorz 
		{ 
			get { return (bool) serializableValue( Index_BackgroundImageAlign_TileHorz ); } 
			set { setValue( Index_BackgroundImageAlign_TileHorz, value ); } 
		} 
		protected bool ShouldSerializeBIA_TileHorz() 
		{ 
			return ( findIndex( Index_BackgroundImageAlign_TileHorz ) != -1 ); 
		}

		[XmlAttribute("BIA_TileVert")]
		bool _backgroundImageAlign_TileVert 
		{ 
			get { return (bool) serializableValue( Index_BackgroundImageAlign_TileVert ); } 
			set { setValue( Index_BackgroundImageAlign_TileVert, value ); } 
		} 
		protected bool ShouldSerializeBIA_TileVert() 
		{ 
			return ( findIndex( Index_BackgroundImageAlign_TileVert ) != -1 ); 
		}

		/// <summary>
		/// Element for the style's own DictionaryImageLink; an inherited link is not written
		/// because serializableValue reads the local entry only.
		/// </summary>
		[C1SerializeContent]
		[XmlElement("BackgroundImage")]
		DictionaryImageLink _backgroundImage 
		{ 
			get { return (DictionaryImageLink) serializableValue( Index_BackgroundImage ); } 
			set { setValue( Index_BackgroundImage, value ); } 
		} 
		protected bool ShouldSerializeBackgroundImage() 
		{ 
			return ( findIndex( Index_BackgroundImage ) != -1 ); 
		}

		/// <summary>
		/// The Brush is wrapped in a new C1DBrush on each read and unwrapped through ToBrush on
		/// write, so the table itself always holds a plain Brush.
		/// </summary>
		[XmlElement("Brush")]		
		C1DBrush _brush 
		{ 
			get { return new C1DBrush( (Brush) serializableValue( Index_Brush ) ); } 
			set { setValue( Index_Brush, value.ToBrush() ); } 
		} 
		protected bool ShouldSerializeBrush() 
		{ 
			return ( findIndex( Index_Brush ) != -1 ); 
		}

		[XmlAttribute("TextColor")]
		Color _textColor 
		{ 
			get { return (Color) serializableValue( Index_TextColor ); } 
			set { setValue( Index_TextColor, value ); } 
		} 
		protected bool ShouldSerializeTextColor() 
		{ 
			return ( findIndex( Index_TextColor ) != -1 ); 
		}

		[XmlAttribute("TextAngle")]
		float _textAngle 
		{ 
			get { return (float) serializableValue( Index_TextAngle ); } 
			set { setValue( Index_TextAngle, value ); } 
		} 
		protected bool ShouldSerializeTextAngle() 
		{ 
			return ( findIndex( Index_TextAngle ) != -1 ); 
		}

		[XmlAttribute("TextAlignHorz")]
		AlignHorzEnum _textAlignHorz 
		{ 
			get { return (AlignHorzEnum) serializableValue( Index_TextAlignHorz ); } 
			set { setValue( Index_TextAlignHorz, value ); } 
		} 
		protected bool ShouldSerializeTextAlignHorz() 
		{ 
			return ( findIndex( Index_TextAlignHorz ) != -1 ); 
		}

		[XmlAttribute("TextAlignVert")]
		AlignVertEnum _textAlignVert 
		{ 
			get { return (AlignVertEnum) serializableValue( Index_TextAlignVert ); } 
			set { setValue( Index_TextAlignVert, value ); } 
		} 
		protected bool ShouldSerializeTextAlignVert() 
		{ 
			return ( findIndex( Index_TextAlignVert ) != -1 ); 
		}

		[XmlAttribute("LineSpacing")]
		float _lineSpacing 
		{ 
			get { return (float) serializableValue( Index_LineSpacing ); } 
			set { setValue( Index_LineSpacing, value ); } 
		} 
		protected bool ShouldSerializeLineSpacing() 
		{ 
			return ( findIndex( Index_LineSpacing ) != -1 ); 
		}

		[XmlAttribute("WordWrap")]
		bool _wordWrap 
		{ 
			get { return (bool) serializableValue( Index_WordWrap ); } 
			set { setValue( Index_WordWrap, value ); } 
		} 
		protected bool ShouldSerializeWordWrap() 
		{ 
			return ( findIndex( Index_WordWrap ) != -1 ); 
		}

		[XmlAttribute("TextPosition")]
		TextPositionEnum _textPosition 
		{ 
			get { return (TextPositionEnum) serializableValue( Index_TextPosition ); } 
			set { setValue( Index_TextPosition, value ); } 
		} 
		protected bool ShouldSerializeTextPosition() 
		{ 
			return ( findIndex( Index_TextPosition ) != -1 ); 
		}

		[XmlAttribute("TreatLastLineNotEndOfParagraph")]
		bool _treatLastLineNotEndOfParagraph 
		{ 
			get { return (bool) serializableValue( Index_TreatLastLineNotEndOfParagraph ); } 
			set { setValue( Index_TreatLastLineNotEndOfParagraph, value ); } 
		} 
		protected bool ShouldSerializeTreatLastLineNotEndOfParagraph() 
		{ 
			return ( findIndex( Index_TreatLastLineNotEndOfParagraph ) != -1 ); 
		}

		[XmlAttribute("EolIsEndOfParagraph")]
		bool _eolIsEndOfParagraph 
		{ 
			get { return (bool) serializableValue( Index_EolIsEndOfParagraph ); } 
			set { setValue( Index_EolIsEndOfParagraph, value ); } 
		} 
		protected bool ShouldSerializeEolIsEndOfParagraph() 
		{ 
			return ( findIndex( Index_EolIsEndOfParagraph ) != -1 ); 
		}

		[XmlAttribute("MeasureTrailingSpaces")]
		bool _measureTrailingSpaces 
		{ 
			get { return (bool) serializableValue( Index_MeasureTrailingSpaces ); } 
			set { setValue( Index_MeasureTrailingSpaces, value ); } 
		} 
		protected bool ShouldSerializeMeasureTrailingSpaces() 
		{ 
			return ( findIndex( Index_MeasureTrailingSpaces ) != -1 ); 
		}

		/// <summary>
		/// BackColor defaults to Color.Empty and ShapeFillColor to Color.Transparent in props_;
		/// only locally set colours are written.
		/// </summary>
		[XmlAttribute("BackColor")]
		Color _backColor 
		{ 
			get { return (Color) serializableValue( Index_BackColor ); } 
			set { setValue( Index_BackColor, value ); } 
		} 
		protected bool ShouldSerializeBackColor() 
		{ 
			return ( findIndex( Index_BackColor ) != -1 ); 
		}

		/// <summary>
		/// Unlike the other members, the four hyperlink attribute getters read through value(), so
		/// they yield inherited or default values. Their ShouldSerialize methods still limit
		/// writing to locally stored entries.
		/// </summary>
		[XmlElement("ActiveHyperlinkAttrs")]		
		C1HyperlinkAttrs _activeHyperlinkAttrs 
		{ 
			get { return (C1HyperlinkAttrs) value( Index_ActiveHyperlinkAttrs ); } 
			set { setValue( Index_ActiveHyperlinkAttrs, value ); } 
		} 
		protected bool ShouldSerializeActiveHyperlinkAttrs() 
		{ 
			return ( findIndex( Index_ActiveHyperlinkAttrs ) != -1 ); 
		}

		[XmlElement("HyperlinkAttrs")]		
		C1HyperlinkAttrs _hyperlinkAttrs 
		{ 
			get { return (C1HyperlinkAttrs) value( Index_HyperlinkAttrs ); } 
			set { setValue( Index_HyperlinkAttrs, value ); } 
		} 
		protected bool ShouldSerializeHyperlinkAttrs() 
		{ 
			return ( findIndex( Index_HyperlinkAttrs ) != -1 ); 
		}

		[XmlElement("VisitedHyperlinkAttrs")]		
		C1HyperlinkAttrs _visitedHyperlinkAttrs 
		{ 
			get { return (C1HyperlinkAttrs) value( Index_VisitedHyperlinkAttrs ); } 
			set { setValue( Index_VisitedHyperlinkAttrs, value ); } 
		} 
		protected bool ShouldSerializeVisitedHyperlinkAttrs() 
		{ 
			return ( findIndex( Index_VisitedHyperlinkAttrs ) != -1 ); 
		}

		[XmlElement("HoverHyperlinkAttrs")]		
		C1HyperlinkAttrs _hoverHyperlinkAttrs 
		{ 
			get { return (C1HyperlinkAttrs) value( Index_HoverHyperlinkAttrs ); } 
			set { setValue( Index_HoverHyperlinkAttrs, value ); } 
		} 
		protected bool ShouldSerializeHoverHyperlinkAttrs() 
		{ 
			return ( findIndex( Index_HoverHyperlinkAttrs ) != -1 ); 
		}

		[XmlAttribute("MinOrphanLines")]
		int _minOrphanLines 
		{ 
			get { return (int) serializableValue( Index_MinOrphanLines ); } 
			set { setValue( Index_MinOrphanLines, value ); } 
		} 
		protected bool ShouldSerializeMinOrphanLines() 
		{ 
			return ( findIndex( Index_MinOrphanLines ) != -1 ); 
		}

		[XmlAttribute("ClientAreaOnly")]
		bool _clientAreaOnly 
		{ 
			get { return (bool) serializableValue( Index_ClientAreaOnly ); } 
			set { setValue( Index_ClientAreaOnly, value ); } 
		} 
		protected bool ShouldSerializeClientAreaOnly() 
		{ 
			return ( findIndex( Index_ClientAreaOnly ) != -1 ); 
		}

		[XmlAttribute("ShapeFillColor")]
		Color _shapeFillColor 
		{ 
			get { return (Color) serializableValue( Index_ShapeFillColor ); } 
			set { setValue( Index_ShapeFillColor, value ); } 
		} 
		protected bool ShouldSerializeShapeFillColor() 
		{ 
			return ( findIndex( Index_ShapeFillColor ) != -1 ); 
		}

		/// <summary>
		/// Same wrapping as _brush: a C1DBrush is created around the stored Brush on read, and the
		/// plain Brush is stored on write.
		/// </summary>
		[XmlElement("ShapeFillBrush")]		
		C1DBrush _shapeFillBrush 
		{ 
			get { return new C1DBrush( (Brush) serializableValue( Index_ShapeFillBrush ) ); } 
			set { setValue( Index_ShapeFillBrush, value.ToBrush() ); } 
		} 
		protected bool ShouldSerializeShapeFillBrush() 
		{ 
			return ( findIndex( Index_ShapeFillBrush ) != -1 ); 
		}

		[XmlAttribute("ShapeLine")]
		LineDef _shapeLine 
		{ 
			get { return (LineDef) serializableValue( Index_ShapeLine ); } 
			set { setValue( Index_ShapeLine, value ); } 
		} 
		protected bool ShouldSerializeShapeLine() 
		{ 
			return ( findIndex( Index_ShapeLine ) != -1 ); 
		}

		[XmlAttribute("FlowAlign")]
		FlowAlignEnum _flowAlign
		{ 
			get { return (FlowAlignEnum) serializableValue( Index_FlowAlign ); } 
			set { setValue( Index_FlowAlign, value ); } 
		} 
		protected bool ShouldSerializeFlowAlign() 
		{ 
			return ( findIndex( Index_FlowAlign ) != -1 ); 
		}

		[XmlAttribute("FlowAlignChildren")]
		FlowAlignEnum _flowAlignChildren
		{ 
			get { return (FlowAlignEnum) serializableValue( Index_FlowAlignChildren ); } 
			set { setValue( Index_FlowAlignChildren, value ); } 
		} 
		protected bool ShouldSerializeFlowAlignChildren() 
		{ 
			return ( findIndex( Index_FlowAlignChildren ) != -1 ); 
		}

		/// <summary>
		/// The text indent is a length, stored as returned by AsUnit from the public TextIndent
		/// setter, and defaults to null in props_.
		/// </summary>
		[XmlAttribute("TextIndent")]
		LengthBase _textIndent
		{ 
			get { return (LengthBase) serializableValue( Index_TextIndent ); } 
			set { setValue( Index_TextIndent, value ); } 
		} 
		protected bool ShouldSerializeTextIndent() 
		{ 
			return ( findIndex( Index_TextIndent ) != -1 ); 
		}

		[XmlAttribute("GridLineLeft")]
		LineDef _gridLineLeft 
		{ 
			get { return (LineDef) serializableValue( Index_GridLineLeft ); } 
			set { setValue( Index_GridLineLeft, value ); } 
		} 
		protected bool ShouldSerializeGridLineLeft() 
		{ 
			return ( findIndex( Index_GridLineLeft ) != -1 ); 
		}

		[XmlAttribute("GridLineRight")]
		LineDef _gridLineRight 
		{ 
			get { return (LineDef) serializableValue( Index_GridLineRight ); } 
			set { setValue( Index_GridLineRight, value ); } 
		} 
		protected bool ShouldSerializeGridLineRight() 
		{ 
			return ( findIndex( Index_GridLineRight ) != -1 ); 
		}

		[XmlAttribute("GridLineTop")]
		LineDef _gridLineTop 
		{ 
			get { return (LineDef) serializableValue( Index_GridLineTop ); } 
			set { setValue( Index_GridLineTop, value ); } 
		} 
		protected bool ShouldSerializeGridLineTop() 
		{ 
			return ( findIndex( Index_GridLineTop ) != -1 ); 
		}

		[XmlAttribute("GridLineBottom")]
		LineDef _gridLineBottom 
		{ 
			get { return (LineDef) serializableValue( Index_GridLineBottom ); } 
			set { setValue( Index_GridLineBottom, value ); } 
		} 
		protected bool ShouldSerializeGridLineBottom() 
		{ 
			return ( findIndex( Index_GridLineBottom ) != -1 ); 
		}

		[XmlAttribute("GridLineVert")]
		LineDef _gridLineVert 
		{ 
			get { return (LineDef) serializableValue( Index_GridLineVert ); } 
			set { setValue( Index_GridLineVert, value ); } 
		} 
		protected bool ShouldSerializeGridLineVert() 
		{ 
			return ( findIndex( Index_GridLineVert ) != -1 ); 
		}

		[XmlAttribute("GridLineHorz")]
		LineDef _gridLineHorz 
		{ 
			get { return (LineDef) serializableValue( Index_GridLineHorz ); } 
			set { setValue( Index_GridLineHorz, value ); } 
		} 

		protected bool ShouldSerializeGridLineHorz() 
		{
			return ( findIndex( Index_GridLineHorz ) != -1 ); 
		}

		/// <summary>
		/// True only for a locally stored whole Font; fonts held only as parts are written through
		/// the separate part attributes below.
		/// </summary>
		protected bool ShouldSerializeFont()
		{ 
			return ( findIndex( Index_Font ) != -1 ); 
		}

		/// <summary>
		/// The getter converts the local Font to text with the standard Font TypeConverter. The
		/// setter stores that raw string rather than a Font, and SerializeOwner turns it back into
		/// a Font once the owner is assigned.
		/// </summary>
		[XmlAttribute("Font")]
		string _font 
		{ 
			get
			{
				// The invariant culture keeps the text independent of the current culture, for
				// example the decimal separator in a fractional point size, so it reads back the
				// same everywhere.
				string key = TypeDescriptor.GetConverter(typeof(Font)).ConvertToString( null, System.Globalization.CultureInfo.InvariantCulture, serializableValue( Index_Font ) );
				return key;
			}
			set { setValue( Index_Font, value ); } 
		}

		/// <summary>
		/// Through the public setters a style never holds both a whole Font and part entries. The
		/// Font setter removes the parts, and each part setter rewrites a stored Font instead of
		/// adding an entry. These serialization setters store parts directly.
		/// </summary>
		protected bool ShouldSerializeFontName()
		{ 
			return ( findIndex( Index_FontName ) != -1 ); 
		}

		[XmlAttribute("FontName")]
		string _fontName 
		{ 
			get { return (string) serializableValue( Index_FontName ); } 
			set { setValue( Index_FontName, value ); } 
		} 

		protected bool ShouldSerializeFontSize()
		{ 
			return ( findIndex( Index_FontSize ) != -1 ); 
		}

		[XmlAttribute("FontSize")]
		float _fontSize 
		{ 
			get { return (float) serializableValue( Index_FontSize ); } 
			set { setValue( Index_FontSize, value ); } 
		} 

		protected bool ShouldSerializeFontBold()
		{ 
			return ( findIndex( Index_FontBold ) != -1 ); 
		}

		[XmlAttribute("FontBold")]
		bool _fontBold 
		{ 
			get { return (bool) serializableValue( Index_FontBold ); } 
			set { setValue( Index_FontBold, value ); } 
		} 

		protected bool ShouldSerializeFontItalic()
		{ 
			return ( findIndex( Index_FontItalic ) != -1 ); 
		}

		[XmlAttribute("FontItalic")]
		bool _fontItalic 
		{ 
			get { return (bool) serializableValue( Index_FontItalic ); } 
			set { setValue( Index_FontItalic, value ); } 
		
		} 
		protected bool ShouldSerializeFontUnderline()
		{ 
			return ( findIndex( Index_FontUnderline ) != -1 ); 
		}

		[XmlAttribute("FontUnderline")]
		bool _fontUnderline 
		{ 
			get { return (bool) serializableValue( Index_FontUnderline ); } 
			set { setValue( Index_FontUnderline, value ); } 
		} 

		protected bool ShouldSerializeFontStrikeout()
		{ 
			return ( findIndex( Index_FontStrikeout ) != -1 ); 
		}

		[XmlAttribute("FontStrikeout")]
		bool _fontStrikeout 
		{ 
			get { return (bool) serializableValue( Index_FontStrikeout ); } 
			set { setValue( Index_FontStrikeout, value ); } 
		} 

		/// <summary>
		/// Extracts one font part from this style's own Font entry. It returns null for indices
		/// outside 61 to 66, or when no whole Font is stored locally. For example, a local Font of
		/// Arial 12 bold gives 12f for Index_FontSize and true for Index_FontBold.
		/// </summary>
		object derivedValue(int index)
		{
			int i;
			switch(index)
			{
				case Index_FontName:
					i = hashtable_.IndexOf( Index_Font );
					if(i != -1)
						return (( (Font) hashtable_.Values[i] ).Name);
					break;
				case Index_FontSize:
					i = hashtable_.IndexOf( Index_Font );
					if(i != -1)
						return (( (Font) hashtable_.Values[i] ).Size);
					break;
				case Index_FontBold:
					i = hashtable_.IndexOf( Index_Font );
					if(i != -1)
						return (( (Font) hashtable_.Values[i] ).Bold);
					break;
				case Index_FontItalic:
					i = hashtable_.IndexOf( Index_Font );
					if(i != -1)
						return (( (Font) hashtable_.Values[i] ).Italic);
					break;
				case Index_FontUnderline:
					i = hashtable_.IndexOf( Index_Font );
					if(i != -1)
						return (( (Font) hashtable_.Values[i] ).Underline);
					break;
				case Index_FontStrikeout:
					i = hashtable_.IndexOf( Index_Font );
					if(i != -1)
						return (( (Font) hashtable_.Values[i] ).Strikeout);
					break;
			}
			// Any other index, or no local Font, yields null, which lets callers fall through to
			// their next source.
			return null;
		}

		/// <summary>
		/// Gives this style's local answer: the stored entry, or else a part taken from a stored
		/// Font. Parents, owner and defaults are not consulted.
		/// </summary>
		internal object optionalValue(int index)
		{
			int i = findIndex( index );
			if(i != -1)
				return hashtable_.Values[i];
			
			return derivedValue(index);
		}

		/// <summary>
		/// Returns the position of the key in the table's Keys and Values arrays, or -1 when
		/// absent; callers use that position to index Values directly.
		/// </summary>
		internal int findIndex(int index) 
		{ 
			return hashtable_.IndexOf(index); 
		}
		/// <summary>
		/// Stores or replaces the local entry without comparing it to the inherited value;
		/// trySetValue is the variant that skips values equal to the effective one.
		/// </summary>
		internal void setValue(int index, object value) 
		{ 
			hashtable_.Set(index, value); 
		}
		/// <summary>
		/// The props_ default alone, ignoring local, owner and inherited values.
		/// </summary>
		internal object defaultValue(int index) 
		{ 
			return props_[index].Default; 
		}
		/// <summary>
		/// Effective value of a property: the derived chain result from derivedStyleValue, or the
		/// props_ default when that gives null. Properties with a null default can still return
		/// null.
		/// </summary>
		internal object value(int index)
		{
			object curObj = derivedStyleValue(index);
			if(curObj == null)
				curObj = props_[index].Default;
			return curObj;
		}
		/// <summary>
		/// Resolves a property without the props_ default, returning the first non-null result.
		/// Order: local value (including parts of a local Font), then the owner's value. For
		/// inheriting properties it then tries the AmbientParent chain, the owner's ambient value
		/// and the style of the owner's AmbientParent. For the others it tries the Parent chain and
		/// the owner's non-ambient value.
		/// </summary>
		internal object derivedStyleValue(int index)
		{
			object curObj = optionalValue(index);
			if(curObj != null)
				return curObj;

			// The owner is asked before any parent, so a value the owner supplies overrides
			// everything inherited. The index is shifted down by Index_SpacingLeft to the owner's
			// numbering.
			curObj = styleOwner_.GetProp(index - Index_SpacingLeft, null);
			if(curObj != null)
				return curObj;

			Style curStyle;
			// Each parent repeats this whole lookup, including asking its own owner, so resolution
			// climbs the chain until some level answers.
			if(props_[index].InheritDefault)
			{
				curStyle = AmbientParent;
				if(curStyle != null)
				{
					curObj = curStyle.derivedStyleValue(index);
					if(curObj != null)
						return curObj;
				}
				curObj = styleOwner_.GetAmbientPropValue(index - Index_SpacingLeft, null);
				if(curObj != null)
					return curObj;

				// Last step for inheriting properties: the lookup continues in the style of the
				// owner's ambient parent, and its result is returned as is, null included.
				IStyleOwner parentOwner = styleOwner_.AmbientParent;
				if(parentOwner != null)
				{
					return parentOwner.Style.derivedStyleValue(index);
				}
			}
			else
			{
				// Non-inheriting properties follow Parent only and never reach the owner's
				// AmbientParent, so they stop at the top of the Parent chain.
				curStyle = Parent;
				if(curStyle != null)
				{
					curObj = curStyle.derivedStyleValue(index);
					if(curObj != null)
						return curObj;
				}
				curObj = styleOwner_.GetNonAmbientPropValue(index - Index_SpacingLeft, null);
				if(curObj != null)
					return curObj;
			}
			return null;
		}
		/// <summary>
		/// A style-only version of derivedStyleValue: local entry, local font part, then the
		/// AmbientParent or Parent chain chosen by InheritDefault. It never touches styleOwner_ and
		/// applies no default, so an unset property returns null.
		/// </summary>
		internal object optionalStyleValue(int index)
		{
			int i = findIndex( index );
			if(i != -1)
				return hashtable_.Values[i];

			object curObj = derivedValue(index);
			if(curObj != null)
				return curObj;
			Style curStyle;
			if(props_[index].InheritDefault)
			{
				curStyle = AmbientParent;
				if(curStyle != null)
				{
					curObj = curStyle.optionalStyleValue(index);
					if(curObj != null)
						return curObj;
				}
			}
			else
			{
				curStyle = Parent;
				if(curStyle != null)
				{
					curObj = curStyle.optionalStyleValue(index);
					if(curObj != null)
						return curObj;
				}
			}

			return null;
		}

		/// <summary>
		/// Returns only the stored entry, without deriving font parts, or defaultObj when absent.
		/// The link and Children accessors use it so reading them never consults parents or the
		/// owner.
		/// </summary>
		internal object optionalValue(int index, object defaultObj)
		{
			int i = findIndex( index );
			if(i != -1)
				return hashtable_.Values[i];
			return defaultObj;
		}
		/// <summary>
		/// Stores obj only when it differs from the effective value. For example, with TextColor
		/// resolving to the default Black, trySetValue(Index_TextColor, Color.Black) adds nothing,
		/// while Color.Red is stored. A value equal to the inherited one therefore stays non-local
		/// and follows later parent changes.
		/// </summary>
		internal void trySetValue(int index, object obj) 
		{ 
			object curObj = value(index);
			if(curObj == null && obj == null)
				return;
			if(curObj != null && curObj.Equals(obj))
				return;
			setValue(index, obj); 
		}

		/// <summary>
		/// Pairs a Font with whether whoever holds it must dispose it. derivedFont() returns one so
		/// that a font built on the fly can be released in a using block, while stored or shared
		/// default fonts are left alone.
		/// </summary>
		internal struct FontHolder : IDisposable
		{
			Font font_;
			bool fToBeDisposed_;
			
			public FontHolder(Font font, bool fToBeDisposed)
			{
				font_ = font;
				fToBeDisposed_ = fToBeDisposed;
			}
			/// <summary>
			/// Disposes only when the flag is set; a stored Font or the shared default passes
			/// through untouched.
			/// </summary>
			public void Dispose() 
			{ 
				if(fToBeDisposed_ && font_ != null)
				{
					font_.Dispose();
					font_ = null;
				}
			}
			public Font Font 
			{ 
				get { return font_; } 
			}
			/// <summary>
			/// Lets a FontHolder be passed wherever a Font is expected without reading its Font
			/// property.
			/// </summary>
			public static implicit operator Font(FontHolder holder)
			{
				return holder.font_;
			}
		}

		/// <summary>
		/// If this style stores a whole Font, that exact object is returned and must not be
		/// disposed. Otherwise each font part is resolved through the chain. If any part resolves,
		/// a new Font is built from them, with defFont filling gaps and fToBeDisposed set. If none
		/// resolve, defFont itself is returned.
		/// </summary>
		internal Font derivedFont(out bool fToBeDisposed)
		{
			fToBeDisposed = false;
			// Only a local Font takes this shortcut. An inherited Font goes through the merge
			// below, so parts set on this style can still override it.
			if(hashtable_.ContainsKey(Index_Font))
				return (Font)value(Index_Font);
			// defFont is the Font resolved through owner and AmbientParent, or the shared props_
			// default built from FontDefaultFamily and FontDefaultSize.
			Font defFont = (Font) value( Index_Font );
			object fontObj;
      object fontSizeObj = null;
			object fontBoldObj;
			object fontItalicObj;
			object fontUnderlineObj;
 		  object fontStrikeoutObj;

			// Parts can also come from a parent's stored Font, because each parent's lookup
			// derives parts from its own Font. Example, with the owner supplying nothing: parent
			// Font Arial 12 bold, child with only FontItalic true. Name Arial, size 12 and bold
			// come from the parent's Font and italic from the child, giving a new Arial 12
			// Bold|Italic.
			fontObj = derivedStyleValue( Index_FontName );
			fontSizeObj = derivedStyleValue( Index_FontSize );
			fontBoldObj = derivedStyleValue( Index_FontBold );
			fontItalicObj = derivedStyleValue( Index_FontItalic );
			fontUnderlineObj = derivedStyleValue( Index_FontUnderline );
 		  fontStrikeoutObj = derivedStyleValue( Index_FontStrikeout );

			if(fontObj != null || fontSizeObj != null || fontBoldObj != null || 
				fontItalicObj != null || fontStrikeoutObj != null || fontUnderlineObj != null)
			{
				// Flags start at Regular and each true part adds its bit; a part left null takes
				// that bit from defFont.
				FontStyle aFontStyle = FontStyle.Regular;
				string aFamily = (fontObj == null) ? defFont.Name : (string) fontObj;
				float aSize = (fontSizeObj == null) ? defFont.Size : (float) fontSizeObj;
				if( (fontBoldObj == null) ? defFont.Bold : (bool) fontBoldObj )
					aFontStyle |= FontStyle.Bold;
				if( (fontItalicObj == null) ? defFont.Italic : (bool) fontItalicObj )
					aFontStyle |= FontStyle.Italic;
				if( (fontUnderlineObj == null) ? defFont.Underline : (bool) fontUnderlineObj )
					aFontStyle |= FontStyle.Underline;
				if( (fontStrikeoutObj == null) ? defFont.Strikeout : (bool) fontStrikeoutObj )
					aFontStyle |= FontStyle.Strikeout;

				// The caller owns this new Font; the Font property getter discards this flag,
				// while derivedFont() keeps it in a FontHolder.
				fToBeDisposed = true;
				return new Font( aFamily, aSize, aFontStyle );
			}
			return defFont;
		}

		/// <summary>
		/// Wraps the merged font with its dispose flag so callers can write using (var f =
		/// derivedFont()) and dispose only built fonts.
		/// </summary>
		internal FontHolder derivedFont()
		{
			bool fToBeDisposed;
			Font dFont = derivedFont(out fToBeDisposed);
			return new FontHolder(dFont, fToBeDisposed);
		}

		/// <summary>
		/// Drops the local entry so the property resolves through owner, parents and default again;
		/// the property-group Reset methods call this.
		/// </summary>
		internal void removeValue(int index) 
		{ 
			hashtable_.Remove(index);			
		}

		/// <summary>
		/// Builds a style for the XML reader. The owner is set directly, with no parent links, no
		/// registration in the owner style's Children and no childCount_ change. The links arrive
		/// later through the _parent and _ambientParent attributes.
		/// </summary>
		internal static Style createForSerialization(IStyleOwner owner)
		{
			Style ret = new Style();
			ret.styleOwner_ = owner;
			return ret;
		}
		
		#endregion

        #region interface

        /// <summary>
        /// The table's stored values and their index keys, as two arrays with matching positions;
        /// CopyFrom reads another style through these.
        /// </summary>
        internal object[] Values
        {
            get { return hashtable_.Values; }
        }
        internal int[] Keys
        {
            get { return hashtable_.Keys; }
        }

        /// <summary>
        /// True when any of the six grid lines resolves to a LineDef, whether local, inherited or
        /// supplied by the owner. Their props_ defaults are null, so a chain with no grid line
        /// gives false.
        /// </summary>
        internal bool needToUseGrid() 
		{
			return value(Index_GridLineBottom) != null || value(Index_GridLineVert) != null || value(Index_GridLineLeft) != null || value(Index_GridLineRight) != null || value(Index_GridLineTop) != null || value(Index_GridLineHorz) != null;
		}

		/// <summary>
		/// True when nothing is stored locally; inherited values do not count.
		/// </summary>
		internal bool IsEmpty
		{	get { return hashtable_.IsEmpty(); } }

		/// <summary>
		/// Counts links pointing at this style, not the entries of Children, so it can differ from
		/// Children.Count.
		/// </summary>
		internal int ChildCount
		{
			get { return childCount_; }
		}

		/// <summary>
		/// Clears every local entry, the parent links and the Children collection included, and
		/// zeroes childCount_. The counts kept on the former parents are not changed.
		/// </summary>
		public void reset()
		{
			hashtable_.Clear();
			childCount_ = 0;
		}

		/// <summary>
		/// Replaces this style's whole table with copies of withStyle's entries, except Children.
		/// Parent and AmbientParent come first in the new arrays, then every other property. Values
		/// are shared by reference, except the background image, which gets a new
		/// DictionaryImageLink owned by this style.
		/// </summary>
		public void CopyFrom( Style withStyle )
		{
			System.Collections.Generic.List<int> aKeyList = new System.Collections.Generic.List<int>();
			System.Collections.Generic.List<object> aValueList = new System.Collections.Generic.List<object>();

			// Flags records one bit per copied key and is assigned together with Keys and Values
			// at the end, so the three describe the same set.
			BitVector128 aFlags = default(BitVector128);
			if(withStyle.Keys != null)
			{
				for(int i = 0; i < withStyle.Keys.Length; i++)
				{
					// First pass: keys 0 to 2 except Children, that is Parent and AmbientParent.
					// Storing them directly leaves childCount_ of the linked styles unchanged.
					if( (withStyle.Keys[i] <= Index_Parents) && 
						(withStyle.Keys[i] != Index_Children) )
					{
                        aFlags.SetBit(withStyle.Keys[i], true);
						aKeyList.Add(withStyle.Keys[i]);
						aValueList.Add(withStyle.Values[i]);
					}
				}
			}
			if(withStyle.Keys != null)
			{
				for(int i = 0; i < withStyle.Keys.Length; i++)
				{
					// Second pass: every property key above the links, in withStyle's order.
					if( withStyle.Keys[i] > Index_Parents )
					{
                        aFlags.SetBit(withStyle.Keys[i], true);
						aKeyList.Add(withStyle.Keys[i]);
						switch(withStyle.Keys[i])
						{
							case Index_BackgroundImage:
                                // The new link is created with this style as its owner and then
                                // takes the source's contents, so the two styles do not share one
                                // link object.
                                DictionaryImageLink newBGImageLink = new DictionaryImageLink( this );
								newBGImageLink.AssignFrom( (DictionaryImageLink) withStyle.Values[i] );
								aValueList.Add( newBGImageLink );
								break;
							default:
								aValueList.Add(withStyle.Values[i]);
								break;
						}
					}
				}
			}
			
			// The previous Keys, Values and Flags are replaced wholesale; none of this style's
			// former entries survive, its Children collection included.
			hashtable_.Keys = aKeyList.ToArray();
			hashtable_.Values = aValueList.ToArray();
            hashtable_.Flags = aFlags;
		}

		public IStyleOwner Owner
		{ get { return styleOwner_; } }

		/// <summary>
		/// The setter moves one unit of childCount_ from the old parent to the new one. Assigning
		/// the same parent again leaves the count as it was, one down and one up. Null is stored
		/// through setValue and only the old parent's count drops.
		/// </summary>
		public Style Parent
		{
			get { return (Style) optionalValue( Index_Parent, null); } 
			set 
			{ 
				Style curObj;
				curObj = (Style) optionalValue( Index_Parent ,null);
				if(curObj != null)
					curObj.childCount_--;
				setValue( Index_Parent, value ); 
				if(value != null)
					value.childCount_++;
			}
		}

		/// <summary>
		/// Write-only shortcut that sets both links; the new style's childCount_ rises by two, and
		/// each old link's target drops by one.
		/// </summary>
		public Style Parents
		{ 
			set 
			{ 
				Parent = value;
				AmbientParent = value;
			} 
		}

		/// <summary>
		/// Created on first read and stored in the table. Merely reading Children therefore adds a
		/// local entry, and HasChildren then reports true even for an empty collection.
		/// </summary>
		public StyleCollection Children
		{ 
			get
			{
				StyleCollection ret = (StyleCollection) optionalValue( Index_Children, null);
				if(ret == null)
				{
					ret = new StyleCollection( this );
					setValue( Index_Children, ret ); 
				
				}
				return ret;
			}
		}
		/// <summary>
		/// Tests only whether the collection exists, without creating it; it says nothing about how
		/// many styles it holds.
		/// </summary>
		public bool HasChildren
		{ get { return (optionalValue( Index_Children, null) != null); } }

		public Style AmbientParent
		{
			get { return (Style) optionalValue( Index_AmbientParent, null); }
			set 
			{ 
				Style curObj;
				curObj = (Style) optionalValue( Index_AmbientParent ,null);
				if(curObj != null)
					curObj.childCount_--;
				setValue( Index_AmbientParent, value ); 
				if(value != null)
					value.childCount_++;
			}
		}

		public System.Drawing.Image BackgroundImage
		{
			// Reads through value(), so an inherited link's image is returned; null when no link
			// resolves anywhere.
			get 
			{ 
				DictionaryImageLink backImage = (DictionaryImageLink) value( Index_BackgroundImage );
				if(backImage != null)
					return backImage.Image;
				return null; 
			}
			// The first assignment creates a link owned by this style. A link inherited from a
			// parent is left untouched, and this style gets its own link instead.
			// BackgroundImageName behaves the same way.
			set 
			{
				DictionaryImageLink backImage = (DictionaryImageLink) this.optionalValue( Index_BackgroundImage, null );
				if(backImage == null)
				{
					backImage = new DictionaryImageLink( this );
					setValue( Index_BackgroundImage, backImage ); 
				}
				backImage.Image = value;
			}
		}
		public string BackgroundImageName
		{
			get 
			{ 
				// Same resolution as the BackgroundImage getter, returning the link's item name
				// instead of the image.
				DictionaryImageLink backImage = (DictionaryImageLink) value( Index_BackgroundImage );
				if(backImage != null)
					return backImage.ItemName;
				return null; 
			}
			set 
			{
				DictionaryImageLink backImage = (DictionaryImageLink) this.optionalValue( Index_BackgroundImage, null );
				if(backImage == null)
				{
					backImage = new DictionaryImageLink( this );
					setValue( Index_BackgroundImage, backImage ); 
				}
				backImage.ItemName = value;
			}
		}

		/// <summary>
		/// The typed properties from here on read the effective value through value() and cast it.
		/// Each value-type property among them has a non-null props_ default, which value() falls
		/// back to, so the unboxing cast receives a value.
		/// </summary>
		public Brush Brush
		{ 
			get { return (Brush) value( Index_Brush ); } 
			set { setValue( Index_Brush, value ); } 
		}

		public Color TextColor
		{ 
			get { return (Color) value( Index_TextColor ); } 
			set { setValue( Index_TextColor, value ); } 
		}

		public float TextAngle
		{ 
			get { return (float) value( Index_TextAngle ); } 
			set { setValue( Index_TextAngle, value ); } 
		}

		public AlignHorzEnum TextAlignHorz
		{ 
			get { return (AlignHorzEnum) value( Index_TextAlignHorz ); } 
			set { setValue( Index_TextAlignHorz, value ); } 
		}

		public AlignVertEnum TextAlignVert
		{ 
			get { return (AlignVertEnum) value( Index_TextAlignVert ); } 
			set { setValue( Index_TextAlignVert, value ); } 
		}

		public float LineSpacing
		{ 
			get { return (float) value( Index_LineSpacing ); } 
			set { setValue( Index_LineSpacing, value ); } 
		}

		public bool WordWrap
		{ 
			get { return (bool) value( Index_WordWrap ); } 
			set { setValue( Index_WordWrap, value ); } 
		}

		public TextPositionEnum TextPosition
		{ 
			get { return (TextPositionEnum) value( Index_TextPosition ); } 
			set { setValue( Index_TextPosition, value ); } 
		}

		public C1HyperlinkAttrs HyperlinkAttrs
		{ 
			get { return (C1HyperlinkAttrs) value( Index_HyperlinkAttrs ); } 
			set { setValue( Index_HyperlinkAttrs, value ); } 
		}

		public C1HyperlinkAttrs VisitedHyperlinkAttrs
		{ 
			get { return (C1HyperlinkAttrs) value( Index_VisitedHyperlinkAttrs ); } 
			set { setValue( Index_VisitedHyperlinkAttrs, value ); } 
		}

		public C1HyperlinkAttrs HoverHyperlinkAttrs
		{ 
			get { return (C1HyperlinkAttrs) value( Index_HoverHyperlinkAttrs ); } 
			set { setValue( Index_HoverHyperlinkAttrs, value ); } 
		}

		/// <summary>
		/// ActiveHyperlinkAttrs has a null default in props_, so this getter returns null when
		/// neither the styles nor the owner supply one.
		/// </summary>
		public C1HyperlinkAttrs ActiveHyperlinkAttrs
		{ 
			get { return (C1HyperlinkAttrs) value( Index_ActiveHyperlinkAttrs ); } 
			set { setValue( Index_ActiveHyperlinkAttrs, value ); } 
		}

		public bool TreatLastLineNotEndOfParagraph
		{ 
			get { return (bool) value( Index_TreatLastLineNotEndOfParagraph ); } 
			set { setValue( Index_TreatLastLineNotEndOfParagraph, value ); } 
		}
		
		public bool EolIsEndOfParagraph
		{ 
			get { return (bool) value( Index_EolIsEndOfParagraph ); } 
			set { setValue( Index_EolIsEndOfParagraph, value ); } 
		}

		public bool MeasureTrailingSpaces
		{ 
			get { return (bool) value( Index_MeasureTrailingSpaces ); } 
			set { setValue( Index_MeasureTrailingSpaces, value ); } 
		}

		/// <summary>
		/// Each read returns a fresh OffsetsImp bound to this style, so edits through it write
		/// straight into this table. The setter copies the four sides via AsUnit without the
		/// absolute-unit check that OffsetsImp applies to its own setters.
		/// </summary>
		public IOffsets Padding
		{ 
			get { return new OffsetsImp( this, Index_PaddingLeft, Index_PaddingTop, Index_PaddingRight, Index_PaddingBottom ); } 
			set 
			{	
				setValue( Index_PaddingLeft, value.Left.AsUnit );
				setValue( Index_PaddingTop, value.Top.AsUnit );
				setValue( Index_PaddingRight, value.Right.AsUnit );
				setValue( Index_PaddingBottom, value.Bottom.AsUnit );
			} 
		}

		/// <summary>
		/// Same view and setter pattern as Padding over the four spacing entries 3 to 6, which are
		/// the first entries numbered for the owner.
		/// </summary>
		public IOffsets Spacing
		{ 
			get { return new OffsetsImp( this, Index_SpacingLeft, Index_SpacingTop, Index_SpacingRight, Index_SpacingBottom ); } 
			set 
			{	
				setValue( Index_SpacingLeft, value.Left.AsUnit );
				setValue( Index_SpacingTop, value.Top.AsUnit );
				setValue( Index_SpacingRight, value.Right.AsUnit );
				setValue( Index_SpacingBottom, value.Bottom.AsUnit );
			} 
		}

		/// <summary>
		/// The view covers the four sides and both corner radii. The setter copies only the four
		/// sides, so radii and expressions keep their current values.
		/// </summary>
		public IBorders Borders
		{ 
			get { return new BordersImp( this, Index_BorderLeft, Index_BorderTop, Index_BorderRight, Index_BorderBottom, Index_BorderRadiusX, Index_BorderRadiusY ); } 
			set 
			{	
				setValue( Index_BorderLeft, value.Left );
				setValue( Index_BorderTop, value.Top );
				setValue( Index_BorderRight, value.Right );
				setValue( Index_BorderBottom, value.Bottom );
			} 
		}

		/// <summary>
		/// The setter copies all six lines, Vert and Horz included, from the given IGridLines.
		/// </summary>
		public IGridLines GridLines
		{ 
			get { return new GridLinesImp( this, Index_GridLineLeft, Index_GridLineTop, Index_GridLineRight, Index_GridLineBottom, Index_GridLineVert, Index_GridLineHorz ); } 
			set 
			{	
				setValue( Index_GridLineLeft, value.Left );
				setValue( Index_GridLineTop, value.Top );
				setValue( Index_GridLineRight, value.Right );
				setValue( Index_GridLineBottom, value.Bottom );
				setValue( Index_GridLineVert, value.Vert );
				setValue( Index_GridLineHorz, value.Horz );
			} 
		}
		
		/// <summary>
		/// Arguments follow ImageAlignHorzVertImp's constructor order, with keepAspectRatio third
		/// and before the stretch indices.
		/// </summary>
		public IImageAlign ImageAlign
		{ 
			get { return new ImageAlignHorzVertImp( this, Index_ImageAlign_AlignHorz, Index_ImageAlign_AlignVert, 
				Index_ImageAlign_KeepAspectRatio, Index_ImageAlign_StretchHorz, Index_ImageAlign_StretchVert, 
				Index_ImageAlign_TileHorz, Index_ImageAlign_TileVert ); } 
			set 
			{	
				setValue( Index_ImageAlign_AlignHorz, value.AlignHorz );
				setValue( Index_ImageAlign_AlignVert, value.AlignVert );
				setValue( Index_ImageAlign_KeepAspectRatio, value.KeepAspectRatio );
				setValue( Index_ImageAlign_StretchHorz, value.StretchHorz );
				setValue( Index_ImageAlign_StretchVert, value.StretchVert );
				setValue( Index_ImageAlign_TileHorz, value.TileHorz );
				setValue( Index_ImageAlign_TileVert, value.TileVert );
			} 
		}
		
		/// <summary>
		/// Same view over entries 22 to 28, which resolve through the Parent chain instead of
		/// AmbientParent.
		/// </summary>
		public IImageAlign BackgroundImageAlign
		{ 
			get { return new ImageAlignHorzVertImp( this, Index_BackgroundImageAlign_AlignHorz, Index_BackgroundImageAlign_AlignVert, 
				Index_BackgroundImageAlign_KeepAspectRatio, Index_BackgroundImageAlign_StretchHorz, Index_BackgroundImageAlign_StretchVert, 
				Index_BackgroundImageAlign_TileHorz, Index_BackgroundImageAlign_TileVert ); } 
			set 
			{	
				setValue( Index_BackgroundImageAlign_AlignHorz, value.AlignHorz );
				setValue( Index_BackgroundImageAlign_AlignVert, value.AlignVert );
				setValue( Index_BackgroundImageAlign_KeepAspectRatio, value.KeepAspectRatio );
				setValue( Index_BackgroundImageAlign_StretchHorz, value.StretchHorz );
				setValue( Index_BackgroundImageAlign_StretchVert, value.StretchVert );
				setValue( Index_BackgroundImageAlign_TileHorz, value.TileHorz );
				setValue( Index_BackgroundImageAlign_TileVert, value.TileVert );
			} 
		}

		public Color BackColor
		{ 
			get { return (Color) value( Index_BackColor ); } 
			set { setValue( Index_BackColor, value ); } 
		}

		public int MinOrphanLines
		{ 
			get { return (int) value( Index_MinOrphanLines ); } 
			set { setValue( Index_MinOrphanLines, value ); } 
		}

		public bool ClientAreaOnly
		{ 
			get { return (bool) value( Index_ClientAreaOnly ); } 
			set { setValue( Index_ClientAreaOnly, value ); } 
		}

		public Brush ShapeFillBrush
		{ 
			get { return (Brush) value( Index_ShapeFillBrush ); } 
			set { setValue( Index_ShapeFillBrush, value ); } 
		}
		
		public Color ShapeFillColor
		{ 
			get { return (Color) value( Index_ShapeFillColor ); } 
			set { setValue( Index_ShapeFillColor, value ); } 
		}

		public LineDef ShapeLine
		{ 
			get { return (LineDef) value( Index_ShapeLine ); } 
			set { setValue( Index_ShapeLine, value ); } 
		}

		public FlowAlignEnum FlowAlign
		{ 
			get { return (FlowAlignEnum) value( Index_FlowAlign ); } 
			set { setValue( Index_FlowAlign, value ); } 
		}

		public FlowAlignEnum FlowAlignChildren
		{ 
			get { return (FlowAlignEnum) value( Index_FlowAlignChildren ); } 
			set { setValue( Index_FlowAlignChildren, value ); } 
		}

		/// <summary>
		/// The getter wraps the resolved length in a new Unit each time; the setter stores the
		/// Unit's AsUnit value.
		/// </summary>
		public Unit TextIndent
		{ 
			get { return new Unit( (LengthBase)  value( Index_TextIndent ) ); } 
			set { setValue( Index_TextIndent, value.AsUnit); } 
		}


		/// <summary>
		/// Returns the merged font from derivedFont but discards the dispose flag. The caller
		/// cannot tell a newly built font from a stored or shared one; derivedFont() keeps that
		/// information in a FontHolder.
		/// </summary>
		public Font Font
		{ 
			get { 
				bool fDummy;
				return derivedFont(out fDummy); 
			} 
			// Stores the whole Font and removes all six part entries, so none of them overrides
			// it; a later part setter then rebuilds this Font instead of storing a part.
			set 
			{	
				setValue( Index_Font, value );
				hashtable_.Remove( Index_FontName );
				hashtable_.Remove( Index_FontSize );
				hashtable_.Remove( Index_FontBold );
				hashtable_.Remove( Index_FontItalic );
				hashtable_.Remove( Index_FontUnderline );
				hashtable_.Remove( Index_FontStrikeout );
			} 
		}

		public string FontName
		{ 
			get
			{
				// Resolves through value(): local part, part of a local Font, owner and
				// AmbientParent chain, then the default family. The other part getters below
				// resolve the same way.
				return (string)value( Index_FontName ); 
				}
			// With a local Font, a new Font replaces it, keeping size, style, unit, GDI charset
			// and vertical flag and changing only the family. Without one, only the name part is
			// stored. Example: local Arial 12 bold with FontName set to a name N becomes N 12
			// bold.
			set 
			{
				int i = findIndex( Index_Font );
				if(i != -1)
				{
					Font font = (Font) hashtable_.Values[i];
					setValue( Index_Font, new Font( value, font.Size, font.Style, font.Unit, font.GdiCharSet, font.GdiVerticalFont ) );
				}
				else
					setValue( Index_FontName, value ); 
			}
		}

		public float FontSize
		{ 
			get { return (float)value( Index_FontSize );}
			// With a local Font, a new Font reuses its FontFamily, style, unit, GDI charset and
			// vertical flag with the new size. For example, local Arial 10 with FontSize = 14
			// becomes Arial 14 of the same style. Otherwise only the size part is stored.
			set 
			{
				int i = findIndex( Index_Font );
				if(i != -1)
				{
					Font font = (Font) hashtable_.Values[i];
					setValue( Index_Font, new Font( font.FontFamily, value, font.Style, font.Unit, font.GdiCharSet, font.GdiVerticalFont ) );
				}
				else
					setValue( Index_FontSize, value ); 
			}
		}

		public bool FontBold
		{ 
			get
			{
				return (bool)value( Index_FontBold );
			}
			// With a local Font, only the Bold bit of its style is set or cleared, and new
			// Font(font, fs) replaces it. Example: Bold|Italic with FontBold = false becomes
			// Italic. Without a local Font, only the bold part is stored.
			set 
			{
				int i = findIndex( Index_Font );
				if(i != -1)
				{
					Font font = (Font) hashtable_.Values[i];
					FontStyle fs = font.Style;
					if(value)
						fs |= FontStyle.Bold;
					else
						fs &= ~FontStyle.Bold;
					setValue( Index_Font, new Font( font, fs ) );
				}
				else
					setValue( Index_FontBold, value ); 
			}
		}
		public bool FontItalic
		{ 
			get
			{
				return (bool)value( Index_FontItalic );
			} 
			// Same as FontBold, acting on the Italic bit.
			set 
			{
				int i = findIndex( Index_Font );
				if(i != -1)
				{
					Font font = (Font) hashtable_.Values[i];
					FontStyle fs = font.Style;
					if(value)
						fs |= FontStyle.Italic;
					else
						fs &= ~FontStyle.Italic;
					setValue( Index_Font, new Font( font, fs ) );
				}
				else
					setValue( Index_FontItalic, value ); 
			}
			} 

		public bool FontUnderline
		{ 
			get
			{
				return (bool)value( Index_FontUnderline );
			}
			// Same as FontBold, acting on the Underline bit.
			set 
			{
				int i = findIndex( Index_Font );
				if(i != -1)
				{
					Font font = (Font) hashtable_.Values[i];
					FontStyle fs = font.Style;
					if(value)
						fs |= FontStyle.Underline;
					else
						fs &= ~FontStyle.Underline;
					setValue( Index_Font, new Font( font, fs ) );
				}
				else
					setValue( Index_FontUnderline, value ); 
			}
		}
		public bool FontStrikeout
		{ 
			get
			{
				return (bool)value( Index_FontStrikeout );
			}
			// Same as FontBold, acting on the Strikeout bit.
			set 
			{
				int i = findIndex( Index_Font );
				if(i != -1)
				{
					Font font = (Font) hashtable_.Values[i];
					FontStyle fs = font.Style;
					if(value)
						fs |= FontStyle.Strikeout;
					else
						fs &= ~FontStyle.Strikeout;
					setValue( Index_Font, new Font( font, fs ) );
				}
				else
					setValue( Index_FontStrikeout, value ); 
			}
		} 

        #region IDictionaryItemLinkOwner Members

        /// <summary>
        /// Lets DictionaryImageLink objects created with this style reach the owner's Dictionary;
        /// reading it requires styleOwner_ to be set.
        /// </summary>
        Dictionary IDictionaryItemLinkOwner.Dictionary
        {
            get { return styleOwner_.Dictionary; }
        }

        #endregion
        #endregion

		#region property group implementations

		/// <summary>
		/// Base of the property-group views. It holds the style they read and write and provides
		/// the has, reset and expression helpers. Views keep no values of their own, so any number
		/// of them over one style see the same data.
		/// </summary>
		private class StyleRefBase
		{
			protected Style style_;

			public StyleRefBase(Style style)
			{
				style_ = style;
			}

			/// <summary>Whether the style holds a local value of the property.</summary>
			protected bool has(int index)
			{
				return style_.findIndex(index) != -1;
			}

			/// <summary>Removes the local value, so the property is inherited again.</summary>
			protected void reset(int index)
			{
				style_.removeValue(index);
			}

			/// <summary>
			/// The expression the XML gives for the property (evaluated when the document is
			/// rendered); null when none is set.
			/// </summary>
			protected string getExpr(int index)
			{
				string expr;
				return style_.expressions_ != null && style_.expressions_.TryGetValue(index, out expr) ? expr : null;
			}

			/// <summary>
			/// A null or empty expression removes the entry, and the dictionary is created only
			/// when the first non-empty expression is stored. Expressions are kept apart from
			/// values: setting one leaves the value unchanged, and resetting the value leaves the
			/// expression.
			/// </summary>
			protected void setExpr(int index, string expr)
			{
				if (expr == null || expr.Length == 0)
				{
					if (style_.expressions_ != null)
						style_.expressions_.Remove(index);
				}
				else
				{
					if (style_.expressions_ == null)
						style_.expressions_ = new Dictionary<int, string>();
					style_.expressions_[index] = expr;
				}
			}
		}

		/// <summary>
		/// View over four length entries; the indices chosen by the caller decide whether it edits
		/// padding or spacing.
		/// </summary>
		private class OffsetsImp : StyleRefBase, IOffsets
		{
			private int left_;
			private int top_;
			private int right_;
			private int bottom_;

			public OffsetsImp(Style style, int left, int top, int right, int bottom) : base(style)
			{
				left_ = left;
				top_ = top;
				right_ = right;
				bottom_ = bottom;
			}

			/// <summary>
			/// Rejects a non-absolute Unit with an Exception whose message shows the value. Each
			/// setter calls it before storing, so a rejected value leaves the table unchanged.
			/// </summary>
			private void checkAbsolute(Unit unit)
			{
				if(!unit.IsAbs)
					throw new Exception(string.Format("Spacing or Padding defined as [{0}] but it must be specified in absolute units.", unit));
			}

			public Unit Left
			{
				// Reads through value(), so an unset side comes from owner or parents, or from the
				// null props_ default.
				get { return new Unit( (LengthBase) style_.value( left_ ) ); }
				set 
				{
					checkAbsolute( value );
					style_.setValue( left_, value.AsUnit );
				}
			}

			public Unit Top
			{
				get { return new Unit( (LengthBase) style_.value( top_ ) ); }
				set 
				{
					checkAbsolute( value );
					style_.setValue( top_, value.AsUnit );
				}
			}

			public Unit Right
			{
				get { return new Unit( (LengthBase) style_.value( right_ ) ); }
				set 
				{
					checkAbsolute( value );
					style_.setValue( right_, value.AsUnit );
				}
			}

			public Unit Bottom
			{
				get { return new Unit( (LengthBase) style_.value( bottom_ ) ); }
				set 
				{
					checkAbsolute( value );
					style_.setValue( bottom_, value.AsUnit );
				}
			}

			/// <summary>
			/// Write-only: one check, then the same Unit stored in all four entries.
			/// </summary>
			public Unit All
			{
				set 
				{
					checkAbsolute( value );
					style_.setValue( left_, value.AsUnit );
					style_.setValue( top_, value.AsUnit );
					style_.setValue( right_, value.AsUnit );
					style_.setValue( bottom_, value.AsUnit );
				}
			}

			public bool HasLeft
			{
				get { return has( left_ ); }
			}

			public void ResetLeft()
			{
				reset( left_ );
			}

			public string LeftExpr
			{
				get { return getExpr( left_ ); }
				set { setExpr( left_, value ); }
			}

			public bool HasTop
			{
				get { return has( top_ ); }
			}

			public void ResetTop()
			{
				reset( top_ );
			}

			public string TopExpr
			{
				get { return getExpr( top_ ); }
				set { setExpr( top_, value ); }
			}

			public bool HasRight
			{
				get { return has( right_ ); }
			}

			public void ResetRight()
			{
				reset( right_ );
			}

			public string RightExpr
			{
				get { return getExpr( right_ ); }
				set { setExpr( right_, value ); }
			}

			public bool HasBottom
			{
				get { return has( bottom_ ); }
			}

			public void ResetBottom()
			{
				reset( bottom_ );
			}

			public string BottomExpr
			{
				get { return getExpr( bottom_ ); }
				set { setExpr( bottom_, value ); }
			}

			/// <summary>
			/// Removes the four local entries so each side resolves through the chain again;
			/// expressions stay.
			/// </summary>
			public void ResetAll()
			{
				reset( left_ );
				reset( top_ );
				reset( right_ );
				reset( bottom_ );
			}

		}

		/// <summary>
		/// View over four LineDef sides and two corner radii; the radii are lengths, not LineDefs.
		/// </summary>
		private class BordersImp : StyleRefBase, IBorders
		{
			private int left_;
			private int top_;
			private int right_;
			private int bottom_;

			private int radiusX_;
			private int radiusY_;

			public BordersImp(Style style, int left, int top, int right, int bottom, int radiusX, int radiusY) : base(style)
			{
				radiusX_ = radiusX;
				radiusY_ = radiusY;
				left_ = left;
				top_ = top;
				right_ = right;
				bottom_ = bottom;
			}

			public LineDef Left
			{
				// Border defaults are null in props_, so an unset side with no inherited border
				// comes back null.
				get { return (LineDef) style_.value( left_ ); }
				set { style_.setValue( left_, value ); }
			}

			public LineDef Top
			{
				get { return (LineDef) style_.value( top_ ); }
				set { style_.setValue( top_, value ); }
			}

			public LineDef Right
			{
				get { return (LineDef) style_.value( right_ ); }
				set { style_.setValue( right_, value ); }
			}

			public LineDef Bottom
			{
				get { return (LineDef) style_.value( bottom_ ); }
				set { style_.setValue( bottom_, value ); }
			}

			/// <summary>
			/// Write-only: the same LineDef for all four sides; the radii are not touched.
			/// </summary>
			public LineDef All
			{
				set 
				{
					style_.setValue( left_, value );
					style_.setValue( top_, value );
					style_.setValue( right_, value );
					style_.setValue( bottom_, value );
				}
			}

			public bool HasLeft
			{
				get { return has( left_ ); }
			}

			public void ResetLeft()
			{
				reset( left_ );
			}

			public string LeftExpr
			{
				get { return getExpr( left_ ); }
				set { setExpr( left_, value ); }
			}

			public bool HasTop
			{
				get { return has( top_ ); }
			}

			public void ResetTop()
			{
				reset( top_ );
			}

			public string TopExpr
			{
				get { return getExpr( top_ ); }
				set { setExpr( top_, value ); }
			}

			public bool HasRight
			{
				get { return has( right_ ); }
			}

			public void ResetRight()
			{
				reset( right_ );
			}

			public string RightExpr
			{
				get { return getExpr( right_ ); }
				set { setExpr( right_, value ); }
			}

			public bool HasBottom
			{
				get { return has( bottom_ ); }
			}

			public void ResetBottom()
			{
				reset( bottom_ );
			}

			public string BottomExpr
			{
				get { return getExpr( bottom_ ); }
				set { setExpr( bottom_, value ); }
			}

			public bool HasRadiusX
			{
				get { return has( radiusX_ ); }
			}

			public void ResetRadiusX()
			{
				reset( radiusX_ );
			}

			public string RadiusXExpr
			{
				get { return getExpr( radiusX_ ); }
				set { setExpr( radiusX_, value ); }
			}

			public bool HasRadiusY
			{
				get { return has( radiusY_ ); }
			}

			public void ResetRadiusY()
			{
				reset( radiusY_ );
			}

			public string RadiusYExpr
			{
				get { return getExpr( radiusY_ ); }
				set { setExpr( radiusY_, value ); }
			}

			/// <summary>
			/// Removes all six local entries, radii included, leaving any expressions in place.
			/// </summary>
			public void ResetAll()
			{
				reset( left_ );
				reset( top_ );
				reset( right_ );
				reset( bottom_ );
				reset( radiusX_ );
				reset( radiusY_ );
			}

			/// <summary>The horizontal radius of rounded corners; empty (square corners) unless set.</summary>
			public Unit RadiusX
			{
				// Radius defaults are null in props_, so the null test maps an unset radius to
				// Unit.Empty instead of wrapping null; RadiusY does the same.
				get { object v = style_.value( radiusX_ ); return v == null ? Unit.Empty : new Unit( (LengthBase) v ); }
				set { style_.setValue( radiusX_, value.AsUnit ); }
			}

			public Unit RadiusY
			{
				get { object v = style_.value( radiusY_ ); return v == null ? Unit.Empty : new Unit( (LengthBase) v ); }
				set { style_.setValue( radiusY_, value.AsUnit ); }
			}

			/// <summary>Rounded when either radius is more than nothing.</summary>
			public bool IsRound
			{
				get { return !RadiusX.IsEmpty || !RadiusY.IsEmpty; }
			}

		}

		/// <summary>
		/// View over seven alignment entries; the caller's indices select either the image group or
		/// the background image group.
		/// </summary>
		private class ImageAlignHorzVertImp : StyleRefBase, IImageAlign
		{
			private int alignHorz_;
			private int alignVert_;
			private int keepAspectRatio_;
			private int stretchHorz_;
			private int stretchVert_;
			private int tileHorz_;
			private int tileVert_;

			public ImageAlignHorzVertImp(Style style, int alignHorz, int alignVert, int keepAspectRatio, 
				int stretchHorz, int stretchVert, int tileHorz, int tileVert) : base(style)
			{
				alignHorz_ = alignHorz;
				alignVert_ = alignVert;
				keepAspectRatio_ = keepAspectRatio;
				stretchHorz_ = stretchHorz;
				stretchVert_ = stretchVert;
				tileHorz_ = tileHorz;
				tileVert_ = tileVert;
			}

			public ImageAlignHorzEnum AlignHorz
			{
				// Both groups default to Left and Top in props_, so AlignHorz and AlignVert always
				// resolve to an enum value.
				get { return (ImageAlignHorzEnum) style_.value( alignHorz_ ); }
				set { style_.setValue( alignHorz_, value ); }
			}

			public ImageAlignVertEnum AlignVert
			{
				get { return (ImageAlignVertEnum) style_.value( alignVert_ ); }
				set { style_.setValue( alignVert_, value ); }
			}

			public bool KeepAspectRatio
			{
				get { return (bool) style_.value( keepAspectRatio_ ); }
				set { style_.setValue( keepAspectRatio_, value ); }
			}

			public bool StretchHorz
			{
				get { return (bool) style_.value( stretchHorz_ ); }
				set { style_.setValue( stretchHorz_, value ); }
			}

			public bool StretchVert
			{
				get { return (bool) style_.value( stretchVert_ ); }
				set { style_.setValue( stretchVert_, value ); }
			}

			public bool TileHorz
			{
				get { return (bool) style_.value( tileHorz_ ); }
				set { style_.setValue( tileHorz_, value ); }
			}

			public bool TileVert
			{
				get { return (bool) style_.value( tileVert_ ); }
				set { style_.setValue( tileVert_, value ); }
			}

			/// <summary>
			/// True only when both stretch flags and KeepAspectRatio resolve true. Setting true
			/// stores all three locally. Setting false stores only KeepAspectRatio = false, and
			/// setting the current value writes nothing. Example: all three true, then BestFit =
			/// false leaves both stretches true and KeepAspectRatio false.
			/// </summary>
			public bool BestFit
			{
				get { return StretchHorz && StretchVert && KeepAspectRatio; }
				set 
				{
					if(BestFit != value)
					{
						if(value)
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

			public bool HasAlignHorz
			{
				get { return has( alignHorz_ ); }
			}

			public void ResetAlignHorz()
			{
				reset( alignHorz_ );
			}

			public string AlignHorzExpr
			{
				get { return getExpr( alignHorz_ ); }
				set { setExpr( alignHorz_, value ); }
			}

			public bool HasAlignVert
			{
				get { return has( alignVert_ ); }
			}

			public void ResetAlignVert()
			{
				reset( alignVert_ );
			}

			public string AlignVertExpr
			{
				get { return getExpr( alignVert_ ); }
				set { setExpr( alignVert_, value ); }
			}

			public bool HasKeepAspectRatio
			{
				get { return has( keepAspectRatio_ ); }
			}

			public void ResetKeepAspectRatio()
			{
				reset( keepAspectRatio_ );
			}

			public string KeepAspectRatioExpr
			{
				get { return getExpr( keepAspectRatio_ ); }
				set { setExpr( keepAspectRatio_, value ); }
			}

			public bool HasStretchHorz
			{
				get { return has( stretchHorz_ ); }
			}

			public void ResetStretchHorz()
			{
				reset( stretchHorz_ );
			}

			public string StretchHorzExpr
			{
				get { return getExpr( stretchHorz_ ); }
				set { setExpr( stretchHorz_, value ); }
			}

			public bool HasStretchVert
			{
				get { return has( stretchVert_ ); }
			}

			public void ResetStretchVert()
			{
				reset( stretchVert_ );
			}

			public string StretchVertExpr
			{
				get { return getExpr( stretchVert_ ); }
				set { setExpr( stretchVert_, value ); }
			}

			public bool HasTileHorz
			{
				get { return has( tileHorz_ ); }
			}

			public void ResetTileHorz()
			{
				reset( tileHorz_ );
			}

			public string TileHorzExpr
			{
				get { return getExpr( tileHorz_ ); }
				set { setExpr( tileHorz_, value ); }
			}

			public bool HasTileVert
			{
				get { return has( tileVert_ ); }
			}

			public void ResetTileVert()
			{
				reset( tileVert_ );
			}

			public string TileVertExpr
			{
				get { return getExpr( tileVert_ ); }
				set { setExpr( tileVert_, value ); }
			}

			/// <summary>
			/// Removes all seven local entries so the group resolves through the chain again.
			/// </summary>
			public void ResetAll()
			{
				reset( alignHorz_ );
				reset( alignVert_ );
				reset( keepAspectRatio_ );
				reset( stretchHorz_ );
				reset( stretchVert_ );
				reset( tileHorz_ );
				reset( tileVert_ );
			}

		}

		/// <summary>
		/// View over six LineDef entries: the four sides plus Vert and Horz.
		/// </summary>
		private class GridLinesImp : StyleRefBase, IGridLines
		{
			private int left_;
			private int top_;
			private int right_;
			private int bottom_;
			private int vert_;
			private int horz_;

			public GridLinesImp(Style style, int left, int top, int right, int bottom, int vert, int horz) : base(style)
			{
				left_ = left;
				top_ = top;
				right_ = right;
				bottom_ = bottom;
				vert_ = vert;
				horz_ = horz;
			}

			public LineDef Left
			{
				get { return (LineDef) style_.value( left_ ); }
				set { style_.setValue( left_, value ); }
			}

			public LineDef Top
			{
				get { return (LineDef) style_.value( top_ ); }
				set { style_.setValue( top_, value ); }
			}

			public LineDef Right
			{
				get { return (LineDef) style_.value( right_ ); }
				set { style_.setValue( right_, value ); }
			}

			public LineDef Bottom
			{
				get { return (LineDef) style_.value( bottom_ ); }
				set { style_.setValue( bottom_, value ); }
			}

			public LineDef Vert
			{
				get { return (LineDef) style_.value( vert_ ); }
				set { style_.setValue( vert_, value ); }
			}

			public LineDef Horz
			{
				get { return (LineDef) style_.value( horz_ ); }
				set { style_.setValue( horz_, value ); }
			}

			/// <summary>
			/// Write-only: the same LineDef goes into all six entries, Vert and Horz included,
			/// which makes needToUseGrid true unless the value is null.
			/// </summary>
			public LineDef All
			{
				set 
				{
					style_.setValue( left_, value );
					style_.setValue( top_, value );
					style_.setValue( right_, value );
					style_.setValue( bottom_, value );
					style_.setValue( vert_, value );
					style_.setValue( horz_, value );
				}
			}

			public bool HasLeft
			{
				get { return has( left_ ); }
			}

			public void ResetLeft()
			{
				reset( left_ );
			}

			public string LeftExpr
			{
				get { return getExpr( left_ ); }
				set { setExpr( left_, value ); }
			}

			public bool HasTop
			{
				get { return has( top_ ); }
			}

			public void ResetTop()
			{
				reset( top_ );
			}

			public string TopExpr
			{
				get { return getExpr( top_ ); }
				set { setExpr( top_, value ); }
			}

			public bool HasRight
			{
				get { return has( right_ ); }
			}

			public void ResetRight()
			{
				reset( right_ );
			}

			public string RightExpr
			{
				get { return getExpr( right_ ); }
				set { setExpr( right_, value ); }
			}

			public bool HasBottom
			{
				get { return has( bottom_ ); }
			}

			public void ResetBottom()
			{
				reset( bottom_ );
			}

			public string BottomExpr
			{
				get { return getExpr( bottom_ ); }
				set { setExpr( bottom_, value ); }
			}

			public bool HasVert
			{
				get { return has( vert_ ); }
			}

			public void ResetVert()
			{
				reset( vert_ );
			}

			public string VertExpr
			{
				get { return getExpr( vert_ ); }
				set { setExpr( vert_, value ); }
			}

			public bool HasHorz
			{
				get { return has( horz_ ); }
			}

			public void ResetHorz()
			{
				reset( horz_ );
			}

			public string HorzExpr
			{
				get { return getExpr( horz_ ); }
				set { setExpr( horz_, value ); }
			}

			/// <summary>
			/// Removes all six local entries; inherited grid lines and stored expressions remain in
			/// effect.
			/// </summary>
			public void ResetAll()
			{
				reset( left_ );
				reset( top_ );
				reset( right_ );
				reset( bottom_ );
				reset( vert_ );
				reset( horz_ );
			}

		}

		#endregion
    }
}
