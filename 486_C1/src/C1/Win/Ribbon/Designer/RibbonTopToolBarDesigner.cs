#if (WPF)
#else
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing;
using C1.Framework;
using C1.Util.Design.Floaties;
using C1.Win.Ribbon;
using C1.Win.Ribbon.Localization.DesignStrings;

namespace C1.Win.Ribbon.Designer
{
  internal class RibbonTopToolBarDesigner : RibbonFloatieBase
  {

    RibbonTopToolBar topToolBar;
    PropertyDescriptor itemsProperty;

    internal RibbonTopToolBarDesigner(RibbonTopToolBar toolBar)
     :base()
    {
      topToolBar = toolBar;
      topToolBar.XRibbonElement.HitTestable = false;
    }
    #region Base Overrides
    internal override Element RibbonElement
    {
      get
      {
        return topToolBar.XRibbonElement;
      }
    }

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

    internal override bool CanShowFloatie()
    {
      TopToolBarGlyph glyph = designer.ConfigGlyph;
      return null != glyph && !topToolBar.IsDisposed && glyph.CurrentTopToolBar == topToolBar && designer.ContainsOriginalItem(topToolBar) && designer.IsCursorOverGlyph(glyph);
    }

    internal override Point GetFloatieLocation()
    {
      Rectangle bounds = designer.GetTopToolBarHandleBounds(topToolBar, false);
      return designer.DesignSurface.PointToScreen(new Point(bounds.X, bounds.Y + bounds.Height));
    }

