using System;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Resources;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.VisualStyles;
using System.Xml;
using System.Xml.Serialization;
using C1.Win.C1TrueDBGrid;
using C1.Win.C1TrueDBGrid.Design;
using C1.Win.C1TrueDBGrid.Util;
using C1.Win.C1TrueDBGrid.Util.Xml;
using C1.Win.C1TrueDBGrid.Util.Xml.Serialization;
using C1.Win.VisualStyles;
namespace C1.Win.C1TrueDBGrid
{
	public delegate void UnboundColumnFetchEventHandler(object sender, UnboundColumnFetchEventArgs e);
	internal enum ValueType
	{
		/// <summary>
		/// Members are numbered implicitly from vShort = 0. Inserting or reordering members shifts
		/// every later number, and any stored numeric value would then change meaning.
		/// </summary>
		vShort,
		vInt,
		vLong,
		vBool,
		vSingle,
		vDouble,
		vByte,
		vChar,
		vBytes,
		vChars,
	}
	public enum VisualStyle {
		/// <summary>
		/// Custom is member 0 and is therefore the default value of a VisualStyle field.
		/// </summary>
		Custom,
		/// <summary>
		/// Windows System Colors.
		/// </summary>
		System,
		/// <summary>
		/// Blue Office2007 style.
		/// </summary>
		Office2007Blue,
		/// <summary> 
		/// Silver Office2007 style.
		/// </summary>
		Office2007Silver,
		/// <summary> 
		/// Black Office2007 style.
		/// </summary>
		Office2007Black,
		/// <summary> 
		/// Blue Office2010 style.
		/// </summary>
		Office2010Blue,
		/// <summary>
		/// Silver Office2010 style.
		/// </summary>
		Office2010Silver,
		/// <summary>
		/// Black Office2010 style.
		/// </summary>
		Office2010Black,
	}
}
namespace C1.Win.C1TrueDBGrid.BaseGrid
{
	#region ExpressionType enum
	internal enum ExpressionType
	{
		/// <summary>
		/// Only two contexts exist. The default, Grid, is 0.
		/// </summary>
		Grid,
		Footer,
	}
	#endregion
	#region PopupEnum enum
	internal enum PopupEnum
	{
		/// <summary>
		/// None is 0, so a new or cleared field means no popup area. The other values are fixed
		/// explicitly, so reordering the members keeps their numbers.
		/// </summary>
		None = 0,
		ColHeader = 1,
		RecSel = 2,
		ColFooter = 3,
		Cell = 4
	}
	#endregion
}
namespace C1.Win.C1TrueDBGrid.Styles
{
	internal enum AlignImageEnum
	{
		/// <summary>
		/// Hide is member 0, so an unset value hides the image rather than placing it.
		/// </summary>
		Hide, // don't display image
		Left, 
		Right, 
		Top,
		Bottom,
		Center, // draws the image at the original size in the center of the cell
		/// <summary>
		/// Scale defers to the Stretch, Tile and Fill attributes, while the Stretch, Tile and Fill
		/// members below apply one mode directly.
		/// </summary>
		Scale, // scales image to fit in a cell but with attributes specified in
		// AttributesStyle.Stretch, AttributesStyle.Tile and AttributesStyle.Fill
		Stretch, // scales image to fit in a cell but will not preserve aspect ratio
		Tile, // fills cell with tiled image
		Fill // scales image to completely fill the cell
	}
	[Flags]
		internal enum AttributeFlags
	{
		/// <summary>
		/// Each member takes its own bit, so any set of attributes fits in one value. For example,
		/// BackColor | Font is 0x9. The highest bit used is WrapText at 0x800000, so every
		/// combination fits easily in an int.
		/// </summary>
		BackColor = 0x0000001,
		ForeColor = 0x0000002,
		Opaque = 0x0000004,
		Font = 0x0000008,
		Trimming = 0x0000010,
		Wrap = 0x0000020,
		Margins = 0x0000040,
		Padding = 0x0000080,
		Border = 0x0000100,
		AlignHorz = 0x0000200,
		AlignVert = 0x0000400,
		AlignImage = 0x0000800,
		Spacing = 0x0001000,
		BackgroundImage = 0x0002000,
		ForegroundImage = 0x0004000,
		ForegroundImagePos = 0x0008000,
		Locked = 0x0010000,
		CellCondition = 0x0020000,
		RTL = 0x0040000,
		BackColor2 = 0x0080000,
		GammaCorrection = 0x0100000,
		GradientMode = 0x0200000,
		Alpha = 0x0400000,
		WrapText = 0x0800000
	}
	#region StyleEventHandler
	internal delegate void StyleEventHandler(object sender, StyleEventArgs e);
	#endregion
	#region DrawCellFlags
	[Flags]
	public enum DrawCellFlags
	{
		/// <summary>
		/// No parts of the cell should be painted.
		/// </summary>
		None = 0,

		/// <summary>
		/// The background of the cell should be painted.
		/// </summary>
		Background = 1, // Background gets background color, gradient, etc.

		/// <summary>
		/// The borders of the cell should be painted.
		/// </summary>
		Border = 2,     // 3D or 2D border

		/// <summary>
		/// The content of the cell should be painted.
		/// </summary>
		Content = 4,    // Text or image content
		
