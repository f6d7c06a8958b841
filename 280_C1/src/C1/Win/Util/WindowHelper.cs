/*
 * Windows Forms layout and display helpers for dialogs and tree views. Several reach the native
 * window directly through user32 P/Invoke calls. Menu and window handles are passed to the menu
 * imports as 32-bit integers via ToInt32. Tree-node text is changed by updating the managed node
 * by reflection and the native item by a TVM_SETITEM message, avoiding the relayout a normal Text
 * assignment triggers.
 */
using System;

namespace C1.Win.Util
{
	using System.Drawing;
	using System.Drawing.Design;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	using System.Runtime.InteropServices;
	using System.Reflection;

	/// <summary>
	/// Summary description for GUIHelpers.
	/// </summary>
	internal class WindowHelper
	{
		#region Constants
		private const int MF_BYPOSITION = 1024;
		private const int MF_REMOVE = 4096;
		private const int MF_DISABLED = 2;

		private const int TV_FIRST = 4352;
		private const int TVM_SETITEM = 4415;

		private const int TVIF_TEXT = 1;
		private const int TVIF_IMAGE = 2;
		private const int TVIF_PARAM = 4;
		private const int TVIF_STATE = 8;
		private const int TVIF_HANDLE = 16;
		private const int TVIF_SELECTEDIMAGE = 32;
		private const int TVIF_CHILDREN = 64;

		private const int TVIS_SELECTED = 2;
		private const int TVIS_CUT = 4;
		private const int TVIS_DROPHILITED = 8;
		private const int TVIS_BOLD = 16;
		private const int TVIS_EXPANDED = 32;
		private const int TVIS_EXPANDEDONCE = 64;
		private const int TVIS_OVERLAYMASK = 3840;
		private const int TVIS_STATEIMAGEMASK = 61440;
		private const int TVIS_USERMASK = 61440;
		#endregion

		#region Dll Imports
		/// <summary>
		/// Mirrors the native tree-view item structure sent with TVM_SETITEM. Field order must
		/// match the native layout, and only Mask, ItemHandle and Text are filled here.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		private struct TreeViewItem
		{
			public int Mask;
			public IntPtr ItemHandle;
			public int State;
			public int StateMask;
			public IntPtr Text;
			public int TextMaxLength;
			public int ImageIndex;
			public int SelectedImageIndex;
			public int ChildCount;
			public IntPtr Param;
		}

		[System.Runtime.InteropServices.DllImport("user32.dll")]
		private static extern IntPtr RemoveMenu(Int32 menuHandle,
			Int32 position, int flags);

		[System.Runtime.InteropServices.DllImport("User32.dll")]
		private static extern IntPtr GetSystemMenu(Int32 windowHandle, bool revert);

		[System.Runtime.InteropServices.DllImport("User32.dll")]
		private static extern IntPtr GetMenuItemCount(Int32 menuHandle);
		
		[System.Runtime.InteropServices.DllImport("User32.dll")]
		private static extern IntPtr DrawMenuBar(Int32 windowHandle);

		[DllImport("user32.dll")]
		private static extern int SendMessage(IntPtr windowHandle, int message, IntPtr wParam, ref TreeViewItem lParam);

		#endregion

		#region Form related routines
		// Removes the system menu's close button; only works with .NET
		public static void RemoveSystemMenuItems(Form form)
		{
			// Items are removed by position from the end: first the last item, then the one at
			// count-2, which is the new last item. DrawMenuBar follows so the change is shown.
			IntPtr menuHandle = GetSystemMenu(form.Handle.ToInt32(), false);
			IntPtr itemCount = GetMenuItemCount(menuHandle.ToInt32());

			RemoveMenu(menuHandle.ToInt32(),
				itemCount.ToInt32() - 1, (int)(MF_BYPOSITION | MF_DISABLED));
			RemoveMenu(menuHandle.ToInt32(),
				itemCount.ToInt32() - 2, (int)(MF_BYPOSITION | MF_DISABLED));			
			DrawMenuBar(form.Handle.ToInt32());
		}
		#endregion

		#region Rectangle related routines

		/// <summary>
		/// First shrinks the rectangle to the primary working area's size, then moves its left and
		/// top edges inside, then shifts it back from the right and bottom. Shrinking first ensures
		/// that shift cannot push the left or top edge out again. Example: area 0,0,1000,700 and
		/// rect 900,100,300,200 end with X 700 and the right edge at 1000.
		/// </summary>
		public static System.Drawing.Rectangle KeepInWorkingArea(System.Drawing.Rectangle rect)
		{
			System.Drawing.Rectangle bounds  = new System.Drawing.Rectangle(rect.Location, rect.Size);
			Rectangle workingArea = SystemInformation.WorkingArea;

			if ( bounds.Width > workingArea.Width )
				bounds.Width = workingArea.Width;

			if ( bounds.Height > workingArea.Height )
				bounds.Height = workingArea.Height;

			if ( bounds.X < workingArea.X )
				bounds.X = workingArea.X;

			if ( bounds.Y < workingArea.Y )
				bounds.Y = workingArea.Y;

			if ( bounds.Right > workingArea.Right )
				bounds.X -= bounds.Right - workingArea.Right;

			if ( bounds.Bottom > workingArea.Bottom )
				bounds.Y -= bounds.Bottom - workingArea.Bottom;

			return bounds;
		}
		#endregion

		/// <summary>
		/// Pairs buttons and controls by index, making each button extend one pixel above and below
		/// its control. controls must have at least as many entries as buttons.
		/// </summary>
		public static void MatchButtonsToControls(Button[] buttons, Control[] controls)
		{
			for (int i = 0; i < buttons.Length; i++)
			{
				Button button = buttons[i];
				Control control = controls[i];
				button.Top = control.Top - 1;
				button.Height = control.Height+ 2;
			}
		}

		/// <summary>
		/// Sets the specified TreeNode's text in its TreeView WITHOUT invalidating
		/// the layout... this has to be done because setting TreeNode.Text calls
		/// TreeNode.AdjustSize() which invalidates the TreeView.
		/// Note: No error checking is performed... it is assumed that the caller
		/// is making sure the specified tree node exists and that its containing
		/// tree view is set.
		/// </summary>
		/// <param name="node">The tree node to set the text of.</param>
		/// <param name="text">The new text to set.</param>
		public static void SetTreeNodeText(TreeNode node, string text)
		{
			// Unchanged text returns early, and a node not yet in a tree takes the normal setter
			// because there is no view to invalidate.
			if (node.Text.Equals(text))
				return;

			if (node.TreeView == null)
			{
				node.Text = text;
				return;
			}

			// Writing the private text field makes node.Text report the new value without the
			// setter's resizing; if the field is not found, the ordinary setter is used.
			FieldInfo textField = node.GetType().GetField("text", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (textField != null)
				textField.SetValue(node, text);
			else
				// Just do a normal Node.Text = "blah"...
				node.Text = text;
	
			TreeViewItem item;
			item = new TreeViewItem();
			// A zero handle means no native item exists yet, so only the managed text is updated.
			item.ItemHandle = node.Handle;
			if (item.ItemHandle != IntPtr.Zero)
			{
				// TVIF_TEXT tells the control to apply only the Text field of the structure.
				item.Mask = TVIF_TEXT;
				// SendMessage is synchronous, so the unmanaged copy of the text can be freed as
				// soon as it returns.
				item.Text = Marshal.StringToHGlobalAuto(text);
				SendMessage(node.TreeView.Handle, TVM_SETITEM, IntPtr.Zero, ref item);
				Marshal.FreeHGlobal(item.Text);
			}
		}
	}
}
