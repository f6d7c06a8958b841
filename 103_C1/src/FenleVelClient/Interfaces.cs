using System.Drawing;
using System.ComponentModel;
using System.Reflection;

using C1.FenleVelClient.Scripting;  
using SmartAssembly.Attributes;

namespace C1.FenleVelClient
{
    /// <summary>
    /// Common borders functionality for tables, document sections, cells and frames.
    /// </summary>
	[DoNotObfuscateType()]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
	[EditorBrowsable(EditorBrowsableState.Never)]
    [TypeConverter(typeof(ExpandableObjectConverter))]
	internal interface IBorders
	{
        /// <summary>
        /// Left border.
        /// </summary>
		LineDef Left
		{
			get;
			set;
		}
        /// <summary>
        /// Top border.
        /// </summary>
		LineDef Top
		{
			get;
			set;
		}
        /// <summary>
        /// Right border.
        /// </summary>
		LineDef Right
		{
			get;
			set;
		}
        /// <summary>
        /// Bottom border.
        /// </summary>
		LineDef Bottom
		{
			get;
			set;
		}
        /// <summary>
        /// Sets all borders.
        /// </summary>
		LineDef All
		{
			// Write-only, because the four sides can differ and there is then no single value to
			// return. Read Left, Top, Right and Bottom instead.
			set;
		}
        /// <summary>
        /// X axis radius of round corner, if this value is not equal to zero.
        /// </summary>
        Unit RadiusX
        {
            // The radii are Unit values set separately per axis. IsRound has no setter here, so
            // corner rounding is controlled through these two radii.
            get;
            set;
        }
        /// <summary>
        /// Y axis radius of round corner, if this value is not equal to zero.
        /// </summary>
        Unit RadiusY
        {
            get;
            set;
        }
        /// <summary>Returns if borders are round corner ones.</summary>
        bool IsRound { get; }

        /// <summary>
        /// Left border expression.
        /// </summary>
		string LeftExpr
		{
			// Each Expr string pairs with the typed property of the same name. All and IsRound
			// have no expression counterpart.
			get;
			set;
		}
        /// <summary>
        /// Top border expression.
        /// </summary>
		string TopExpr
		{
			get;
			set;
		}
        /// <summary>
        /// Right border expression.
        /// </summary>
		string RightExpr
		{
			get;
			set;
		}
        /// <summary>
        /// Bottom border expression.
        /// </summary>
		string BottomExpr
		{
			get;
			set;
		}
        /// <summary>
        /// X axis radius expression.
        /// </summary>
        string RadiusXExpr { get; set; }
        /// <summary>
        /// Y axis radius expression.
        /// </summary>
        string RadiusYExpr { get; set; }
	}

    /// <summary>
    /// Interface for tables and text blocks.
    /// </summary>
	[DoNotObfuscateType()]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
	[EditorBrowsable(EditorBrowsableState.Never)]
    [TypeConverter(typeof(ExpandableObjectConverter))]
	internal interface IGridLines
	{
        /// <summary>
        /// Left border.
        /// </summary>
		LineDef Left
		{
			get;
			set;
		}
        /// <summary>
        /// Top border.
        /// </summary>
		LineDef Top
		{
			get;
			set;
		}
        /// <summary>
        /// Right border.
        /// </summary>
		LineDef Right
		{
			get;
			set;
		}
        /// <summary>
        /// Bottom border.
        /// </summary>
		LineDef Bottom
		{
			get;
			set;
		}
        /// <summary>
        /// Vertical lines.
        /// </summary>
		LineDef Vert
		{
			// Vert and Horz are the lines that IBorders does not have. IGridLines, in turn, has no
			// corner radius.
			get;
			set;
		}
        /// <summary>
        /// Horizontal lines.
        /// </summary>
		LineDef Horz
		{
			get;
			set;
		}
        /// <summary>
        /// Sets all lines.
        /// </summary>
		LineDef All
		{
			// Write-only for the same reason as IBorders.All: six lines that may differ have no
			// single value to read back.
			set;
		}

        /// <summary>
        /// Left border expression.
        /// </summary>
		string LeftExpr
		{
			get;
			set;
		}
        /// <summary>
        /// Top border expression.
        /// </summary>
		string TopExpr
		{
			get;
			set;
		}
        /// <summary>
        /// Right border expression.
        /// </summary>
		string RightExpr
		{
			get;
			set;
		}
        /// <summary>
        /// Bottom border expression.
        /// </summary>
		string BottomExpr
		{
			get;
			set;
		}
        /// <summary>
        /// Vertical border expression.
        /// </summary>
		string VertExpr
		{
			// All six lines have an expression counterpart, but the write-only All does not.
			get;
			set;
		}
        /// <summary>
        /// Horizontal border expression.
        /// </summary>
		string HorzExpr
		{
			get;
			set;
		}
	}

