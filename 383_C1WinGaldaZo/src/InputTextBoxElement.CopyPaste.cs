// The message handlers of the drop-down text box that InputTextBoxElement.cs's WndProc calls and that no copy of
// this class in the input editors holds. The input panel's copy (529_C1WinGaldaZoPanel) routes them to the panel's
// context menu and to its numeric box; in this library no element takes them over, so each lets the text box's
// own handling run.
namespace C1.Win.GaldaZo
{
	internal partial class InputTextBoxElement
	{
		private partial class TextBoxWithTabHandlingAndCustomCopyPaste
		{
			private bool HandleContextMenu(uint xy)
			{
				return false;
			}

			private bool HandleCut()
			{
				return false;
			}

			private bool HandleCopy()
			{
				return false;
			}

			private bool HandlePaste()
			{
				return false;
			}

			private bool HandleClear()
			{
				return false;
			}
		}
	}
}
