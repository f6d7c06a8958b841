using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Printing;

namespace C1.Win.BrateTra.Util.BaseControls
{
	/// <summary>
	/// Multiline text box that supports an edit mask, margins and
	/// vertical alignment of its content.
	/// </summary>
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal abstract class MaskedTextBox : TextBox
	{
		/// <summary>
		/// Filters typed keys and text changes against the edit mask; created once per control and
		/// bound to it.
		/// </summary>
		MT        _mask;
        ContentAlignment _align;
        Margins   _margins; 
        /// <summary>
        /// Line count at the last layout, so OnTextChanged can skip re-layout while the text keeps
        /// the same number of lines.
        /// </summary>
        int       _lastLineCount;

		/// <summary>
		/// Initializes a new instance of the MaskedTextBox class.
		/// </summary>
		public MaskedTextBox() : base()
		{
			_mask          = new MT(this);
		    _lastLineCount = 0;
            _margins       = new Margins(0, 0, 0, 0);
            _align         = ContentAlignment.TopLeft;
		}
        
        /// <summary>
        /// Amount of space between the text box and the text.
        /// </summary>
        public Margins Margins
        {
            get
            {
                return _margins;
            }
            set
            {
                _margins = value;
                // Re-lays out the formatting rectangle at once, so new margins take effect without
                // waiting for a text change.
                UpdateAlignment();
            }
        }

        /// <summary>
        /// Gets or sets whether the text should appear at the top, 
        /// bottom or middle of the text box.
        /// </summary>
        public ContentAlignment ContentAlignment
        {
            get
            {
                return _align;
            }
            set
            {
                _align = value;
                UpdateAlignment();
            }
        }
		
		/// <summary>
		/// Gets or sets the edit mask of the control.
		/// </summary>
		public string Mask
		{
			get
			{
				return _mask.Mask;
			}

			set
			{
				_mask.Mask = value;
				// Passing null as the event args makes the mask reprocess the current text against
				// the new mask.
				OnTextChanged(null);
			}
		}

        /// <summary>
        /// Gets the unformatted text currently displayed in the
        /// masked text box.
        /// </summary>
        public string Content
        {
            get
            {
                return _mask.GetUITextFromText();
            }
        }

        /// <summary>
        /// Returns the content validated against the mask, or the
        /// content of the Text property if the mask is not satisfied.
        /// </summary>
        public string GetValidContent()
        {
            // The mask returns null when its content does not satisfy the mask; the raw Text is
            // then the fallback.
            string s = _mask.GetValidContent();

            if (s != null)
                return s;
            
            return Text;
        }

        /// <summary>
        /// Returns true if the mask is satisfied.
        /// </summary>
        public bool IsValid()
        {
            return (_mask.GetValidContent() != null);
        }
		
		/// <summary>
		/// Gets or sets the placeholder character to replace the characters
		/// defined by the Mask property.
		/// </summary>
		public char PlaceHolder
		{
			get
			{
				return _mask.PlaceHolder;
			}

			set
			{
				_mask.PlaceHolder = value;
				// Re-runs text processing so existing placeholders are redrawn with the new
				// character.
				OnTextChanged(null);
			}
		}
		
		/// <summary>
		/// Gets the index of the first editable position at or after the index
		/// specified or -1 if none of the characters at or after the index
		/// given is editable.
		/// </summary>
		public int EditPosition(int index)
		{
			return _mask.GetEditPosition(index);
		}
        
        /// <summary>
        /// Gets the index of the line that holds the selection start.
        /// </summary>
        public int CurrentLine
        {
            get
            {
                // Sent through this control's own WndProc rather than PostMessage, so the result
                // is available at once.
                return SendMessage((int)Win32.EditMsgs.EM_LINEFROMCHAR, this.SelectionStart);
            }
        }
        
        /// <summary>
        /// Gets the line count of the textbox.
        /// </summary>
        public int LineCount
        {
            get
            {
                return SendMessage((int)Win32.EditMsgs.EM_GETLINECOUNT);
            }
        }
		
		/// <summary>
		/// When the control becomes visible, this method updates the
		/// alignment of the text.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
            // Layout depends on ClientRectangle and LineCount, which are only meaningful once the
            // control is visible.
            if (this.Visible)
                UpdateAlignment();

			base.OnVisibleChanged(e);
		}

