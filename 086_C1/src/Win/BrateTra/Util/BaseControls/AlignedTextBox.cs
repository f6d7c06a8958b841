/*
 * Extends the standard text box so its text can sit at any of the nine ContentAlignment positions
 * inside adjustable margins, and routes key presses and text changes through a MaskEditor adaptor.
 * The horizontal part of the alignment is mapped onto TextAlign. The vertical part is made by
 * sending EM_SETRECT with a formatting rectangle shifted down by the spare height. Align2TextAlign
 * is the single place that recomputes this, and it runs when margins or alignment are set, when
 * the control becomes visible, and when a text change alters the line count. The SendWindowMessage
 * helpers feed messages straight into this control's own WndProc and return the result, which the
 * line-count and current-line queries use.
 */
namespace C1.Win.BrateTra.Util.BaseControls
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Drawing.Design;
	using Microsoft.Win32;
	using System.Drawing.Printing;
	using System.ComponentModel.Design;
	using System.Security.Permissions;

	using C1.Win.BrateTra.Util;

	/// <summary>
	/// Abstract base that keeps the mask adaptor, the nine-way alignment and the text margins
	/// together.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal abstract class AlignedTextBox : TextBox
	{
		/// <summary>
		/// Win32 edit-control message numbers, dispatched through SendWindowMessage.
		/// </summary>
		private const int EM_SETRECT = 0xB3;
		private const int EM_GETLINECOUNT = 0xBA;
		private const int EM_LINEFROMCHAR = 0xC9;

		/// <summary>
		/// Created in the constructor with a reference back to this text box; mask text,
		/// placeholder and key filtering are all delegated to it.
		/// </summary>
		private MaskEditor _editorAdaptor;
        private ContentAlignment _contentAlign;
        private Margins _margins;
        /// <summary>
        /// Line count cached by the last Align2TextAlign; OnTextChanged compares against it so the
        /// rectangle is recomputed only when the number of lines changes.
        /// </summary>
        private int _lineCount;

		public AlignedTextBox()
        {
            _editorAdaptor = new MaskEditor(this);
            _lineCount = 0;
            // With zero margins and TopLeft, the formatting rectangle is inset only by the one
            // pixel on each side that Align2TextAlign adds.
            _margins = new Margins(0, 0, 0, 0);
            _contentAlign = ContentAlignment.TopLeft;
        }

        ///<summary>
        ///Gets the size of the margins of the control.
        ///</summary>
        public Margins GetTextMargins()
        {
            return _margins;
        }

        ///<summary>
        ///Sets the size of the margins of the control.
        ///</summary>
        public void SetTextMargins(Margins value)
        {
            // Storing the value is not enough: Align2TextAlign must run so the edit rectangle
            // reflects the new margins.
            _margins = value;
            Align2TextAlign();
        }

        /// <summary>
        /// Gets content alignment.
        /// </summary>
        public ContentAlignment GetAlignment()
        {
            return _contentAlign;
        }

        /// <summary>
        /// Sets content alignment.
        /// </summary>
        public void SetAlignment(ContentAlignment value)
        {
            _contentAlign = value;
            Align2TextAlign();
        }
		
		/// <summary>
		/// The stored text is the adaptor's Mask value.
		/// </summary>
		public String GetStoredText()
		{
			return _editorAdaptor.Mask;
		}

		public void SetStoredText(String value)
		{
			_editorAdaptor.Mask = value;
			// Calling OnTextChanged with null lets the adaptor process the new mask and, if it
			// returns true, re-checks the line count and raises TextChanged with null arguments.
			OnTextChanged(null);
		}

		public String GetSecondaryText()
		{
			return _editorAdaptor.GetRawText();
		}

		public String GetDisplayText()
		{
            // Falls back to the plain Text only when the adaptor returns null; an empty string
            // from the adaptor is returned as is.
            String masked = _editorAdaptor.GetUnmaskedText();
            return (masked != null ? masked : Text);
		}
		
		/// <summary>
		/// True in exactly the case where GetDisplayText does not fall back to Text.
		/// </summary>
		public bool HasCustomText()
		{
			return _editorAdaptor.GetUnmaskedText() != null;
		}

		public char GetMaskChar()
		{
			return _editorAdaptor.PlaceHolder;
		}

		public void SetMaskChar(char value)
		{
			_editorAdaptor.PlaceHolder = value;
			OnTextChanged(null);
		}
		
		/// <summary>
		/// Converts the index through the adaptor's ToMaskIndex.
		/// </summary>
		public int GetTextLimit(int index)
		{
			return _editorAdaptor.ToMaskIndex(index);
		}

		/// <summary>
		/// EM_LINEFROMCHAR with the caret position as wParam returns the zero-based line that holds
		/// the caret.
		/// </summary>
		public int GetCurrentLine()
        {
            return SendWindowMessage(EM_LINEFROMCHAR, SelectionStart);
        }

        /// <summary>
        /// Returns the total number of lines in the control.
        /// </summary>
		public int GetLineCount()
        {
            return SendWindowMessage(EM_GETLINECOUNT);
        }

        protected override void OnVisibleChanged(System.EventArgs e)
        {
            // Realigns only when becoming visible, so the rectangle uses the current
            // ClientRectangle and line count; hiding does nothing extra.
            if (Visible){
                Align2TextAlign();
            }
            base.OnVisibleChanged(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
		{
            // Tab and vertical-tab characters are swallowed before the adaptor sees them, so they
            // are never inserted.
            if (e.KeyChar == '\t' || e.KeyChar == 0x0b)
			{
                e.Handled = true;
                return;
            }

			// The base handler, and with it KeyPress subscribers, runs only when the adaptor
			// returns true.
			if (_editorAdaptor.ProcessKeyPress(e))
			{
				base.OnKeyPress(e);
			}
		}

		protected override void OnTextChanged(EventArgs e)
		{
			// A false result stops the change here: no realignment and no TextChanged event.
			if (!_editorAdaptor.ProcessTextChanged(e))
			{
				return;
			}
           
            // For example, typing that wraps onto a second line changes the count, so the vertical
            // offset is recomputed for the taller text.
            if (_lineCount != GetLineCount())
            {
                Align2TextAlign();
            }
			base.OnTextChanged(e);
		}

        #region Align

        /// <summary>
        /// Keeps the vertical half of _contentAlign and replaces its horizontal half from
        /// TextAlign; for example, MiddleLeft with TextAlign Right becomes MiddleRight. The
        /// argument is not used.
        /// </summary>
        protected override void OnTextAlignChanged(EventArgs ignore)
        {
            switch (_contentAlign)
            {
                case ContentAlignment.TopLeft:
                case ContentAlignment.TopCenter:
                case ContentAlignment.TopRight:
                    switch (TextAlign)
                    {
                        case HorizontalAlignment.Left:
                            _contentAlign = ContentAlignment.TopLeft;
                            break;
                        case HorizontalAlignment.Right:
                            _contentAlign = ContentAlignment.TopRight;
                            break;
                        case HorizontalAlignment.Center:
                            _contentAlign = ContentAlignment.TopCenter;
                            break;
                    }
                    break;

                case ContentAlignment.MiddleLeft:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.MiddleRight:
                    switch (TextAlign)
                    {
                        case HorizontalAlignment.Left:
                            _contentAlign = ContentAlignment.MiddleLeft;
                            break;
                        case HorizontalAlignment.Right:
                            _contentAlign = ContentAlignment.MiddleRight;
                            break;
                        case HorizontalAlignment.Center:
                            _contentAlign = ContentAlignment.MiddleCenter;
                            break;
                    }
                    break;

                case ContentAlignment.BottomLeft:
                case ContentAlignment.BottomCenter:
                case ContentAlignment.BottomRight:
                    switch (TextAlign)
                    {
                        case HorizontalAlignment.Left:
                            _contentAlign = ContentAlignment.BottomLeft;
                            break;
                        case HorizontalAlignment.Right:
                            _contentAlign = ContentAlignment.BottomRight;
                            break;
                        case HorizontalAlignment.Center:
                            _contentAlign = ContentAlignment.BottomCenter;
                            break;
                    }
                    break;
            }
        }

        protected bool IsTextEmpty()
        {
            return _editorAdaptor.IsUpdating();
        }

        /// <summary>
        /// Force recalc of internal state (textalign, postponed line count & aligning) depends on other property (contentAlign, margins, fonts etc).
        /// </summary>
        private void Align2TextAlign()
        {
            // Setting TextAlign here triggers OnTextAlignChanged, which maps back to the same
            // _contentAlign value, so the two stay in agreement; the three Center values fall to
            // default.
            switch (_contentAlign)
            {
                case ContentAlignment.TopLeft:
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.BottomLeft:
                    TextAlign = HorizontalAlignment.Left;
                    break;

                case ContentAlignment.TopRight:
                case ContentAlignment.MiddleRight:
                case ContentAlignment.BottomRight:
                    TextAlign = HorizontalAlignment.Right;
                    break;

                default:
                    TextAlign = HorizontalAlignment.Center;
                    break;
            }
            // Cached so OnTextChanged can detect a change in line count.
            _lineCount = GetLineCount();

            // Calc space for alignment
            GridControlHelper.LayoutRect rcOfChild = new GridControlHelper.LayoutRect();
            // Margins shrink the rectangle, with one extra pixel on the left and right.
            rcOfChild.left = _margins.Left + 1;
            rcOfChild.top = _margins.Top;
            rcOfChild.right = ClientRectangle.Right - _margins.Right - 1;
            rcOfChild.bottom = ClientRectangle.Bottom - _margins.Bottom;

            // Text block height is lines times Font.Height plus 2. Example: 2 lines at height 15
            // in a 50 px rectangle give h = 32 and free = 18; Bottom shifts down 18, Middle 9, Top
            // 0.
            int h = _lineCount * Font.Height + 2;
            int free = rcOfChild.GetHeight() - h;
            switch (_contentAlign)
            {
                case ContentAlignment.BottomLeft:
                case ContentAlignment.BottomCenter:
                case ContentAlignment.BottomRight:
                    // When the text is at least as tall as the rectangle (free <= 0), it stays at
                    // the top.
                    if (free > 0)
                        rcOfChild.Offset(0, free);
                    break;

                case ContentAlignment.MiddleLeft:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.MiddleRight:
                    if (free > 0)
                        rcOfChild.Offset(0, free / 2);
                    break;
            }
            // EM_SETRECT applies the shifted rectangle to the underlying edit control.
            GridControlHelper.SendMessage(this, EM_SETRECT, rcOfChild);
        }

        /// <summary>
        /// Runs the message synchronously through this control's own WndProc, not the message
        /// queue, and converts the Result to int.
        /// </summary>
        internal int SendWindowMessage(int uMsg)
        {
            Message message = Message.Create(Handle, uMsg, IntPtr.Zero, IntPtr.Zero);
            WndProc(ref message);
            return (int)message.Result;
        }

        internal int SendWindowMessage(int uMsg, int wParam)
        {
            Message message = Message.Create(Handle, uMsg, (IntPtr)wParam, IntPtr.Zero);
            WndProc(ref message);
            return (int)message.Result;
        }

        /// <summary>
        /// The point is packed into lParam by PointToLparam, and wParam is zero.
        /// </summary>
        internal int SendWindowMessage(int uMsg, Point StartingPoint)
        {
            Message message = Message.Create(Handle, uMsg, (IntPtr)0, GridControlHelper.PointToLparam(StartingPoint));
            WndProc(ref message);
            return (int)message.Result;
        }
        #endregion
    }
}
