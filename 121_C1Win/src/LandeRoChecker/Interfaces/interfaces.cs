using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security;

namespace C1.Win.LandeRoChecker.Interfaces
{
	#region Element Adjacency Enum.

	/// <summary>
	/// Element adjacency constants.
	/// </summary>
	public enum _ELEMENT_ADJACENCY
	{
		/// <summary>
		/// Right before the start of the element.
		/// </summary>
		ELEM_ADJ_BeforeBegin,

		/// <summary>
		/// Right before the element content, after the start tag.
		/// </summary>
		ELEM_ADJ_AfterBegin,

		/// <summary>
		/// Right after the element content, before the end tag.
		/// </summary>
		ELEM_ADJ_BeforeEnd,

		/// <summary>
		/// Right after the end of the element.
		/// </summary>
		ELEM_ADJ_AfterEnd,

		/// <summary>
		/// Specifies no direction.
		/// </summary>
		ELEMENT_ADJACENCY_Max = 0x7fffffff
	}

	#endregion

	#region Caret Direction Enum.

	/// <summary>
	/// The direction of the caret.
	/// </summary>
	public enum _CARET_DIRECTION
	{
		/// <summary>
		/// The caret is between characters or is being used with a selection.
		/// </summary>
		CARET_DIRECTION_INDETERMINATE,

		/// <summary>
		/// The caret is attached to the character or pointer that was passed to the call.
		/// </summary>
		CARET_DIRECTION_SAME,

		/// <summary>
		/// The caret is attached to the left side of the character that was passed to the call.
		/// </summary>
		CARET_DIRECTION_BACKWARD,

		/// <summary>
		/// The caret is attached to the right side of the character that was passed to the call.
		/// </summary>
		CARET_DIRECTION_FORWARD,

		/// <summary>
		/// Specifies no direction.
		/// </summary>
		CARET_DIRECTION_Max = 0x7fffffff
	}

	#endregion

	#region Coordinates Sytem Enum

	/// <summary>
	/// Indicates the coordinate system. The first four coordinates are similar to the coordinates
	/// used in MSHTML. Frame coordinates are the same as Win32 SDK coordinates with an origin
	/// attached to the frame that actively displays the document. On screen, this would be the
	/// top-left corner of the window that hosts the document.
	/// </summary>
	public enum _COORD_SYSTEM
	{
		/// <summary>
		/// Global coordinates are the same as Win32 SDK screen coordinates; the origin is attached to the upper left corner of the screen..
		/// </summary>
		COORD_SYSTEM_GLOBAL,

		/// <summary>
		/// MSHTML parent coordinates. The parent element is a reference (as per getNext) to the interface. 
		/// In the case of site sensitivity, the parent element will be a reference to the page object, not to the element object.
		/// </summary>
		COORD_SYSTEM_PARENT,

		/// <summary>
		/// MSHTML container coordinates.
		/// </summary>
		COORD_SYSTEM_CONTAINER,

		/// <summary>
		/// MSHTML content coordinates.
		/// </summary>
		COORD_SYSTEM_CONTENT,

		/// <summary>
		/// Frame coordinates have an origin attached to the frame that actively displays the document.
		/// On screen, this would be the top-left corner of the window that hosts the document.
		/// </summary>
		COORD_SYSTEM_FRAME,

		/// <summary>
		/// Specifies no direction.
		/// </summary>
		COORD_SYSTEM_Max = 0x7fffffff
	}

	#endregion

	#region POINT Sturct

