/*
 * Provides a design-time popup for a ribbon's quick access toolbar that lets the user add new
 * items to it. The constructor turns off hit testing on the toolbar's element, and the floatie
 * reports that element as its ribbon element while refusing cut, paste and delete. CanShowFloatie
 * decides whether the popup may appear, based on the designer's toolbar glyph and the cursor, and
 * GetFloatieLocation places it under the toolbar handle. CreateFloatie builds an actions drop-down
 * with one entry per item type, and each entry's handler passes a fresh item to AddItem. It also
 * adds a button that opens a further settings form for the toolbar.
 */
using System;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Util.Design;
using C1.Util.Design.Floaties;
using C1.Win.Ribbon;
using C1.Win.Ribbon.Localization.DesignStrings;

internal class QatAddItemFloatie : RibbonFloatieBase
{
    /// <summary>
    /// The toolbar that receives every added item; it is set once by the constructor and read by
    /// every member.
    /// </summary>
    private RibbonQat qat;

    internal QatAddItemFloatie(RibbonQat qat)
    {
        this.qat = qat;

        this.qat.XRibbonElement.HitTestable = false;
    }

    /// <summary>
    /// Returns the toolbar's own element, so base-class logic that works on the ribbon element acts
    /// on the toolbar.
    /// </summary>
    internal override Element RibbonElement
    {
        get
        {
            return this.qat.XRibbonElement;
        }
    }

    /// <summary>
    /// Cut, paste and delete all return false, so none of them applies to the toolbar through this
    /// floatie.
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
    /// All five conditions must hold: a toolbar glyph exists, the toolbar is not disposed, the
    /// glyph shows this toolbar, the designer holds it as an original item, and the cursor is over
    /// the glyph. Because &amp;&amp; short-circuits, the disposed check runs before the designer is
    /// asked about the toolbar.
    /// </summary>
    internal override bool CanShowFloatie()
    {
        RibbonQatGlyph glyph = this.designer.QatGlyph;

        return glyph != null
            && !this.qat.IsDisposed
            && glyph.DisplayedQat == this.qat
            && this.designer.ContainsOriginalItem(this.qat)
            && this.designer.IsCursorOverGlyph(glyph);
    }

    internal override Point GetFloatieLocation()
    {
        // The popup's top-left corner is the handle's bottom-left corner, converted to screen
        // coordinates; a handle at surface point (10, 4) with height 20 gives surface point (10,
        // 24).
        Rectangle r = this.designer.GetQatHandleBounds(this.qat, false);
        return this.designer.DesignSurface.PointToScreen(new Point(r.X, r.Y + r.Height));
    }

    /// <summary>
    /// The popup is created first and the actions button next, because every entry below is added
    /// to this.actionsButton's drop-down.
    /// </summary>
    internal override void CreateFloatie()
    {
        this.floatie = new PopupFloatie(this);
        this.floatie.HelpVisibleChanged += this.OnHelpVisibleChanged;

        this.CreateActionsButton();

        // Each entry pairs an image, a click handler and a localized caption, and that caption is
        // the same string its handler uses as the transaction description.
        ToolStripMenuItem b = new ToolStripMenuItem();
        b.Image = ImageUtil.RibbonButton;
        b.Click += this.AddButton;
        b.Text = MiscStrings.AddButton;
        this.actionsButton.DropDown.Items.Add(b);

        ToolStripMenuItem cb = new ToolStripMenuItem();
        cb.Image = ImageUtil.RibbonCheckBox;
        cb.Click += this.AddCheckBox;
        cb.Text = MiscStrings.AddCheckBox;
        this.actionsButton.DropDown.Items.Add(cb);

        ToolStripMenuItem rb = new ToolStripMenuItem();
        rb.Image = ImageUtil.RibbonRadioButton;
        rb.Click += this.AddRadioButton;
        rb.Text = MiscStrings.AddRadioButton;
        this.actionsButton.DropDown.Items.Add(rb);

        ToolStripMenuItem cp = new ToolStripMenuItem();
        cp.Image = ImageUtil.RibbonColorPicker;
        cp.Click += this.AddColorPicker;
        cp.Text = MiscStrings.AddColorPicker;
        this.actionsButton.DropDown.Items.Add(cp);

        ToolStripMenuItem cmb = new ToolStripMenuItem();
        cmb.Image = ImageUtil.RibbonComboBox;
        cmb.Click += this.AddComboBox;
        cmb.Text = MiscStrings.AddComboBox;
        this.actionsButton.DropDown.Items.Add(cmb);

        ToolStripMenuItem pk = new ToolStripMenuItem();
        pk.Image = ImageUtil.RibbonDatePicker;
        pk.Click += this.AddDatePicker;
        pk.Text = MiscStrings.AddDatePicker;
        this.actionsButton.DropDown.Items.Add(pk);

        // The font combo box entry reuses the plain combo box image.
        ToolStripMenuItem fnt = new ToolStripMenuItem();
        fnt.Image = ImageUtil.RibbonComboBox;
        fnt.Click += this.AddFontComboBox;
        fnt.Text = MiscStrings.AddFontComboBox;
        this.actionsButton.DropDown.Items.Add(fnt);

        ToolStripMenuItem g = new ToolStripMenuItem();
        g.Image = ImageUtil.RibbonGallery;
        g.Click += this.AddGallery;
        g.Text = MiscStrings.AddGallery;
        this.actionsButton.DropDown.Items.Add(g);

        ToolStripMenuItem m = new ToolStripMenuItem();
        m.Image = ImageUtil.RibbonMenu;
        m.Click += this.AddMenu;
        m.Text = MiscStrings.AddMenu;
        this.actionsButton.DropDown.Items.Add(m);

        ToolStripMenuItem nb = new ToolStripMenuItem();
        nb.Image = ImageUtil.RibbonNumericBox;
        nb.Click += this.AddNumericBox;
        nb.Text = MiscStrings.AddNumericBox;
        this.actionsButton.DropDown.Items.Add(nb);

        ToolStripMenuItem s = new ToolStripMenuItem();
        s.Image = ImageUtil.RibbonSeparator;
        s.Click += this.AddSeparator;
        s.Text = MiscStrings.AddSeparator;
        this.actionsButton.DropDown.Items.Add(s);

        ToolStripMenuItem sb = new ToolStripMenuItem();
        sb.Image = ImageUtil.RibbonSplitButton;
        sb.Click += this.AddSplitButton;
        sb.Text = MiscStrings.AddSplitButton;
        this.actionsButton.DropDown.Items.Add(sb);

        ToolStripMenuItem tp = new ToolStripMenuItem();
        tp.Image = ImageUtil.RibbonTimePicker;
        tp.Click += this.AddTimePicker;
        tp.Text = MiscStrings.AddTimePicker;
        this.actionsButton.DropDown.Items.Add(tp);

        ToolStripMenuItem t = new ToolStripMenuItem();
        t.Image = ImageUtil.RibbonToggleButton;
        t.Click += this.AddToggleButton;
        t.Text = MiscStrings.AddToggleButton;
        this.actionsButton.DropDown.Items.Add(t);

        // This settings button goes on the floatie's own strip rather than into the actions
        // drop-down.
        var miscButton = new ToolStripButton();
        miscButton.Image = ImageUtil.FloatieMisc;
        miscButton.Click += this.ShowMiscFloatie;
        miscButton.ToolTipText = MiscStrings.MiscSettings;
        this.floatie.Items.Add(miscButton);
    }