		/// <summary>
		/// Overridden to let the mask filter the characters typed.
		/// </summary>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			// Only when the mask accepts the character do KeyPress handlers see it.
			if (_mask.OnKeyPress(e))
				base.OnKeyPress(e);
		}

		/// <summary>
		/// Overridden to let the mask process the text and to update the
		/// alignment when the line count changes.
		/// </summary>
		protected override void OnTextChanged(EventArgs e)
		{
			// When the mask returns false, the change is dropped and no TextChanged event reaches
			// subscribers.
			if (!_mask.OnTextChanged(e))
				return;
            
            // Vertical offset depends on the number of lines, so the rectangle is only recomputed
            // when that number changes.
            if (_lastLineCount != this.LineCount)
                UpdateAlignment();

			base.OnTextChanged(e);
		}

        /// <summary>
        /// When the text alignment changes, this method will make 
        /// sure that the content align matches the text align,
        /// because they cannot be changed independently of each other.
        /// </summary>
        protected override void OnTextAlignChanged(EventArgs e)
        {
            // Keeps the vertical part of _align and replaces only the horizontal part, so setting
            // TextAlign directly never loses Middle or Bottom.
            switch (_align)
            {
                case ContentAlignment.TopLeft:
                case ContentAlignment.TopCenter:
                case ContentAlignment.TopRight:

                    switch (this.TextAlign)
                    {
                        case HorizontalAlignment.Left: _align = ContentAlignment.TopLeft;    break;
                        case HorizontalAlignment.Right: _align = ContentAlignment.TopRight;   break;
                        case HorizontalAlignment.Center: _align = ContentAlignment.TopCenter;    break;
                    }
                    break;

                case ContentAlignment.MiddleLeft:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.MiddleRight:

                    switch (this.TextAlign)
                    {
                        case HorizontalAlignment.Left: _align = ContentAlignment.MiddleLeft;  break;
                        case HorizontalAlignment.Right: _align = ContentAlignment.MiddleRight; break;
                        case HorizontalAlignment.Center: _align = ContentAlignment.MiddleCenter;  break;
                    }
                    break;

                case ContentAlignment.BottomLeft:
                case ContentAlignment.BottomCenter:
                case ContentAlignment.BottomRight:

                    switch (this.TextAlign)
                    {
                        case HorizontalAlignment.Left: _align = ContentAlignment.BottomLeft;   break;
                        case HorizontalAlignment.Right: _align = ContentAlignment.BottomRight; break;
                        case HorizontalAlignment.Center: _align = ContentAlignment.BottomCenter; break;
                    }
                    break;
            }
        }
        
        /// <summary>
        /// Returns true if the textbox is in the process of updating.
        /// </summary>
        protected bool IsUpdating()
        {
            return _mask.IsUpdating();
        }
		
        /// <summary>
        /// Updates the text box based on the ContentAlignment property:
        /// The alignment of the text.
        /// </summary>
		void UpdateAlignment()
		{
			switch (_align)
			{
				case ContentAlignment.TopLeft:
				case ContentAlignment.MiddleLeft:
				case ContentAlignment.BottomLeft:
					this.TextAlign = HorizontalAlignment.Left;
					break;

				case ContentAlignment.TopRight:
				case ContentAlignment.MiddleRight:
				case ContentAlignment.BottomRight:
					this.TextAlign = HorizontalAlignment.Right;
					break;

				// Covers TopCenter, MiddleCenter and BottomCenter.
				default:
					this.TextAlign = HorizontalAlignment.Center;
					break;
			}

            // Saved before measuring so the next OnTextChanged compares against the count used for
            // this layout.
            _lastLineCount = this.LineCount;
            
            Win32.RECT r = new Win32.RECT();
            // The extra pixel on each side keeps the text off the left and right edges beyond the
            // margins.
            r.left   = _margins.Left + 1;
            r.top    = _margins.Top;
            r.right  = this.ClientRectangle.Right - _margins.Right - 1;
            r.bottom = this.ClientRectangle.Bottom - _margins.Bottom;
            
            // Text block height plus two pixels; for example 3 lines at Font.Height 13 gives 41.
            int h = (_lastLineCount * this.Font.Height) + 2;
            // Spare height. With a rectangle 60 high and text 41 high, move is 19: Bottom shifts
            // by 19, Middle by 9.
            int move = r.Height - h;

            switch (_align)
            {
                case ContentAlignment.BottomLeft:
                case ContentAlignment.BottomCenter:
                case ContentAlignment.BottomRight:
                    // When text is taller than the box, move is zero or negative and the text
                    // stays top-aligned so its first line is visible.
                    if (move > 0)
                        r.Offset(0, move);
                    break;

                case ContentAlignment.MiddleLeft:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.MiddleRight:
                    if (move > 0)
                        r.Offset(0, move/2);
                    break;
            }
            
            // Sets the edit control's formatting rectangle; this, not padding, is what places the
            // text inside the box.
            Win32.SendMessage(this, (int)Win32.EditMsgs.EM_SETRECT, r);
		}

		internal int SendMessage(int msg)
		{
			// Reading Handle creates the window if it does not exist yet.
			Message m = Message.Create(this.Handle, msg, IntPtr.Zero, IntPtr.Zero);
			this.WndProc(ref m);
			return (int)m.Result;
		}

		internal int SendMessage(int msg, int wParam)
		{
			Message m = Message.Create(this.Handle, msg, new IntPtr(wParam), IntPtr.Zero);
			this.WndProc(ref m);
			return (int)m.Result;
		}
        
		internal int SendMessage(int msg, Point pt)
		{
			// The point is packed into lParam as one 32-bit value.
			Message m = Message.Create(this.Handle, msg, IntPtr.Zero, Win32.POINTTOINT32(pt));
			this.WndProc(ref m);
			return (int)m.Result;
		}
	}
}