	/// <summary>
	/// This interop class respresents POINT interop StructLayout.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[StructLayout(LayoutKind.Sequential)]
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "tag")]
	public struct tagPOINT
	{
		/// <summary>
		/// Specifies the x-coordinate.
		/// </summary>
		[MarshalAs(UnmanagedType.I4)]
		public Int32 x;

		/// <summary>
		/// Specifies the y-coordinate.
		/// </summary>
		[MarshalAs(UnmanagedType.I4)]
		public Int32 y;
	}

	#endregion

	#region Pointer Gravity Enum

	/// <summary>
	/// Pointer gravity constants.
	/// </summary>
	public enum _POINTER_GRAVITY
	{
		/// <summary>
		/// Use when a pointer needs to be placed at the beginning of a discontinuity such as 
		/// an element, facilitating left to right.
		/// </summary>
		POINTER_GRAVITY_Left,

		/// <summary>
		/// Use when a pointer needs to be placed at the end of a discontinuity such as 
		/// an element, facilitating right to left.
		/// </summary>
		POINTER_GRAVITY_Right,

		/// <summary>
		/// Specifies no gravity.
		/// </summary>
		POINTER_GRAVITY_Max = 0x7fffffff
	}

	#endregion

	#region Markup Context Type Enum

	/// <summary>
	/// Indicates the type of node returned from MSHTML.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum _MARKUP_CONTEXT_TYPE
	{
		/// <summary>
		/// No pointer. Should not happen.
		/// </summary>
		CONTEXT_TYPE_None,

		/// <summary>
		/// Returned when the pointer is positioned between an enter start tag and a character.
		/// </summary>
		CONTEXT_TYPE_Text,

		/// <summary>
		/// Returned when the pointer is positioned between two characters or between a start tag and a character.
		/// </summary>
		CONTEXT_TYPE_EnterScope,

		/// <summary>
		/// Returned when the pointer is positioned between an end tag and a character.
		/// </summary>
		CONTEXT_TYPE_ExitScope,

		/// <summary>
		/// For future use. It will be returned when the pointer is positioned between an unknown tag and a character.
		/// </summary>
		CONTEXT_TYPE_NoScope,

		/// <summary>
		/// Specifies no context.
		/// </summary>
		MARKUP_CONTEXT_TYPE_Max = 0x7fffffff
	}

	#endregion

	#region Move Unit Action

	/// <summary>
	/// Specifies the motion to take on MoveUnit method of IHTMLElementRenderBehavior.
	/// </summary>
	public enum _MOVEUNIT_ACTION
	{
		/// <summary>
		/// Move to the previous character.
		/// </summary>
		MOVEUNIT_PREVCHAR,

		/// <summary>
		/// Move to the next character.
		/// </summary>
		MOVEUNIT_NEXTCHAR,

		/// <summary>
		/// Move to the first character at the beginning of the current cluster.
		/// </summary>
		MOVEUNIT_PREVCLUSTERBEGIN,

		/// <summary>
		/// Move to the first character of the next cluster.
		/// </summary>
		MOVEUNIT_NEXTCLUSTERBEGIN,

		/// <summary>
		/// Move to the last character at the end of the current cluster.
		/// </summary>
		MOVEUNIT_PREVCLUSTEREND,

		/// <summary>
		/// Move to the last character at the end of the next cluster.
		/// </summary>
		MOVEUNIT_NEXTCLUSTEREND,

		/// <summary>
		/// Move to the first character at the beginning of the current word.
		/// </summary>
		MOVEUNIT_PREVWORDBEGIN,

		/// <summary>
		/// Move to the first character of the next word.
		/// </summary>
		MOVEUNIT_NEXTWORDBEGIN,

		/// <summary>
		/// Move to the last character at the end of the current word.
		/// </summary>
		MOVEUNIT_PREVWORDEND,

		/// <summary>
		/// Move to the last character at the end of the next word.
		/// </summary>
		MOVEUNIT_NEXTWORDEND,

		/// <summary>
		/// Move to the first character of the previous word that requires proofing.
		/// </summary>
		MOVEUNIT_PREVPROOFWORD,

		/// <summary>
		/// Move to the first character of the next word that requires proofing.
		/// </summary>
		MOVEUNIT_NEXTPROOFWORD,

		/// <summary>
		/// Move to the first character of the next URL.
		/// </summary>
		MOVEUNIT_NEXTURLBEGIN,

		/// <summary>
		/// Move to the first character of the previous URL.
		/// </summary>
		MOVEUNIT_PREVURLBEGIN,

		/// <summary>
		/// Move to the last character at the end of the next URL.
		/// </summary>
		MOVEUNIT_NEXTURLEND,

		/// <summary>
		/// Move to the last character at the end of the previous URL.
		/// </summary>
		MOVEUNIT_PREVURLEND,

		/// <summary>
		/// Move to the first character of the current sentence.
		/// </summary>
		MOVEUNIT_PREVSENTENCE,

		/// <summary>
		/// Move to the first character of the next sentence.
		/// </summary>
		MOVEUNIT_NEXTSENTENCE,

		/// <summary>
		/// Move to the first character in previous the block.
		/// </summary>
		MOVEUNIT_PREVBLOCK,

		/// <summary>
		/// Move to the first character of the next block.
		/// </summary>
		MOVEUNIT_NEXTBLOCK,

		/// <summary>
		/// Specifies no action.
		/// </summary>
		MOVEUNIT_ACTION_Max = 0x7fffffff
	}

	#endregion
}