    /// <summary>
    /// Only forwards to the base implementation and adds no behaviour of its own.
    /// </summary>
    internal override void Attach(RibbonDesignSupport support)
    {
        base.Attach(support);
    }

    /// <summary>
    /// Wraps the change in a designer transaction named by description, so the host treats it as a
    /// single undoable step. The toolbar's collection is given to InitializeNew before the item is
    /// added to that collection, and the selection is cleared only after the commit.
    /// </summary>
    private void AddItem(RibbonItem item, string description)
    {
        DesignerTransaction tran = this.designer.DesignerHost.CreateTransaction(description);
        item.InitializeNew(this.qat.Items);
        this.qat.Items.Add(item);
        tran.Commit();
        this.designer.ClearSelection();
    }

    /// <summary>
    /// Each handler constructs a new instance, so clicking an entry twice adds two separate items.
    /// </summary>
    private void AddButton(object sender, EventArgs e)
    {
        this.AddItem(new RibbonButton(), MiscStrings.AddButton);
    }

    private void AddCheckBox(object sender, EventArgs e)
    {
        this.AddItem(new RibbonCheckBox(), MiscStrings.AddCheckBox);
    }

    private void AddRadioButton(object sender, EventArgs e)
    {
        this.AddItem(new RibbonRadioButton(), MiscStrings.AddRadioButton);
    }

    private void AddColorPicker(object sender, EventArgs e)
    {
        this.AddItem(new RibbonColorPicker(), MiscStrings.AddColorPicker);
    }

    private void AddComboBox(object sender, EventArgs e)
    {
        this.AddItem(new RibbonComboBox(), MiscStrings.AddComboBox);
    }

    private void AddFontComboBox(object sender, EventArgs e)
    {
        this.AddItem(new RibbonFontComboBox(), MiscStrings.AddFontComboBox);
    }

    private void AddDatePicker(object sender, EventArgs e)
    {
        this.AddItem(new RibbonDatePicker(), MiscStrings.AddDatePicker);
    }

    private void AddGallery(object sender, EventArgs e)
    {
        this.AddItem(new RibbonGallery(), MiscStrings.AddGallery);
    }

    private void AddMenu(object sender, EventArgs e)
    {
        this.AddItem(new RibbonMenu(), MiscStrings.AddMenu);
    }

    private void AddNumericBox(object sender, EventArgs e)
    {
        this.AddItem(new RibbonNumericBox(), MiscStrings.AddNumericBox);
    }

    private void AddSeparator(object sender, EventArgs e)
    {
        this.AddItem(new RibbonSeparator(), MiscStrings.AddSeparator);
    }

    private void AddSplitButton(object sender, EventArgs e)
    {
        this.AddItem(new RibbonSplitButton(), MiscStrings.AddSplitButton);
    }

    private void AddTimePicker(object sender, EventArgs e)
    {
        this.AddItem(new RibbonTimePicker(), MiscStrings.AddTimePicker);
    }

    private void AddToggleButton(object sender, EventArgs e)
    {
        this.AddItem(new RibbonToggleButton(), MiscStrings.AddToggleButton);
    }

    /// <summary>
    /// Opens the settings form anchored at the clicked strip item and passes a QatFloatieInfo for
    /// this toolbar.
    /// </summary>
    private void ShowMiscFloatie(object sender, EventArgs e)
    {
        this.designer.DesignerClient.ShowFloatieForm(this.floatie, sender as ToolStripItem, new QatFloatieInfo(this.qat));
    }
}