    /// <summary>
    /// General interface for both image cells and frames.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DoNotObfuscateType()]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal interface IImageAlign
    {
        /// <summary>
        /// Horizontal alignment of image in a cell.
        /// </summary>
        ImageAlignHorzEnum AlignHorz
        {
            get;
            set;
        }
        /// <summary>
        /// Vertical alignment of image in a cell.
        /// </summary>
        ImageAlignVertEnum AlignVert
        {
            get;
            set;
        }
        /// <summary>
        /// Stretch image horizontally.
        /// </summary>
        bool StretchHorz
        {
            get;
            set;
        }
        /// <summary>
        /// Stretch image vertically.
        /// </summary>
        bool StretchVert
        {
            get;
            set;
        }
        /// <summary>
        /// Keep image aspect ratio.
        /// </summary>
        bool KeepAspectRatio
        {
            get;
            set;
        }
        /// <summary>
        /// Tile horizontally.
        /// </summary>
        bool TileHorz
        {
            get;
            set;
        }
        /// <summary>
        /// Tile vertically.
        /// </summary>
        bool TileVert
        {
            get;
            set;
        }
        /// <summary>
        /// Automatically determine about the best alignment to use.
        /// </summary>
        bool BestFit
        {
            // BestFit is the only setting in this interface without a string Expr counterpart.
            get;
            set;
        }

        /// <summary>
        /// Horizontal alignment of image in a cell.
        /// </summary>
        string AlignHorzExpr
        {
            // The Expr properties below hold string expressions for the same settings as the typed
            // properties above, so their summaries repeat.
            get;
            set;
        }
        /// <summary>
        /// Vertical alignment of image in a cell.
        /// </summary>
        string AlignVertExpr
        {
            get;
            set;
        }
        /// <summary>
        /// Stretch image horizontally.
        /// </summary>
        string StretchHorzExpr
        {
            get;
            set;
        }
        /// <summary>
        /// Stretch image vertically.
        /// </summary>
        string StretchVertExpr
        {
            get;
            set;
        }
        /// <summary>
        /// Keep image aspect ratio.
        /// </summary>
        string KeepAspectRatioExpr
        {
            get;
            set;
        }
        /// <summary>
        /// Tile horizontally.
        /// </summary>
        string TileHorzExpr
        {
            get;
            set;
        }
        /// <summary>
        /// Tile vertically.
        /// </summary>
        string TileVertExpr
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Interface for section, cells and frames measurement.
    /// </summary>
	[DoNotObfuscateType()]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
	[EditorBrowsable(EditorBrowsableState.Never)]
    [TypeConverter(typeof(ExpandableObjectConverter))]
	internal interface IOffsets
	{
        /// <summary>
        /// Left border.
        /// </summary>
		Unit Left
		{
			// Offsets are Unit measurements per side, unlike IBorders, whose sides are LineDef
			// values.
			get;
			set;
		}
        /// <summary>
        /// Top border.
        /// </summary>
		Unit Top
		{
			get;
			set;
		}
        /// <summary>
        /// Right border.
        /// </summary>
		Unit Right
		{
			get;
			set;
		}
        /// <summary>
        /// Bottom border.
        /// </summary>
		Unit Bottom
		{
			get;
			set;
		}
        /// <summary>
        /// Sets all borders.
        /// </summary>
		Unit All
		{
			// Write-only, because the four offsets can differ and there is then no single value to
			// return.
			set;
		}

        /// <summary>
        /// Left border expression.
        /// </summary>
		string LeftExpr
		{
			get;
			set;
		}
        /// <summary>
        /// Top border expression.
        /// </summary>
		string TopExpr
		{
			get;
			set;
		}
        /// <summary>
        /// Right border expression.
        /// </summary>
		string RightExpr
		{
			get;
			set;
		}
        /// <summary>
        /// Bottom border expression.
        /// </summary>
		string BottomExpr
		{
			get;
			set;
		}
	}

    /// <summary>
    /// Interface for objects which have shadow methods.
    /// </summary>
	[DoNotObfuscateType()]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
	[TypeConverter(typeof(ExpandableObjectConverter))]
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal interface IShadow
	{
		/// <summary>
		/// Transparency, Size and Angle are bare floats whose scale this interface does not fix.
		/// Distance is a Unit and carries its own measurement.
		/// </summary>
		float Transparency
		{
			get;
			set;
		}

		float Size
		{
			get;
			set;
		}

		Unit Distance
		{
			get;
			set;
		}

		float Angle
		{
			get;
			set;
		}

        Color Color
        {
            get;
            set;
        }

		/// <summary>
		/// Each of the five shadow settings, Transparency through Color, has a string expression
		/// counterpart.
		/// </summary>
		string TransparencyExpr
		{
			get;
			set;
		}

		string SizeExpr
		{
			get;
			set;
		}

		string DistanceExpr
		{
			get;
			set;
		}

		string AngleExpr
		{
			get;
			set;
		}

        string ColorExpr
        {
            get;
            set;
        }
	}

    /// <summary>
    /// General interface for style-owned entities: cells, frames, paragraphs,
    /// text blocks.
    /// </summary>
	[DoNotObfuscateType()]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal interface IStyleOwner
    {
        /// <summary>
        /// Value of property with given key using ambient style not taking into account local value.
        /// </summary>
		object GetAmbientPropValue(int propKey, IScriptContext context);
		
		/// <summary>
		/// Value of property with given key, taking local value into account.
		/// </summary>
		object GetNonAmbientPropValue(int propKey, IScriptContext context);
		
		/// <summary>
		/// Style owner which owns ambient style which properties
		/// can also be used.
		/// </summary>
		IStyleOwner AmbientParent { get; }

        /// <summary>
        /// Style attached.
        /// </summary>
		Style Style { get; }

		/// <summary>
		/// Dictionary of the owner.
		/// </summary>
		Dictionary Dictionary { get; }

        /// <summary>
        /// Value of any property in form of object.
        /// </summary>
		object GetProp(int propKey, IScriptContext context);
    }
}
