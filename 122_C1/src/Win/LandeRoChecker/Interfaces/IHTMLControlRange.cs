/*
 * Declares interop enums for markup context, element adjacency, pointer gravity, caret direction,
 * coordinate systems and text search flags, plus a four-int rectangle struct. Most enums number
 * their members in sequence from zero and end with a Max member.
 */
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.LandeRoChecker.Interfaces 
{
	#region Constants

	//_MARKUP_CONTEXT_TYPE enum
	[EditorBrowsable(EditorBrowsableState.Never)] 
	public enum _MARKUP_CONTEXT_TYPE 
	{
		CONTEXT_TYPE_None	= 0,
		CONTEXT_TYPE_Text	= CONTEXT_TYPE_None + 1,
		CONTEXT_TYPE_EnterScope	= CONTEXT_TYPE_Text + 1,
		CONTEXT_TYPE_ExitScope	= CONTEXT_TYPE_EnterScope + 1,
		CONTEXT_TYPE_NoScope	= CONTEXT_TYPE_ExitScope + 1,
		/// <summary>
		/// Max holds int.MaxValue as an upper sentinel; no regular member comes near it, so new
		/// members go before it.
		/// </summary>
		MARKUP_CONTEXT_TYPE_Max	= 0x7fffffff
	}

	// _ELEMENT_ADJACENCY enum
	public enum _ELEMENT_ADJACENCY
	{
		ELEM_ADJ_BeforeBegin = 0,
		ELEM_ADJ_AfterBegin	= ELEM_ADJ_BeforeBegin+1,
		ELEM_ADJ_BeforeEnd = ELEM_ADJ_AfterBegin + 1,
		ELEM_ADJ_AfterEnd = ELEM_ADJ_BeforeEnd + 1,
		ELEMENT_ADJACENCY_Max = 0x7fffffff
	}

	// _POINTER_GRAVITY enum
	public enum _POINTER_GRAVITY
	{
		POINTER_GRAVITY_Left = 0,
		POINTER_GRAVITY_Right = POINTER_GRAVITY_Left + 1,
		POINTER_GRAVITY_Max = 0x7fffffff
	}

	// _CARET_DIRECTION enum
	public enum _CARET_DIRECTION 
	{
		CARET_DIRECTION_INDETERMINATE	= 0,
		CARET_DIRECTION_SAME	= ( CARET_DIRECTION_INDETERMINATE + 1 ) ,
		CARET_DIRECTION_BACKWARD	= ( CARET_DIRECTION_SAME + 1 ) ,
		CARET_DIRECTION_FORWARD	= ( CARET_DIRECTION_BACKWARD + 1 ) ,
		CARET_DIRECTION_Max=	2147483647
	}

	// _COORD_SYSTEM enum
    public enum _COORD_SYSTEM 
	{
		COORD_SYSTEM_GLOBAL = 0,
		COORD_SYSTEM_PARENT = ( COORD_SYSTEM_GLOBAL + 1 ) ,
		COORD_SYSTEM_CONTAINER = ( COORD_SYSTEM_PARENT + 1 ) ,
		COORD_SYSTEM_CONTENT = ( COORD_SYSTEM_CONTAINER + 1 ) ,
		COORD_SYSTEM_FRAME = ( COORD_SYSTEM_CONTENT + 1 ) ,
		COORD_SYSTEM_Max=	2147483647
	}

	/// <summary>
	/// Each value is a distinct single bit, so values can be or-ed: WHOLEWORD | MATCHCASE gives 6,
	/// and BACKWARDS | MATCHCASE gives 5. The enum has no Flags attribute, so ToString prints
	/// combinations as plain numbers.
	/// </summary>
	internal enum FINDTEXT_FLAGS
	{
		FINDTEXT_BACKWARDS = 1,
		FINDTEXT_WHOLEWORD = 2,
		FINDTEXT_MATCHCASE = 4,
		FINDTEXT_RAW = 131072,
		FINDTEXT_MATCHDIAC = 536870912,
		FINDTEXT_MATCHKASHIDA = 1073741824,
		/// <summary>
		/// Written as a negative number because bit 31 (0x80000000) is the int sign bit.
		/// </summary>
		FINDTEXT_MATCHALEFHAMZA = -2147483648,
		FINDTEXT_FLAGS_Max = 2147483647
	}
	#endregion

	#region Structures

	/// <summary>
	/// Sequential layout marshals the four fields in declaration order as 32-bit ints, 16 bytes in
	/// all; reordering them changes the native layout.
	/// </summary>
	[
	ComVisible(true), 
	StructLayout(LayoutKind.Sequential), 
	EditorBrowsable(EditorBrowsableState.Never)
	]
	public struct tagRECT 
	{
		[MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
		public int Left;
		[MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
		public int Top;
		[MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
		public int Right;
		[MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
		public int Bottom;

		public tagRECT(int left_, int top_, int right_, int bottom_) 
		{
			this.Left = left_;
			this.Top = top_;
			this.Right = right_;
			this.Bottom = bottom_;
		}

	}
	#endregion
}
