/*
 * Supplies the design-time floatie toolbar for a ribbon application menu. The toolbar shows only
 * while the cursor is over the menu's element, and it pops up just under that element. It offers
 * three buttons, and each one opens a settings form for the menu.
 */
#region Using

using System;
using System.Windows.Forms;
using System.Drawing;
using C1.Util.Design.Floaties;
using C1.Framework;
using C1.Win.Ribbon;
using C1.Win.Ribbon.Localization;

#endregion

internal class ApplicationMenuFloatie : RibbonFloatieBase
{
    /// <summary>
    /// The menu whose element positions the floatie and which every settings form opens against.
    /// </summary>
    RibbonApplicationMenu _appMenu;

    internal ApplicationMenuFloatie(RibbonApplicationMenu appMenu)
    {
        this._appMenu = appMenu;
    }

    internal override Element RibbonElement
    {
        get { return this._appMenu.XRibbonElement; }
    }

    /// <summary>
    /// Returning false also blocks Copy, because the base copy handler checks CanCut before
    /// copying.
    /// </summary>
    protected override bool CanCut()
    {
        return false;
    }

    protected override bool CanPaste()
    {
        return false;
    }

    protected override bool CanDelete()
    {
        return false;
    }

    /// <summary>
    /// All three tests must pass: the cursor is over the menu element, the designer still holds
    /// this menu as an original item, and the cursor is not on any glyph, so the floatie stays
    /// hidden while a glyph is under the cursor.
    /// </summary>
    internal override bool CanShowFloatie()
    {
        return designer.IsCursorOverElement(_appMenu.XRibbonElement)
            && designer.ContainsOriginalItem(_appMenu)
            && !designer.IsCursorOverAnyGlyph();
    }

    internal override Point GetFloatieLocation()
    {
        // Bounds are in design-surface coordinates, and adding Height to Y gives the bottom-left
        // corner; e.g. an element at (10, 5) sized 40x20 yields (10, 25) before conversion to
        // screen coordinates.
        Rectangle r = this.designer.DesignSurface.GetBounds(_appMenu.XRibbonElement);
        return designer.DesignSurface.PointToScreen(new Point(r.X, r.Y + r.Height));
    }

    internal override void CreateFloatie()
    {
        this.floatie = new PopupFloatie(this);
        // Lets the base class turn this floatie's help visibility into editor text for the
        // help-text glyph.
        this.floatie.HelpVisibleChanged += new EventHandler(this.OnHelpVisibleChanged);

        ToolStripButton btnChangeImage = new ToolStripButton();
        btnChangeImage.Image = ImageUtil.FloatieImage;
        btnChangeImage.Click += new EventHandler(this.OnBtnChangeImageClick);
        btnChangeImage.ToolTipText = DesignStrings.MiscStrings.ChangeImage;
        this.floatie.Items.Add(btnChangeImage);

        ToolStripButton btnTextSettings = new ToolStripButton();
        btnTextSettings.Image = ImageUtil.FloatieText;
        btnTextSettings.Click += new EventHandler(this.OnBtnTextSettingsClick);
        btnTextSettings.ToolTipText = DesignStrings.MiscStrings.TextSettings;
        this.floatie.Items.Add(btnTextSettings);

        ToolStripButton btnMiscSettings = new ToolStripButton();
        btnMiscSettings.Image = ImageUtil.FloatieMisc;
        btnMiscSettings.Click += new EventHandler(this.OnBtnMiscSettingsClick);
        btnMiscSettings.ToolTipText = DesignStrings.MiscStrings.MiscSettings;
        this.floatie.Items.Add(btnMiscSettings);
    }

    /// <summary>
    /// Each handler passes the clicked ToolStripItem, so the designer client can tie the opened
    /// form to that button.
    /// </summary>
    void OnBtnChangeImageClick(object sender, EventArgs e)
    {
        FloatieFormBase ci = new ComponentImageForm(_appMenu);
        designer.DesignerClient.ShowFloatieForm(floatie, sender as ToolStripItem, ci);
    }

    void OnBtnTextSettingsClick(object sender, EventArgs e)
    {
        designer.DesignerClient.ShowFloatieForm(floatie, sender as ToolStripItem, new TextFloatieForm2(_appMenu));
    }

    void OnBtnMiscSettingsClick(object sender, EventArgs e)
    {
        designer.DesignerClient.ShowFloatieForm(floatie, sender as ToolStripItem, new FloatieTarget(_appMenu));
    }
}
