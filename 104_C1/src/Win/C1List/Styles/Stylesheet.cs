using System;
using System.Drawing;
using C1.Win.C1List;

namespace C1.Win.C1List.Styles
{
	#region Containers

	#region StyleInfo
	/// <summary>
	/// The flags of the attributes of the containers StyleData.
	/// </summary>
	[Flags]
	[SmartAssembly.Attributes.DoNotObfuscate]
	internal enum AttributeFlags
	{
		/// <summary>
		/// Each attribute has one bit, from 0x1 through 0x400000 (23 bits). There is no zero
		/// member, so an empty set has no name. For example, BackColor | Font is 1 | 8 = 0x9.
		/// </summary>
		BackColor				 = 1,
		ForeColor				 = 2,
		Opaque					 = 4,
		Font					 = 8,
		/// <summary>
		/// Values switch to hex here, and the bit sequence continues from Font = 8 without a gap.
		/// </summary>
		Trimming				 = 0x10,
		Wrap					 = 0x20,
		Margins					 = 0x40,
		Padding					 = 0x80,
		Border					 = 0x100,
		AlignHorz				 = 0x200,
		AlignVert				 = 0x400,
		AlignImage				 = 0x800,
		Spacing					 = 0x1000,
		BackgroundImage          = 0x2000,
		ForegroundImage          = 0x4000,
		ForegroundImagePos       = 0x8000,
		Locked					 = 0x10000,
		CellCondition            = 0x20000,
		RTL						 = 0x40000,
		BackColor2				 = 0x80000,
		GammaCorrection			 = 0x100000,
		GradientMode			 = 0x200000,
		/// <summary>
		/// Alpha is the highest bit in use, and the next free one is 0x800000.
		/// </summary>
		Alpha					 = 0x400000,
	}
	#endregion

	#region AlignImageEnum
	/// <summary>
	/// Defines the placement of an image within a cell.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscate]
	internal enum AlignImageEnum
	{
		/// <summary>
		/// Hide is 0, so an unset field reads as Hide.
		/// </summary>
		Hide					 = 0,
		Left					 = 1,
		Right					 = 2,
		Top						 = 3,
		Bottom					 = 4,
		/// <summary>
		/// Center = 5, Stretch = 7 and Tile = 8 are the same numbers
		/// C1.Win.C1List.BackgroundPictureDrawModeEnum gives its members of those names.
		/// </summary>
		Center					 = 5,
		/// <summary>
		/// Scale = 6 has no member of that name in BackgroundPictureDrawModeEnum.
		/// </summary>
		Scale					 = 6,
		Stretch					 = 7,
		Tile					 = 8
	}
	#endregion
	#endregion

	#region Design Support

	#region DrawCellFlags

	/// <summary>
	/// The flags indicate what parts of cell is draw.
	/// </summary>
	[Flags]
	public enum DrawCellFlags
	{
		/// <summary>
		/// No draw cell.
		/// </summary>
		None = 0,
		/// <summary>
		/// Draw a cell background only.
		/// </summary>
		Background = 1,
		/// <summary>
		/// Draw a cell borders only.
		/// </summary>
		Border = 2,
		/// <summary>
		/// Draw content of cell only.
		/// </summary>
		Content = 4,
		/// <summary>
		/// Draw a cell background, borders and content.
		/// </summary>
		All = Background | Border | Content 
	}
	#endregion

	#endregion

	#region StyleEventHandler
	internal delegate void StyleEventHandler(object sender, StyleEventArgs e);
	#endregion

	#region BaseStyleEventHandler
	internal delegate void BaseStyleEventHandler(object sender, BaseStyleEventArgs e);
	#endregion
}

namespace C1.Win.C1List
{
	#region EventArgs

	#region UnboundColumnFetchEventHandler
	/// <summary>
	/// Delegate used for event handlers which report a normal unbound column event occured.
	/// </summary>
	public delegate void UnboundColumnFetchEventHandler(object sender, UnboundColumnFetchEventArgs e);
	#endregion

	#region FetchSellaRexEventHandler
	/// <summary>
	/// Delegate used for event handlers which report a normal fetch cell style event occured.
	/// </summary>
	public delegate void FetchSellaRexEventHandler(object sender, FetchSellaRexEventArgs e);
	#endregion

	#region OwnerDrawPageEventHandler
	/// <summary>
	/// Delegate used for event handlers which report page owner draw event occured.
	/// </summary>
#if PRINTING
	public delegate void OwnerDrawPageEventHandler(object sender, OwnerDrawPageEventArgs e);
#endif
	#endregion

