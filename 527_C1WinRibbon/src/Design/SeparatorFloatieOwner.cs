/*
 * Provides the floatie for a ribbon separator: clipboard commands followed by add-to and
 * remove-from Quick Access Toolbar buttons, whose click handlers are inherited. It also places the
 * floatie slightly above the separator's bottom edge.
 */
#pragma warning disable 1591 // disable warnings for missing comments.

using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.Ribbon.Localization;
using C1.Util.Design.Floaties;

namespace C1.Win.Ribbon.Design
{
	internal class SeparatorFloatieOwner: ItemFloatieOwner
	{
		internal SeparatorFloatieOwner(RibbonSeparator separator) : base(separator) {}

		internal override Point GetFloatiePosition()
		{
			Rectangle rect = _sh.XView.GetBounds(_item.XRibbonElement);
			// Anchors the floatie 7 pixels above the separator's bottom edge. For bounds with
			// Y=100 and Height=20, the client point is Y=113, which is then mapped to screen
			// coordinates.
			return _sh.XView.PointToScreen(new Point(rect.X, rect.Y + rect.Height - 7));
		}

		internal override void CreateFloatie()
		{
			_floatie = new PopupFloatie(this);
			_floatie.HelpVisibleChanged += FloatieHelpVisibleChanged;
			// The clipboard commands are added first, so they come ahead of the two toolbar
			// buttons.
			AddClipboardCommands(false);
			//--------------- add to qat toolbar
			_addToQatButton = new ToolStripButton();
			_addToQatButton.Image = ImageUtil.AddToQat;
			_addToQatButton.Click += OnAddToQatButtonClick;
			_addToQatButton.ToolTipText = DesignStrings.MiscStrings.AddToQuickAccessToolbar;
			_floatie.Items.Add(_addToQatButton);
			//--------------- remove from the qat toolbar
			_removeFromQatButton = new ToolStripButton();
			_removeFromQatButton.Image = ImageUtil.RemoveFromQat;
			_removeFromQatButton.Click += OnRemoveFromQatButtonClick;
			_removeFromQatButton.ToolTipText = DesignStrings.MiscStrings.RemoveFromQat;
			_floatie.Items.Add(_removeFromQatButton);
		}

	}
}
