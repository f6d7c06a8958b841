/*
 * Defines the interfaces shared by drop-down items and their controllers. INode is the base: it
 * exposes child Items, an element list and the owning XInputDropDownPane, and it can refresh.
 * IDropDownController adds open and close state with OnDroppedDown and OnCloseUp notifications.
 * IDropDownItem joins INode with IThemedItem and adds checked state, a dialog result and methods
 * that raise focus, key and click events. IImageHolder and IVisualStyleHolder describe image
 * layout and visual style through Reset and ShouldSerialize pairs.
 */
using System.Windows.Forms;
using System.Drawing;

using C1.Win.GaldaZo;
using System.Reflection;


namespace C1.Win.GaldaZo
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal interface INode
	{
		DropDownItemCollection Items { get; }

		C1.Framework.ElementList GetElements();

		XInputDropDownPane DropDownPane { get; }

		void Refresh();
	}

	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal interface IDropDownController : INode
	{

		bool Initializing { get; }
		bool IsEnabled { get; }
		bool ClosingUp { get; set; }
		bool DroppedDown { get; set; }
		bool StayHotOnCloseUp { get; set; }
		bool StickPopupToSideBorder { get; }
		Font Font { get; }
		Control HostControl { get; }
		void OnDroppedDown();
		void OnCloseUp();
		ISplitButton SplitButton { get; }
	}

	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal interface IThemedItem
	{
		XInputElement XInputElement { get; }
		ISplitButton SplitButton { get; }
	}

	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal interface IDropDownItem : INode, IThemedItem
	{
		CustomStyle Style { get; }
		bool Checked { get; set; }
		DialogResult DialogResult { get; set; }
		void RaiseGotFocus();
		void RaiseLostFocus();
		void RaiseKeyDown(KeyEventArgs e);
		void RaiseKeyUp(KeyEventArgs e);
		void RaiseKeyPress(KeyPressEventArgs e);
		void RaiseClick(bool releaseCapture);
	}

	internal interface IImageHolder
	{
		Size ImageSize { get; }
		C1.Win.GaldaZo.Enums.InputImageAlignment ImageAlign { get; }
		C1.Win.GaldaZo.Enums.InputImageScaling ImageScaling { get; }
	}

	internal interface IVisualStyleHolder
	{
		VisualStyle VisualStyle { get; set; }

		VisualStyle VisualStyleBaseStyle { get; set; }

		void ResetVisualStyle();
		bool ShouldSerializeVisualStyle();

		void ResetVisualStyleBaseStyle();
		bool ShouldSerializeVisualStyleBaseStyle();
	}
}
