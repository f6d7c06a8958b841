using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Keypad key of the calculator drop-down. Its Name encodes the command it runs, and a click
	/// forwards that command to the parent calculator.
	/// </summary>
	internal class CalcButton : Button
	{
    private const int Key = 0xF3;
    private CalcCommandEnum CommandType;

		public CalcButton ()
		{
		}
    /// <summary>
    /// CommandName/Name
    /// </summary>
    public string CommandName
    {
      get
      {
        return this.Name;
      }
      set
      {
        this.Name = value;
        // The name must carry a three-character prefix followed by an exact, case-sensitive
        // CalcCommandEnum member name; any other name throws from Enum.Parse.
        CommandType = (CalcCommandEnum)Enum.Parse(typeof(CalcCommandEnum), value.Substring(3), false);
        this.Anchor = 0;
        this.RightToLeft = RightToLeft.No;
        this.TabStop = false;
      }
    }
    
    public CalcCommandEnum Command
    {
      get
      {
        return this.CommandType;
      }
    }

		protected override bool ShowFocusCues
		{
			get
			{
				return false;
			}
		}

    /// <summary>
    /// Generate a Button mouse click event.
    /// </summary> 
    public void PressButton()
    {
      // System-style buttons are drawn by the operating system, so their pushed look is set by
      // message; other styles use the managed mouse path.
      if (this.FlatStyle == FlatStyle.System)
      {
        // raise keyboard click
        Win32.SendMessage(this.Handle, Key, (IntPtr)(-1), (IntPtr)0);
      }
      else
      {
        // simulate click
        Point p = new Point(this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2);
        // The point is built from Location, so it is in parent coordinates, not client
        // coordinates.
        this.OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
      }
    }

    /// <summary>
    /// Resets Button state.
    /// </summary>
    public void ReleaseButton()
    {
      if (this.FlatStyle == FlatStyle.System)
      {
        // reset keyboard click state
        Win32.SendMessage(this.Handle, Key, (IntPtr)0, (IntPtr)0);
      }
      else
      {
        // force Button to be depressed
        this.ResetFlagsandPaint();
      }
    }
    
    /// <summary>
    /// Parent must be a NumericEditCalculator, otherwise the cast throws after the click handlers
    /// have run.
    /// </summary>
    protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			((NumericEditCalculator)Parent).ProcessCommand(CommandType);
		}

		/// <summary>
		/// A key pressed with the mouse does not take the focus (Enter would press a focused key again
		/// instead of closing the drop-down); keys show as pressed through the calculator's ShowFocus.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			bool down = m.Msg == 0x0201 || m.Msg == 0x0203; // WM_LBUTTONDOWN, WM_LBUTTONDBLCLK
			if (down)
				SetStyle(ControlStyles.Selectable, false);
			base.WndProc(ref m);
			if (down)
				SetStyle(ControlStyles.Selectable, true);
		}
	}	
}
