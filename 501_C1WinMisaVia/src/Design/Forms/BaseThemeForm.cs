/*
 * A designer pop-up form for editing a component's themes. It has a toolstrip to pick, rename,
 * add, load, save and remove themes, a tree of style nodes with a preview, and two tab pages: one
 * for a style's text and border settings and one for its background. Virtual hooks such as
 * InitThemes, InitCurrentTheme, ChangeTheme, LoadThemes, SaveThemes, RemoveTheme, InitPages and
 * ApplyBackground let derived forms supply the real theme data. Style edits write to _style at
 * once, and ApplyStyle copies them into _theme. Background edits go into a cloned style and reach
 * the theme only through ApplyBackground. Actions that change the component first call the floatie
 * service's OnComponentChanging and stop if it returns false; the flags _reinit, _initTheme and
 * _initPages keep event handlers quiet while the code itself sets control values.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;

using C1.Framework;
using C1.Util.Design;
using C1.Win.MisaVia.UI;
using System.IO;
using C1.Win.MisaVia.Localization;

namespace C1.Win.MisaVia.Design.Forms
{
  [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
  [SmartAssembly.Attributes.DoNotObfuscateType]
  internal class BaseThemeForm : BaseFloatieForm
  {
    /// <summary>
    /// Theme being edited; most handlers use it without a null check, so it must be set before the
    /// user can interact.
    /// </summary>
    protected BaseTheme _theme;
    /// <summary>
    /// _themeChanging is set when the theme combo drops down and cleared by RefreshControlsValues;
    /// while it is set, OnDeactivate skips the base handling. _reinit is set around code-driven
    /// changes to the combo or name box so their SelectedIndexChanged, KeyPress and Leave handlers
    /// do nothing.
    /// </summary>
    bool _themeChanging, _reinit;
    /// <summary>
    /// While either flag is true, CheckTheme returns false, so values loaded into controls are not
    /// written back as edits; _initPages also blocks re-entry into InitPages from
    /// _tree_AfterSelect.
    /// </summary>
    protected bool _initTheme = true, _initPages;
    /// <summary>
    /// Working clone edited by the background page controls; the theme sees it only when
    /// ApplyBackground uses it.
    /// </summary>
    protected Style _sBackGround;
    /// <summary>
    /// Style shown on the style page; ApplyStyle finds the theme style with the same Name and
    /// copies into it.
    /// </summary>
    protected Style _style;

    private System.ComponentModel.IContainer components;
    protected System.Windows.Forms.TabControl _settings;
    protected System.Windows.Forms.ToolStripComboBox _cmbTheme;
    protected System.Windows.Forms.ToolStripTextBox _txtCurrentName;
    protected System.Windows.Forms.ToolStripButton _btnNew;
    protected System.Windows.Forms.ToolStripButton _btnOpen;
    protected System.Windows.Forms.ToolStripButton _btnSave;
    protected System.Windows.Forms.ToolStripButton _btnRemove;
    protected System.Windows.Forms.ToolStrip toolStrip1;
    protected System.Windows.Forms.TreeView _tree;
    protected TabPage _pStyle;
    protected TabPage _pBackground;
    protected Label _lblPadding;
    protected ThicknessPicker _tpPadding;
    protected Label _lblAlignment;
    protected TextAlignPicker _taAlignment;
    protected Label _lblBorder;
    protected Label _lblBorderColor;
    protected ThicknessPicker _tpBorder;
    protected ColorPicker _cpBorderColor;
    protected Label _lblTextColor;
    protected ColorPicker _cpText;
    protected CheckBox _chkGamma;
    protected Label _lblBackColor;
    protected Label _lblBackImage;
    protected ImagePicker _ip;
    protected Label _lblGradientColor;
    protected ComboBox _cmbGradient;
    protected Label _lblGradient;
    protected ColorPicker _cpColor2;
    protected ColorPicker _cpBackColor;
    protected Label _lblGradientBlend;
    protected Label _lblGradientCenter;
    protected Button _btnApplyBackground;
    protected PreviewControl _cmbPreview;
    protected BlendEditor _txtGradientBlend;
    protected PointEditor _txtGradientCenter;
    protected System.Windows.Forms.Panel panel1;
    protected System.Windows.Forms.Panel _panelPreview;
    protected PreviewControl _stylePreview;
    protected System.Windows.Forms.SplitContainer splitContainer1;
    protected System.Windows.Forms.SplitContainer splitContainer2;

    internal BaseThemeForm()
    {
      InitializeComponent();
      C1.Win.Localization.StringsManager.LocalizeControl(
        typeof(DesignStrings), this, "Forms.BaseThemeForm");

      // The node is found by the key "Common" given to it in InitializeComponent.
      _tree.Nodes["Common"].Text = DesignStrings.VisualStyle.Common;
      _cmbPreview.BackgroundOnly = true;

      // Fills the list with the six GradientMode values cast from 0 to 5; InitBackgroundPage then
      // selects one of these by value.
      _cmbGradient.Items.Clear();
      for (byte n = 0; n < 6; n++)
        _cmbGradient.Items.Add((GradientMode)n);
    }

    /// <summary>
    /// Puts the component's site name before the caption, for example "button1 - Visual Style"; a
    /// non-null _component must have a Site.
    /// </summary>
    internal void InitCaption()
    {
      if (_component != null)
        labFormCaption.Text = string.Format("{0} - {1}", _component.Site.Name, labFormCaption.Text);
    }

    /// <summary>
    /// Order matters: InitTree selects the Common node and binds _style, InitThemes then selects
    /// the current theme in the combo, and derived forms finish in InitCurrentTheme before the
    /// reset link state is computed.
    /// </summary>
    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);
      InitTree();
      InitThemes();
      InitCurrentTheme();

      linkResetToDefault.Enabled = RefreshControlsState();
    }

    /// <summary>
    /// Pushes the theme's VisualStyle through SetValue and clears _themeChanging, so deactivation
    /// is handled normally again.
    /// </summary>
    protected override void RefreshControlsValues()
    {
      if (_theme != null)
      {
        SetValue("VisualStyle", _theme.VisualStyle);
        _themeChanging = false;
      }
    }

    /// <summary>
    /// False only when a theme is selected and its text is "System"; an empty list or no selection
    /// gives true.
    /// </summary>
    protected override bool RefreshControlsState()
    {
      return _cmbTheme.Items.Count == 0
        || _cmbTheme.SelectedItem == null
        || !_cmbTheme.SelectedItem.ToString().Equals("System");
    }

    /// <summary>
    /// Skipped while the theme combo's drop-down is in use, as marked by _themeChanging.
    /// </summary>
    protected override void OnDeactivate(EventArgs e)
    {
      if (!_themeChanging)
        base.OnDeactivate(e);
    }

    /// <summary>
    /// The handler is detached so that selecting the current theme's name does not run ChangeTheme;
    /// if the name is not in the list, FindStringExact returns -1 and the selection is cleared.
    /// </summary>
    protected virtual void InitThemes()
    {
      _cmbTheme.SelectedIndexChanged -= new System.EventHandler(_cmbTheme_SelectedIndexChanged);
      if (_theme != null)
      {
        _cmbTheme.SelectedIndex = _cmbTheme.FindStringExact(_theme.Name);
        _txtCurrentName.Text = _theme.Name;
      }
      _cmbTheme.SelectedIndexChanged += new System.EventHandler(_cmbTheme_SelectedIndexChanged);
    }

    protected virtual void InitCurrentTheme() { }

    protected virtual void InitTree()
    {
      // Setting the node raises AfterSelect, which runs InitPages unless _initPages is already
      // set.
      _tree.SelectedNode = _tree.Nodes["Common"];
      if (_theme != null)
        _style = _theme["Common"];
    }

    protected virtual void InitPages()
    {
    }

    protected virtual void ApplyBackground()
    {
    }

    /// <summary>
    /// Copies the edited appearance into the theme's style of the same name, including its Hot
    /// substyle.
    /// </summary>
    protected virtual void ApplyStyle()
    {
      Style s = _theme[_style.Name];
      CopyStyleAppearance(_style, s);
    }

    /// <summary>
    /// Copies only text and border settings, leaving background untouched. A non-null Hot substyle
    /// gets the same values, a new BorderEdges bound to itself, and the destination's Format.
    /// </summary>
    protected void CopyStyleAppearance(Style sourceStyle, Style destStyle)
    {
      destStyle.BorderColor = sourceStyle.BorderColor;
      destStyle.ForeColor = sourceStyle.ForeColor;
      destStyle.Padding = sourceStyle.Padding;
      destStyle.Border = sourceStyle.Border;
      destStyle.HorizontalAlignment = sourceStyle.HorizontalAlignment;

      Style sh = destStyle.Hot;
      if (sh != null)
      {
        sh.BorderEdges = new BorderEdges(sh);
        sh.BorderColor = sourceStyle.BorderColor;
        sh.ForeColor = sourceStyle.ForeColor;
        sh.Padding = sourceStyle.Padding;
        sh.Border = sourceStyle.Border;
        sh.HorizontalAlignment = sourceStyle.HorizontalAlignment;
        sh.Format = destStyle.Format;
      }
    }

    /// <summary>
    /// Checked before every style-page edit. It returns false when the form is disposed, while
    /// pages or the theme are being initialized, or when the service refuses the change. A locked
    /// theme is first cloned through ChangeTheme(name, true), and the clone's name is added and
    /// selected under _reinit so the combo handler does not switch themes again; the method then
    /// returns true so the edit lands on the clone.
    /// </summary>
    protected bool CheckTheme()
    {
      if (IsDisposed)
        return false;
      if (_initTheme || _initPages
        || (_floatieService != null && !_floatieService.OnComponentChanging(_component)))
        return false;
      if (_theme.Locked)
      {
        _reinit = true;
        ChangeTheme(_theme.Name, true);
        _cmbTheme.BeginUpdate();
        _cmbTheme.Items.Insert(_cmbTheme.Items.Count, _theme.Name);
        _cmbTheme.SelectedIndex = _cmbTheme.FindStringExact(_theme.Name);
        _txtCurrentName.Text = _theme.Name;
        _cmbTheme.EndUpdate();
        _txtCurrentName.Invalidate();
        System.Threading.Thread.Sleep(1000);
        FullRefresh();
        EnableControls(true);
        _reinit = false;
      }
      return true;
    }

    /// <summary>
    /// Turns the name box and the remove button on or off together.
    /// </summary>
    protected void EnableControls(bool enable)
    {
      _txtCurrentName.Enabled = _btnRemove.Enabled = enable;
    }

    /// <summary>
    /// Rebinds the preview (only when its panel is visible) and _style to the styles of the same
    /// name in the current _theme, so they follow _theme after it is replaced.
    /// </summary>
    protected virtual void ChangeTheme(string name, bool clone)
    {
      if (_panelPreview.Visible)
        _stylePreview.Value = _theme[_stylePreview.Value.Name];
      _style = _theme[_style.Name];
    }

    protected virtual void SaveThemes(String fileName) { }
    /// <summary>
    /// Clears the combo and rebuilds it from _theme, then lets derived forms refresh; _inDropDown
    /// is cleared since the file dialog is closed.
    /// </summary>
    protected virtual void LoadThemes(String fileName)
    {
      _inDropDown = false;
      _cmbTheme.Items.Clear();
      InitThemes();
      InitCurrentTheme();
    }

    protected virtual void RemoveTheme() { }

    protected virtual bool IsCustomThemePresent()
    {
      return false;
    }

    /// <summary>
    /// Copies every background property; the Hot substyle gets only the two back colors, not the
    /// gradient or image settings.
    /// </summary>
    protected void CopyStyleBackground(Style sourceStyle, Style destStyle)
    {
      destStyle.BackColor = sourceStyle.BackColor;
      destStyle.BackColor2 = sourceStyle.BackColor2;
      destStyle.GradientMode = sourceStyle.GradientMode;
      destStyle.GammaCorrection = sourceStyle.GammaCorrection;
      destStyle.BackImage = sourceStyle.BackImage;
      destStyle.GradientCenter = sourceStyle.GradientCenter;
      destStyle.GradientBlend = sourceStyle.GradientBlend;

      Style sh = destStyle.Hot;
      if (sh != null)
      {
        sh.BackColor = destStyle.BackColor;
        sh.BackColor2 = destStyle.BackColor2;
      }
    }

    private void _cmbTheme_DropDown(object sender, EventArgs e)
    {
      _themeChanging = true;
    }

    /// <summary>
    /// Character 13 is Enter, which commits the rename just as leaving the box does.
    /// </summary>
    private void _txtCurrentName_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
    {
      if (!_reinit && e.KeyChar == 13)
        ApplyChangeName();
    }

    private void _txtCurrentName_Leave(object sender, EventArgs e)
    {
      if (!_reinit)
        ApplyChangeName();
    }

    /// <summary>
    /// The trimmed name is used, so "  Blue2 " becomes "Blue2"; an unchanged name returns at once.
    /// If the service refuses, the text is reverted under _reinit. An empty name, or one already in
    /// the combo, shows an error with _inDropDown set so the form stays open. Otherwise the theme
    /// is renamed and the selected combo item's text replaced under _reinit, so
    /// SelectedIndexChanged ignores it.
    /// </summary>
    private void ApplyChangeName()
    {
      string newSelName = _txtCurrentName.Text.Trim();
      if (_theme.Name.Equals(newSelName))
        return;
      if (_floatieService != null && !_floatieService.OnComponentChanging(_component))
      {
        _reinit = true;
        _txtCurrentName.Text = _theme.Name;
        _reinit = false;
        return;
      }
      if (newSelName.Length == 0 || _cmbTheme.Items.Contains(newSelName))
      {
        _inDropDown = true;
        BaseDesigner.ShowErrorMessage(this, _component.Site.Name, newSelName, "Theme.Name", DesignStrings.VisualStyle.VisualStyleName);
        _inDropDown = false;
        return;
      }
      _theme.SetName(newSelName);
      _reinit = true;
      _cmbTheme.BeginUpdate();
      _cmbTheme.Items[_cmbTheme.SelectedIndex] = newSelName;
      _cmbTheme.EndUpdate();
      _reinit = false;
      System.Threading.Thread.Sleep(1000);
    }

    /// <summary>
    /// Clones the current theme, appends the clone's name and selects it. That selection is not
    /// wrapped in _reinit, so _cmbTheme_SelectedIndexChanged also runs for it.
    /// </summary>
    private void _btnNew_Click(object sender, EventArgs e)
    {
      if (_floatieService != null && !_floatieService.OnComponentChanging(_component))
        return;
      ChangeTheme(_theme.Name, true);
      _cmbTheme.Items.Insert(_cmbTheme.Items.Count, _theme.Name);
      _cmbTheme.SelectedIndex = _cmbTheme.FindStringExact(_theme.Name);
      if (_floatieService != null)
      {
        _floatieService.OnComponentChanged(_component, null);
        _floatieService.DesignerActionUIService.Refresh(_component);
      }
      FullRefresh();
      InitCurrentTheme();
      _txtCurrentName.Text = _theme.Name;
    }

    /// <summary>
    /// If the service refuses, the selection goes back to the current theme's name under _reinit,
    /// so this handler does not run again.
    /// </summary>
    private void _cmbTheme_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (!_reinit)
      {
        if (_floatieService != null && !_floatieService.OnComponentChanging(_component))
        {
          _reinit = true;
          _cmbTheme.SelectedIndex = _cmbTheme.FindStringExact(_theme.Name);
          _reinit = false;
          return;
        }
        ChangeTheme(_cmbTheme.SelectedItem.ToString(), false);
        _txtCurrentName.Select(_txtCurrentName.Text.Length, 0); // set cursor to the end of the string
        if (_floatieService != null)
        {
          _floatieService.OnComponentChanged(_component, null);
          _floatieService.DesignerActionUIService.Refresh(_component);
        }
        FullRefresh();
        InitCurrentTheme();
        _txtCurrentName.Text = _theme.Name;
      }
    }

    /// <summary>
    /// Derived forms remove the theme; InitThemes then reselects whatever _theme now is, by name.
    /// </summary>
    private void _btnRemove_Click(object sender, EventArgs e)
    {
      if (_floatieService != null && !_floatieService.OnComponentChanging(_component))
        return;
      RemoveTheme();
      if (_floatieService != null)
      {
        _floatieService.OnComponentChanged(_component, null);
        _floatieService.DesignerActionUIService.Refresh(_component);
      }
      FullRefresh();
      InitThemes();
      InitCurrentTheme();
      _txtCurrentName.Text = _theme.Name;
    }

    /// <summary>
    /// Saving needs at least one custom theme. The default file name is ComponentName plus
    /// "_VisualStyles", for example "ribbon1_VisualStyles". The working directory is saved and
    /// restored around the dialog, because file dialogs can change it.
    /// </summary>
    private void _btnSave_Click(object sender, EventArgs e)
    {
      if (!IsCustomThemePresent())
      {
        _inDropDown = true; // so that the form doesn't close
        MessageBox.Show(DesignStrings.VisualStyle.NoCustomStyles, _component.GetType().ToString(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        _inDropDown = false;
        return;
      }
      _inDropDown = true;
      string currentDir = Directory.GetCurrentDirectory();
      using (SaveFileDialog sfd = new SaveFileDialog())
      {
        sfd.DereferenceLinks = true;
        sfd.Title = DesignStrings.VisualStyle.SaveToFile;
        sfd.FileName = _theme.ComponentName + "_VisualStyles";
        sfd.Filter = "Xml (*.xml)|*.xml";
        sfd.FilterIndex = 0;
        if (sfd.ShowDialog() == DialogResult.OK)
          SaveThemes(sfd.FileName);
      }
      Directory.SetCurrentDirectory(currentDir);
      _inDropDown = false;
    }

    /// <summary>
    /// Asks the service before loading, because LoadThemes clears and rebuilds the theme list.
    /// </summary>
    private void _btnOpen_Click(object sender, EventArgs e)
    {
      if (_floatieService != null && !_floatieService.OnComponentChanging(_component))
        return;
      _inDropDown = true; // so that the form doesn't close
      string currentDir = Directory.GetCurrentDirectory();
      using (OpenFileDialog ofd = new OpenFileDialog())
      {
        ofd.DereferenceLinks = true;
        ofd.Title = DesignStrings.VisualStyle.Import;
        ofd.DefaultExt = "xml";
        ofd.Filter = "Xml (*.xml)|*.xml";
        if (ofd.ShowDialog() == DialogResult.OK)
          LoadThemes(ofd.FileName);
      }
      Directory.SetCurrentDirectory(currentDir);
      _inDropDown = false;
    }

    /// <summary>
    /// The _initPages guard stops re-entry, and it also makes CheckTheme reject the control changes
    /// InitPages causes.
    /// </summary>
    protected virtual void _tree_AfterSelect(object sender, TreeViewEventArgs e)
    {
      if (!_initPages)
      {
        _initPages = true;
        InitPages();
        _initPages = false;
      }
    }

    /// <summary>
    /// The only path from the background page's working clone into the theme.
    /// </summary>
    private void _btnApplyBackground_Click(object sender, EventArgs e)
    {
      ApplyBackground();
    }

    /// <summary>
    /// Edits a clone, so controls can change freely without touching s until Apply. Blend text is
    /// filled only when a blend exists, while Value is set in every case.
    /// </summary>
    protected void InitBackgroundPage(Style s)
    {
      _sBackGround = s.Clone();
      _cmbPreview.Value = _sBackGround;
      _cpBackColor.Value = _sBackGround.BackColor;
      _cpColor2.Value = _sBackGround.BackColor2;
      _cmbGradient.SelectedItem = _sBackGround.GradientMode;
      _chkGamma.Checked = _sBackGround.GammaCorrection;
      if (_sBackGround.GradientBlend != null)
        _txtGradientBlend.Text = _sBackGround.GradientBlend.ToString();
      _txtGradientCenter.Value = _sBackGround.GradientCenter;
      _txtGradientBlend.Value = _sBackGround.GradientBlend;
      _ip.Value = _sBackGround.BackImage;
    }

    /// <summary>
    /// The background handlers skip CheckTheme, because they only change the clone; they also fire
    /// while InitBackgroundPage loads values.
    /// </summary>
    private void _cpBackColor_ValueChanged(object sender, EventArgs e)
    {
      _sBackGround.BackColor = _cpBackColor.Value;
    }

    private void _cpColor2_ValueChanged(object sender, EventArgs e)
    {
      _sBackGround.BackColor2 = _cpColor2.Value;
    }

    private void _cmbGradient_SelectedIndexChanged(object sender, EventArgs e)
    {
      _sBackGround.GradientMode = (GradientMode)_cmbGradient.SelectedItem;
    }

    private void _ip_ValueChanged(object sender, EventArgs e)
    {
      _sBackGround.BackImage = _ip.Value;
    }

    /// <summary>
    /// Delete clears the image in both the clone and the picker.
    /// </summary>
    private void _ip_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Delete)
      {
        _sBackGround.BackImage = null;
        _ip.Value = null;
      }
    }

    private void _txtGradientBlend_ValueChanged(object sender, EventArgs e)
    {
      _sBackGround.GradientBlend = _txtGradientBlend.Value;
    }

    private void _txtGradientCenter_ValueChanged(object sender, EventArgs e)
    {
      _sBackGround.GradientCenter = _txtGradientCenter.Value;
    }

    private void _chkGamma_CheckedChanged(object sender, EventArgs e)
    {
      _sBackGround.GammaCorrection = _chkGamma.Checked;
    }

    /// <summary>
    /// Binds _style to s itself, not a copy, so each accepted edit changes it at once. The
    /// ValueChanged events raised here are blocked by CheckTheme while _initPages or _initTheme is
    /// set.
    /// </summary>
    protected void InitStylePage(Style s, string text)
    {
      _pStyle.Text = text;

      _style = s;
      _cpText.Value = _style.ForeColor;
      _taAlignment.Value = _style.HorizontalAlignment;
      _tpPadding.Value = _style.Padding;
      _tpBorder.Value = _style.Border;
      _cpBorderColor.Value = _style.BorderColor;
    }

    /// <summary>
    /// Each style handler follows the same pattern: CheckTheme may swap a locked theme for a clone
    /// and rebind _style, then the value is written and ApplyStyle copies it into the theme.
    /// </summary>
    private void _cpText_ValueChanged(object sender, EventArgs e)
    {
      if (CheckTheme())
      {
        _style.ForeColor = _cpText.Value;
        ApplyStyle();
      }
    }

    private void _taAlignment_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (CheckTheme())
      {
        _style.HorizontalAlignment = _taAlignment.Value;
        ApplyStyle();
      }
    }

    private void _tpPadding_ValueChanged(object sender, EventArgs e)
    {
      if (CheckTheme())
      {
        _style.Padding = _tpPadding.Value;
        ApplyStyle();
      }
    }

    private void _tpBorder_ValueChanged(object sender, EventArgs e)
    {
      if (CheckTheme())
      {
        _style.Border = _tpBorder.Value;
        ApplyStyle();
      }
    }

    private void _cpBorderColor_ValueChanged(object sender, EventArgs e)
    {
      if (CheckTheme())
      {
        _style.BorderColor = _cpBorderColor.Value;
        ApplyStyle();
      }
    }

    #region Dispose
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // Releases the designer container's components before the base form is disposed.
      if (disposing && components != null)
        components.Dispose();
      base.Dispose(disposing);
    }
    #endregion Dispose

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseThemeForm));
      System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("Common");
      _settings = new System.Windows.Forms.TabControl();
      _pStyle = new System.Windows.Forms.TabPage();
      _lblPadding = new System.Windows.Forms.Label();
      _tpPadding = new ThicknessPicker();
      _lblAlignment = new System.Windows.Forms.Label();
      _taAlignment = new TextAlignPicker();
      _lblBorder = new System.Windows.Forms.Label();
      _lblBorderColor = new System.Windows.Forms.Label();
      _tpBorder = new ThicknessPicker();
      _cpBorderColor = new C1.Util.Design.ColorPicker();
      _lblTextColor = new System.Windows.Forms.Label();
      _cpText = new C1.Util.Design.ColorPicker();
      _pBackground = new System.Windows.Forms.TabPage();
      panel1 = new System.Windows.Forms.Panel();
      _cmbPreview = new PreviewControl();
      _txtGradientBlend = new BlendEditor();
      _txtGradientCenter = new PointEditor();
      _btnApplyBackground = new System.Windows.Forms.Button();
      _lblGradientBlend = new System.Windows.Forms.Label();
      _lblGradientCenter = new System.Windows.Forms.Label();
      _chkGamma = new System.Windows.Forms.CheckBox();
      _lblBackColor = new System.Windows.Forms.Label();
      _lblBackImage = new System.Windows.Forms.Label();
      _ip = new C1.Util.Design.ImagePicker();
      _lblGradientColor = new System.Windows.Forms.Label();
      _cmbGradient = new System.Windows.Forms.ComboBox();
      _lblGradient = new System.Windows.Forms.Label();
      _cpColor2 = new C1.Util.Design.ColorPicker();
      _cpBackColor = new C1.Util.Design.ColorPicker();
      toolStrip1 = new System.Windows.Forms.ToolStrip();
      _cmbTheme = new System.Windows.Forms.ToolStripComboBox();
      _txtCurrentName = new System.Windows.Forms.ToolStripTextBox();
      _btnNew = new System.Windows.Forms.ToolStripButton();
      _btnOpen = new System.Windows.Forms.ToolStripButton();
      _btnSave = new System.Windows.Forms.ToolStripButton();
      _btnRemove = new System.Windows.Forms.ToolStripButton();
      _tree = new System.Windows.Forms.TreeView();
      _panelPreview = new System.Windows.Forms.Panel();
      _stylePreview = new PreviewControl();
      splitContainer1 = new System.Windows.Forms.SplitContainer();
      splitContainer2 = new System.Windows.Forms.SplitContainer();
      panelCaption.SuspendLayout();
      panelContent.SuspendLayout();
      _settings.SuspendLayout();
      _pStyle.SuspendLayout();
      _pBackground.SuspendLayout();
      panel1.SuspendLayout();
      toolStrip1.SuspendLayout();
      _panelPreview.SuspendLayout();
      splitContainer1.Panel1.SuspendLayout();
      splitContainer1.Panel2.SuspendLayout();
      splitContainer1.SuspendLayout();
      splitContainer2.Panel1.SuspendLayout();
      splitContainer2.Panel2.SuspendLayout();
      splitContainer2.SuspendLayout();
      SuspendLayout();
      // 
      // panelCaption
      // 
      panelCaption.Margin = new System.Windows.Forms.Padding(2);
      panelCaption.Size = new System.Drawing.Size(507, 18);
      // 
      // panelContent
      // 
      panelContent.Controls.Add(splitContainer1);
      panelContent.Controls.Add(toolStrip1);
      panelContent.Margin = new System.Windows.Forms.Padding(2);
      panelContent.Size = new System.Drawing.Size(507, 360);
      panelContent.TabIndex = 0;
      panelContent.Controls.SetChildIndex(linkResetToDefault, 0);
      panelContent.Controls.SetChildIndex(toolStrip1, 0);
      panelContent.Controls.SetChildIndex(splitContainer1, 0);
      // 
      // linkResetToDefault
      // 
      linkResetToDefault.Location = new System.Drawing.Point(5, 336);
      linkResetToDefault.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
      // 
      // labFormCaption
      // 
      labFormCaption.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
      labFormCaption.Size = new System.Drawing.Size(489, 14);
      labFormCaption.TabIndex = 0;
      labFormCaption.Text = "Visual Style";
      // 
      // _settings
      // 
      _settings.Controls.Add(_pStyle);
      _settings.Controls.Add(_pBackground);
      _settings.Dock = System.Windows.Forms.DockStyle.Fill;
      _settings.Location = new System.Drawing.Point(0, 0);
      _settings.Name = "_settings";
      _settings.SelectedIndex = 0;
      _settings.Size = new System.Drawing.Size(351, 299);
      _settings.TabIndex = 1;
      // 
      // _pStyle
      // 
      _pStyle.Controls.Add(_lblPadding);
      _pStyle.Controls.Add(_tpPadding);
      _pStyle.Controls.Add(_lblAlignment);
      _pStyle.Controls.Add(_taAlignment);
      _pStyle.Controls.Add(_lblBorder);
      _pStyle.Controls.Add(_lblBorderColor);
      _pStyle.Controls.Add(_tpBorder);
      _pStyle.Controls.Add(_cpBorderColor);
      _pStyle.Controls.Add(_lblTextColor);
      _pStyle.Controls.Add(_cpText);
      _pStyle.Location = new System.Drawing.Point(4, 22);
      _pStyle.Margin = new System.Windows.Forms.Padding(2);
      _pStyle.Name = "_pStyle";
      _pStyle.Padding = new System.Windows.Forms.Padding(2);
      _pStyle.Size = new System.Drawing.Size(343, 273);
      _pStyle.TabIndex = 0;
      _pStyle.Text = "Style";
      _pStyle.UseVisualStyleBackColor = true;
      // 
      // _lblPadding
      // 
      _lblPadding.AutoSize = true;
      _lblPadding.Location = new System.Drawing.Point(10, 52);
      _lblPadding.Name = "_lblPadding";
      _lblPadding.Size = new System.Drawing.Size(49, 13);
      _lblPadding.TabIndex = 2;
      _lblPadding.Text = "&Padding:";
      // 
      // _tpPadding
      // 
      _tpPadding.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
      _tpPadding.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      _tpPadding.ItemHeight = 20;
      _tpPadding.Location = new System.Drawing.Point(154, 50);
      _tpPadding.Name = "_tpPadding";
      _tpPadding.Size = new System.Drawing.Size(178, 26);
      _tpPadding.TabIndex = 3;
      _tpPadding.ValueChanged += _tpPadding_ValueChanged;
      // 
      // _lblAlignment
      // 
      _lblAlignment.AutoSize = true;
      _lblAlignment.Location = new System.Drawing.Point(10, 148);
      _lblAlignment.Name = "_lblAlignment";
      _lblAlignment.Size = new System.Drawing.Size(58, 13);
      _lblAlignment.TabIndex = 8;
      _lblAlignment.Text = "&Alignment:";
      // 
      // _taAlignment
      // 
      _taAlignment.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      _taAlignment.FormattingEnabled = true;
      _taAlignment.Items.AddRange(new object[] { C1.Framework.Alignment.Near, C1.Framework.Alignment.Center, C1.Framework.Alignment.Far, C1.Framework.Alignment.Spread, C1.Framework.Alignment.NotSet });
      _taAlignment.Location = new System.Drawing.Point(154, 146);
      _taAlignment.Margin = new System.Windows.Forms.Padding(2);
      _taAlignment.Name = "_taAlignment";
      _taAlignment.Size = new System.Drawing.Size(178, 21);
      _taAlignment.TabIndex = 9;
      _taAlignment.Value = C1.Framework.Alignment.Near;
      _taAlignment.SelectedIndexChanged += _taAlignment_SelectedIndexChanged;
      // 
      // _lblBorder
      // 
      _lblBorder.AutoSize = true;
      _lblBorder.Location = new System.Drawing.Point(10, 84);
      _lblBorder.Name = "_lblBorder";
      _lblBorder.Size = new System.Drawing.Size(43, 13);
      _lblBorder.TabIndex = 4;
      _lblBorder.Text = "&Border:";
      // 
      // _lblBorderColor
      // 
      _lblBorderColor.AutoSize = true;
      _lblBorderColor.Location = new System.Drawing.Point(10, 116);
      _lblBorderColor.Name = "_lblBorderColor";
      _lblBorderColor.Size = new System.Drawing.Size(69, 13);
      _lblBorderColor.TabIndex = 6;
      _lblBorderColor.Text = "Border &color:";
      // 
      // _tpBorder
      // 
      _tpBorder.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
      _tpBorder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      _tpBorder.FormattingEnabled = true;
      _tpBorder.ItemHeight = 20;
      _tpBorder.Location = new System.Drawing.Point(154, 82);
      _tpBorder.Name = "_tpBorder";
      _tpBorder.Size = new System.Drawing.Size(178, 26);
      _tpBorder.TabIndex = 5;
      _tpBorder.ValueChanged += _tpBorder_ValueChanged;
      // 
      // _cpBorderColor
      // 
      _cpBorderColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
      _cpBorderColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      _cpBorderColor.FormattingEnabled = true;
      _cpBorderColor.ItemHeight = 20;
      _cpBorderColor.Location = new System.Drawing.Point(154, 114);
      _cpBorderColor.Name = "_cpBorderColor";
      _cpBorderColor.Size = new System.Drawing.Size(178, 26);
      _cpBorderColor.TabIndex = 7;
      _cpBorderColor.ValueChanged += _cpBorderColor_ValueChanged;
      // 
      // _lblTextColor
      // 
      _lblTextColor.AutoSize = true;
      _lblTextColor.Location = new System.Drawing.Point(10, 20);
      _lblTextColor.Name = "_lblTextColor";
      _lblTextColor.Size = new System.Drawing.Size(59, 13);
      _lblTextColor.TabIndex = 0;
      _lblTextColor.Text = "&Text color:";
      // 
      // _cpText
      // 
      _cpText.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
      _cpText.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      _cpText.FormattingEnabled = true;
      _cpText.ItemHeight = 20;
      _cpText.Location = new System.Drawing.Point(154, 18);
      _cpText.Name = "_cpText";
      _cpText.Size = new System.Drawing.Size(178, 26);
      _cpText.TabIndex = 1;
      _cpText.ValueChanged += _cpText_ValueChanged;
      // 
      // _pBackground
      // 
      _pBackground.Controls.Add(panel1);
      _pBackground.Controls.Add(_txtGradientBlend);
      _pBackground.Controls.Add(_txtGradientCenter);
      _pBackground.Controls.Add(_btnApplyBackground);
      _pBackground.Controls.Add(_lblGradientBlend);
      _pBackground.Controls.Add(_lblGradientCenter);
      _pBackground.Controls.Add(_chkGamma);
      _pBackground.Controls.Add(_lblBackColor);
      _pBackground.Controls.Add(_lblBackImage);
      _pBackground.Controls.Add(_ip);
      _pBackground.Controls.Add(_lblGradientColor);
      _pBackground.Controls.Add(_cmbGradient);
      _pBackground.Controls.Add(_lblGradient);
      _pBackground.Controls.Add(_cpColor2);
      _pBackground.Controls.Add(_cpBackColor);
      _pBackground.Location = new System.Drawing.Point(4, 22);
      _pBackground.Margin = new System.Windows.Forms.Padding(2);
      _pBackground.Name = "_pBackground";
      _pBackground.Padding = new System.Windows.Forms.Padding(2);
      _pBackground.Size = new System.Drawing.Size(179, 138);
      _pBackground.TabIndex = 1;
      _pBackground.Text = "Background";
      _pBackground.UseVisualStyleBackColor = true;
      // 
      // panel1
      // 
      panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      panel1.Controls.Add(_cmbPreview);
      panel1.Location = new System.Drawing.Point(31, 239);
      panel1.Margin = new System.Windows.Forms.Padding(2);
      panel1.Name = "panel1";
      panel1.Size = new System.Drawing.Size(176, 24);
      panel1.TabIndex = 15;
      // 
      // _cmbPreview
      // 
      _cmbPreview.Dock = System.Windows.Forms.DockStyle.Fill;
      _cmbPreview.Location = new System.Drawing.Point(0, 0);
      _cmbPreview.Margin = new System.Windows.Forms.Padding(2);
      _cmbPreview.Name = "_cmbPreview";
      _cmbPreview.Size = new System.Drawing.Size(174, 22);
      _cmbPreview.TabIndex = 13;
      _cmbPreview.TabStop = false;
      // 
      // _txtGradientBlend
      // 
      _txtGradientBlend.Location = new System.Drawing.Point(158, 178);
      _txtGradientBlend.Margin = new System.Windows.Forms.Padding(2);
      _txtGradientBlend.Name = "_txtGradientBlend";
      _txtGradientBlend.Size = new System.Drawing.Size(178, 21);
      _txtGradientBlend.TabIndex = 10;
      _txtGradientBlend.Value = null;
      _txtGradientBlend.ValueChanged += _txtGradientBlend_ValueChanged;
      // 
      // _txtGradientCenter
      // 
      _txtGradientCenter.Location = new System.Drawing.Point(158, 146);
      _txtGradientCenter.Margin = new System.Windows.Forms.Padding(2);
      _txtGradientCenter.Name = "_txtGradientCenter";
      _txtGradientCenter.Size = new System.Drawing.Size(178, 21);
      _txtGradientCenter.TabIndex = 8;
      _txtGradientCenter.Value = new System.Drawing.Point(0, 0);
      _txtGradientCenter.ValueChanged += _txtGradientCenter_ValueChanged;
      // 
      // _btnApplyBackground
      // 
      _btnApplyBackground.AutoSize = true;
      _btnApplyBackground.Location = new System.Drawing.Point(242, 239);
      _btnApplyBackground.Margin = new System.Windows.Forms.Padding(2);
      _btnApplyBackground.Name = "_btnApplyBackground";
      _btnApplyBackground.Size = new System.Drawing.Size(85, 24);
      _btnApplyBackground.TabIndex = 14;
      _btnApplyBackground.Text = "&Apply";
      _btnApplyBackground.UseVisualStyleBackColor = true;
      _btnApplyBackground.Click += _btnApplyBackground_Click;
      // 
      // _lblGradientBlend
      // 
      _lblGradientBlend.AutoSize = true;
      _lblGradientBlend.Location = new System.Drawing.Point(6, 179);
      _lblGradientBlend.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
      _lblGradientBlend.Name = "_lblGradientBlend";
      _lblGradientBlend.RightToLeft = System.Windows.Forms.RightToLeft.No;
      _lblGradientBlend.Size = new System.Drawing.Size(81, 13);
      _lblGradientBlend.TabIndex = 9;
      _lblGradientBlend.Text = "Gradient blen&d:";
      // 
      // _lblGradientCenter
      // 
      _lblGradientCenter.AutoSize = true;
      _lblGradientCenter.Location = new System.Drawing.Point(6, 148);
      _lblGradientCenter.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
      _lblGradientCenter.Name = "_lblGradientCenter";
      _lblGradientCenter.Size = new System.Drawing.Size(86, 13);
      _lblGradientCenter.TabIndex = 7;
      _lblGradientCenter.Text = "Gradient c&enter:";
      // 
      // _chkGamma
      // 
      _chkGamma.AutoSize = true;
      _chkGamma.Location = new System.Drawing.Point(158, 114);
      _chkGamma.Margin = new System.Windows.Forms.Padding(2);
      _chkGamma.Name = "_chkGamma";
      _chkGamma.Size = new System.Drawing.Size(112, 17);
      _chkGamma.TabIndex = 6;
      _chkGamma.Text = "Ga&mma correction";
      _chkGamma.UseVisualStyleBackColor = true;
      _chkGamma.CheckedChanged += _chkGamma_CheckedChanged;
      // 
      // _lblBackColor
      // 
      _lblBackColor.AutoSize = true;
      _lblBackColor.Location = new System.Drawing.Point(6, 21);
      _lblBackColor.Margin = new System.Windows.Forms.Padding(0);
      _lblBackColor.Name = "_lblBackColor";
      _lblBackColor.Size = new System.Drawing.Size(93, 13);
      _lblBackColor.TabIndex = 0;
      _lblBackColor.Text = "&Background color:";
      _lblBackColor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // _lblBackImage
      // 
      _lblBackImage.AutoSize = true;
      _lblBackImage.Location = new System.Drawing.Point(6, 209);
      _lblBackImage.Margin = new System.Windows.Forms.Padding(0);
      _lblBackImage.Name = "_lblBackImage";
      _lblBackImage.Size = new System.Drawing.Size(41, 13);
      _lblBackImage.TabIndex = 11;
      _lblBackImage.Text = "&Image:";
      _lblBackImage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // _ip
      // 
      _ip.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
      _ip.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      _ip.FormattingEnabled = true;
      _ip.Location = new System.Drawing.Point(158, 207);
      _ip.Margin = new System.Windows.Forms.Padding(2);
      _ip.Name = "_ip";
      _ip.Size = new System.Drawing.Size(178, 22);
      _ip.TabIndex = 12;
      _ip.ValueChanged += _ip_ValueChanged;
      _ip.KeyDown += _ip_KeyDown;
      // 
      // _lblGradientColor
      // 
      _lblGradientColor.AutoSize = true;
      _lblGradientColor.Location = new System.Drawing.Point(6, 52);
      _lblGradientColor.Margin = new System.Windows.Forms.Padding(0);
      _lblGradientColor.Name = "_lblGradientColor";
      _lblGradientColor.Size = new System.Drawing.Size(78, 13);
      _lblGradientColor.TabIndex = 2;
      _lblGradientColor.Text = "Gradient &color:";
      _lblGradientColor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // _cmbGradient
      // 
      _cmbGradient.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      _cmbGradient.FormattingEnabled = true;
      _cmbGradient.Location = new System.Drawing.Point(158, 82);
      _cmbGradient.Margin = new System.Windows.Forms.Padding(2);
      _cmbGradient.Name = "_cmbGradient";
      _cmbGradient.Size = new System.Drawing.Size(178, 21);
      _cmbGradient.TabIndex = 5;
      _cmbGradient.SelectedIndexChanged += _cmbGradient_SelectedIndexChanged;
      // 
      // _lblGradient
      // 
      _lblGradient.AutoSize = true;
      _lblGradient.Location = new System.Drawing.Point(6, 84);
      _lblGradient.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
      _lblGradient.Name = "_lblGradient";
      _lblGradient.Size = new System.Drawing.Size(52, 13);
      _lblGradient.TabIndex = 4;
      _lblGradient.Text = "&Gradient:";
      // 
      // _cpColor2
      // 
      _cpColor2.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
      _cpColor2.DropDownHeight = 200;
      _cpColor2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      _cpColor2.DropDownWidth = 200;
      _cpColor2.FormattingEnabled = true;
      _cpColor2.IntegralHeight = false;
      _cpColor2.Location = new System.Drawing.Point(158, 50);
      _cpColor2.Margin = new System.Windows.Forms.Padding(2);
      _cpColor2.Name = "_cpColor2";
      _cpColor2.Size = new System.Drawing.Size(178, 22);
      _cpColor2.TabIndex = 3;
      _cpColor2.ValueChanged += _cpColor2_ValueChanged;
      // 
      // _cpBackColor
      // 
      _cpBackColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
      _cpBackColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      _cpBackColor.FormattingEnabled = true;
      _cpBackColor.Location = new System.Drawing.Point(158, 18);
      _cpBackColor.Margin = new System.Windows.Forms.Padding(2);
      _cpBackColor.Name = "_cpBackColor";
      _cpBackColor.Size = new System.Drawing.Size(178, 22);
      _cpBackColor.TabIndex = 1;
      _cpBackColor.ValueChanged += _cpBackColor_ValueChanged;
      // 
      // toolStrip1
      // 
      toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
      toolStrip1.Font = new System.Drawing.Font("Tahoma", 8.25F);
      toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { _cmbTheme, _txtCurrentName, _btnNew, _btnOpen, _btnSave, _btnRemove });
      toolStrip1.Location = new System.Drawing.Point(0, 0);
      toolStrip1.Name = "toolStrip1";
      toolStrip1.Size = new System.Drawing.Size(417, 25);
      toolStrip1.TabIndex = 3;
      toolStrip1.Text = "toolStrip1";
      // 
      // _cmbTheme
      // 
      _cmbTheme.AutoToolTip = true;
      _cmbTheme.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      _cmbTheme.DropDownWidth = 200;
      _cmbTheme.Name = "_cmbTheme";
      _cmbTheme.Size = new System.Drawing.Size(140, 25);
      _cmbTheme.SelectedIndexChanged += _cmbTheme_SelectedIndexChanged;
      _cmbTheme.DropDown += _cmbTheme_DropDown;
      // 
      // _txtCurrentName
      // 
      _txtCurrentName.Name = "_txtCurrentName";
      _txtCurrentName.Size = new System.Drawing.Size(140, 25);
      _txtCurrentName.Text = "Current Visual Style &name";
      _txtCurrentName.ToolTipText = "Current Visual Style name";
      _txtCurrentName.Leave += _txtCurrentName_Leave;
      _txtCurrentName.KeyPress += _txtCurrentName_KeyPress;
      // 
      // _btnNew
      // 
      _btnNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      _btnNew.Image = ((System.Drawing.Image)(resources.GetObject("_btnNew.Image")));
      _btnNew.ImageTransparentColor = System.Drawing.Color.Magenta;
      _btnNew.Name = "_btnNew";
      _btnNew.Size = new System.Drawing.Size(23, 22);
      _btnNew.Text = "&New";
      _btnNew.ToolTipText = "Add a copy of the selected Visual Style";
      _btnNew.Click += _btnNew_Click;
      // 
      // _btnOpen
      // 
      _btnOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      _btnOpen.Image = ((System.Drawing.Image)(resources.GetObject("_btnOpen.Image")));
      _btnOpen.ImageTransparentColor = System.Drawing.Color.Magenta;
      _btnOpen.Name = "_btnOpen";
      _btnOpen.Size = new System.Drawing.Size(23, 22);
      _btnOpen.Text = "&Open";
      _btnOpen.ToolTipText = "Load custom Visual Styles from an Xml file";
      _btnOpen.Click += _btnOpen_Click;
      // 
      // _btnSave
      // 
      _btnSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      _btnSave.Image = ((System.Drawing.Image)(resources.GetObject("_btnSave.Image")));
      _btnSave.ImageTransparentColor = System.Drawing.Color.Magenta;
      _btnSave.Name = "_btnSave";
      _btnSave.Size = new System.Drawing.Size(23, 22);
      _btnSave.Text = "&Save";
      _btnSave.ToolTipText = "Save all custom Visual Styles to an Xml file";
      _btnSave.Click += _btnSave_Click;
      // 
      // _btnRemove
      // 
      _btnRemove.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      _btnRemove.Image = global::C1.Win.MisaVia.Properties.Resources.delete;
      _btnRemove.ImageTransparentColor = System.Drawing.Color.Magenta;
      _btnRemove.Name = "_btnRemove";
      _btnRemove.Size = new System.Drawing.Size(23, 22);
      _btnRemove.Text = "C&ut";
      _btnRemove.ToolTipText = "Remove selected Visual Style";
      _btnRemove.Click += _btnRemove_Click;
      // 
      // _tree
      // 
      _tree.Dock = System.Windows.Forms.DockStyle.Fill;
      _tree.HideSelection = false;
      _tree.Location = new System.Drawing.Point(0, 0);
      _tree.Margin = new System.Windows.Forms.Padding(2);
      _tree.Name = "_tree";
      treeNode1.Name = "Common";
      treeNode1.Text = "Common";
      treeNode1.ToolTipText = "Common appearance settings";
      _tree.Nodes.AddRange(new System.Windows.Forms.TreeNode[] { treeNode1 });
      _tree.Size = new System.Drawing.Size(136, 196);
      _tree.TabIndex = 0;
      _tree.AfterSelect += _tree_AfterSelect;
      // 
      // _panelPreview
      // 
      _panelPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      _panelPreview.Controls.Add(_stylePreview);
      _panelPreview.Dock = System.Windows.Forms.DockStyle.Fill;
      _panelPreview.Location = new System.Drawing.Point(0, 0);
      _panelPreview.Margin = new System.Windows.Forms.Padding(2);
      _panelPreview.Name = "_panelPreview";
      _panelPreview.Size = new System.Drawing.Size(136, 100);
      _panelPreview.TabIndex = 4;
      // 
      // _stylePreview
      // 
      _stylePreview.Dock = System.Windows.Forms.DockStyle.Fill;
      _stylePreview.Location = new System.Drawing.Point(0, 0);
      _stylePreview.Margin = new System.Windows.Forms.Padding(2);
      _stylePreview.Name = "_stylePreview";
      _stylePreview.Size = new System.Drawing.Size(134, 98);
      _stylePreview.TabIndex = 14;
      _stylePreview.TabStop = false;
      // 
      // splitContainer1
      // 
      splitContainer1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      splitContainer1.IsSplitterFixed = true;
      splitContainer1.Location = new System.Drawing.Point(4, 29);
      splitContainer1.Margin = new System.Windows.Forms.Padding(2);
      splitContainer1.Name = "splitContainer1";
      // 
      // splitContainer1.Panel1
      // 
      splitContainer1.Panel1.Controls.Add(splitContainer2);
      // 
      // splitContainer1.Panel2
      // 
      splitContainer1.Panel2.Controls.Add(_settings);
      splitContainer1.Size = new System.Drawing.Size(490, 299);
      splitContainer1.SplitterDistance = 136;
      splitContainer1.SplitterWidth = 3;
      splitContainer1.TabIndex = 5;
      // 
      // splitContainer2
      // 
      splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
      splitContainer2.IsSplitterFixed = true;
      splitContainer2.Location = new System.Drawing.Point(0, 0);
      splitContainer2.Margin = new System.Windows.Forms.Padding(2);
      splitContainer2.Name = "splitContainer2";
      splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
      // 
      // splitContainer2.Panel1
      // 
      splitContainer2.Panel1.Controls.Add(_tree);
      // 
      // splitContainer2.Panel2
      // 
      splitContainer2.Panel2.Controls.Add(_panelPreview);
      splitContainer2.Size = new System.Drawing.Size(136, 299);
      splitContainer2.SplitterDistance = 196;
      splitContainer2.SplitterWidth = 3;
      splitContainer2.TabIndex = 0;
      // 
      // BaseThemeForm
      // 
      AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      ClientSize = new System.Drawing.Size(507, 378);
      Margin = new System.Windows.Forms.Padding(2);
      Name = "BaseThemeForm";
      Text = "Appearance";
      panelCaption.ResumeLayout(false);
      panelContent.ResumeLayout(false);
      panelContent.PerformLayout();
      _settings.ResumeLayout(false);
      _pStyle.ResumeLayout(false);
      _pStyle.PerformLayout();
      _pBackground.ResumeLayout(false);
      _pBackground.PerformLayout();
      panel1.ResumeLayout(false);
      toolStrip1.ResumeLayout(false);
      toolStrip1.PerformLayout();
      _panelPreview.ResumeLayout(false);
      splitContainer1.Panel1.ResumeLayout(false);
      splitContainer1.Panel2.ResumeLayout(false);
      splitContainer1.ResumeLayout(false);
      splitContainer2.Panel1.ResumeLayout(false);
      splitContainer2.Panel2.ResumeLayout(false);
      splitContainer2.ResumeLayout(false);
      ResumeLayout(false);
    }
    #endregion Windows Form Designer generated code
  }
}
