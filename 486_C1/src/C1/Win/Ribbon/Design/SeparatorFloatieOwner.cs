/*
 * Builds the design-time popup for a ribbon separator. It places the popup near the bottom edge of
 * the separator's bounds. The popup offers the clipboard commands plus add/remove
 * quick-access-toolbar buttons, whose click handlers are inherited from ItemFloatieOwner.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using C1.Win.Ribbon;
using C1.Util.Design.Floaties;

namespace C1.Win.Ribbon.Design
{
	internal class SeparatorFloatieOwner : ItemFloatieOwner
	{
		internal SeparatorFloatieOwner(RibbonSeparator separator)
			: base(separator)
		{
		}

		/// <summary>
		/// Places the popup 7 pixels above the bottom-left corner of the separator's bounds. For
		/// example, a rect of (50, 0, 6, 90) gives the view point (50, 83) before conversion to
		/// screen coordinates.
		/// </summary>
		internal override System.Drawing.Point GetFloatiePosition()
		{
			Rectangle rect = _sh.XView.GetBounds(_item.XRibbonElement);
			return _sh.XView.PointToScreen(new Point(rect.X, rect.Y + rect.Height - 7));
		}

        internal override void CreateFloatie()
        {
            _floatie = new PopupFloatie(this);
            _floatie.HelpVisibleChanged += new EventHandler(FloatieHelpVisibleChanged);

            // Clipboard commands are added first, so they come before the QAT buttons in the
            // popup.
            AddClipboardCommands(false);

            _addToQatButton = new ToolStripButton();
            _addToQatButton.Image = ImageUtil.AddToQat;
            _addToQatButton.Click += new EventHandler(OnAddToQatButtonClick);
            _addToQatButton.ToolTipText = Localization.DesignStrings.MiscStrings.AddToQuickAccessToolbar;
            _floatie.Items.Add(_addToQatButton);

            _removeFromQatButton = new ToolStripButton();
            _removeFromQatButton.Image = ImageUtil.RemoveFromQat;
            _removeFromQatButton.Click += new EventHandler(OnRemoveFromQatButtonClick);
            _removeFromQatButton.ToolTipText = Localization.DesignStrings.MiscStrings.RemoveFromQat;
            _floatie.Items.Add(_removeFromQatButton);
        }
    }
}
