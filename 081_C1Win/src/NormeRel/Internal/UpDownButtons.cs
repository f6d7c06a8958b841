/*
 * Up/down arrow buttons that change no text. Each press is reported through ButtonClick with its
 * direction.
 */
namespace C1.Win.NormeRel.Internal
{
  using System;
  using System.Windows.Forms;

  internal class UpDownButtons : UpDownBase
  {
    public event EventHandler<UpDownButtonClickEventArgs> ButtonClick;

    public override void DownButton()
    {
      // BeginInvoke delays the event until the current input handling returns. It needs the
      // control's handle to exist.
      this.BeginInvoke( new MethodInvoker( DownButtonClick ) );
    }

    public override void UpButton()
    {
      this.BeginInvoke( new MethodInvoker( UpButtonClick ) );
    }

    protected override void UpdateEditText()
    {

    }

    private void OnButtonClieck( UpDownButtonType buttonType )
    {
      // With no subscribers, a press is dropped.
      if( ButtonClick != null )
      {
        ButtonClick( this, new UpDownButtonClickEventArgs( buttonType ) );
      }
    }

    private void DownButtonClick()
    {
      OnButtonClieck( UpDownButtonType.Down );
    }

    private void UpButtonClick()
    {
      OnButtonClieck( UpDownButtonType.Up );
    }
  }

  internal class UpDownButtonClickEventArgs : EventArgs
  {
    private readonly UpDownButtonType _buttonType;

    public UpDownButtonClickEventArgs( UpDownButtonType buttonType )
    {
      _buttonType = buttonType;
    }

    public UpDownButtonType ButtonType
    {
      get 
      {
        return _buttonType;
      }
    }
  }
}
