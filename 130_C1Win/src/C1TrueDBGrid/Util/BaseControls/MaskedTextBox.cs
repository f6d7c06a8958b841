using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Util;

namespace C1.Win.C1TrueDBGrid.Util.BaseControls
{
	internal class MaskedTextBox : TextBox
	{
		internal MaskEngine _mask;

		public MaskedTextBox()
		{
			_mask = new MaskEngine(this);
		}

		public string Mask
		{
			get
			{
				return _mask.MaskText;
			}
			set
			{
				_mask.MaskText = value;
				// Calls the base handler directly, bypassing the mask engine's filter, so
				// listeners see the change even while the engine would suppress it.
				base.OnTextChanged(null);	// re-apply mask to existing text
			}
		}

		/// <summary>
		/// return the content - unmasked text (between left & right )
		/// </summary>
		public string Content
		{
			get
			{
				return _mask.GetContent();
			}
		}

		/// <summary>
		/// return the verified & reformatted input
		/// </summary>
		public string GetValidContent()
		{
			// A null from the engine means the input failed validation.
			string validContent = _mask.GetValidContent();
			if (validContent != null) return validContent;	
			// if the mask does not return a value, return the raw content (don't believe the mask is ok)
			return this.Text;	// already masked
		}

		public bool IsValid()
		{
			// Valid exactly when the engine produces validated content; a null result means
			// invalid.
			return _mask.GetValidContent() == null ? false : true;
		}

		public char PlaceHolder
		{
			get
			{
				return _mask.PlaceHolder;
			}
			set
			{
				_mask.PlaceHolder = value;
				base.OnTextChanged(null);	// re-apply mask to existing text
			}
		}

		public int EditPosition(int index)
		{
			return _mask.EditPosition(index);
		}

		public int CurrentLine
		{
			get
			{
				// EM_LINEFROMCHAR: zero-based line index containing the selection start.
				return SendMessage(0x00C9, SelectionStart);
			}
		}

		/// <summary>
		/// return number of lines, similar to System.Windows.Forms.RitchTextBox
		/// </summary>
		public int LineCount
		{
			get
			{
				// EM_GETLINECOUNT returns at least 1, even for empty text.
				return SendMessage(0x00BA);
			}
		}

		/// <summary>
		/// is the char at position "pos" allowed ? 
		/// </summary>
		internal bool charMatch(char c, int pos)
		{
			// Throws if pos is outside the engine's mask positions.
			return MaskEngine.CharMatches(c, _mask.MaskPositions[pos]);
		}
		/// <summary>
		/// Apply mask to base.Text
		/// </summary>
		internal void ApplyMask()
		{
			string s = _mask.ApplyMask();
			this.Text = s;
		}

		internal bool inputError
		{
			get
			{
				return _mask.InputError;
			}
			set
			{
				_mask.InputError = value;
			}
		}
		internal int inputErrorSelStart
		{
			get
			{
				return _mask.InputErrorSelStart;
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			_mask.HandleKeyDown(e);
            base.OnKeyDown(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
			// The key reaches base handling and KeyPress listeners only when the engine accepts
			// it.
			if (_mask.HandleKeyPress(e)) base.OnKeyPress(e);
        }

        protected override void OnTextChanged(EventArgs e)
        {
			// TextChanged is raised only when the engine reports the change as final.
			if (_mask.HandleTextChanged(e)) base.OnTextChanged(e);
        }

		protected bool IsUpdating() 
		{
			return _mask.IsUpdating();
		}

		internal int CharFromPos(Point pt)
		{
			// EM_CHARFROMPOS: the point is packed into lParam as client coordinates.
			return SendMessage(0x00D7, pt);
		}
		/// <summary>
		/// current position of the caret in the text  
		/// </summary>
		internal Int32 CaretPos()
		{
			Int32 i = SendMessage(0x00B0);
			// EM_GETSEL packs the selection start in the low word and the end in the high word, so
			// the caret here is the selection start.
			return NativeDrawing.LoWord(i);
		}


		/// <summary>
		/// Messages go straight to this control's WndProc, not through the Win32 queue; reading
		/// Handle creates the window if needed.
		/// </summary>
		internal int SendMessage(int msg)
		{
			Message m = Message.Create(Handle, msg, (IntPtr)0, (IntPtr)0);
			WndProc(ref m);
			return (Int32)m.Result;
		}
		internal int SendMessage(int msg, int wParam)
		{
			Message m = Message.Create(Handle, msg, (IntPtr)wParam, (IntPtr)0);
			WndProc(ref m);
			return (Int32)m.Result;
		}
		internal int SendMessage(int msg, Point pt)
		{
			Message m = Message.Create(Handle, msg, (IntPtr)0, NativeDrawing.MakeLParam(pt));
			WndProc(ref m);
			return (Int32)m.Result;
		}
		internal int SendMessage(int msg, IntPtr wParam, IntPtr lParam)
		{
			Message m = Message.Create(Handle, msg, wParam, lParam);
			WndProc(ref m);
			return (Int32)m.Result;
		}
	}
}
