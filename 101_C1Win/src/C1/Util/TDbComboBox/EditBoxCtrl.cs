/*
 * Serves as the combo box's text entry. It takes over left-button-down in the window procedure and
 * reports it through its own MouseDown event in client coordinates, instead of letting the text
 * box process the click. Shift+Tab is recorded in m_isTabBack, while Tab itself is left to focus
 * navigation. Drag and drop are governed by the m_Allow and mode fields that the owner sets, and
 * dropped text replaces the box's contents. SetSelectionBetweenWordSpace selects the word around
 * the caret.
 */
using System;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

namespace C1.Util.TDbComboBox
{
	/// <summary>
	/// Text box part of the combo box.
	/// </summary>
	internal class EditBoxCtrl : System.Windows.Forms.TextBox
	{
		
		internal int m_beginPostmp  ;
		C1.Win.C1List.C1Combo  m_owner;
		/// <summary>
		/// Hides Control.MouseDown; WndProc raises this event for left clicks, and it only reaches
		/// handlers subscribed through an EditBoxCtrl reference.
		/// </summary>
		public new event MouseEventHandler MouseDown;
		Font m_Font;
		
		internal bool m_drag = false;
		internal bool m_AllowDrag = false;
		internal bool m_AllowDrop = false;
		internal C1.Win.C1List.DragModeEnum m_DragMode = C1.Win.C1List.DragModeEnum.Automatic ;
		internal C1.Win.C1List.DropModeEnum m_DropMode = C1.Win.C1List.DropModeEnum.Automatic;
		internal bool m_isTabBack = false;
		
		#region ComboCtrl initialization

		public EditBoxCtrl(C1.Win.C1List.C1Combo owner)
		{
			m_Font = new Font(FontFamily.GenericSansSerif, 8.5f);
			m_owner = owner;
		}
		
		#endregion

		#region Events handling

		protected override void OnMouseEnter(EventArgs e)
		{
			m_owner.bMouseEnter = true;
		}

		protected override void OnMouseLeave(EventArgs e)
		{
		}

		protected override bool IsInputKey(Keys keyData)
		{
			bool b = false;
			bool shift = ((keyData & Keys.Shift) != 0);
			// Modifiers are stripped so Tab is recognised with or without Shift, and other keys
			// are passed to the base check without their modifier bits.
			keyData &= ~(Keys.Shift | Keys.Control | Keys.Alt);

			switch (keyData)
			{
				// Returning false for Tab leaves it to dialog navigation; only the direction is
				// recorded.
				case Keys.Tab:
					if (shift)
						m_isTabBack = true;
					break;
				default:
					b = base.IsInputKey(keyData);
					break;
			}
			return b;
		}

		protected override void WndProc(ref Message m)
		{
			switch(m.Msg)
			{
				// The click is not passed to the base window procedure; the position comes from
				// the current cursor location converted to client coordinates, with a click count
				// of zero.
				case Win32.WM_LBUTTONDOWN :

					Point p = MousePosition;
					
					p = PointToClient(p);
					
					if ( MouseDown != null )
					{
												
						MouseEventArgs e = new MouseEventArgs( MouseButtons.Left, 0, p.X, p.Y, 0);

						MouseDown( this, e);
					}

					break;
					
				default:
					
					base.WndProc (ref m);

					break;
					
			}
			// Runs after every message, handled or not, and clears the message code the caller
			// sees.
			m.Msg = 0;
		}
		private bool _canDrag(int selStart , int selLen )
		{
			if(m_AllowDrag)
			{
				Point p = MousePosition;
				p = PointToClient(p);
			
				// EM_CHARFROMPOS returns the character index in the low word and the line in the
				// high word, so only the low word is kept.
				int beginpos = CharFromPos(p);
				beginpos = Win32.LOWORD(beginpos);

				int sellen = selStart + selLen;
				// The range is inclusive at both ends, so a point just after the last selected
				// character still counts as inside the selection.
				if ( selLen > 0 && beginpos >=selStart && beginpos <= sellen)
					return true;
			}
			return false;
		}

		
		//if the cursor in case ,when occur Ondblclick

		public void SetSelectionBetweenWordSpace()
		{
			int locate;
			int endlocate;
			string tempstr = this.Text;

			// Text of zero or one character is left unchanged.
			if(tempstr.Length <= 1)
				return;

			if(tempstr.Length == SelectionStart)
			{
				locate = endlocate  = SelectionStart -1;
			}
			else
			{
				locate = endlocate = SelectionStart ;
			}
			if(SelectionStart == 0)
			{   locate ++;
				endlocate ++;
			}

			// Example with "ab cd" and the caret at 1: the forward scans stop at index 3, just
			// past the space, and the backward scans stop at 1. The endlocate==1 branch then moves
			// the start to 0, so "ab " is selected with its trailing space included.
			while( tempstr[locate] != (char)32 && ( locate + 1 != tempstr.Length ))//Between 
				locate++;

			while( tempstr[locate] == ' ' && ( locate + 1 != tempstr.Length ))
				locate ++;
			
			while(tempstr[endlocate] == ' ' && (endlocate - 1 != 0))
				endlocate --;

			while(tempstr[endlocate] != ' ' && (endlocate - 1 != 0))
				endlocate --;

			if(endlocate == 1)
			{
				endlocate--;
				if( locate == tempstr.Length -1)
					locate ++;
			}
			else 
			{
				endlocate ++;
				if( locate == tempstr.Length -1)
					locate ++;
			}
			SelectionStart = endlocate ;
			SelectionLength = locate - endlocate ;

		}

		internal int CharFromPos(Point pt)
		{
			return (int)(IntPtr)Win32.SendMessage(Handle, Win32.EM_CHARFROMPOS, IntPtr.Zero, Win32.IntPtrFromPoint(pt));
		}

		protected override void OnDragDrop(System.Windows.Forms.DragEventArgs drgevent)
		{
			// Because the selection length is already zero when _canDrag runs, it returns false,
			// so any text in the drop replaces the whole Text.
			this.SelectionLength = 0;
			
			base.OnDragDrop (drgevent);	
			
			object dropText = drgevent.Data.GetData(DataFormats.Text);
			if(dropText != null && !_canDrag(this.SelectionStart , this.SelectionLength))
			{
				this.Text =  dropText.ToString();
				drgevent = null;
			}
		}

		protected override void OnDragEnter(System.Windows.Forms.DragEventArgs drgevent)
		{
			// When dropping is disabled nothing is set, and the effect chosen by the caller
			// stands.
			if(m_AllowDrop )
				if(m_DragMode == C1.Win.C1List.DragModeEnum.Automatic)
				{
					if(drgevent.Data.GetDataPresent(DataFormats.Text))
						drgevent.Effect = DragDropEffects.Copy;
					else
						drgevent.Effect = DragDropEffects.None;
				}
				else
					base.OnDragEnter (drgevent);
		}

		protected override void OnDragOver(System.Windows.Forms.DragEventArgs e)
		{
			// Copy is set before the base call so DragOver handlers can still change it.
			e.Effect = DragDropEffects.Copy;
			
			base.OnDragOver (e);
		}
		#endregion

	}
}
