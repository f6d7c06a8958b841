/*
 * A TextBox subclass that places its text inside the client area using a ContentAlignment plus
 * margins, and hands text editing, masking and key filtering to a TextEditHelper. Whenever
 * alignment, margins, visibility or the line count change, UpdateTextRect maps the horizontal part
 * of the alignment onto TextAlign. It then sends EM_SETRECT with a formatting rectangle that is
 * shifted down for middle and bottom alignments. OnTextAlignChanged works the other way, folding a
 * changed TextAlign back into textAlignment while keeping its vertical row. The Send helpers route
 * messages through the control's own WndProc.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using C1.Util.Win;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal abstract class AlignedTextBox : TextBox
    {
      /// <summary>
      /// Win32 edit-control messages: set the formatting rectangle, get the number of lines, and
      /// get the index of the line that contains a character position.
      /// </summary>
      private const int EM_SETRECT = 0xB3;
      private const int EM_GETLINECOUNT = 0xBA;
      private const int EM_LINEFROMCHAR = 0xC9;

      private TextEditHelper editHelper;
      private ContentAlignment textAlignment;
      private Margins textMargins;
      /// <summary>
      /// Line count recorded by the last UpdateTextRect; OnTextChanged compares it with the live
      /// count so the rectangle is rebuilt only when the text gains or loses lines.
      /// </summary>
      private int lineCount;

      public AlignedTextBox()
      {
        editHelper = new TextEditHelper(this);
        lineCount = 0;
        textMargins = new Margins(0, 0, 0, 0);
        textAlignment = ContentAlignment.TopLeft;
      }

      public Margins TextMargins
      {
        get { return textMargins; }
        set
        {
          // Setting margins recomputes the formatting rectangle at once; they are subtracted from
          // the client rectangle, with one extra pixel inset on the left and right.
          textMargins = value;
          UpdateTextRect();
        }
      }

      public ContentAlignment TextAlignment
      {
        get { return textAlignment; }
        set
        {
          textAlignment = value;
          UpdateTextRect();
        }
      }

      public string EditText
      {
        get { return editHelper.x; }
        set
        {
          editHelper.x = value;
          // Routed through OnTextChanged so the helper's h check runs and the rectangle is
          // refreshed if the line count changed; the event args passed are null.
          OnTextChanged(null);
        }
      }

      public string DisplayText
      {
        get { return editHelper.d(); }
      }

      public string GetEditedText()
      {
        // Falls back to Text when the helper's e() yields null; HasEditedText tests that same
        // null.
        string text = editHelper.e();
        if (text != null)
        {
          return text;
        }
        return Text;
      }

      public bool HasEditedText()
      {
        return editHelper.e() != null;
      }

      public char MaskChar
      {
        get { return editHelper.w; }
        set
        {
          editHelper.w = value;
          OnTextChanged(null);
        }
      }

      public int GetCharacterPosition(int index)
      {
        return editHelper.a(index);
      }

      public int SelectionLine
      {
        // Index of the line holding the selection start, asked of the control through WndProc with
        // EM_LINEFROMCHAR.
        get { return SendMessageWithWParam(EM_LINEFROMCHAR, SelectionStart); }
      }

      public int LineCount
      {
        get { return SendNoArgMessage(EM_GETLINECOUNT); }
      }

      protected override void OnVisibleChanged(EventArgs e)
      {
        // The rectangle is re-applied each time the control becomes visible, before the base class
        // raises VisibleChanged.
        if (Visible)
        {
          UpdateTextRect();
        }
        base.OnVisibleChanged(e);
      }

      protected override void OnKeyPress(KeyPressEventArgs e)
      {
        // Tab and vertical-tab characters are swallowed and never reach the text; other keys reach
        // the base handler only when the helper's g accepts them.
        if (e.KeyChar == '\t' || e.KeyChar == '\v')
        {
          e.Handled = true;
          return;
        }
        if (editHelper.g(e))
        {
          base.OnKeyPress(e);
        }
      }

      protected override void OnTextChanged(EventArgs e)
      {
        // When the helper's h returns false the change is absorbed: no rectangle update and no
        // TextChanged event.
        if (!editHelper.h(e))
        {
          return;
        }
        // A different line count changes the text height used for middle and bottom alignment, so
        // the rectangle must be rebuilt.
        if (lineCount != LineCount)
        {
          UpdateTextRect();
        }
        base.OnTextChanged(e);
      }

      protected override void OnTextAlignChanged(EventArgs e)
      {
        // Keeps the vertical row of textAlignment and swaps only its column for the new TextAlign;
        // for example MiddleLeft with TextAlign set to Right becomes MiddleRight. Assigning
        // TextAlign inside UpdateTextRect can also land here, carrying the value it just derived
        // from textAlignment.
        switch (textAlignment)
        {
          case ContentAlignment.TopLeft:
          case ContentAlignment.TopCenter:
          case ContentAlignment.TopRight:
            switch (TextAlign)
            {
              case HorizontalAlignment.Left:
                textAlignment = ContentAlignment.TopLeft;
                break;
              case HorizontalAlignment.Right:
                textAlignment = ContentAlignment.TopRight;
                break;
              case HorizontalAlignment.Center:
                textAlignment = ContentAlignment.TopCenter;
                break;
            }
            break;
          case ContentAlignment.MiddleLeft:
          case ContentAlignment.MiddleCenter:
          case ContentAlignment.MiddleRight:
            switch (TextAlign)
            {
              case HorizontalAlignment.Left:
                textAlignment = ContentAlignment.MiddleLeft;
                break;
              case HorizontalAlignment.Right:
                textAlignment = ContentAlignment.MiddleRight;
                break;
              case HorizontalAlignment.Center:
                textAlignment = ContentAlignment.MiddleCenter;
                break;
            }
            break;
          case ContentAlignment.BottomLeft:
          case ContentAlignment.BottomCenter:
          case ContentAlignment.BottomRight:
            switch (TextAlign)
            {
              case HorizontalAlignment.Left:
                textAlignment = ContentAlignment.BottomLeft;
                break;
              case HorizontalAlignment.Right:
                textAlignment = ContentAlignment.BottomRight;
                break;
              case HorizontalAlignment.Center:
                textAlignment = ContentAlignment.BottomCenter;
                break;
            }
            break;
        }
      }

      protected bool IsTextOverridden()
      {
        return editHelper.c();
      }

      private void UpdateTextRect()
      {
        // Left and right columns map directly; the center column and any other value become
        // Center.
        switch (textAlignment)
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
        // The count is cached before building the rectangle so that OnTextChanged can later detect
        // a change against it.
        lineCount = LineCount;
        Win32.RECT rect = default(Win32.RECT);
        rect.left = textMargins.Left + 1;
        rect.top = textMargins.Top;
        rect.right = ClientRectangle.Right - textMargins.Right - 1;
        rect.bottom = ClientRectangle.Bottom - textMargins.Bottom;
        // If the margins leave less than the control's default height, the vertical margins are
        // dropped and the rectangle spans 0 to DefaultSize.Height.
        if (rect.Height < DefaultSize.Height)
        {
          rect.top = 0;
          rect.bottom = DefaultSize.Height;
        }
        // Estimated text height is the number of lines times the font height, plus 2. Example: 3
        // lines of a 15-pixel font give 47; in a 100-pixel rectangle freeSpace is 53, so bottom
        // alignment offsets the rectangle by 53 and middle alignment by 26.
        int textHeight = lineCount * Font.Height + 2;
        int freeSpace = rect.Height - textHeight;
        switch (textAlignment)
        {
          case ContentAlignment.BottomLeft:
          case ContentAlignment.BottomCenter:
          case ContentAlignment.BottomRight:
            // With no spare room (freeSpace zero or negative) the rectangle stays at the top.
            if (freeSpace > 0)
            {
              rect.Offset(0, freeSpace);
            }
            break;
          case ContentAlignment.MiddleLeft:
          case ContentAlignment.MiddleCenter:
          case ContentAlignment.MiddleRight:
            if (freeSpace > 0)
            {
              rect.Offset(0, freeSpace / 2);
            }
            break;
        }
        Win32.SendMessage(Handle, EM_SETRECT, IntPtr.Zero, ref rect);
      }

      /// <summary>
      /// The message goes straight to this control's WndProc rather than through the system queue;
      /// the Result is returned as an int. Reading Handle creates the window if it does not exist
      /// yet.
      /// </summary>
      internal int SendNoArgMessage(int msg)
      {
        Message message = Message.Create(Handle, msg, IntPtr.Zero, IntPtr.Zero);
        WndProc(ref message);
        return (int)message.Result;
      }

      internal int SendMessageWithWParam(int msg, int wParam)
      {
        Message message = Message.Create(Handle, msg, (IntPtr)wParam, IntPtr.Zero);
        WndProc(ref message);
        return (int)message.Result;
      }

      internal int SendMessageAtPoint(int msg, Point point)
      {
        // The point is packed into lParam by Win32.IntPtrFromPoint.
        Message message = Message.Create(Handle, msg, IntPtr.Zero, Win32.IntPtrFromPoint(point));
        WndProc(ref message);
        return (int)message.Result;
      }
    }
