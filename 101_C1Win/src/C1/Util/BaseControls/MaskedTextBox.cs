using System;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Permissions;

namespace C1.Util.BaseControls
{
	/// <summary>
	/// A normal TextBox that enforces a mask.
	/// </summary>
	internal class MaskedTextBox : TextBox 
	{
		private InputMask	m_Mask;

		/// <summary>
		/// Initializes a new instance of the <see cref="MaskedTextBox"/> class.
		/// </summary>
		public MaskedTextBox()
		{
			// The mask keeps a reference to this box and reads its Text, SelectionStart and
			// selection through it.
			m_Mask				= new InputMask(this);
		}

		/// <summary>
		/// Sets/gets the editing mask.
		/// </summary>
		public string Mask
		{
			get { return m_Mask.Mask; }
			set 
			{ 
				m_Mask.Mask = value; 
				// Raising TextChanged with a null argument makes the mask reformat the existing
				// text at once.
				OnTextChanged(null);
			}
		}

		/// <summary>
		/// Gets the text content.
		/// </summary>
		public string Content
		{
			get { return m_Mask.GetContent(); }
		}

		/// <summary>
		/// Sets/gets the placeholder character used for missing symbols.
		/// </summary>
		public char PlaceHolder
		{
			get { return m_Mask.PlaceHolder; }
			set 
			{ 
				char oldPlaceHolder = m_Mask.PlaceHolder;
				m_Mask.PlaceHolder = value; 
				// Empty slots still hold the old placeholder; swap it so they keep their positions.
				if(oldPlaceHolder != value)
					Text = Text.Replace(oldPlaceHolder, value);
				// The new placeholder appears in the text only after this reformat.
				OnTextChanged(null);
			}
		}

		/// <summary>
		/// Gets the first usable mask position.
		/// </summary>
		public int FirstPosition
		{
			get { return m_Mask.FirstPosition; }
		}

		/// <summary>
		/// Gets the index of the current line.
		/// </summary>
		public int CurrentLine
		{
			get
			{
				// Returns the zero-based line that holds the caret.
				return (int)Win32.SendMessage(Handle, Win32.EM_LINEFROMCHAR, (IntPtr)SelectionStart, (IntPtr)0);
			}
		}

		/// <summary>
		/// Gets the total number of lines.
		/// </summary>
		public int LineCount
		{
			get
			{
				return (int)Win32.SendMessage(Handle, Win32.EM_GETLINECOUNT, (IntPtr)0, (IntPtr)0);
			}
		}

		internal int CharFromPos(Point pt)
		{
			// The point is packed as x in the low word and y in the high word, so coordinates
			// above 65535 would overlap.
			return (int)Win32.SendMessage(Handle, Win32.EM_CHARFROMPOS, (IntPtr)0, (IntPtr)Win32.IntPtrFromPoint(pt));
		}

		/// <summary>
		/// OnKeyPress override.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			if(m_Mask.OnKeyPress(e))
				base.OnKeyPress(e);
		}

		/// <summary>
		/// OnTextChanged override.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnTextChanged(EventArgs e)
		{
			// The mask rewrites Text inside this call, which raises this method again; the nested
			// call returns false so observers see one TextChanged.
			if(m_Mask.OnTextChanged(e))
				base.OnTextChanged(e);
			
			// Mark TextBox modified
			Modified = true;
		}
	}
}
