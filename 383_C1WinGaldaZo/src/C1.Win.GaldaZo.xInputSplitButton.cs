/*
 * Extends the drop-down controller contract with the split button's hosting control, theme, image
 * list and right-to-left flag.
 */
using System.Windows.Forms;

using C1.Win.GaldaZo;

using System.Reflection;

namespace C1.Win.GaldaZo
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal interface ISplitButton : IDropDownController, INode
	{
		Control Control { get; }
		bool DesignMode { get; }
		bool UpdatingSuppressed { get; }
		InputTheme Theme { get; }
		ImageList DropDownImageList { get; }
		bool RightToLeft { get; }
	}
}