    internal override void CreateFloatie()
    {
      //Create the floatie class
      floatie = new PopupFloatie(this);
      floatie.HelpVisibleChanged += OnHelpVisibleChanged;
      CreateActionsButton();

      //Add menu for adding buttons
      ToolStripMenuItem item = new ToolStripMenuItem();
      item.Image = ImageUtil.RibbonButton;
      item.Click += OnAddButton;
      item.Text = MiscStrings.AddButton;
      actionsButton.DropDown.Items.Add(item);

      //Add menu for adding checkbox
      item = new ToolStripMenuItem();
      item.Image = ImageUtil.RibbonCheckBox;
      item.Click += OnAddCheckBox;
      item.Text = MiscStrings.AddCheckBox;
      actionsButton.DropDown.Items.Add(item);


      //Add menu for adding radioButton
      item = new ToolStripMenuItem();
      item.Image = ImageUtil.RibbonRadioButton;
      item.Click += OnAddRadioButton;
      item.Text = MiscStrings.AddRadioButton;
      actionsButton.DropDown.Items.Add(item);

      //Add menu for adding color picker
      item = new ToolStripMenuItem();
      item.Image = ImageUtil.RibbonColorPicker;
      item.Click += OnAddColorPicker;
      item.Text = MiscStrings.AddColorPicker;
      actionsButton.DropDown.Items.Add(item);

      //Add menu for adding combobox
      item = new ToolStripMenuItem();
      item.Image = ImageUtil.RibbonComboBox;
      item.Click += OnAddComboBox;
      item.Text = MiscStrings.AddComboBox;
      actionsButton.DropDown.Items.Add(item);

      //Add menu for adding datePicker
      item = new ToolStripMenuItem();
      item.Image = ImageUtil.RibbonDatePicker;
      item.Click += OnAddDatePicker;
      item.Text = MiscStrings.AddDatePicker;
      actionsButton.DropDown.Items.Add(item);

      //Add menu for adding fontcombobox
      item = new ToolStripMenuItem();
      item.Image = ImageUtil.RibbonComboBox;
      item.Click += OnAddFontComboBox;
      item.Text = MiscStrings.AddFontComboBox;
      actionsButton.DropDown.Items.Add(item);

      //Add menu for adding gallery
      item = new ToolStripMenuItem();
      item.Image = ImageUtil.RibbonGallery;
      item.Click += OnAddGallery;
      item.Text = MiscStrings.AddGallery;
      actionsButton.DropDown.Items.Add(item);

      //Add menu for adding label
      item = new ToolStripMenuItem();
      item.Image = ImageUtil.RibbonLabel;
      item.Click += OnAddLabel;
      item.Text = MiscStrings.AddLabel;
      actionsButton.DropDown.Items.Add(item);

      //Add menu for adding menu
      item = new ToolStripMenuItem();
      item.Image = ImageUtil.RibbonMenu;
      item.Click += OnAddMenu;
      item.Text = MiscStrings.AddMenu;
      actionsButton.DropDown.Items.Add(item);

      //Add menu for adding numericbox
      item = new ToolStripMenuItem();
      item.Image = ImageUtil.RibbonNumericBox;
      item.Click += OnAddNumericBox;
      item.Text = MiscStrings.AddNumericBox;
      actionsButton.DropDown.Items.Add(item);

      //Add menu for adding progressbar
      item = new ToolStripMenuItem();
      item.Image = ImageUtil.RibbonProgressBar;
      item.Click += OnAddProgressBar;
      item.Text = MiscStrings.AddProgressBar;
      actionsButton.DropDown.Items.Add(item);

      //Add menu for adding seperator
      item = new ToolStripMenuItem();
      item.Image = ImageUtil.RibbonSeparator;
      item.Click += OnAddSeparator;
      item.Text = MiscStrings.AddSeparator;
      actionsButton.DropDown.Items.Add(item);

      //Add menu for adding splitbutton
      item = new ToolStripMenuItem();
      item.Image = ImageUtil.RibbonSplitButton;
      item.Click += OnAddSplitButton;
      item.Text = MiscStrings.AddSplitButton;
      actionsButton.DropDown.Items.Add(item);

      //Add menu for adding textbox
      item = new ToolStripMenuItem();
      item.Image = ImageUtil.RibbonTextBox;
      item.Click += OnAddTextBox;
      item.Text = MiscStrings.AddTextBox;
      actionsButton.DropDown.Items.Add(item);

      //Add menu for adding time picker
      item = new ToolStripMenuItem();
      item.Image = ImageUtil.RibbonTimePicker;
      item.Click += OnAddTimePicker;
      item.Text = MiscStrings.AddTimePicker;
      actionsButton.DropDown.Items.Add(item);

      //Add menu for adding toggleButton
      item = new ToolStripMenuItem();
      item.Image = ImageUtil.RibbonToggleButton;
      item.Click += OnAddToggleButton;
      item.Text = MiscStrings.AddToggleButton;
      actionsButton.DropDown.Items.Add(item);

      //Add menu for adding trackbar
      item = new ToolStripMenuItem();
      item.Image = ImageUtil.RibbonTrackBar;
      item.Click += OnAddTrackBar;
      item.Text = MiscStrings.AddTrackBar;
      actionsButton.DropDown.Items.Add(item);

      //Add menu for adding control host
      item = new ToolStripMenuItem();
      item.Image = ImageUtil.RibbonControlHost;
      item.Click += OnAddControlHost;
      item.Text = MiscStrings.AddControlHost;
      actionsButton.DropDown.Items.Add(item);

      //Add the misc settings floatie
      ToolStripButton miscButton = new ToolStripButton();
      miscButton.Image = ImageUtil.FloatieMisc;
      miscButton.Click += OnMiscSettings;
      miscButton.ToolTipText = MiscStrings.MiscSettings;
      floatie.Items.Add(miscButton);
    }

    internal override void Attach(RibbonDesignSupport support)
    {
      base.Attach(support);
      //Need the property to support undo, etc
      itemsProperty = this.designer.FindProperty(this.topToolBar, "Items");
    }
    #endregion

    #region Event Handlers
    private void AddItem(RibbonItem newItem, string description)
    {
      DesignerTransaction transaction = this.designer.DesignerHost.CreateTransaction(description);
      newItem.InitializeNew(topToolBar.Items);
      if (!this.designer.TryNotifyChanging(this.topToolBar, itemsProperty))
      {
        newItem.Dispose();
        transaction.Cancel();
        return;
      }
      topToolBar.Items.Add(newItem);
      this.designer.NotifyChanged(this.topToolBar, itemsProperty);
      transaction.Commit();
      this.designer.ClearSelection();
    }

