/*
 * Turns a C1Button into a calculator key whose command comes from its name and is sent to the
 * parent NumericEditCalculator on click. Press and Release show the pushed look without a real
 * click: system-styled buttons get a BM_SETSTATE message, others get a synthetic left mouse-down
 * and are later reset and repainted.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.GaldaZo;

/// <summary>
/// A calculator button that carries a calculator command.
/// </summary>
internal class CalcButton : C1Button
{
	#region Fields: Private
	private CalcCommandEnum
					action;
	private const int BM_SETSTATE = 0xF3;
	#endregion

	#region Constructors & Destructor

	public CalcButton() : base(true) 
	{
	}

	#endregion
	
	#region Properties: Public Type

	public	string CommandName
	{
		get
		{
			return this.Name;
		}
		set
		{
			this.Name = value;
			// The first three characters are dropped, and the rest must match a CalcCommandEnum
			// member exactly, with case counting, or Enum.Parse throws.
			this.action = (CalcCommandEnum)Enum.Parse(typeof(CalcCommandEnum), value.Substring(3), false);
			this.Anchor = AnchorStyles.None;
			this.RightToLeft = RightToLeft.No;
			this.TabStop = false;
		}
	}

    public CalcCommandEnum Command => this.action;
    #endregion

    #region Properties: Protected Type
    protected override bool ShowFocusCues
	{
		get {return false;}
	}
	#endregion

	#region Methods: Internal Type
	public void	Press()
	{
		if (this.FlatStyle == FlatStyle.System)
		{
			// A nonzero wParam turns the pushed highlight on, and Release sends zero to clear it.
			C1.Util.Win.Win32.SendMessage(this.Handle, BM_SETSTATE, (IntPtr)(-1), (IntPtr)0);
			
			return;
		}

		Point  mousePoint = new Point(this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2);
		this.OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, mousePoint.X, mousePoint.Y, 0));
	}

	public void	Release()
	{
		if (this.FlatStyle == FlatStyle.System)
		{
			C1.Util.Win.Win32.SendMessage(this.Handle, BM_SETSTATE, (IntPtr)0, (IntPtr)0);
			
			return;
		}

		this.ResetFlagsandPaint();
	}

	/// <summary>
	/// The base click runs first, and the cast throws unless Parent is a NumericEditCalculator.
	/// </summary>
	protected override void OnClick(EventArgs e)
	{
		base.OnClick(e);
		((NumericEditCalculator)this.Parent).ExecuteCommand(this.action);
	}
	#endregion
}
