/*
 * Supplies the design-time floating toolbar (floatie) for a ribbon application menu, building on
 * the shared logic in BaseFloatieOwner. CreateFloatie fills the popup with three buttons. Each
 * button opens a separate editing form for the menu through the ribbon designer. The menu's
 * element drives both the hit test that decides whether the floatie applies and the screen point
 * where it pops up, just below that element. The three Can... overrides turn off the clipboard and
 * delete actions that the base class would otherwise allow.
 */
using C1.Framework;
using C1.Util.Design.Floaties;
using C1.Win.Ribbon.Localization;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Ribbon.Design
{
    internal class AppMenuFloatieOwner : BaseFloatieOwner
    {
        /// <summary>
        /// The menu this owner serves. The constructor sets it once, and the hit test, position and
        /// button handlers read it.
        /// </summary>
        private RibbonApplicationMenu _appMenu;
        internal AppMenuFloatieOwner(RibbonApplicationMenu appMenu)
        {
            _appMenu = appMenu;
        }

        internal override Element Element
        {
            get { return _appMenu.XRibbonElement; }
        }

        #region ** floatie stuff

        /// <summary>
        /// Cut, Copy, Paste, Delete should not be enabled for application menu
        /// </summary>
        /// <returns>False</returns>
        protected override bool CanCopyElement()
        {
            // Returning false here also blocks cut in the base click handler, because cut needs
            // both copy and delete to be allowed.
            return false;
        }

        /// <summary>
        /// Cut, Copy, Paste, Delete should not be enabled for application menu
        /// </summary>
        /// <returns>False</returns>
        protected override bool CanPasteElement()
        {
            return false;
        }

        /// <summary>
        /// Cut, Copy, Paste, Delete should not be enabled for application menu
        /// </summary>
        /// <returns>False</returns>
        protected override bool CanDeleteElement()
        {
            // Because cut checks this too, cut stays off even if copy were allowed.
            return false;
        }

        internal override bool IsCursorInsideElement()
        {
            // True only when the cursor is over the menu's element, the menu is the selected
            // component, and no glyph is under the cursor. The base class combines this with
            // ControlSelected to answer IFloatieOwner.CursorInside.
            return _sh.IsCursorInElement(_appMenu.XRibbonElement) &&
                _sh.IsSelected(_appMenu) && !_sh.IsCursorInSomeGlyph();
        }

        internal override Point GetFloatiePosition()
        {
            Rectangle r = _sh.XView.GetBounds(_appMenu.XRibbonElement);
            // Anchors the floatie at the element's bottom-left corner. For bounds at (10, 5) with
            // height 20, the view point is (10, 25), which is then converted to screen
            // coordinates.
            return _sh.XView.PointToScreen(new Point(r.X, r.Y + r.Height));
        }

        /// <summary>
        /// InitFloatie calls this only when no floatie exists yet, and then sets AutoPopupDelay on
        /// the result, so this method must assign _floatie.
        /// </summary>
        internal override void CreateFloatie()
        {
            {
                _floatie = new PopupFloatie(this);
                // Lets the base handler copy the floatie's help state into the service holder and
                // refresh the status text.
                _floatie.HelpVisibleChanged += new System.EventHandler(FloatieHelpVisibleChanged);

                // add image button
                ToolStripButton imageButton = new ToolStripButton();
                imageButton.Image = ImageUtil.FloatieImage;
                imageButton.Click += new System.EventHandler(OnImageButtonClick);
                imageButton.ToolTipText = DesignStrings.MiscStrings.ChangeImage;
                _floatie.Items.Add(imageButton);

                // add text
                ToolStripButton textButton = new ToolStripButton();
                textButton.Image = ImageUtil.FloatieText;
                textButton.Click += new System.EventHandler(OnTextButtonClick);
                textButton.ToolTipText = DesignStrings.MiscStrings.TextSettings;
                _floatie.Items.Add(textButton);

                // add miscs button
                ToolStripButton miscButton = new ToolStripButton();
                miscButton.Image = ImageUtil.FloatieMisc;
                miscButton.Click += new System.EventHandler(OnMiscButtonClick);
                miscButton.ToolTipText = DesignStrings.MiscStrings.MiscSettings;
                _floatie.Items.Add(miscButton);
            }
        }

        /// <summary>
        /// Each button handler passes the clicked button as the anchor item for the designer's
        /// form. The sender is cast with as, so it becomes null if it is not a ToolStripItem.
        /// </summary>
        private void OnImageButtonClick(object sender, System.EventArgs e)
        {
            // The form is constructed around the menu itself.
            BaseFloatieForm form = new IconSetFloatieForm(_appMenu);
            _sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem, form);
        }

        private void OnTextButtonClick(object sender, System.EventArgs e)
        {
            _sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem, new TextFloatieForm(_appMenu));
        }

        private void OnMiscButtonClick(object sender, System.EventArgs e)
        {
            _sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem, new MiscsFloatieForm(_appMenu));
        }
        #endregion
    }




}