    private void OnAddButton(object sender, System.EventArgs e)
    {
      AddItem(new RibbonButton(), MiscStrings.AddButton);
    }
    private void OnAddCheckBox(object sender, System.EventArgs e)
    {
      AddItem(new RibbonCheckBox(), MiscStrings.AddCheckBox);
    }
    private void OnAddRadioButton(object sender, System.EventArgs e)
    {
      AddItem(new RibbonRadioButton(), MiscStrings.AddRadioButton);
    }
    private void OnAddColorPicker(object sender, System.EventArgs e)
    {
      AddItem(new RibbonColorPicker(), MiscStrings.AddColorPicker);
    }
    private void OnAddComboBox(object sender, System.EventArgs e)
    {
      AddItem(new RibbonComboBox(), MiscStrings.AddComboBox);
    }
    private void OnAddDatePicker(object sender, System.EventArgs e)
    {
      AddItem(new RibbonDatePicker(), MiscStrings.AddDatePicker);
    }
    private void OnAddFontComboBox(object sender, System.EventArgs e)
    {
      AddItem(new RibbonFontComboBox(), MiscStrings.AddFontComboBox);
    }
    private void OnAddGallery(object sender, System.EventArgs e)
    {
      AddItem(new RibbonGallery(), MiscStrings.AddGallery);
    }
    private void OnAddLabel(object sender, System.EventArgs e)
    {
      AddItem(new RibbonLabel(), MiscStrings.AddLabel);
    }
    private void OnAddMenu(object sender, System.EventArgs e)
    {
      AddItem(new RibbonMenu(), MiscStrings.AddMenu);
    }
    private void OnAddNumericBox(object sender, System.EventArgs e)
    {
      AddItem(new RibbonNumericBox(), MiscStrings.AddNumericBox);
    }
    private void OnAddProgressBar(object sender, System.EventArgs e)
    {
      AddItem(new RibbonProgressBar(), MiscStrings.AddProgressBar);
    }
    private void OnAddSeparator(object sender, System.EventArgs e)
    {
      AddItem(new RibbonSeparator(), MiscStrings.AddSeparator);
    }
    private void OnAddSplitButton(object sender, System.EventArgs e)
    {
      AddItem(new RibbonSplitButton(), MiscStrings.AddSplitButton);
    }
    private void OnAddTextBox(object sender, System.EventArgs e)
    {
      AddItem(new RibbonTextBox(), MiscStrings.AddTextBox);
    }
    private void OnAddTimePicker(object sender, System.EventArgs e)
    {
      AddItem(new RibbonTimePicker(), MiscStrings.AddTimePicker);
    }
    private void OnAddToggleButton(object sender, System.EventArgs e)
    {
      AddItem(new RibbonToggleButton(), MiscStrings.AddToggleButton);
    }
    private void OnAddTrackBar(object sender, System.EventArgs e)
    {
      AddItem(new RibbonTrackBar(), MiscStrings.AddTrackBar);
    }
    private void OnAddControlHost(object sender, System.EventArgs e)
    {
      ControlHostPickerDialog dialog = new ControlHostPickerDialog(this.designer.DesignerHost, true);
      RibbonItem newItem = null;
      if (dialog.ShowDialog() == DialogResult.OK)
      {
        newItem = (RibbonItem)dialog.ConstructorInfo.Invoke(new object[0]);
      }
      dialog.Dispose();
      if (newItem != null)
      {
        AddItem(newItem, MiscStrings.AddControlHost);
      }
    }
    private void OnMiscSettings(object sender, System.EventArgs e)
    {
      this.designer.DesignerClient.ShowFloatieForm(floatie, sender as ToolStripItem, new FloatieTarget(topToolBar));
    }
    #endregion
  }
}
#endif