		/// <summary>
		/// All parts of the cell should be painted.
		/// </summary>
		All = Background|Border|Content,
	}
	#endregion
}
namespace C1.Win.C1TrueDBGrid.Util
{
	#region ThemeStateEnum
	internal enum ThemeStateEnum
	{
		/// <summary>
		/// Numbering starts at 1, so default(ThemeStateEnum) is 0, which names no member. Set a
		/// state explicitly instead of relying on the field default.
		/// </summary>
		Normal = 1,
		Hot = 2,
		Pressed = 3,
		Disabled = 4,
		Focused = 5,
	}
	#endregion
}
namespace C1.Win.C1TrueDBGrid.Util.Localization
{
	public enum Language
	{
		/// <summary>
		/// Default is 0, so an unset language falls back to Default rather than to a named
		/// language.
		/// </summary>
		Default,
		Arabic,
		Czech,
		Danish,
		Dutch,
		English,
		Finnish,
		French,
		German,
		Greek,
		Hebrew,
		Italian,
		Japanese,
		Norwegian,
		Polish,
		Portuguese,
		Russian,
		Slovak,
		Spanish,
		Swedish,
		Chinese,
		Turkish,
	}
}

namespace C1.Win.C1TrueDBGrid.Util.Xml.Serialization
{
	#region IMemberTypeEncoder

	/// <summary>
	/// Used to deal with type encoding
	/// </summary>
	public interface IMemberTypeEncoder 
	{
		/// <summary>
		/// Converts type to string.
		/// </summary>
		/// <param name="member">InfoBase object which holds the type as property value</param>
		/// <returns>the type as string</returns>
		string TypeToString(object member);

		/// <summary>
		/// Gets type from type name.
		/// </summary>
		/// <param name="memberType">string that represents type name</param>
		/// <returns>type</returns>
		System.Type StringToType(string memberType);
	}
	#endregion

	#region IOnLongOpInProgressProvider

	/// <summary>
	/// Used to dispatch long run operations which are currently performed.
	/// </summary>
	public interface IOnLongOpInProgressProvider
	{
		/// <summary>
		/// Called when long operation is in progress.
		/// </summary>
		/// <param name="cancel">if true the long operation is cancelled when 
		/// this function is returned</param>
		void OnLongOpInProgress(out bool cancel);

		/// <summary>
		/// Called when long operation is in progress
		/// </summary>
		void OnLongOpInProgress();

	}
	#endregion

	#region LongOpInProgressHandler delegate
	/// <summary>
	/// Used to handle long operations
	/// </summary>
	public delegate void LongOpInProgressHandler(object sender, LongOpInProgressArgs e);
	#endregion

	#region enum TypeSerialization
	/// <summary>
	/// This property defines serialization mode for type.
	/// </summary>
	public enum TypeSerialization
	{
		/// <summary>
		/// Type is not serialized.
		/// </summary>
		None,

		/// <summary>
		/// Serialize only full type name.		
		/// </summary>
		FullName,

		/// <summary>
		/// Serialize full type convention
		/// </summary>
		AssemblyQualifiedName,

		/// <summary>
		/// User defined convention produced by the type encoder
		/// </summary>
		Custom
	}
	#endregion
}
namespace C1.Win.VisualStyles
{
	#region BackgroundPart enum
	internal enum BackgroundPart
	{
		/// <summary>
		/// Background is painted completely
		/// </summary>
		Complete = 0,
		/// <summary>
		/// Background is painted in to halfs
		/// </summary>
		TopHalf = 1,
		BottomHalf = 2
	}
	#endregion 

	#region BtnState enum
	/// <summary>
	/// BtnState enumeration
	/// </summary>
	[Flags]
	internal enum BtnState
	{
		/// <summary>
		/// These values count up rather than each taking its own bit, so test them with equality,
		/// not bitwise checks. Hover (3) has the same bits as Active | Disabled, and Checked (6) as
		/// Disabled | Pressed, so a mask test such as (state &amp; Active) != 0 also matches Hover
		/// and DroppedDown.
		/// </summary>
		InActive = 0x0,
		Active = 0x1,
		Disabled = 0x2,
		Hover = 0x3,
		Pressed = 0x4,
		DroppedDown = 0x5,
		Checked = 0x06
	}
	#endregion

	#region CornerPos enum
	internal enum CornerPos
	{
		/// <summary>
		/// The explicit values go clockwise along the top and then left to right along the bottom,
		/// not clockwise all the way round. BottomLeft is 2 and BottomRight is 3.
		/// </summary>
		TopLeft     = 0,
		TopRight    = 1,
		BottomLeft  = 2,
		BottomRight = 3,
	}
	#endregion

	#region CornerType enum
	internal enum CornerType
	{
		Square   = 0,
		Rounded  = 1,
		Diagonal = 2,
	}
	#endregion

	#region Office2007ColorScheme enum
	internal enum Office2007ColorScheme
	{
		/// <summary>
		/// Blue color scheme (XP Luna)
		/// </summary>
		Blue = 0,
		/// <summary>
		/// Black color scheme (Office 2007)
		/// </summary>
		Black = 1,
		/// <summary>
		/// Silver color scheme (Office 2007)
		/// </summary>
		Silver = 2
	}
	#endregion
  #region RibbonTabColorType enum
  internal enum RibbonTabColorType
  {
    Default,
    Magenta,
    Orange,
    Green
  }
  #endregion
  #region RibbonTabGroupColorType enum
  internal enum RibbonTabGroupColorType
  {
    Default,
    Magenta,
    Orange,
    Green
  }
  #endregion

  #region TxtState enum
	/// <summary>
	/// state of the drawing
	/// </summary>
	[Flags]
	internal enum TxtState
	{
		/// <summary>
		/// Like BtnState, these values are sequential, not single bits: Hover (3) shares bits with
		/// Active | Disabled, so compare with equality.
		/// </summary>
		Inactive = 0,
		Active = 1,
		Disabled = 2,
		Hover = 3,
		Readonly = 4,
	}
	#endregion
}
