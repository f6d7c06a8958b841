using System;
using System.Windows.Forms;

#if WINFORMS
/// <summary>
/// Represents a spin (or up-down) control that reports clicks on its buttons.
/// </summary>
internal class UpDownButtons : UpDownBase
{
	/// <summary>
	/// Occurs when one of the buttons is clicked
	/// </summary>
	public event EventHandler<SpinEventArgs> ButtonClicked;

	/// <summary>
	/// Decrements the up-down control.
	/// </summary>
	public override void DownButton()
	{
		BeginInvoke(new MethodInvoker(Button_Click_Down));
	}

	/// <summary>
	/// Increments the up-down control.
	/// </summary>
	public override void UpButton()
	{
		BeginInvoke(new MethodInvoker(Button_Click_Up));
	}

	/// <summary>
	/// Updates the display of the up-down control's text.
	/// </summary>
	protected override void UpdateEditText()
	{
	}

	private void Button_ClickHandler(SpinDirection enmButtonDirection)
	{
		if (ButtonClicked != null)
			ButtonClicked(this, new SpinEventArgs(enmButtonDirection));
	}

	private void Button_Click_Down()
	{
		Button_ClickHandler(SpinDirection.Downward);
	}

	private void Button_Click_Up()
	{
		Button_ClickHandler(SpinDirection.Upward);
	}
}

internal class SpinEventArgs : EventArgs
{
	private readonly SpinDirection _enmButtonDirection;

	/// <summary>
	/// Initializes a new instance of the <see cref="SpinEventArgs"/> class.
	/// </summary>
	/// <param name="enmButtonDirection">The direction of the clicked button.</param>
	public SpinEventArgs(SpinDirection enmButtonDirection)
	{
		_enmButtonDirection = enmButtonDirection;
	}

	/// <summary>
	/// Gets the direction of the clicked button.
	/// </summary>
	public SpinDirection Direction
	{
		get
		{
			return _enmButtonDirection;
		}
	}
}
#endif