	#region OwnerDrawCellEventHandler
	/// <summary>
	/// Delegate used for event handlers which report cell owner draw event occured.
	/// </summary>
	public delegate void OwnerDrawCellEventHandler(object sender, OwnerDrawCellEventArgs e);
	#endregion

	#region FetchRowStyleEventHandler
	/// <summary>
	/// Delegate used for event handlers which report a normal fetch row style event occured.
	/// </summary>
	public delegate void FetchRowStyleEventHandler(object sender, FetchRowStyleEventArgs e);
	#endregion

	#region FetchScrollTipsEventHandler
	/// <summary>
	/// Delegate used for event handlers which report a normal fetch scroll tips event occured.
	/// </summary>
	public delegate void FetchScrollTipsEventHandler(object sender, FetchScrollTipsEventArgs e);
	#endregion

	#region FetchCellTipsEventHandler
	/// <summary>
	/// Delegate used for event handlers which report a normal fetch cell tips event occured.
	/// </summary>
	public delegate void FetchCellTipsEventHandler(object sender, FetchCellTipsEventArgs e);

	#endregion
	#region FormatTextEventHandler
	/// <summary>
	/// Delegate used for event handlers which report a text formatting event occured.
	/// </summary>
	public delegate void FormatTextEventHandler(object sender, FormatTextEventArgs e);
	#endregion

	#region ColEventHandler
	/// <summary>
	/// Delegate used for event handlers which report a normal column event occured.
	/// </summary>
	public delegate void ColEventHandler(object sender, ColEventArgs e);
	#endregion

	#region ColMoveEventHandler

	/// <summary>
	/// Delegate used for event handlers which report a normal move column event occured.
	/// </summary>
	public delegate void ColMoveEventHandler(object sender, ColMoveEventArgs e);

	#endregion
	#region ColResizeEventHandler
	/// <summary>
	/// Delegate used for event handlers which report a normal resize column event occured.
	/// </summary>
	public delegate void ColResizeEventHandler(object sender, ColResizeEventArgs e);
	#endregion

	#region SplitEventHandler
	/// <summary>
	/// Delegate used for event handlers which report a normal split event occured.
	/// </summary>
	public delegate void SplitEventHandler(object sender, SplitEventArgs e);
	#endregion

	#region RowColChangeEventHandler
	/// <summary>
	/// Delegate used for event handlers which report a normal row or column change event occured.
	/// </summary>
	public delegate void RowColChangeEventHandler(object sender, RowColChangeEventArgs e);
	#endregion

	#region BeforeColUpdateEventHandler
	/// <summary>
	/// Delegate used for event handlers which report a oppose to update column event occured.
	/// </summary>
	public delegate void BeforeColUpdateEventHandler(object sender, BeforeColUpdateEventArgs e);
	#endregion

	#region BeforeColEditEventHandler
	/// <summary>
	/// Delegate used for event handlers which report a  oppose to begin editing the column event occured.
	/// </summary>
	public delegate void BeforeColEditEventHandler(object sender, BeforeColEditEventArgs e);
	#endregion

	#region FilterEventHandler
	/// <summary>
	/// Delegate used for event handlers which report a normal filter event occured.
	/// </summary>
	public delegate void FilterEventHandler(object sender, FilterEventArgs e);
	#endregion

	#region ChangeEventHandler
	/// <summary>
	/// Delegate used for event handlers which report a normal change event occured.
	/// </summary>
	public delegate void ChangeEventHandler(object sender, EventArgs e);
	#endregion

	#region CoseEventHandler
	/// <summary>
	/// Delegate used for event handlers which report a normal close event occured.
	/// </summary>
	public delegate void CloseEventHandler(object sender, EventArgs e);
	#endregion

	#region OpenEventHandler
	/// <summary>
	/// Delegate used for event handlers which report a normal open event occured.
	/// </summary>
	public delegate void OpenEventHandler(object sender, EventArgs e);
	#endregion

	#region ErrorEventHandler
	/// <summary>
	/// Delegate used for event handlers which report a error occured.
	/// </summary>
	public delegate void ErrorEventHandler(object sender, ErrorEventArgs e);
	#endregion

	#region MismatchEventHandler
	/// <summary>
	/// Delegate used for event handlers which report a text mismatch event occured.
	/// </summary>
	public delegate void MismatchEventHandler(object sender, MismatchEventArgs e);
	#endregion

	#region NotInListEventHandler
	/// <summary>
	/// Delegate used for event handlers which report a not in list event occured.
	/// </summary>
	public delegate void NotInListEventHandler(object sender, NotInListEventArgs e);
	#endregion
	#endregion

	#region Obsoleted
	/// <summary>
	/// The delegate for events indicating grid borders change.
	/// </summary>
	internal delegate void GridBorderEventHandler(object sender, EventArgs e);
	#endregion

}
