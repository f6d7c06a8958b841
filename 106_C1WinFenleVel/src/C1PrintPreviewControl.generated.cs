/*
 * Builds a composite preview control on top of ToolStripContainer. Init creates the FenleVelPane,
 * and InitializeComponent docks it between a tabbed thumbnail/outline pane and a text search
 * panel, adds splitters between them, and fills five top tool strips and a bottom status strip.
 * Most public properties forward to the pane or to its ToolsIntegrator, and whether a tool is
 * shown is kept as bits of AvailablePreviewActions rather than on the items. PreviewToolBars wraps
 * each strip in a PreviewToolBar whose ObjectState snapshots record strip and item properties
 * right after construction and localization. Designer serialization compares live values against
 * those snapshots, so only later edits count as changes, and Reset writes the snapshots back.
 * EndInit swaps tooltips still equal to their default text for the user-localized text.
 */
namespace C1.Win.FenleVel
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.ComponentModel.Design;
  using System.Drawing;
  using System.Drawing.Design;
  using System.Drawing.Drawing2D;
  using System.Reflection;
  using System.Runtime.Remoting;
  using System.Runtime.Serialization;
  using System.Windows.Forms;
  using Drawing = System.Drawing;

  using C1.FenleVel;
  using C1.FenleVel.Localization;
  using C1.Util.Licensing;

  using C1.Win.FenleVel;


  #region C1PrintPreviewControl

  /// <summary>
    /// <para>Represents an integrated preview control, containing a preview pane, a navigation panel, toolbars and a status bar.</para>
  /// </summary>
  [ToolboxItem(true)]
  [DesignTimeVisible(true)]
  [ToolboxBitmap(typeof(C1PrintPreviewControl), "C1PrintPreviewControl.png")]
  [C1Description(typeof(Strings), "C1PrintPreviewControl", "Represents an integrated preview control, containing a preview pane, a navigation panel, toolbars and a status bar.")]
  [Docking(DockingBehavior.Ask)]
  [System.ComponentModel.LicenseProvider(typeof(C1.Util.Licensing.ProviderInfo))]
  [System.ComponentModel.Designer("C1.Win.FenleVel.Design.C1PrintPreviewControlDesigner, C1.Win.TalleRen.4.Design")]
  public class C1PrintPreviewControl : ToolStripContainer, System.ComponentModel.ISupportInitialize, C1.Win.IC1RuntimeSupport, C1.Win.IC1LibrarySupport
  {
    /// <summary>
    /// Specifies the control's default size.
    /// </summary>
    internal static readonly System.Drawing.Size DefaultControlSize = new System.Drawing.Size(730, 500);

    /// <summary>
    /// Message number that DefWndProc intercepts and hands to the design-time handler instead of
    /// passing it to the default window procedure.
    /// </summary>
    private const int ComponentChangedMessage = 0x0500;

    /// <summary>
    /// Assembly whose code invoked the constructor; GetCallingAssembly returns it, and the
    /// constructors use it to skip the ProviderInfo check when this control's own assembly creates
    /// the instance.
    /// </summary>
    private System.Reflection.Assembly _callingAssembly;
    private System.ComponentModel.IContainer components;
    /// <summary>
    /// Bottom strip holding progressBar and statusText; InitializeComponent places it in
    /// BottomToolStripPanel rather than in the content panel.
    /// </summary>
    private System.Windows.Forms.StatusStrip statusStrip;
    private System.Windows.Forms.ToolStripProgressBar progressBar;
    private System.Windows.Forms.ToolStripStatusLabel statusText;
    private System.Windows.Forms.Splitter leftSplitter;
    /// <summary>
    /// Left-docked tab control holding thumbnailPage and outlinePage; the tab captions are what
    /// ThumbnailViewCaption and OutlineViewCaption read and write.
    /// </summary>
    private System.Windows.Forms.TabControl navigationPane;
    private System.Windows.Forms.TabPage thumbnailPage;
    private C1.Win.FenleVel.FenleVelThumbnailView thumbnails;
    /// <summary>
    /// Central preview pane, created in Init before InitializeComponent, which only configures it
    /// and assigns it to the thumbnail, outline and search views, so it must already be non-null at
    /// that point.
    /// </summary>
    private C1.Win.FenleVel.FenleVelPane m_previewPane;
    private System.Windows.Forms.TabPage outlinePage;
    private C1.Win.FenleVel.FenleVelOutlineView outline;
    private System.Windows.Forms.Splitter rightSplitter;
    /// <summary>
    /// Right-docked search panel bound to m_previewPane; InitializeComponent and Init both leave
    /// its DesiredVisible false.
    /// </summary>
    private C1.Win.FenleVel.FenleVelTextSearchPanel textSearchPanel;
    /// <summary>
    /// The five strips below and their items are snapshotted by PreviewToolBars; each item's Tag
    /// holds the action name that ToolStripItemInfo turns into its AvailablePreviewActions bits.
    /// </summary>
    private System.Windows.Forms.ToolStrip textStrip;
    private System.Windows.Forms.ToolStripButton btnHandTool;
    private System.Windows.Forms.ToolStripButton btnSelectTextTool;
    private System.Windows.Forms.ToolStripButton btnFind;
    private System.Windows.Forms.ToolStrip zoomStrip;
    private System.Windows.Forms.ToolStripSplitButton btnZoomTool;
    private System.Windows.Forms.ToolStripMenuItem itemZoomInTool;
    private System.Windows.Forms.ToolStripMenuItem itemZoomOutTool;
    private System.Windows.Forms.ToolStripButton btnZoomOut;
    private System.Windows.Forms.ToolStripTextBox txtZoomFactor;
    private System.Windows.Forms.ToolStripDropDownButton dropZoomFactor;
    private System.Windows.Forms.ToolStripButton btnZoomIn;
    private System.Windows.Forms.ToolStrip navigationStrip;
    private System.Windows.Forms.ToolStripButton btnGoFirst;
    private System.Windows.Forms.ToolStripButton btnGoPrev;
    private System.Windows.Forms.ToolStripLabel lblPage;
    private System.Windows.Forms.ToolStripTextBox txtPageNo;
    private System.Windows.Forms.ToolStripLabel lblOfPages;
    private System.Windows.Forms.ToolStripButton btnGoNext;
    private System.Windows.Forms.ToolStripButton btnGoLast;
    private System.Windows.Forms.ToolStripSplitButton btnHistoryPrev;
    private System.Windows.Forms.ToolStripSplitButton btnHistoryNext;
    private System.Windows.Forms.ToolStrip pageStrip;
    private System.Windows.Forms.ToolStripButton btnPageSingle;
    private System.Windows.Forms.ToolStripButton btnPageContinuous;
    private System.Windows.Forms.ToolStripButton btnPageFacing;
    private System.Windows.Forms.ToolStripButton btnPageFacingContinuous;
    private System.Windows.Forms.ToolStrip fileStrip;
    private System.Windows.Forms.ToolStripSplitButton btnFileOpen;
    private System.Windows.Forms.ToolStripButton btnFileSave;
    private System.Windows.Forms.ToolStripButton btnPageSetup;
    private System.Windows.Forms.ToolStripButton btnPrint;
    private System.Windows.Forms.ToolStripButton btnReflow;
    /// <summary>
    /// Created in Init after the strings are applied; its snapshots are the baseline against which
    /// ToolBars designer serialization and reset work.
    /// </summary>
    private PreviewToolBars _toolBars;
    /// <summary>
    /// Returned by GetRuntimeSupportInfo; stays "none" unless the string constructor stores its
    /// argument here.
    /// </summary>
    private string _runTimeSupportInfo = "none";
    /// <summary>
    /// <para>Creates an instance of the <see cref="C1.Win.FenleVel.C1PrintPreviewControl"/> class.</para>
    /// </summary>
    public C1PrintPreviewControl() 
      {
      // Captured first so the license decision below and GetCallingAssembly both refer to the code
      // that created this control.
      _callingAssembly = System.Reflection.Assembly.GetCallingAssembly();
      // The ProviderInfo check runs only when the creator lives in another assembly; construction
      // from inside this control's own assembly skips it.
      if (_callingAssembly.FullName != System.Reflection.Assembly.GetExecutingAssembly().FullName)
        {
        ProviderInfo.Validate(typeof(FenleVelPane), this);
        }
      
      // The parameterless path hands null to Init, so the pane is created with a null info string.
      Init(null);
      return;
      }

    /// <summary>
    /// Same flow as the parameterless constructor, except that info is both stored for
    /// GetRuntimeSupportInfo and passed on to the new FenleVelPane.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public C1PrintPreviewControl(string info) 
      {
      _callingAssembly = System.Reflection.Assembly.GetCallingAssembly();
      _runTimeSupportInfo = info;
      if (_callingAssembly.FullName != System.Reflection.Assembly.GetExecutingAssembly().FullName)
        {
        ProviderInfo.Validate(typeof(FenleVelPane), this);
        }
      
      Init(info);
      return;
      }
    
    /// <summary>
    /// Shared construction sequence whose order matters: the pane must exist before
    /// InitializeComponent wires it into the child views, the controls must exist before
    /// _initStrings writes their text, and PreviewToolBars must come after _initStrings so its
    /// snapshots record the localized text as the unmodified state.
    /// </summary>
    private void Init(string info)
      {
      // Created here rather than in InitializeComponent; without it the thumbnail, outline, search
      // panel and content panel assignments there would receive null.
      m_previewPane = new FenleVelPane(info);
      InitializeComponent();

      // Runs once per strip after InitializeComponent has filled them, so every strip, including
      // the navigation and zoom strips that hold ToolStripTextBox items, gets the helper.
      ToolStripTextBoxDisposeHelper.CreateToolStripDisposeHelpers(fileStrip);
      ToolStripTextBoxDisposeHelper.CreateToolStripDisposeHelpers(pageStrip);
      ToolStripTextBoxDisposeHelper.CreateToolStripDisposeHelpers(navigationStrip);
      ToolStripTextBoxDisposeHelper.CreateToolStripDisposeHelpers(zoomStrip);
      ToolStripTextBoxDisposeHelper.CreateToolStripDisposeHelpers(textStrip);

      // Must follow InitializeComponent because it writes to the tab pages, labels and tool items
      // created there.
      this._initStrings();
      // Each PreviewToolBar snapshots its strip and items at this moment; text, images or tooltips
      // set later, by designer code or at run time, count as changes and are serialized.
      _toolBars = new PreviewToolBars(this);

      // The integrator is reached through m_previewPane, and each tool is touched only when the
      // integrator exposes it.
      if (m_previewPane != null)
        {
        // The progress bar starts hidden.
        if (ToolsIntegrator.PreviewProgressBar != null)
          ToolsIntegrator.PreviewProgressBar.Visible = false;
        // Sets the search panel's desired visibility off, matching the false default declared on
        // TextSearchPanelVisible.
        if (ToolsIntegrator.PreviewTextSearchPanel != null)
          ToolsIntegrator.PreviewTextSearchPanel.DesiredVisible = false;
        }


      return;
      }

    #region Runtime Support
    [EditorBrowsable(EditorBrowsableState.Never)]
    public string GetRuntimeSupportInfo() 
      {
      // Returns the info string given to the string constructor, or "none" for the parameterless
      // one; a null argument comes back as null.
      return _runTimeSupportInfo;
      }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual System.Reflection.Assembly GetCallingAssembly() 
      {
      // Virtual so a derived control can report a different assembly; the base returns the one
      // captured in the constructor.
      return _callingAssembly;
      }

    #endregion
    #region Initialize
    /// <summary>
    /// Applies the current localized strings to tab captions, tooltips and labels. EndInit resolves
    /// the same Strings members by name through reflection, so renaming a member here needs the
    /// matching string literal changed there.
    /// </summary>
    private void _initStrings()
      {
      thumbnailPage.Text = Strings.PrintPreviewControl.ThumbnailViewCaption;
      outlinePage.Text = Strings.PrintPreviewControl.OutlineViewCaption;

      btnHandTool.ToolTipText = Strings.PreviewAction.ToolTipToolHand;
      btnSelectTextTool.ToolTipText = Strings.PreviewAction.ToolTipToolTextSelect;
      btnFind.ToolTipText = Strings.PreviewAction.ToolTipFind;
      btnZoomTool.ToolTipText = Strings.PreviewAction.ToolTipToolZoomIn;
      // The zoom-in menu item uses the tooltip string for its visible text as well as its tooltip;
      // the zoom-out item below does the same, and EndInit checks both values for both items.
      itemZoomInTool.Text = Strings.PreviewAction.ToolTipToolZoomIn;
      itemZoomInTool.ToolTipText = Strings.PreviewAction.ToolTipToolZoomIn;
      itemZoomOutTool.Text = Strings.PreviewAction.ToolTipToolZoomOut;
      itemZoomOutTool.ToolTipText = Strings.PreviewAction.ToolTipToolZoomOut;
      btnZoomOut.ToolTipText = Strings.PreviewAction.ToolTipZoomOut;
      btnZoomIn.ToolTipText = Strings.PreviewAction.ToolTipZoomIn;
      btnGoFirst.ToolTipText = Strings.PreviewAction.ToolTipGoToFirstPage;
      btnGoPrev.ToolTipText = Strings.PreviewAction.ToolTipGoToPrevPage;
      lblPage.Text = Strings.ToolsIntegrator.LabelPage;
      // The page-count label starts out formatted with a count of 0.
      lblOfPages.Text = string.Format(Strings.ToolsIntegrator.OfPagesFmt, 0);
      btnGoNext.ToolTipText = Strings.PreviewAction.ToolTipGoToNextPage;
      btnGoLast.ToolTipText = Strings.PreviewAction.ToolTipGotoLastPage;
      btnHistoryPrev.ToolTipText = Strings.PreviewAction.ToolTipHistoryPrev;
      btnHistoryNext.ToolTipText = Strings.PreviewAction.ToolTipHistoryNext;
      btnPageSingle.ToolTipText = Strings.PreviewAction.ToolTipViewSinglePage;
      btnPageContinuous.ToolTipText = Strings.PreviewAction.ToolTipViewContinuous;
      btnPageFacing.ToolTipText = Strings.PreviewAction.ToolTipViewFacing;
      btnPageFacingContinuous.ToolTipText = Strings.PreviewAction.ToolTipViewFacingContinuous;
      btnFileOpen.ToolTipText = Strings.PreviewAction.ToolTipFileOpen;
      btnFileSave.ToolTipText = Strings.PreviewAction.ToolTipFileSave;
      btnPageSetup.ToolTipText = Strings.PreviewAction.ToolTipPageSetup;
      btnPrint.ToolTipText = Strings.PreviewAction.ToolTipPrint;
      btnReflow.ToolTipText = Strings.PreviewAction.ToolTipReflow;
      }
    #endregion

    #region private staffs

    /// <summary>
    /// Null only when m_previewPane is null; the property accessors below dereference it directly,
    /// relying on Init always assigning a newly created pane.
    /// </summary>
    private FenleVelToolsIntegrator ToolsIntegrator
      {
      get
        {
        if (m_previewPane != null)
          return m_previewPane.ToolsIntegrator;

        return null;
        }
      }

    protected override void DefWndProc(ref Message m)
      {
      // Intercepts ComponentChangedMessage and forwards it with the current DesignerHost, which is
      // null when the control is not sited; the message is consumed here and never reaches
      // base.DefWndProc. Every other message takes the default path.
      if (m.Msg == ComponentChangedMessage)
        {
        C1.Win.FenleVel.Design.DesignMessages.Handle_C1WM_COMPONENTCHANGED(DesignerHost, this);
        return;
        }

      base.DefWndProc(ref m);
      }
    #endregion
    #region Properties

    /// <summary>
    /// <para>Gets the default size of the control.</para>
    /// </summary>
    protected override System.Drawing.Size DefaultSize
      {
      // 730 x 500 pixels, the same width InitializeComponent gives the status strip and the top
      // and bottom tool strip panels.
      get { return DefaultControlSize; }
      }

    /// <summary>
    /// <para>Gets or sets a value indicating whether the tool strip panel at the top is visible.</para>
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public new bool TopToolStripPanelVisible
      {
      // These redeclared panel properties only hide the inherited members from the property grid
      // and from designer serialization; get and set go straight to the base class.
      get { return base.TopToolStripPanelVisible; }
      set { base.TopToolStripPanelVisible = value; }
      }

    /// <summary>
    /// <para>Gets or sets a value indicating whether the tool strip panel at the bottom is visible.</para>
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public new bool BottomToolStripPanelVisible
      {
      get { return base.BottomToolStripPanelVisible; }
      set { base.BottomToolStripPanelVisible = value; }
      }

    /// <summary>
    /// <para>Gets or sets a value indicating whether the tool strip panel at the left is visible.</para>
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public new bool LeftToolStripPanelVisible
      {
      get { return base.LeftToolStripPanelVisible; }
      set { base.LeftToolStripPanelVisible = value; }
      }

    /// <summary>
    /// <para>Gets or sets a value indicating whether the tool strip panel at the right is visible.</para>
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public new bool RightToolStripPanelVisible
      {
      get { return base.RightToolStripPanelVisible; }
      set { base.RightToolStripPanelVisible = value; }
      }

    /// <summary>
    /// <para>Gets the content panel.</para>
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public new ToolStripContentPanel ContentPanel
      {
      get { return base.ContentPanel; }
      }

    /// <summary>
    /// <para>Gets the <see cref="T:System.Windows.Forms.ToolStripPanel"/> located on the left of the panel, which contains the control.</para>
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public new ToolStripPanel LeftToolStripPanel
      {
      get { return base.LeftToolStripPanel; }
      }

    /// <summary>
    /// <para>Gets the <see cref="T:System.Windows.Forms.ToolStripPanel"/> located on the top of the panel, which contains the control.</para>
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public new ToolStripPanel TopToolStripPanel
      {
      get { return base.TopToolStripPanel; }
      }

    /// <summary>
    /// <para>Gets the <see cref="T:System.Windows.Forms.ToolStripPanel"/> located to the right of the panel, which  contains the control.</para>
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public new ToolStripPanel RightToolStripPanel
      {
      get { return base.RightToolStripPanel; }
      }

    /// <summary>
    /// <para>Gets the <see cref="T:System.Windows.Forms.ToolStripPanel"/> located on the bottom of the panel, which contains the control.</para>
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public new ToolStripPanel BottomToolStripPanel
      {
      get { return base.BottomToolStripPanel; }
      }

    internal IDesignerHost DesignerHost
      {
      get
        {
        // Queries the control's site through GetService; the result is null when the control is
        // not sited, the normal run-time case. PreviewToolBars and PreviewToolBar read it so Reset
        // can destroy components through the designer.
        return (IDesignerHost)GetService(typeof(IDesignerHost));
        }
      }
      
    /// <summary>
    /// <para>Gets options controlling the behavior of export modules.</para>
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [C1Category(typeof(Strings), "Preview")]
    [C1Description(typeof(Strings), "C1PrintPreviewControl.ExportOptions", "Gets options controlling the behavior of export modules.")]
    [Browsable(true)]
    public ExportOptions ExportOptions
      {
      // Forwards to the pane; the attributes keep it visible in the grid but out of designer
      // serialization at this level.
      get { return PreviewPane.ExportOptions; }
      }  


    /// <summary>
    /// <para>Gets the preview pane.</para>
    /// </summary>
    [C1Category(typeof(Strings), "Preview")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [C1Description(typeof(Strings), "C1PrintPreviewControl.PreviewPane", "Gets the preview pane.")]
    public C1.Win.FenleVel.FenleVelPane PreviewPane 
      {
      // Serialized as Content, so the designer writes the pane's own properties rather than
      // assigning a different pane.
      get { return m_previewPane; }
      } 

    /// <summary>
    /// <para>Gets or sets the document shown by the preview.</para>
    /// </summary>
    [TypeConverter(typeof(FenleVelPane.DocumentTypeConverter))]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [C1Category(typeof(Strings), "Preview")]
    [C1Description(typeof(Strings), "C1PrintPreviewControl.Document", "Gets or sets the document shown by the preview.")]
    [DefaultValue(null)]
    public object Document 
      {
      // The document is stored by the pane; this property adds no validation and is hidden from
      // designer serialization.
      get { return PreviewPane.Document; }
      set { PreviewPane.Document = value; }
      } 

    /// <summary>
    /// <para>Gets or sets flags indicating which tools should be available in the preview.</para>
    /// </summary>
    [C1Category(typeof(Strings), "Preview")]
    [DefaultValue(FenleVelActionFlags.All)]
    [Editor(typeof(C1.Util.FlagsEnumEditor), typeof(UITypeEditor))]
    [Browsable(true)]
    [C1Description(typeof(Strings), "C1PrintPreviewControl.AvailablePreviewActions", "Gets or sets flags indicating which tools should be available in the preview.")]
    public FenleVelActionFlags AvailablePreviewActions
      {
      // Flag set held by the tools integrator. PreviewToolBar.Visible and the per-item Visible
      // descriptors read and write individual bits of it, so hiding a toolbar or item in the
      // designer appears here as cleared flags.
      get { return ToolsIntegrator.AvailablePreviewActions; }
      set { ToolsIntegrator.AvailablePreviewActions = value; }
      }

    /// <summary>
    /// <para>Gets or sets a value indicating whether the navigation panel should be visible in the preview.</para>
    /// </summary>
    [C1Category(typeof(Strings), "Preview")]
    [DefaultValue(true)]
    [Browsable(true)]
    [C1Description(typeof(Strings), "C1PrintPreviewControl.NavigationPanelVisible", "Gets or sets a value indicating whether the navigation panel should be visible in the preview.")]
    public bool NavigationPanelVisible
      {
      // Forwarded to the integrator; the true default matches the state the integrator reports
      // when nothing has been changed.
      get { return ToolsIntegrator.NavigationPanelVisible; }
      set { ToolsIntegrator.NavigationPanelVisible = value; }
      }

    /// <summary>
    /// <para>Gets or sets a value indicating whether the status bar should be visible in the preview.</para>
    /// </summary>
    [C1Category(typeof(Strings), "Preview")]
    [DefaultValue(true)]
    [Browsable(true)]
    [C1Description(typeof(Strings), "C1PrintPreviewControl.StatusBarVisible", "Gets or sets a value indicating whether the status bar should be visible in the preview.")]
    public bool StatusBarVisible
      {
      get { return ToolsIntegrator.StatusBarVisible; }
      set { ToolsIntegrator.StatusBarVisible = value; }
      }

    /// <summary>
    /// <para>Gets or sets a value indicating whether the text search panel should be visible in the preview.</para>
    /// </summary>
    [C1Category(typeof(Strings), "Preview")]
    [DefaultValue(false)]
    [Browsable(true)]
    [C1Description(typeof(Strings), "C1PrintPreviewControl.TextSearchPanelVisible", "Gets or sets a value indicating whether the text search panel should be visible in the preview.")]
    public bool TextSearchPanelVisible
      {
      // Works through DesiredVisible rather than Visible, the same member that Init and
      // InitializeComponent set to false.
      get { return ToolsIntegrator.PreviewTextSearchPanel.DesiredVisible; }
      set { ToolsIntegrator.PreviewTextSearchPanel.DesiredVisible = value; }
      }

    /// <summary>
    /// <para>Gets or sets a value indicating which set of predefined images is used by the preview.</para>
    /// </summary>
    [C1Category(typeof(Strings), "Preview")]
    [DefaultValue(ImageSetEnum.XP)]
    [Browsable(true)]
    [C1Description(typeof(Strings), "C1PrintPreviewControl.ImageSet", "Gets or sets a value indicating which set of predefined images is used by the preview.")]
    public ImageSetEnum ImageSet 
      {
      get { return ToolsIntegrator.ImageSet; }
      set
        {
        // Layout is suspended while the integrator swaps the images and resumed with an immediate
        // layout, so the strips are measured once with the new image set.
        this.SuspendLayout();
        ToolsIntegrator.ImageSet = value;
        this.ResumeLayout(true);
        }
      }

    /// <summary>
    /// <para>Gets or sets the thumbnail view caption.</para>
    /// </summary>
    [C1Category(typeof(Strings), "Preview")]
    [C1Description(typeof(Strings), "C1PrintPreviewControl.ThumbnailViewCaption", "Gets or sets the thumbnail view caption.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public string ThumbnailViewCaption
      {
      // Reads the tab page caption directly; its starting value comes from _initStrings.
      get { return thumbnailPage.Text; }
      set { thumbnailPage.Text = value; }
      }
    /// <summary>
    /// <para>Gets or sets the outline view caption.</para>
    /// </summary>
    [C1Category(typeof(Strings), "Preview")]
    [C1Description(typeof(Strings), "C1PrintPreviewControl.OutlineViewCaption", "Gets or sets the outline view caption.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public string OutlineViewCaption
      {
      get { return outlinePage.Text; }
      set { outlinePage.Text = value; }
      }

    /// <summary>
    /// Designer convention pair: the caption is serialized only when it differs from the current
    /// localized default, and Reset restores that default; a caption left as _initStrings set it
    /// writes nothing.
    /// </summary>
    protected internal bool ShouldSerializeThumbnailViewCaption() { return thumbnailPage.Text != Strings.PrintPreviewControl.ThumbnailViewCaption; }
    protected internal void ResetThumbnailViewCaption() { thumbnailPage.Text = Strings.PrintPreviewControl.ThumbnailViewCaption; }
    /// <summary>
    /// Same rule for the outline tab caption.
    /// </summary>
    protected internal bool ShouldSerializeOutlineViewCaption() { return outlinePage.Text != Strings.PrintPreviewControl.OutlineViewCaption; }
    protected internal void ResetOutlineViewCaption() { outlinePage.Text = Strings.PrintPreviewControl.OutlineViewCaption; }

    /// <summary>
    /// <para>Gets the thumbnail viewer.</para>
    /// </summary>
    [C1Category(typeof(Strings), "Preview")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [Browsable(true)]
    public FenleVelThumbnailView PreviewThumbnailView 
      {
      // Forwarded to the integrator; serialized as Content so the designer stores the view's
      // settings rather than assigning a new view. The outline view and search panel accessors
      // below follow the same pattern.
      get { return ToolsIntegrator.PreviewThumbnailView; }
      } 
    /// <summary>
    /// <para>Gets the outline viewer.</para>
    /// </summary>
    [C1Category(typeof(Strings), "Preview")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [Browsable(true)]
    public FenleVelOutlineView PreviewOutlineView 
      {
      get { return ToolsIntegrator.PreviewOutlineView; }
      } 

    /// <summary>
    /// <para>Gets the text search panel.</para>
    /// </summary>
    [C1Category(typeof(Strings), "Preview")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [Browsable(true)]
    public FenleVelTextSearchPanel PreviewTextSearchPanel 
      {
      get { return ToolsIntegrator.PreviewTextSearchPanel; }
      } 
    /// <summary>
    /// <para>Gets the progress bar displayed in the status bar while document is being prepared.</para>
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ToolStripProgressBar PreviewProgressBar 
      {
      // Run-time accessor for a control the integrator tracks; hidden from the grid and from
      // serialization. Init hides this progress bar at startup.
      get { return ToolsIntegrator.PreviewProgressBar; }
      } 

    /// <summary>
    /// <para>Gets a pop-up note displayed in the status bar indicating status of certain preview operations.</para>
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ToolStripStatusLabel PreviewStatusText 
      {
      get { return ToolsIntegrator.PreviewStatusText; }
      } 

    /// <summary>
    /// <para>Gets the navigation panel docked to the left of the preview pane.</para>
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Control PreviewNavigationPanel 
      {
      // Hidden accessor for the navigation panel as tracked by the integrator.
      get { return ToolsIntegrator.PreviewNavigationPanel; }
      } 

    /// <summary>
    /// <para>Gets a status bar displayed at the bottom of the preview.</para>
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Control PreviewStatusBar 
      {
      get { return ToolsIntegrator.PreviewStatusBar; }
      } 	

    #endregion

    /// <summary>
    /// Nothing is deferred at the start of initialization; all reconciliation happens in EndInit.
    /// </summary>
    void ISupportInitialize.BeginInit()
      {
      }

    /// <summary>
    /// Reads the static string property named propertyName from type twice: first with
    /// StringsManager.SkipUserResources set, giving the default text, then with it cleared. If the
    /// item's tooltip still equals the default text it takes the second value; any other tooltip,
    /// such as one set in the designer, is kept. propertyName must name an existing public static
    /// property, as the lookup result is used directly.
    /// </summary>
    private void CheckToolTip(ToolStripItem item, Type type, string propertyName )
    {
      PropertyInfo pi = type.GetProperty(propertyName, BindingFlags.Static | BindingFlags.Public );
      // The flag is static, so the finally block below sets it back to false even if the getter
      // throws, leaving later string lookups unaffected.
      C1.Win.Localization.StringsManager.SkipUserResources = true;
      string defaultValue;
      try
        {
        defaultValue = (string)pi.GetValue(null, null);
        }
      finally
        {
        C1.Win.Localization.StringsManager.SkipUserResources = false;
        }
      // Example: a tooltip equal to the default text is replaced by the text read with user
      // resources allowed; when both reads return the same text the assignment leaves it
      // unchanged.
      if (item.ToolTipText == defaultValue )
        item.ToolTipText = (string)pi.GetValue(null, null);
    }

    /// <summary>
    /// Same two-read reconciliation as CheckToolTip, applied to the item's Text instead of its
    /// ToolTipText.
    /// </summary>
    private void CheckText( ToolStripItem item, Type type, string propertyName )
    {
      PropertyInfo pi = type.GetProperty(propertyName, BindingFlags.Static | BindingFlags.Public );
      C1.Win.Localization.StringsManager.SkipUserResources = true;
      string defaultValue;
      try
        {
        defaultValue = (string)pi.GetValue(null, null);
        }
      finally
        {
        C1.Win.Localization.StringsManager.SkipUserResources = false;
        }
      if (item.Text == defaultValue )
        item.Text = (string)pi.GetValue(null, null);
    }

    void ISupportInitialize.EndInit()
    {
      // Runs after the designer-generated code has applied serialized values, so only text still
      // at its built-in value is swapped for user-localized text. The names are resolved by
      // reflection and must match the Strings members used in _initStrings; the zoom menu items
      // are checked for both tooltip and text because _initStrings sets both, and lblPage uses the
      // ToolsIntegrator string class.
      this.CheckToolTip(this.btnHandTool, typeof(Strings.PreviewAction), "ToolTipToolHand" );
      this.CheckToolTip(this.btnSelectTextTool, typeof(Strings.PreviewAction), "ToolTipToolTextSelect" );
      this.CheckToolTip(this.btnFind, typeof(Strings.PreviewAction), "ToolTipFind" );
      this.CheckToolTip(this.btnZoomTool, typeof(Strings.PreviewAction), "ToolTipToolZoomIn" );
      this.CheckToolTip(this.itemZoomInTool, typeof(Strings.PreviewAction), "ToolTipToolZoomIn" );
      this.CheckText(this.itemZoomInTool, typeof(Strings.PreviewAction), "ToolTipToolZoomIn" );
      this.CheckToolTip(this.itemZoomOutTool, typeof(Strings.PreviewAction), "ToolTipToolZoomOut" );
      this.CheckText(this.itemZoomOutTool, typeof(Strings.PreviewAction), "ToolTipToolZoomOut" );
      this.CheckToolTip(this.btnZoomOut, typeof(Strings.PreviewAction), "ToolTipZoomOut" );
      this.CheckToolTip(this.btnZoomIn, typeof(Strings.PreviewAction), "ToolTipZoomIn" );
      this.CheckToolTip(this.btnGoFirst, typeof(Strings.PreviewAction), "ToolTipGoToFirstPage" );
      this.CheckToolTip(this.btnGoPrev, typeof(Strings.PreviewAction), "ToolTipGoToPrevPage" );
      this.CheckText(this.lblPage, typeof(Strings.ToolsIntegrator), "LabelPage" );
      this.CheckToolTip(this.btnGoNext, typeof(Strings.PreviewAction), "ToolTipGoToNextPage" );
      this.CheckToolTip(this.btnGoLast, typeof(Strings.PreviewAction), "ToolTipGotoLastPage" );
      this.CheckToolTip(this.btnHistoryPrev, typeof(Strings.PreviewAction), "ToolTipHistoryPrev" );
      this.CheckToolTip(this.btnHistoryNext, typeof(Strings.PreviewAction), "ToolTipHistoryNext" );
      this.CheckToolTip(this.btnPageSingle, typeof(Strings.PreviewAction), "ToolTipViewSinglePage" );
      this.CheckToolTip(this.btnPageContinuous, typeof(Strings.PreviewAction), "ToolTipViewContinuous" );
      this.CheckToolTip(this.btnPageFacing, typeof(Strings.PreviewAction), "ToolTipViewFacing" );
      this.CheckToolTip(this.btnPageFacingContinuous, typeof(Strings.PreviewAction), "ToolTipViewFacingContinuous" );
      this.CheckToolTip(this.btnFileOpen, typeof(Strings.PreviewAction), "ToolTipFileOpen" );
      this.CheckToolTip(this.btnFileSave, typeof(Strings.PreviewAction), "ToolTipFileSave" );
      this.CheckToolTip(this.btnPageSetup, typeof(Strings.PreviewAction), "ToolTipPageSetup" );
      this.CheckToolTip(this.btnPrint, typeof(Strings.PreviewAction), "ToolTipPrint" );
      this.CheckToolTip(this.btnReflow, typeof(Strings.PreviewAction), "ToolTipReflow" );
      }

    /// <summary>
    /// <para>Clean up any resources being used.</para>
    /// </summary>
    protected override void Dispose( bool disposing )
      {
      // Disposes the components container when there is one, then lets the base class dispose the
      // child controls.
      if( disposing && components != null )
        {
        components.Dispose();
        }
      base.Dispose( disposing );
      }

    #region Designer generated code

    /// <summary>
    /// <para>Required method for Designer support - do not modify
    /// the contents of this method with the code editor.</para>
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(C1PrintPreviewControl));
      this.statusStrip = new System.Windows.Forms.StatusStrip();
      this.progressBar = new System.Windows.Forms.ToolStripProgressBar();
      this.statusText = new System.Windows.Forms.ToolStripStatusLabel();
      this.leftSplitter = new System.Windows.Forms.Splitter();
      this.navigationPane = new System.Windows.Forms.TabControl();
      this.thumbnailPage = new System.Windows.Forms.TabPage();
      this.thumbnails = new C1.Win.FenleVel.FenleVelThumbnailView();
      this.outlinePage = new System.Windows.Forms.TabPage();
      this.outline = new C1.Win.FenleVel.FenleVelOutlineView();
      this.rightSplitter = new System.Windows.Forms.Splitter();
      this.textSearchPanel = new C1.Win.FenleVel.FenleVelTextSearchPanel();
      this.textStrip = new System.Windows.Forms.ToolStrip();
      this.btnHandTool = new System.Windows.Forms.ToolStripButton();
      this.btnSelectTextTool = new System.Windows.Forms.ToolStripButton();
      this.btnFind = new System.Windows.Forms.ToolStripButton();
      this.zoomStrip = new System.Windows.Forms.ToolStrip();
      this.btnZoomTool = new System.Windows.Forms.ToolStripSplitButton();
      this.itemZoomInTool = new System.Windows.Forms.ToolStripMenuItem();
      this.itemZoomOutTool = new System.Windows.Forms.ToolStripMenuItem();
      this.btnZoomOut = new System.Windows.Forms.ToolStripButton();
      this.txtZoomFactor = new System.Windows.Forms.ToolStripTextBox();
      this.dropZoomFactor = new System.Windows.Forms.ToolStripDropDownButton();
      this.btnZoomIn = new System.Windows.Forms.ToolStripButton();
      this.navigationStrip = new System.Windows.Forms.ToolStrip();
      this.btnGoFirst = new System.Windows.Forms.ToolStripButton();
      this.btnGoPrev = new System.Windows.Forms.ToolStripButton();
      this.lblPage = new System.Windows.Forms.ToolStripLabel();
      this.txtPageNo = new System.Windows.Forms.ToolStripTextBox();
      this.lblOfPages = new System.Windows.Forms.ToolStripLabel();
      this.btnGoNext = new System.Windows.Forms.ToolStripButton();
      this.btnGoLast = new System.Windows.Forms.ToolStripButton();
      this.btnHistoryPrev = new System.Windows.Forms.ToolStripSplitButton();
      this.btnHistoryNext = new System.Windows.Forms.ToolStripSplitButton();
      this.pageStrip = new System.Windows.Forms.ToolStrip();
      this.btnPageSingle = new System.Windows.Forms.ToolStripButton();
      this.btnPageContinuous = new System.Windows.Forms.ToolStripButton();
      this.btnPageFacing = new System.Windows.Forms.ToolStripButton();
      this.btnPageFacingContinuous = new System.Windows.Forms.ToolStripButton();
      this.fileStrip = new System.Windows.Forms.ToolStrip();
      this.btnFileOpen = new System.Windows.Forms.ToolStripSplitButton();
      this.btnFileSave = new System.Windows.Forms.ToolStripButton();
      this.btnPageSetup = new System.Windows.Forms.ToolStripButton();
      this.btnPrint = new System.Windows.Forms.ToolStripButton();
      this.btnReflow = new System.Windows.Forms.ToolStripButton();
      this.statusStrip.SuspendLayout();
      this.navigationPane.SuspendLayout();
      this.thumbnailPage.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_previewPane)).BeginInit();
      this.outlinePage.SuspendLayout();
      this.textStrip.SuspendLayout();
      this.zoomStrip.SuspendLayout();
      this.navigationStrip.SuspendLayout();
      this.pageStrip.SuspendLayout();
      this.fileStrip.SuspendLayout();
      this.BottomToolStripPanel.SuspendLayout();
      this.ContentPanel.SuspendLayout();
      this.TopToolStripPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // statusStrip
      // 
      this.statusStrip.Dock = System.Windows.Forms.DockStyle.None;
      this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.progressBar,
            this.statusText});
      this.statusStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
      this.statusStrip.Location = new System.Drawing.Point(0, 0);
      this.statusStrip.Name = "statusStrip";
      this.statusStrip.Size = new System.Drawing.Size(730, 22);
      this.statusStrip.TabIndex = 0;
      // 
      // progressBar
      // 
      this.progressBar.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
      this.progressBar.Name = "progressBar";
      this.progressBar.Size = new System.Drawing.Size(100, 16);
      // 
      // statusText
      // 
      this.statusText.Alignment = System.Windows.Forms.ToolStripItemAlignment.Left;
      this.statusText.Name = "statusText";
      this.statusText.Size = new System.Drawing.Size(0, 17);
      // 
      // leftSplitter
      // 
      this.leftSplitter.Location = new System.Drawing.Point(173, 0);
      this.leftSplitter.Name = "leftSplitter";
      this.leftSplitter.Size = new System.Drawing.Size(3, 490);
      this.leftSplitter.TabIndex = 0;
      this.leftSplitter.TabStop = false;
      // 
      // navigationPane
      // 
      this.navigationPane.Controls.Add(this.thumbnailPage);
      this.navigationPane.Controls.Add(this.outlinePage);
      this.navigationPane.Dock = System.Windows.Forms.DockStyle.Left;
      this.navigationPane.Location = new System.Drawing.Point(0, 0);
      this.navigationPane.Name = "navigationPane";
      this.navigationPane.SelectedIndex = 0;
      this.navigationPane.Size = new System.Drawing.Size(173, 490);
      this.navigationPane.TabIndex = 0;
      // 
      // thumbnailPage
      // 
      this.thumbnailPage.Controls.Add(this.thumbnails);
      this.thumbnailPage.Location = new System.Drawing.Point(4, 22);
      this.thumbnailPage.Name = "thumbnailPage";
      this.thumbnailPage.Size = new System.Drawing.Size(165, 464);
      this.thumbnailPage.TabIndex = 0;
      // 
      // thumbnails
      // 
      this.thumbnails.Dock = System.Windows.Forms.DockStyle.Fill;
      this.thumbnails.Location = new System.Drawing.Point(0, 0);
      this.thumbnails.Name = "thumbnails";
      this.thumbnails.OwnerDraw = true;
      this.thumbnails.PreviewPane = this.m_previewPane;
      this.thumbnails.Size = new System.Drawing.Size(165, 464);
      this.thumbnails.TabIndex = 0;
      this.thumbnails.ThumbnailNavigation = true;
      this.thumbnails.ThumbnailSize = new System.Drawing.Size(96, 96);
      this.thumbnails.UseImageAsThumbnail = false;
      // 
      // m_previewPane
      // 
      this.m_previewPane.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_previewPane.Document = null;
      this.m_previewPane.IntegrateExternalTools = true;
      this.m_previewPane.Location = new System.Drawing.Point(176, 0);
      this.m_previewPane.Name = "previewPane";
      this.m_previewPane.Size = new System.Drawing.Size(343, 490);
      this.m_previewPane.TabIndex = 0;
      // 
      // outlinePage
      // 
      this.outlinePage.Controls.Add(this.outline);
      this.outlinePage.Location = new System.Drawing.Point(4, 22);
      this.outlinePage.Name = "outlinePage";
      this.outlinePage.Size = new System.Drawing.Size(162, 527);
      this.outlinePage.TabIndex = 1;
      // 
      // outline
      // 
      this.outline.Dock = System.Windows.Forms.DockStyle.Fill;
      this.outline.LineColor = System.Drawing.Color.Empty;
      this.outline.Location = new System.Drawing.Point(0, 0);
      this.outline.Name = "outline";
      this.outline.PreviewPane = this.m_previewPane;
      this.outline.Size = new System.Drawing.Size(162, 527);
      this.outline.TabIndex = 0;
      // 
      // rightSplitter
      // 
      this.rightSplitter.Dock = System.Windows.Forms.DockStyle.Right;
      this.rightSplitter.Location = new System.Drawing.Point(490, 0);
      this.rightSplitter.Name = "rightSplitter";
      this.rightSplitter.Size = new System.Drawing.Size(3, 490);
      this.rightSplitter.TabIndex = 1;
      this.rightSplitter.TabStop = false;
      // 
      // textSearchPanel
      // 
      this.textSearchPanel.DesiredVisible = false;
      this.textSearchPanel.Dock = System.Windows.Forms.DockStyle.Right;
      this.textSearchPanel.Location = new System.Drawing.Point(493, 0);
      this.textSearchPanel.Name = "textSearchPanel";
      this.textSearchPanel.PreviewPane = this.m_previewPane;
      this.textSearchPanel.TabIndex = 0;
      // 
      // btnHandTool
      // 
      this.btnHandTool.Image = ((System.Drawing.Image)(resources.GetObject("btnHandTool.Image")));
      this.btnHandTool.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.btnHandTool.Name = "btnHandTool";
      this.btnHandTool.Size = new System.Drawing.Size(23, 22);
      this.btnHandTool.Tag = "FenleVelActionEnum.HandTool";
      // 
      // btnSelectTextTool
      // 
      this.btnSelectTextTool.Image = ((System.Drawing.Image)(resources.GetObject("btnSelectTextTool.Image")));
      this.btnSelectTextTool.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.btnSelectTextTool.Name = "btnSelectTextTool";
      this.btnSelectTextTool.Size = new System.Drawing.Size(23, 22);
      this.btnSelectTextTool.Tag = "FenleVelActionEnum.SelectTextTool";
      // 
      // btnFind
      // 
      this.btnFind.Image = ((System.Drawing.Image)(resources.GetObject("btnFind.Image")));
      this.btnFind.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.btnFind.Name = "btnFind";
      this.btnFind.Size = new System.Drawing.Size(23, 22);
      this.btnFind.Tag = "FenleVelActionEnum.Find";
      // 
      // btnZoomTool
      // 
      this.btnZoomTool.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.itemZoomInTool,
            this.itemZoomOutTool});
      this.btnZoomTool.Image = ((System.Drawing.Image)(resources.GetObject("btnZoomTool.Image")));
      this.btnZoomTool.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.btnZoomTool.Name = "btnZoomTool";
      this.btnZoomTool.Size = new System.Drawing.Size(32, 22);
      this.btnZoomTool.Tag = "FenleVelActionEnum.ZoomInTool";
      // 
      // itemZoomInTool
      // 
      this.itemZoomInTool.Image = ((System.Drawing.Image)(resources.GetObject("itemZoomInTool.Image")));
      this.itemZoomInTool.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.itemZoomInTool.Name = "itemZoomInTool";
      this.itemZoomInTool.Size = new System.Drawing.Size(144, 22);
      this.itemZoomInTool.Tag = "FenleVelActionEnum.ZoomInTool";
      // 
      // itemZoomOutTool
      // 
      this.itemZoomOutTool.Image = ((System.Drawing.Image)(resources.GetObject("itemZoomOutTool.Image")));
      this.itemZoomOutTool.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.itemZoomOutTool.Name = "itemZoomOutTool";
      this.itemZoomOutTool.Size = new System.Drawing.Size(144, 22);
      this.itemZoomOutTool.Tag = "FenleVelActionEnum.ZoomOutTool";
      // 
      // btnZoomOut
      // 
      this.btnZoomOut.Image = ((System.Drawing.Image)(resources.GetObject("btnZoomOut.Image")));
      this.btnZoomOut.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.btnZoomOut.Name = "btnZoomOut";
      this.btnZoomOut.Size = new System.Drawing.Size(23, 22);
      this.btnZoomOut.Tag = "FenleVelActionEnum.ZoomOut";
      // 
      // txtZoomFactor
      // 
      this.txtZoomFactor.Name = "txtZoomFactor";
      this.txtZoomFactor.Size = new System.Drawing.Size(34, 25);
      this.txtZoomFactor.Tag = "FenleVelActionEnum.ZoomFactor";
      // 
      // dropZoomFactor
      // 
      this.dropZoomFactor.Name = "dropZoomFactor";
      this.dropZoomFactor.Size = new System.Drawing.Size(13, 22);
      this.dropZoomFactor.Tag = "FenleVelActionEnum.ZoomFactor";
      // 
      // btnZoomIn
      // 
      this.btnZoomIn.Image = ((System.Drawing.Image)(resources.GetObject("btnZoomIn.Image")));
      this.btnZoomIn.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.btnZoomIn.Name = "btnZoomIn";
      this.btnZoomIn.Size = new System.Drawing.Size(23, 22);
      this.btnZoomIn.Tag = "FenleVelActionEnum.ZoomIn";
      // 
      // btnGoFirst
      // 
      this.btnGoFirst.Image = ((System.Drawing.Image)(resources.GetObject("btnGoFirst.Image")));
      this.btnGoFirst.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.btnGoFirst.Name = "btnGoFirst";
      this.btnGoFirst.Size = new System.Drawing.Size(23, 22);
      this.btnGoFirst.Tag = "FenleVelActionEnum.GoFirst";
      // 
      // btnGoPrev
      // 
      this.btnGoPrev.Image = ((System.Drawing.Image)(resources.GetObject("btnGoPrev.Image")));
      this.btnGoPrev.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.btnGoPrev.Name = "btnGoPrev";
      this.btnGoPrev.Size = new System.Drawing.Size(23, 22);
      this.btnGoPrev.Tag = "FenleVelActionEnum.GoPrev";
      // 
      // lblPage
      // 
      this.lblPage.Name = "lblPage";
      this.lblPage.Size = new System.Drawing.Size(31, 22);
      this.lblPage.Tag = "FenleVelActionEnum.GoPageLabel";
      // 
      // txtPageNo
      // 
      this.txtPageNo.Name = "txtPageNo";
      this.txtPageNo.Size = new System.Drawing.Size(34, 25);
      this.txtPageNo.Tag = "FenleVelActionEnum.GoPageNumber";
      // 
      // lblOfPages
      // 
      this.lblOfPages.Name = "lblOfPages";
      this.lblOfPages.Size = new System.Drawing.Size(26, 22);
      this.lblOfPages.Tag = "FenleVelActionEnum.GoPageCount";
      // 
      // btnGoNext
      // 
      this.btnGoNext.Image = ((System.Drawing.Image)(resources.GetObject("btnGoNext.Image")));
      this.btnGoNext.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.btnGoNext.Name = "btnGoNext";
      this.btnGoNext.Size = new System.Drawing.Size(23, 22);
      this.btnGoNext.Tag = "FenleVelActionEnum.GoNext";
      // 
      // btnGoLast
      // 
      this.btnGoLast.Image = ((System.Drawing.Image)(resources.GetObject("btnGoLast.Image")));
      this.btnGoLast.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.btnGoLast.Name = "btnGoLast";
      this.btnGoLast.Size = new System.Drawing.Size(23, 22);
      this.btnGoLast.Tag = "FenleVelActionEnum.GoLast";
      // 
      // btnHistoryPrev
      // 
      this.btnHistoryPrev.Image = ((System.Drawing.Image)(resources.GetObject("btnHistoryPrev.Image")));
      this.btnHistoryPrev.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.btnHistoryPrev.Name = "btnHistoryPrev";
      this.btnHistoryPrev.Size = new System.Drawing.Size(32, 22);
      this.btnHistoryPrev.Tag = "FenleVelActionEnum.HistoryPrev";
      // 
      // btnHistoryNext
      // 
      this.btnHistoryNext.Image = ((System.Drawing.Image)(resources.GetObject("btnHistoryNext.Image")));
      this.btnHistoryNext.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.btnHistoryNext.Name = "btnHistoryNext";
      this.btnHistoryNext.Size = new System.Drawing.Size(32, 22);
      this.btnHistoryNext.Tag = "FenleVelActionEnum.HistoryNext";
      // 
      // btnPageSingle
      // 
      this.btnPageSingle.Image = ((System.Drawing.Image)(resources.GetObject("btnPageSingle.Image")));
      this.btnPageSingle.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.btnPageSingle.Name = "btnPageSingle";
      this.btnPageSingle.Size = new System.Drawing.Size(23, 22);
      this.btnPageSingle.Tag = "FenleVelActionEnum.PageSingle";
      // 
      // btnPageContinuous
      // 
      this.btnPageContinuous.Image = ((System.Drawing.Image)(resources.GetObject("btnPageContinuous.Image")));
      this.btnPageContinuous.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.btnPageContinuous.Name = "btnPageContinuous";
      this.btnPageContinuous.Size = new System.Drawing.Size(23, 22);
      this.btnPageContinuous.Tag = "FenleVelActionEnum.PageContinuous";
      // 
      // btnPageFacing
      // 
      this.btnPageFacing.Image = ((System.Drawing.Image)(resources.GetObject("btnPageFacing.Image")));
      this.btnPageFacing.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.btnPageFacing.Name = "btnPageFacing";
      this.btnPageFacing.Size = new System.Drawing.Size(23, 22);
      this.btnPageFacing.Tag = "FenleVelActionEnum.PageFacing";
      // 
      // btnPageFacingContinuous
      // 
      this.btnPageFacingContinuous.Image = ((System.Drawing.Image)(resources.GetObject("btnPageFacingContinuous.Image")));
      this.btnPageFacingContinuous.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.btnPageFacingContinuous.Name = "btnPageFacingContinuous";
      this.btnPageFacingContinuous.Size = new System.Drawing.Size(23, 22);
      this.btnPageFacingContinuous.Tag = "FenleVelActionEnum.PageFacingContinuous";
      // 
      // btnFileOpen
      // 
      this.btnFileOpen.Image = ((System.Drawing.Image)(resources.GetObject("btnFileOpen.Image")));
      this.btnFileOpen.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.btnFileOpen.Name = "btnFileOpen";
      this.btnFileOpen.Size = new System.Drawing.Size(32, 22);
      this.btnFileOpen.Tag = "FenleVelActionEnum.FileOpen";
      // 
      // btnFileSave
      // 
      this.btnFileSave.Image = ((System.Drawing.Image)(resources.GetObject("btnFileSave.Image")));
      this.btnFileSave.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.btnFileSave.Name = "btnFileSave";
      this.btnFileSave.Size = new System.Drawing.Size(23, 22);
      this.btnFileSave.Tag = "FenleVelActionEnum.FileSave";
      // 
      // btnPageSetup
      // 
      this.btnPageSetup.Image = ((System.Drawing.Image)(resources.GetObject("btnPageSetup.Image")));
      this.btnPageSetup.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.btnPageSetup.Name = "btnPageSetup";
      this.btnPageSetup.Size = new System.Drawing.Size(23, 22);
      this.btnPageSetup.Tag = "FenleVelActionEnum.PageSetup";
      // 
      // btnPrint
      // 
      this.btnPrint.Image = ((System.Drawing.Image)(resources.GetObject("btnPrint.Image")));
      this.btnPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.btnPrint.Name = "btnPrint";
      this.btnPrint.Size = new System.Drawing.Size(23, 22);
      this.btnPrint.Tag = "FenleVelActionEnum.Print";
      // 
      // btnReflow
      // 
      this.btnReflow.Image = ((System.Drawing.Image)(resources.GetObject("btnReflow.Image")));
      this.btnReflow.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.btnReflow.Name = "btnReflow";
      this.btnReflow.Size = new System.Drawing.Size(23, 22);
      this.btnReflow.Tag = "FenleVelActionEnum.Reflow";
      // 
      // pageStrip
      // 
      this.pageStrip.Dock = System.Windows.Forms.DockStyle.None;
      this.pageStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnPageSingle,
            this.btnPageContinuous,
            this.btnPageFacing,
            this.btnPageFacingContinuous});
      this.pageStrip.Name = "pageStrip";
      this.pageStrip.TabIndex = 1;
      // 
      // fileStrip
      // 
      this.fileStrip.Dock = System.Windows.Forms.DockStyle.None;
      this.fileStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnFileOpen,
            this.btnFileSave,
            this.btnPageSetup,
            this.btnPrint,
            this.btnReflow});
      this.fileStrip.Name = "fileStrip";
      this.fileStrip.TabIndex = 0;
      // 
      // navigationStrip
      // 
      this.navigationStrip.Dock = System.Windows.Forms.DockStyle.None;
      this.navigationStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnGoFirst,
            this.btnGoPrev,
            this.lblPage,
            this.txtPageNo,
            this.lblOfPages,
            this.btnGoNext,
            this.btnGoLast,
            this.btnHistoryPrev,
            this.btnHistoryNext});
      this.navigationStrip.Name = "navigationStrip";
      this.navigationStrip.TabIndex = 2;
      // 
      // zoomStrip
      // 
      this.zoomStrip.Dock = System.Windows.Forms.DockStyle.None;
      this.zoomStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnZoomTool,
            this.btnZoomOut,
            this.txtZoomFactor,
            this.dropZoomFactor,
            this.btnZoomIn});
      this.zoomStrip.Name = "zoomStrip";
      this.zoomStrip.TabIndex = 3;
      // 
      // textStrip
      // 
      this.textStrip.Dock = System.Windows.Forms.DockStyle.None;
      this.textStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnHandTool,
            this.btnSelectTextTool,
            this.btnFind});
      this.textStrip.Name = "textStrip";
      this.textStrip.TabIndex = 4;
      // 
      // BottomToolStripPanel
      // 
      this.BottomToolStripPanel.Controls.Add(this.statusStrip);
      this.BottomToolStripPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.BottomToolStripPanel.Location = new System.Drawing.Point(0, 515);
      this.BottomToolStripPanel.Name = "";
      this.BottomToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
      this.BottomToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
      this.BottomToolStripPanel.Size = new System.Drawing.Size(730, 22);
      // 
      // ContentPanel
      // 
      this.ContentPanel.Controls.Add(this.m_previewPane);
      this.ContentPanel.Controls.Add(this.leftSplitter);
      this.ContentPanel.Controls.Add(this.navigationPane);
      this.ContentPanel.Controls.Add(this.rightSplitter);
      this.ContentPanel.Controls.Add(this.textSearchPanel);
      this.ContentPanel.Size = new System.Drawing.Size(730, 490);
      // 
      // LeftToolStripPanel
      // 
      this.LeftToolStripPanel.Dock = System.Windows.Forms.DockStyle.Left;
      this.LeftToolStripPanel.Location = new System.Drawing.Point(0, 25);
      this.LeftToolStripPanel.Name = "";
      this.LeftToolStripPanel.Orientation = System.Windows.Forms.Orientation.Vertical;
      this.LeftToolStripPanel.RowMargin = new System.Windows.Forms.Padding(0, 3, 0, 0);
      this.LeftToolStripPanel.Size = new System.Drawing.Size(0, 490);
      // 
      // RightToolStripPanel
      // 
      this.RightToolStripPanel.Dock = System.Windows.Forms.DockStyle.Right;
      this.RightToolStripPanel.Location = new System.Drawing.Point(712, 25);
      this.RightToolStripPanel.Name = "";
      this.RightToolStripPanel.Orientation = System.Windows.Forms.Orientation.Vertical;
      this.RightToolStripPanel.RowMargin = new System.Windows.Forms.Padding(0, 3, 0, 0);
      this.RightToolStripPanel.Size = new System.Drawing.Size(0, 490);
      // 
      // TopToolStripPanel
      // 
      this.TopToolStripPanel.Controls.Add(this.pageStrip);
      this.TopToolStripPanel.Controls.Add(this.fileStrip);
      this.TopToolStripPanel.Controls.Add(this.navigationStrip);
      this.TopToolStripPanel.Controls.Add(this.textStrip);
      this.TopToolStripPanel.Controls.Add(this.zoomStrip);
      this.TopToolStripPanel.Dock = System.Windows.Forms.DockStyle.Top;
      this.TopToolStripPanel.Location = new System.Drawing.Point(0, 0);
      this.TopToolStripPanel.Name = "";
      this.TopToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
      this.TopToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
      this.TopToolStripPanel.Size = new System.Drawing.Size(730, 25);
      ((System.ComponentModel.ISupportInitialize)(this.m_previewPane)).EndInit();
      this.fileStrip.ResumeLayout(false);
      this.fileStrip.PerformLayout();
      this.statusStrip.ResumeLayout(false);
      this.statusStrip.PerformLayout();
      this.navigationPane.ResumeLayout(false);
      this.thumbnailPage.ResumeLayout(false);
      this.outlinePage.ResumeLayout(false);
      this.textStrip.ResumeLayout(false);
      this.textStrip.PerformLayout();
      this.zoomStrip.ResumeLayout(false);
      this.zoomStrip.PerformLayout();
      this.navigationStrip.ResumeLayout(false);
      this.navigationStrip.PerformLayout();
      this.pageStrip.ResumeLayout(false);
      this.pageStrip.PerformLayout();
      this.BottomToolStripPanel.ResumeLayout(false);
      this.BottomToolStripPanel.PerformLayout();
      this.ContentPanel.ResumeLayout(false);
      this.TopToolStripPanel.ResumeLayout(false);
      this.TopToolStripPanel.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion

    #region ToolBars
    protected bool ShouldSerializeToolBars()
      {
      // Designer convention for ToolBars: true when any strip or item differs from the snapshots
      // taken in Init, and false while _toolBars does not exist.
      return _toolBars != null && _toolBars.ShouldSerialize();
      }

    protected void ResetToolBars()
      {
      // Without toolbars there is no snapshot to restore, so Reset does nothing.
      if (_toolBars == null)
        return;

      _toolBars.Reset();
      }

    /// <summary>
    /// <para>Gets the toolbars of the control.</para>
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [Browsable(true)]
    public PreviewToolBars ToolBars
      {
      // Serialized as Content, so the designer writes only the nested toolbar and item properties
      // that their ShouldSerialize methods report as changed.
      get { return _toolBars; }
      }
    #endregion

    #region C1PrintPreviewControl.ObjectState
    /// <summary>
    /// Snapshot of an object's public instance properties, taken in the constructor; IsEqual tells
    /// whether the live values still match, and Reset writes the snapshot back. Create picks a
    /// subclass per tool strip type whose StoreProperty override limits which properties are
    /// captured.
    /// </summary>
    internal class ObjectState
    {
    /// <summary>
    /// One captured property: Info identifies it, Value holds what it returned at snapshot time,
    /// and Owner supplies the object to re-read. Subclasses decide how equality and restoring work.
    /// </summary>
    private abstract class PropValueBase
      {
      public PropertyInfo Info;
      public object Value;
      public ObjectState Owner;

      /// <summary>
      /// Fields are assigned before Init runs because subclass Init overrides read Value.
      /// </summary>
      public PropValueBase(ObjectState owner, PropertyInfo info, object value)
        {
        Owner = owner;
        Info = info;
        Value = value;
        Init();
        return;
        }

      /// <summary>
      /// Hook for subclasses that derive more state from Value, such as a nested snapshot or a
      /// copied item list.
      /// </summary>
      protected virtual void Init()
        {
        return;
        }

      /// <summary>
      /// Decides whether and how a property is captured, returning null to skip it. Write-only,
      /// indexed and non-browsable properties are skipped, as are read-only ones not marked
      /// Content. Read-write properties are captured by value, Images with their own comparison;
      /// read-only ones become a copied item list when the value is enumerable, otherwise a nested
      /// snapshot.
      /// </summary>
      public static PropValueBase Create(PropertyInfo propertyInfo, ObjectState owner)
        {
        if (!propertyInfo.CanRead)
          return null;

        ParameterInfo[] args = propertyInfo.GetIndexParameters();
        if ((args != null) && (args.Length > 0))
          return null;
        
        // Defaults used when the property has no matching attribute: browsable, with Visible
        // serialization.
        bool browsable = true;
        DesignerSerializationVisibility designerSerializationVisibility = DesignerSerializationVisibility.Visible;

        // Inherited attributes are included; if an attribute type occurs more than once the last
        // one seen wins.
        foreach (Attribute attr in propertyInfo.GetCustomAttributes(true))
          {
          if (attr is DesignerSerializationVisibilityAttribute)
            {
            designerSerializationVisibility = ((DesignerSerializationVisibilityAttribute)attr).Visibility;
            }

          if (attr is BrowsableAttribute)
            {
            browsable = ((BrowsableAttribute)attr).Browsable;
            }

          }
        if (!browsable)
          {
          return null;
          }

        // A read-only property survives only when marked Content, since only its inner state can
        // be compared and restored.
        if (!propertyInfo.CanWrite && designerSerializationVisibility != DesignerSerializationVisibility.Content)
          return null;

        // The value is read now, at snapshot time; a getter that throws here makes the whole
        // ObjectState construction fail.
        object val = propertyInfo.GetValue(owner.Obj, null);
        // CanRead already holds here; a read-write property is restored by assignment, so no inner
        // state is captured.
        if (propertyInfo.CanRead && propertyInfo.CanWrite)
          {
          // Images are compared through GraphicsUtils instead of Equals, which for Image compares
          // references.
          if (val is Image)
            return new ImagePropValue(owner, propertyInfo, val);

          return new SimplePropValue(owner, propertyInfo, val);
          }
        
        // Checked before Content, so a read-only collection is tracked as an item list even when
        // it is also marked Content.
        if (val is System.Collections.IEnumerable)
          {
          return new EnumerablePropValue(owner, propertyInfo, val);
          }
        if (designerSerializationVisibility == DesignerSerializationVisibility.Content)
          {
          return new ContentPropValue(owner, propertyInfo, val);
          }

        return null;
        }

      public static bool IsObjectsEqual(object o1, object o2)
        {
        // Null-aware equality: two nulls are equal, exactly one null is not, otherwise
        // o1.Equals(o2) decides, so types without an Equals override compare by reference.
        if (o1 != null && o2 == null)
          return false;
        if (o1 == null && o2 != null)
          return false;
        if (o1 == null)
          return true;

        return o1.Equals(o2);
        }

      public object OwnerObj
        {
        get { return Owner.Obj; }
        }

      /// <summary>
      /// IsEqual compares live state with the snapshot; Reset writes the snapshot back, with the
      /// designer host used where components must be destroyed.
      /// </summary>
      public abstract bool IsEqual();
      public abstract void Reset(IDesignerHost designerHost);
      }

    /// <summary>
    /// Read-write property captured by value. Reset assigns Value back through the setter; for a
    /// reference type the same stored reference is compared, so changes made inside that object are
    /// not seen.
    /// </summary>
    private class SimplePropValue : PropValueBase
      {
      public SimplePropValue(ObjectState owner, PropertyInfo info, object value) : base(owner, info, value)
        {
        }

      public override bool IsEqual()
        {
        object val = Info.GetValue(OwnerObj, null);
        bool ret = IsObjectsEqual(val, Value);

        return ret;
        }

      public override void Reset(IDesignerHost designerHost)
        {
        Info.SetValue(OwnerObj, Value, null);
        }

      }

    /// <summary>
    /// Read-only Content property captured as a nested ObjectState of its value, so equality and
    /// reset recurse into that object's properties.
    /// </summary>
    private class ContentPropValue : PropValueBase
      {
      public ObjectState Properties;

      public ContentPropValue(ObjectState owner, PropertyInfo info, object value) : base(owner, info, value)
        {
        }

      protected override void Init()
        {
        // Uses the plain constructor rather than Create, so the nested snapshot applies no
        // type-specific StoreProperty filter.
        Properties = new ObjectState(Value);
        return;
        }

      public override bool IsEqual()
        {
        return Properties.IsEqual();
        }

      public override void Reset(IDesignerHost designerHost)
        {
        Properties.Reset(designerHost);
        }

      }

    /// <summary>
    /// Read-only collection captured as a copy of its elements; Value keeps the collection object
    /// itself, which is re-enumerated live on each check.
    /// </summary>
    private class EnumerablePropValue : PropValueBase
      {
      public ArrayList Items;

      public EnumerablePropValue(ObjectState owner, PropertyInfo info, object value) : base(owner, info, value)
        {
        }

      protected override void Init()
        {
        // Shallow copy: the elements are the same references, so only membership and order are
        // tracked, not their contents.
        Items = new ArrayList();
        foreach (Object item in (System.Collections.IEnumerable)Value)
          {
          Items.Add( item );
          }
        return;
        }

      public override bool IsEqual()
        {
        // Counts first, then compares elements in order. Example: snapshot [A, B] against a live
        // [B, A] passes the count check (2 = 2) but fails at index 0, so the property counts as
        // changed.
        int i = 0;

        foreach (Object o in (System.Collections.IEnumerable)Value)
          {
          i++;
          }

        if (i != Items.Count)
          return false;

        i = 0;
        foreach (Object o in (System.Collections.IEnumerable)Value)
          {
          // != on object is reference inequality; an element replaced by an equal but distinct
          // object counts as a change.
          if (o != Items[i])
            return false;

          i++;
          }

        return true;
        }

      public override void Reset(IDesignerHost designerHost)
        {
        // Only collections implementing IList can be restored; other enumerables are left as they
        // are.
        IList list = Value as IList;
        if (list == null)
          return;

        // Elements to drop are gathered first and removed in a second loop, so the list is not
        // changed during its own enumeration.
        ArrayList raw2 = new ArrayList();

        foreach (Object o in list)
          {
          if (!Items.Contains(o))
            {
            raw2.Add(o);
            }
          }

        // Each element added since the snapshot is removed and, when it is a component and a
        // designer host is present, destroyed. Example: snapshot [A, B] and live [A, C, B]
        // destroys C.
        foreach (Object o in raw2)
          {
          list.Remove(o);
          IComponent comp = o as IComponent;
          if (designerHost != null && comp != null)
            {
            designerHost.DestroyComponent(comp);
            }
          }

        // The list is then rebuilt from the snapshot, restoring removed elements and the original
        // order; in the example it ends as [A, B].
        list.Clear();

        for (int i = 0; i < Items.Count; i++)
          {
          list.Add(Items[i]);         
          }

        }

      }

    /// <summary>
    /// Read-write Image property; Reset assigns the stored image back, and equality is delegated to
    /// GraphicsUtils.
    /// </summary>
    private class ImagePropValue : PropValueBase
      {

      public ImagePropValue(ObjectState owner, PropertyInfo info, object value) : base(owner, info, value)
        {
        }

      public override bool IsEqual()
        {
        object curVal = Info.GetValue(OwnerObj, null);
        // Null cases are settled here: both null match, exactly one null does not.
        if (curVal == null && Value == null)
          return true;
        if (curVal == null && Value != null)
          return false;
        if (curVal != null && Value == null)
          return false;

        // For a tool strip item the stored image is compared with the item itself; for any other
        // owner the current and stored images are compared directly.
        ToolStripItem item = OwnerObj as ToolStripItem;
        if (item == null)
          return C1.FenleVel.GraphicsUtils.IsImagesContentEqual((Image)curVal, (Image)Value, true );
        return C1.FenleVel.GraphicsUtils.IsImageEqualToolStripItemImage((Image)Value, item );
        }

      public override void Reset(IDesignerHost designerHost)
        {
        Info.SetValue(OwnerObj, Value, null);
        }

      }

    /// <summary>
    /// Entries accepted by PropValueBase.Create, in the order GetProperties returned the
    /// properties.
    /// </summary>
    private ArrayList _propValues;
    /// <summary>
    /// The object whose properties are read, compared and written back.
    /// </summary>
    private Object _obj;

    public ObjectState(Object obj)
      {
      _obj = obj;
      _propValues = new ArrayList();
      // The snapshot is taken here through the virtual Init, so it reflects the object at
      // construction time.
      Init();
      return;
      }

    /// <summary>
    /// Filter hook called from Init, which the base constructor runs; overrides therefore execute
    /// before any derived constructor body and must rely only on propName. The base keeps every
    /// property.
    /// </summary>
    protected internal virtual bool StoreProperty(string propName)
      {
      return true;
      }

    protected virtual void Init()
      {
      // Only public instance properties are considered; each is filtered by name first, then
      // classified by PropValueBase.Create.
      PropertyInfo[] infos = _obj.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);
      PropValueBase val;
      foreach (PropertyInfo info in infos)
        {
        if (!StoreProperty(info.Name))
          continue;

        val = PropValueBase.Create(info, this);
        if (val != null)
          {
          _propValues.Add(val);
          }
        }
      return;
      }

    public Object Obj
      {
      get { return _obj; }
      }

    public ArrayList PropValues
      {
      get { return _propValues; }
      }

    protected bool IsPropValuesEqual()
      {
      // Stops at the first captured property that no longer matches.
      foreach (PropValueBase val in _propValues)
        {
        if (!val.IsEqual())
          return false;
        }

      return true;
      }

    protected void ResetPropValues(IDesignerHost designerHost)
      {
      // Restores every captured property in capture order with the same designer host.
      foreach (PropValueBase val in _propValues)
        {
        val.Reset(designerHost);
        }

      return;
      }

    /// <summary>
    /// Virtual so a subclass can add comparisons; the base only compares the captured properties.
    /// </summary>
    public virtual bool IsEqual()
      {
      return IsPropValuesEqual();
      }

    public void Reset(IDesignerHost designerHost)
      {
      ResetPropValues(designerHost);
      }

    /// <summary>
    /// Compares one captured property; a name that was not captured returns false, the same answer
    /// as a real difference.
    /// </summary>
    public bool IsPropertyEqual(string propName)
      {
      foreach (PropValueBase val in _propValues)
        {
        if (val.Info.Name == propName)
          return val.IsEqual();
        }

      return false;
      }

    public void ResetProperty(IDesignerHost designerHost, string propName)
      {
      // Resets only the first captured property with that name and does nothing when none matches.
      foreach (PropValueBase val in _propValues)
        {
        if (val.Info.Name == propName)
          {
          val.Reset(designerHost);
          return;
          }
        }

      return;
      }

    public static ObjectState Create(Object obj)
      {
      // Picks the snapshot type by runtime type; the specific tool strip types are tested before
      // the generic ToolStripItem case, so each item gets its own filter, and any other object
      // gets an unfiltered ObjectState. Example: btnZoomTool is a ToolStripSplitButton and gets
      // ToolStripSplitButtonState, which skips DropDownItems.
      if (obj is ToolStrip)
        return new ToolStripState(obj);

      if (obj is ToolStripMenuItem)
        return new ToolStripMenuItemState(obj);
      if (obj is ToolStripLabel)
        return new ToolStripLabelState(obj);
      if (obj is ToolStripTextBox)
        return new ToolStripTextBoxState(obj);

      if (obj is ToolStripDropDownButton)
        return new ToolStripDropDownButtonState(obj);
      if (obj is ToolStripSplitButton)
        return new ToolStripSplitButtonState(obj);
      if (obj is ToolStripButton)
        return new ToolStripButtonState(obj);

      if (obj is ToolStripItem)
        return new ToolStripItemState(obj);

      return new ObjectState(obj);
      }
    }
    #endregion

    #region C1PrintPreviewControl.ToolStripState
    /// <summary>
    /// Snapshot of a whole tool strip; Items is the only property considered, so the strip's own
    /// layout, location and visibility are never compared or restored.
    /// </summary>
    internal class ToolStripState : ObjectState
      {
      public ToolStripState(Object obj)
        : base(obj)
        {
        }

      protected internal override bool StoreProperty(string propName)
        {
        return propName == "Items";
        }

      }
    #endregion

    #region C1PrintPreviewControl.ToolStripItemState
    /// <summary>
    /// Base snapshot for tool strip items. Enabled, CheckState, Size, Margin and Tag are never
    /// captured, so changes to them never mark an item as modified and Reset leaves them alone; Tag
    /// keeps the action name ToolStripItemInfo reads.
    /// </summary>
    internal class ToolStripItemState : ObjectState
      {
      public ToolStripItemState(Object obj)
        : base(obj)
        {
        }

      protected internal override bool StoreProperty(string propName)
        {
        return base.StoreProperty(propName) && propName != "Enabled" && propName != "CheckState" && 
          propName != "Size" && propName != "Margin" && propName != "Tag";
        }

      }
    #endregion

    #region C1PrintPreviewControl.ToolStripMenuItemState
    /// <summary>
    /// Menu items also skip DropDownItems, so only the item's own properties are tracked.
    /// </summary>
    internal class ToolStripMenuItemState : ToolStripItemState
      {
      public ToolStripMenuItemState(Object obj)
        : base(obj)
        {
        }

      protected internal override bool StoreProperty(string propName)
        {
        return base.StoreProperty(propName)  && propName != "DropDownItems";
        }

      }
    #endregion

    #region C1PrintPreviewControl.ToolStripButtonState
    /// <summary>
    /// Buttons also skip CheckState and Checked, so toggling a button never counts as a change.
    /// </summary>
    internal class ToolStripButtonState : ToolStripItemState
      {
      public ToolStripButtonState(Object obj)
        : base(obj)
        {
        }

      protected internal override bool StoreProperty(string propName)
        {
        return base.StoreProperty(propName) && propName != "CheckState" && propName != "Checked";
        }

      }
    #endregion

    #region C1PrintPreviewControl.ToolStripSplitButtonState
    /// <summary>
    /// Split buttons skip DropDownItems; PreviewToolBar tracks their drop-down items as separate
    /// entries instead.
    /// </summary>
    internal class ToolStripSplitButtonState : ToolStripItemState
      {
      public ToolStripSplitButtonState(Object obj)
        : base(obj)
        {
        }

      protected internal override bool StoreProperty(string propName)
        {
        return base.StoreProperty(propName) && propName != "DropDownItems";
        }

      }
    #endregion

    #region C1PrintPreviewControl.ToolStripDropDownButtonState
    /// <summary>
    /// Drop-down buttons skip DropDownItems, and unlike split buttons their drop-down entries are
    /// not added to the toolbar's item list.
    /// </summary>
    internal class ToolStripDropDownButtonState : ToolStripItemState
      {
      public ToolStripDropDownButtonState(Object obj)
        : base(obj)
        {
        }

      protected internal override bool StoreProperty(string propName)
        {
        return base.StoreProperty(propName) && propName != "DropDownItems";
        }

      }
    #endregion

    #region C1PrintPreviewControl.ToolStripLabelState
    /// <summary>
    /// Labels use the base item filter with nothing added.
    /// </summary>
    internal class ToolStripLabelState : ToolStripItemState
      {
      public ToolStripLabelState(Object obj)
        : base(obj)
        {
        }

      }
    #endregion

    #region C1PrintPreviewControl.ToolStripTextBoxState
    /// <summary>
    /// Text boxes also skip Text and Lines, so typed content such as a page number or zoom factor
    /// never counts as a change.
    /// </summary>
    internal class ToolStripTextBoxState : ToolStripItemState
      {
      public ToolStripTextBoxState(Object obj)
        : base(obj)
        {
        }

      protected internal override bool StoreProperty(string propName)
        {
        return base.StoreProperty(propName) && propName != "Text" && propName != "Lines";
        }

      }
    #endregion

    #region C1PrintPreviewControl.PreviewToolBars
    /// <summary>
    /// <para>Represents the toolbars (ToolStrip's) of the control.</para>
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class PreviewToolBars
    {
      /// <summary>
      /// Must be assigned before the toolbars are created, because each PreviewToolBar constructor
      /// reaches the control's item fields through this owner.
      /// </summary>
      private C1PrintPreviewControl _owner;
      private FileToolBar _file;
      private PageToolBar _page;
      private NavigationToolBar _navigation;
      private ZoomToolBar _zoom;
      private TextToolBar _text;
      
      /// <summary>
      /// Wraps each strip in its toolbar type; InitializeComponent must have filled the strips
      /// first, as each toolbar snapshots the items present at this point.
      /// </summary>
      internal PreviewToolBars(C1PrintPreviewControl owner)
      {
        _owner = owner;
        _file = new FileToolBar(this, _owner.fileStrip);
        _page = new PageToolBar(this, _owner.pageStrip);
        _navigation = new NavigationToolBar(this, _owner.navigationStrip);
        _zoom = new ZoomToolBar(this, _owner.zoomStrip);
        _text = new TextToolBar(this, _owner.textStrip);
      }

      internal bool ShouldSerialize()
      {
        // True when any of the five toolbars differs from its snapshot; the control's
        // ShouldSerializeToolBars relies on this.
        return ( ShouldSerializeFile() || ShouldSerializePage() || ShouldSerializeNavigation() ||
          ShouldSerializeZoom() || ShouldSerializeText() );
      }
   
      internal void Reset()
      {
        // Resets every toolbar, each restoring its strip before its items.
        ResetFile();
        ResetPage();
        ResetNavigation();
        ResetZoom();
        ResetText();
      }

      /// <summary>
      /// These protected ShouldSerializeX/ResetX pairs follow the designer naming convention for
      /// the File, Page, Navigation, Zoom and Text properties and delegate to each toolbar.
      /// </summary>
      protected bool ShouldSerializeFile()
      {
        return _file.ShouldSerialize();
      }

      protected void ResetFile()
      {
        _file.Reset();
      }

      protected bool ShouldSerializePage()
      {
        return _page.ShouldSerialize();
      }

      protected void ResetPage()
      {
        _page.Reset();
      }

      protected bool ShouldSerializeNavigation()
      {
        return _navigation.ShouldSerialize();
      }

      protected void ResetNavigation()
      {
        _navigation.Reset();
      }

      protected bool ShouldSerializeZoom()
      {
        return _zoom.ShouldSerialize();
      }

      protected void ResetZoom()
      {
        _zoom.Reset();
      }

      protected bool ShouldSerializeText()
      {
        return _text.ShouldSerialize();
      }

      protected void ResetText()
      {
        _text.Reset();
      }

      internal IDesignerHost DesignerHost
      {
        get
          {
          // Host of the owning control; null when the control is not sited.
          if (_owner != null)
              return _owner.DesignerHost;
            return null;
          }
      }

      /// <summary>
      /// <para>Gets the <see cref="C1PrintPreviewControl"/> control owning this object.</para>
      /// </summary>
      [Browsable(false)]
      public C1PrintPreviewControl Owner
      {
        get { return _owner ; }
      }

      /// <summary>
      /// <para>Gets the file toolbar.</para>
      /// </summary>
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
      [Browsable(true)]
      public FileToolBar File
        {
        get { return _file; }
        }

      /// <summary>
      /// <para>Gets the page toolbar.</para>
      /// </summary>
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
      [Browsable(true)]
      public PageToolBar Page
        {
        get { return _page; }
        }

      /// <summary>
      /// <para>Gets the navigation toolbar.</para>
      /// </summary>
      [Browsable(true)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
      public NavigationToolBar Navigation
        {
        get { return _navigation; }
        }

      /// <summary>
      /// <para>Gets the zoom toolbar.</para>
      /// </summary>
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
      [Browsable(true)]
      public ZoomToolBar Zoom
        {
        get { return _zoom; }
        }

      /// <summary>
      /// <para>Gets the text toolbar.</para>
      /// </summary>
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
      [Browsable(true)]
      public TextToolBar Text
        {
        get { return _text; }
        }

    }
    #endregion



    #region C1PrintPreviewControl.PreviewToolBar
    /// <summary>
    /// <para>Represents a base class for the toolbars in the control.</para>
    /// </summary>
    [TypeConverter(typeof(C1PrintPreviewControl.PreviewToolBar.TypeConverter))]
    public abstract class PreviewToolBar
    {
      /// <summary>
      /// Collection that owns this toolbar; PreviewControl and DesignerHost are reached through it.
      /// </summary>
      private PreviewToolBars _owner;
      private ToolStrip _toolStrip;
      /// <summary>
      /// Snapshot of the strip itself, limited to Items by ToolStripState.
      /// </summary>
      private ObjectState _toolStripState;
      /// <summary>
      /// One entry per tracked item, in strip order, with a split button's drop-down items right
      /// after the button.
      /// </summary>
      private ToolStripItemInfoCollection _toolStripItems;
      
      /// <summary>
      /// <para>Gets flag indicating specific tool in the preview.</para>
      /// </summary>
      public abstract FenleVelActionFlags PreviewAction { get; }

      /// <summary>
      /// Snapshots the strip, then records each item with its own snapshot and the name of the
      /// toolbar property returning it. Example for the zoom strip: btnZoomTool, itemZoomInTool,
      /// itemZoomOutTool, btnZoomOut, txtZoomFactor, dropZoomFactor, btnZoomIn, seven entries in
      /// that order.
      /// </summary>
      internal PreviewToolBar( PreviewToolBars owner, ToolStrip toolStrip )
        {
        // Set before the item loop because the name lookup calls property getters that reach the
        // control through this owner.
        _owner = owner;
        _toolStrip = toolStrip;
        _toolStripState = ObjectState.Create(_toolStrip);
        _toolStripItems = new ToolStripItemInfoCollection();

        foreach (ToolStripItem item in _toolStrip.Items)
          {
          _toolStripItems.Add( new ToolStripItemInfo( this, item, GetToolStripItemPropertyName(item) ) );

          // Only split buttons have their drop-down items added; items under a
          // ToolStripDropDownButton are not tracked.
          ToolStripSplitButton splBtn = item as ToolStripSplitButton;
          if (splBtn != null)
            {
            foreach (ToolStripItem btn in splBtn.DropDownItems)
              {
              _toolStripItems.Add( new ToolStripItemInfo( this, btn, GetToolStripItemPropertyName(btn) ) );
              }
            }

          }
        }

      protected internal bool ShouldSerialize()
        {
        // A change is reported if the strip snapshot differs or any single item differs, stopping
        // at the first difference.
        if (ShouldSerializeToolStrip())
          {
          return true;
          }
        foreach (ToolStripItemInfo itemInfo in _toolStripItems)
          {
          if (!itemInfo.State.IsEqual())
            return true;
          }
        return false;
        }

      protected internal void Reset()
        {
        // Strip first, then every item, each given the designer host so components added since the
        // snapshot can be destroyed.
        ResetToolStrip();
        foreach (ToolStripItemInfo itemInfo in _toolStripItems)
          {
          itemInfo.State.Reset(this.DesignerHost);
          }
        }

      /// <summary>
      /// Virtual so a toolbar type can change how its strip is compared or restored.
      /// </summary>
      protected virtual bool ShouldSerializeToolStrip()
        {
        return !_toolStripState.IsEqual();
        }

      protected virtual void ResetToolStrip()
        {
        _toolStripState.Reset(DesignerHost);
        }

      /// <summary>
      /// Finds the public property of this toolbar type that returns exactly this item, e.g.
      /// btnPrint on the file strip resolves to "Print". That name becomes the property-grid entry
      /// and matches a ShouldSerializeX method. Every getter is called, including Visible, which
      /// reads AvailablePreviewActions, and an item with no matching property throws, so a new
      /// strip item needs a matching property on its toolbar class.
      /// </summary>
      protected virtual string GetToolStripItemPropertyName(ToolStripItem toolStripItem)
        {
        PropertyInfo[] propertyInfos = GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);
        foreach (PropertyInfo info in propertyInfos)
          {
          if (!info.CanRead)
            continue;

          ParameterInfo[] args = info.GetIndexParameters();
          if ((args != null) && (args.Length > 0))
            continue;

          // Compared by reference after casting to object, so two distinct items with equal
          // contents never match.
          if (info.GetValue(this, null) == (object)toolStripItem)
            return info.Name;
          }

        throw new WinPreviewException(Strings.PrintPreviewControl.UnknownToolStripItem);
        }

      internal IDesignerHost DesignerHost
        {
        get
          {
          // Null when there is no owning collection or the control is not sited.
          if (Owner != null)
            return Owner.DesignerHost;
          return null;
          }
        }

      internal ToolStripItemInfoCollection ToolStripItems
        {
        get { return _toolStripItems; }
        }

      /// <summary>
      /// <para>Gets <see cref="PreviewToolBars"/> object owning this object.</para>
      /// </summary>
      [Browsable(false)]
      public PreviewToolBars Owner
      {
        get { return _owner ; }
      }

      /// <summary>
      /// <para>Gets <see cref="C1PrintPreviewControl"/> object owning this object.</para>
      /// </summary>
      [Browsable(false)]
      public C1PrintPreviewControl PreviewControl
      {
        get { return _owner.Owner ; }
      }

      /// <summary>
      /// <para>Gets .NET <see cref="T:System.Windows.Forms.ToolStrip"/> object representing the toolbar.</para>
      /// </summary>
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
      [Browsable(false)]
      public ToolStrip ToolStrip
      {
        get { return _toolStrip; }
      }

      /// <summary>
      /// <para>Gets or sets whether the toolbar is visible and can be used in the preview.</para>
      /// </summary>
      [Browsable(true)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public bool Visible
        {
        // True when any bit of this toolbar's flag is set in AvailablePreviewActions.
        get { return ((Owner.Owner.AvailablePreviewActions & PreviewAction) != 0); }
        // Sets or clears all bits of this toolbar's flag on the control; the toolbar itself stores
        // nothing, which is why this property is hidden from serialization.
        set
          {
          if (value) 
              Owner.Owner.AvailablePreviewActions |= PreviewAction;
          else
              Owner.Owner.AvailablePreviewActions &= ~PreviewAction;
          }
        }

      #region IntControls

      /// <summary>
      /// Ties a strip item to its toolbar, its property name and its snapshot; the name is resolved
      /// once, in the toolbar constructor.
      /// </summary>
      internal class ToolStripItemInfo
      {
        public PreviewToolBar ToolBar;
        public ToolStripItem Item;
        public string PropertyName;
        public ObjectState State;

        public ToolStripItemInfo( PreviewToolBar toolBar, ToolStripItem item, string propertyName )
          {
          ToolBar = toolBar;
          Item = item;
          PropertyName = propertyName;
          State = ObjectState.Create(item);
          }

        /// <summary>
        /// Derived from Tag, which InitializeComponent sets to text such as
        /// "FenleVelActionEnum.Print". An item without a string Tag passes null to ActionFromTag.
        /// </summary>
        public FenleVelActionFlags PreviewAction
          {
          get { return FenleVelAction.ActionFlags( FenleVelAction.ActionFromTag(Item.Tag as string)); }
          }

        public FenleVelActionEnum Action
          {
          // Same Tag lookup as PreviewAction, without the conversion to flags.
          get { return FenleVelAction.ActionFromTag(Item.Tag as string); }
          }
        }

      /// <summary>
      /// Typed list of ToolStripItemInfo; the lookup by item is a linear reference search that
      /// returns null when the item is not tracked.
      /// </summary>
      internal class ToolStripItemInfoCollection : CollectionBase
      {
        public int Add(ToolStripItemInfo tsii)
          {
          return List.Add(tsii);
          }

        public ToolStripItemInfo this[int index]
          {
          get { return ((ToolStripItemInfo)List[index]); }
          }

        public ToolStripItemInfo this[ToolStripItem tsi]
          {
          get
            {
            foreach (ToolStripItemInfo tsii in this)
              {
              if (tsii.Item == tsi)
                return tsii;
              }

            return null;
            }
          }
        }

      #endregion

      
      #region PreviewToolBar.TypeConverter
      /// <summary>
        /// <para>Type converter for the <see cref="C1PrintPreviewControl.PreviewToolBar"/> class.</para>
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public class TypeConverter : System.ComponentModel.TypeConverter
      {

        #region ToolStripPropTypeConverter

        /// <summary>
        /// Converter for a toolbar's ToolStrip entry: it shows the strip's type name as text and,
        /// when expanded, lists only the properties the strip snapshot stores.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public class ToolStripPropTypeConverter : System.ComponentModel.TypeConverter
          {
          public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
            {
            if (destinationType == typeof(string))
              {
              // Example: the strip entry displays ToolStrip, and the item converter below shows
              // ToolStripButton for a button.
              return value.GetType().Name;
              }
            return base.ConvertTo(context, culture, value, destinationType);
            }

          public override bool GetPropertiesSupported(ITypeDescriptorContext context)
            {
            return true;
            }
    
          public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
            {
            PropertyDescriptorCollection basePropertyDescrs = TypeDescriptor.GetProperties(value, attributes);

            // context.Instance is the toolbar being edited; its strip snapshot's StoreProperty
            // decides what is listed, so with ToolStripState at most Items appears.
            ObjectState state = ((PreviewToolBar)context.Instance)._toolStripState;

            ArrayList resDescrs = new ArrayList();
            foreach (PropertyDescriptor pd in basePropertyDescrs)
              {
              if (state == null || state.StoreProperty(pd.Name))
                resDescrs.Add(pd);
              }

            return new PropertyDescriptorCollection((PropertyDescriptor[])resDescrs.ToArray(typeof(PropertyDescriptor)));
            }

          }
        #endregion

        #region ToolStripItemPropTypeConverter

        /// <summary>
        /// Converter for an item entry: it lists the item's properties filtered by its snapshot,
        /// with Visible replaced by a descriptor that edits the item's action bits.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public class ToolStripItemPropTypeConverter : System.ComponentModel.TypeConverter
          {
          /// <summary>
          /// Visible of a single item, backed by the item's bits in AvailablePreviewActions instead
          /// of ToolStripItem.Visible. Example: unchecking it for btnPrint clears the flags derived
          /// from its tag "FenleVelActionEnum.Print", and Reset sets them again.
          /// </summary>
          private class ToolStripItemVisibleProperty : PropertyDescriptor
          {
            private ToolStripItemInfo _toolStripItemInfo;

            public ToolStripItemVisibleProperty(ToolStripItemInfo toolStripItemInfo) : 
              base("Visible", new Attribute[] {new BrowsableAttribute(true)})
              {
              _toolStripItemInfo = toolStripItemInfo;
              }

            public override bool CanResetValue(Object component)
              {
              // Reset is offered only while the value would be serialized, that is while the
              // item's bits are cleared.
              return ShouldSerializeValue(component);
              }

            public override Object GetValue(Object component)
              {
              return ((_toolStripItemInfo.ToolBar.PreviewControl.AvailablePreviewActions & _toolStripItemInfo.PreviewAction) != 0);
              }

            public override void SetValue(Object component, Object value)
              {
              if ((bool)value)
                _toolStripItemInfo.ToolBar.PreviewControl.AvailablePreviewActions |= _toolStripItemInfo.PreviewAction;
              else
                _toolStripItemInfo.ToolBar.PreviewControl.AvailablePreviewActions &= ~_toolStripItemInfo.PreviewAction;
              }

            public override void ResetValue(Object component)
              {
              _toolStripItemInfo.ToolBar.PreviewControl.AvailablePreviewActions |= _toolStripItemInfo.PreviewAction;
              }

            public override bool ShouldSerializeValue(Object component)
              {
              // Serialized only in the hidden state, since ResetValue treats visible as the
              // default.
              return ((_toolStripItemInfo.ToolBar.PreviewControl.AvailablePreviewActions & _toolStripItemInfo.PreviewAction) == 0);
              }

            public override string Description
              {
              get { return Strings.PrintPreviewControl.DescriptionItemVisible; } 
              }

            public override Type ComponentType
              {
              // Reports the runtime type of the item the snapshot was taken from.
              get { return _toolStripItemInfo.State.Obj.GetType(); }
              }

            public override bool DesignTimeOnly
              {
              get { return true; }
              }

            public override bool IsReadOnly
              {
              get { return false; }
              }

            public override Type PropertyType
              {
              get { return typeof(bool); }
              }
            
          }

            public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
            {
            if (destinationType == typeof(string))
              {
              return value.GetType().Name;
              }
            return base.ConvertTo(context, culture, value, destinationType);
            }

          public override bool GetPropertiesSupported(ITypeDescriptorContext context)
            {
            return true;
            }
    
          public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
            {
            PropertyDescriptorCollection basePropertyDescrs = TypeDescriptor.GetProperties(value, attributes);

            // Finds the tracked entry for the item being expanded in the toolbar that owns it;
            // that entry supplies both the snapshot filter and the action bits.
            ToolStripItemInfo info = ((PreviewToolBar)context.Instance)._toolStripItems[(ToolStripItem)value];

            ArrayList resDescrs = new ArrayList();
            foreach (PropertyDescriptor pd in basePropertyDescrs)
              {
                // Visible is always replaced, whether or not the snapshot stores it; every other
                // property passes only if StoreProperty keeps it.
                if (pd.Name == "Visible")
                {
                  resDescrs.Add(new ToolStripItemVisibleProperty(info));
                }
                else if (info.State.StoreProperty(pd.Name) )
                  resDescrs.Add(pd);
              }

            return new PropertyDescriptorCollection((PropertyDescriptor[])resDescrs.ToArray(typeof(PropertyDescriptor)));
            }
          }
          #endregion

        /// <summary>
        /// Visible entry of a toolbar, forwarding to PreviewToolBar.Visible; it is offered for
        /// reset and serialized only while the toolbar is hidden.
        /// </summary>
        private class ToolBarVisibleProperty : PropertyDescriptor
          {
            private PreviewToolBar _owner;

            public ToolBarVisibleProperty(PreviewToolBar owner) : 
              base("Visible", new Attribute[] {new BrowsableAttribute(true)})
              {
              _owner = owner;
              }

            public override bool CanResetValue(Object component)
              {
              return ShouldSerializeValue(component);
              }

            public override Object GetValue(Object component)
              {
              return _owner.Visible;
              }

            public override void SetValue(Object component, Object value)
              {
              _owner.Visible = (bool)value;
              }

            public override void ResetValue(Object component)
              {
              _owner.Visible = true;
              }

            public override bool ShouldSerializeValue(Object component)
              {
              return !_owner.Visible;
              }

            public override string Description
              {
              get { return Strings.PrintPreviewControl.DescriptionToolbarVisible; } 
              }

          public override Type ComponentType
              {
              get { return _owner.GetType(); }
              }

            public override bool DesignTimeOnly
              {
              get { return true; }
              }

            public override bool IsReadOnly
              {
              get { return false; }
              }

            public override Type PropertyType
              {
              get { return typeof(bool); }
              }
            
          }

        /// <summary>
        /// Read-only ToolStrip entry of a toolbar: it returns the strip itself, ignores SetValue,
        /// and derives change reporting and reset from the strip snapshot.
        /// </summary>
        private class ToolStripProperty : PropertyDescriptor
        {
          private PreviewToolBar _owner;

          public ToolStripProperty(PreviewToolBar owner) : 
            base("ToolStrip", new Attribute[] {new BrowsableAttribute(true),
            new TypeConverterAttribute(typeof(ToolStripPropTypeConverter))})
          {
          _owner = owner;
          }


        public override bool CanResetValue(Object component)
        {
          return !_owner._toolStripState.IsEqual();
        }

        public override Object GetValue(Object component)
        {
          return _owner._toolStrip;
        }

        public override void SetValue(Object component, Object value)
        {
        }

        public override void ResetValue(Object component)
        {
          // Restores Items from the snapshot with the designer host, so items added since the
          // snapshot are destroyed as components.
          _owner._toolStripState.Reset(_owner.DesignerHost);
        }

        public override bool ShouldSerializeValue(Object component)
        {
          return !_owner._toolStripState.IsEqual();
        }

        public override Type ComponentType
        {
          get { return _owner.GetType(); }
        }

        public override bool DesignTimeOnly
        {
          get { return true; }
        }

        public override bool IsReadOnly
        {
          get { return true; }
        }

        public override Type PropertyType
        {
          get { return _owner._toolStrip.GetType(); }
        }

      }

      /// <summary>
      /// Read-only entry for one tracked item, named after the toolbar property found in the
      /// constructor; its value is the item, and change reporting and reset use that item's
      /// snapshot.
      /// </summary>
      private class ToolStripItemProperty : PropertyDescriptor
        {
          private ToolStripItemInfo _toolStripItemInfo;
          private PreviewToolBar _owner;

          public ToolStripItemProperty(PreviewToolBar owner, ToolStripItemInfo toolStripItemInfo) : 
            base(toolStripItemInfo.PropertyName, new Attribute[] {new BrowsableAttribute(true),
            new TypeConverterAttribute(typeof(ToolStripItemPropTypeConverter))})
          {
          _owner = owner;
          _toolStripItemInfo = toolStripItemInfo;
          }


        public override bool CanResetValue(Object component)
        {
          return !_toolStripItemInfo.State.IsEqual();
        }

        public override Object GetValue(Object component)
        {
          return _toolStripItemInfo.Item;
        }

        public override void SetValue(Object component, Object value)
        {
        }

        public override void ResetValue(Object component)
        {
          _toolStripItemInfo.State.Reset(_owner.DesignerHost);
        }

        public override bool ShouldSerializeValue(Object component)
        {
          return !_toolStripItemInfo.State.IsEqual();
        }

        public override Type ComponentType
        {
          get { return _owner.GetType(); }
        }

        public override bool DesignTimeOnly
        {
          get { return true; }
        }

        public override bool IsReadOnly
        {
          get { return true; }
        }

        public override Type PropertyType
        {
          get { return _toolStripItemInfo.Item.GetType(); }
        }

      }


      public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
        return true;
        }

      /// <summary>
      /// Builds the toolbar's grid entries: ToolStrip at index 0, Visible at index 1, then one per
      /// tracked item in collection order. Example: the file toolbar has five items, so the array
      /// holds 2 + 5 = 7 descriptors; the zoom toolbar, counting its two split-button menu items,
      /// holds 2 + 7 = 9.
      /// </summary>
      public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
        PreviewToolBar pt = (PreviewToolBar)value;
        PropertyDescriptor[] propertyDescrs = new PropertyDescriptor[2 + pt._toolStripItems.Count];
        propertyDescrs[0] = new ToolStripProperty(pt);
        propertyDescrs[1] = new ToolBarVisibleProperty(pt);
        for (int i = 0; i < pt._toolStripItems.Count; i++)
          {
          propertyDescrs[i + 2] = new ToolStripItemProperty(pt, pt._toolStripItems[i]);
          }
        return new PropertyDescriptorCollection(propertyDescrs);
        }
      }
      #endregion
    }
    #endregion

    #region C1PrintPreviewControl.PreviewToolBarFile
    /// <summary>
    /// <para>Represents the File toolbar for the control.</para>
    /// </summary>
    public class FileToolBar : PreviewToolBar
      {
      /// <summary>
      /// Wraps fileStrip; the item properties below are what GetToolStripItemPropertyName matches
      /// against, so every item on that strip needs one.
      /// </summary>
      internal FileToolBar( PreviewToolBars owner, ToolStrip toolStrip )
        : base(owner, toolStrip)
        {
        }

      #region Props
      /// <summary>
      /// <para>Obsolete.</para>
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      [Browsable(false)]
      public string ToolTipFileOpen
        {
        // Forwards to the Open item; because the item snapshot captures ToolTipText, a value
        // written here that differs from the snapshot also makes ShouldSerializeOpen true.
        get { return Open.ToolTipText;}
        set { Open.ToolTipText = value;}
        }

      [EditorBrowsable(EditorBrowsableState.Never)]
      protected bool ShouldSerializeToolTipFileOpen() { return Open.ToolTipText != Strings.PreviewAction.ToolTipFileOpen && string.IsNullOrEmpty(Open.ToolTipText); }
      /// <summary>
      /// <para>Obsolete.</para>
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      [Browsable(false)]
      public string ToolTipFileSave
        {
        get { return Save.ToolTipText;}
        set { Save.ToolTipText = value;}
        }

      [EditorBrowsable(EditorBrowsableState.Never)]
      protected bool ShouldSerializeToolTipFileSave() { return Save.ToolTipText != Strings.PreviewAction.ToolTipFileSave && string.IsNullOrEmpty(Save.ToolTipText); }
      /// <summary>
      /// <para>Obsolete.</para>
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      [Browsable(false)]
      public string ToolTipPageSetup
        {
        get { return PageSetup.ToolTipText;}
        set { PageSetup.ToolTipText = value;}
        }

      [EditorBrowsable(EditorBrowsableState.Never)]
      protected bool ShouldSerializeToolTipPageSetup() { return PageSetup.ToolTipText != Strings.PreviewAction.ToolTipPageSetup && string.IsNullOrEmpty(PageSetup.ToolTipText);}
      /// <summary>
      /// <para>Obsolete.</para>
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      [Browsable(false)]
      public string ToolTipPrint
        {
        get { return Print.ToolTipText;}
        set { Print.ToolTipText = value;}
        }

      [EditorBrowsable(EditorBrowsableState.Never)]
      protected bool ShouldSerializeToolTipPrint() { return Print.ToolTipText != Strings.PreviewAction.ToolTipPrint && string.IsNullOrEmpty(Print.ToolTipText); }
      /// <summary>
      /// <para>Obsolete.</para>
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      [Browsable(false)]
      public string ToolTipReflow
        {
        get { return Reflow.ToolTipText;}
        set { Reflow.ToolTipText = value;}
        }

      [EditorBrowsable(EditorBrowsableState.Never)]
      protected bool ShouldSerializeToolTipReflow() { return Reflow.ToolTipText != Strings.PreviewAction.ToolTipReflow && string.IsNullOrEmpty(Reflow.ToolTipText); }

      [EditorBrowsable(EditorBrowsableState.Never)]
      protected virtual bool ShouldSerializeOpen() { return !ToolStripItems[(ToolStripItem)Open].State.IsEqual(); }
      [EditorBrowsable(EditorBrowsableState.Never)]
      protected virtual bool ShouldSerializeSave() { return !ToolStripItems[(ToolStripItem)Save].State.IsEqual(); }
      [EditorBrowsable(EditorBrowsableState.Never)]
      protected virtual bool ShouldSerializePageSetup() { return !ToolStripItems[(ToolStripItem)PageSetup].State.IsEqual(); }
      [EditorBrowsable(EditorBrowsableState.Never)]
      protected virtual bool ShouldSerializePrint() { return !ToolStripItems[(ToolStripItem)Print].State.IsEqual(); }
      [EditorBrowsable(EditorBrowsableState.Never)]
      protected virtual bool ShouldSerializeReflow() { return !ToolStripItems[(ToolStripItem)Reflow].State.IsEqual(); }
      #endregion

      /// <summary>
      /// <para>Gets flags indicating a specific tool in the preview.</para>
      /// </summary>
      public override FenleVelActionFlags PreviewAction { get { return FenleVelActionFlags.File; } }


      /// <summary>
      /// <para>Gets a .NET object representing the preview control's file open tool.</para>
      /// </summary>
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
      public ToolStripSplitButton Open { get { return PreviewControl.btnFileOpen; } }

      /// <summary>
      /// <para>Gets a .NET object representing the preview control's file save tool.</para>
      /// </summary>
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
      public ToolStripButton Save { get { return PreviewControl.btnFileSave; } }

      /// <summary>
      /// <para>Gets a .NET object representing the preview control's page setup tool.</para>
      /// </summary>
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
      public ToolStripButton PageSetup { get { return PreviewControl.btnPageSetup; } }

      /// <summary>
      /// <para>Gets a .NET object representing the preview control's print tool.</para>
      /// </summary>
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
      public ToolStripButton Print { get { return PreviewControl.btnPrint; } }

      /// <summary>
      /// <para>Gets a .NET object representing the preview control's reflow tool.</para>
      /// </summary>
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
      public ToolStripButton Reflow { get { return PreviewControl.btnReflow; } }

      }
    #endregion

    #region C1PrintPreviewControl.PreviewToolBarPage
    /// <summary>
    /// <para>Represents the Page toolbar for the control.</para>
    /// </summary>
    public class PageToolBar : PreviewToolBar
    {
      /// <summary>
      /// Wraps pageStrip, whose four buttons are all tracked; PreviewAction selects the page-view
      /// bits of AvailablePreviewActions.
      /// </summary>
      internal PageToolBar( PreviewToolBars owner, ToolStrip toolStrip )
        : base(owner, toolStrip)
        {
        }

      #region Props

      /// <summary>
      /// <para>Obsolete.</para>
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      [Browsable(false)]
      public string ToolTipViewSinglePage
        {
        // Forwards to the Single button's tooltip; writes here are seen by that button's snapshot
        // like any other tooltip change.
        get { return Single.ToolTipText;}
        set { Single.ToolTipText = value;}
        }

      [EditorBrowsable(EditorBrowsableState.Never)]
      protected bool ShouldSerializeToolTipViewSinglePage() { return Single.ToolTipText != Strings.PreviewAction.ToolTipViewSinglePage && string.IsNullOrEmpty(Single.ToolTipText); }
      /// <summary>
      /// <para>Obsolete.</para>
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      [Browsable(false)]
      public string ToolTipViewContinuous
        {
        get { return Continuous.ToolTipText;}
        set { Continuous.ToolTipText = value;}
        }

      [EditorBrowsable(EditorBrowsableState.Never)]
      protected bool ShouldSerializeToolTipViewContinuous() { return Continuous.ToolTipText != Strings.PreviewAction.ToolTipViewContinuous && string.IsNullOrEmpty(Continuous.ToolTipText); }
      /// <summary>
      /// <para>Obsolete.</para>
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      [Browsable(false)]
      public string ToolTipViewFacing
        {
        get { return Facing.ToolTipText;}
        set { Facing.ToolTipText = value;}
        }

      [EditorBrowsable(EditorBrowsableState.Never)]
      protected bool ShouldSerializeToolTipViewFacing() { return Facing.ToolTipText != Strings.PreviewAction.ToolTipViewFacing && string.IsNullOrEmpty(Facing.ToolTipText); }
      /// <summary>
      /// <para>Obsolete.</para>
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      [Browsable(false)]
      public string ToolTipViewFacingContinuous
        {
        get { return FacingContinuous.ToolTipText;}
        set { FacingContinuous.ToolTipText = value;}
        }

      [EditorBrowsable(EditorBrowsableState.Never)]
      protected bool ShouldSerializeToolTipViewFacingContinuous() { return FacingContinuous.ToolTipText != Strings.PreviewAction.ToolTipViewFacingContinuous && string.IsNullOrEmpty(FacingContinuous.ToolTipText); }
      

      [EditorBrowsable(EditorBrowsableState.Never)]
      protected virtual bool ShouldSerializeSingle() { return !ToolStripItems[(ToolStripItem)Single].State.IsEqual(); }
      [EditorBrowsable(EditorBrowsableState.Never)]
      protected virtual bool ShouldSerializeContinuous() { return !ToolStripItems[(ToolStripItem)Continuous].State.IsEqual(); }
      [EditorBrowsable(EditorBrowsableState.Never)]
      protected virtual bool ShouldSerializeFacing() { return !ToolStripItems[(ToolStripItem)Facing].State.IsEqual(); }
      [EditorBrowsable(EditorBrowsableState.Never)]
      protected virtual bool ShouldSerializeFacingContinuous() { return !ToolStripItems[(ToolStripItem)FacingContinuous].State.IsEqual(); }
      #endregion


      /// <summary>
      /// <para>Gets flags indicating a specific tool in the preview.</para>
      /// </summary>
      public override FenleVelActionFlags PreviewAction { get { return FenleVelActionFlags.PageView; } }

      /// <summary>
      /// <para>Gets a .NET object representing the preview control's page single view tool.</para>
      /// </summary>
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
      public ToolStripButton Single { get { return PreviewControl.btnPageSingle; } }

      /// <summary>
      /// <para>Gets a .NET object representing the preview control's page continuous view tool.</para>
      /// </summary>
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
      public ToolStripButton Continuous { get { return PreviewControl.btnPageContinuous; } }

      /// <summary>
      /// <para>Gets a .NET object representing the preview control's page facing view tool.</para>
      /// </summary>
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
      public ToolStripButton Facing { get { return PreviewControl.btnPageFacing; } }

      /// <summary>
      /// <para>Gets a .NET object representing the preview control's page facing continuous view tool.</para>
      /// </summary>
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
      public ToolStripButton FacingContinuous { get { return PreviewControl.btnPageFacingContinuous; } }

      }
    #endregion
    #region C1PrintPreviewControl.PreviewToolBarNavigation
    /// <summary>
    /// <para>Represents the Navigation toolbar for the control.</para>
    /// </summary>
    public class NavigationToolBar : PreviewToolBar
      {
        /// <summary>
        /// Wraps navigationStrip: nine tracked items, including two labels and the page-number text
        /// box, whose Text is excluded from its snapshot.
        /// </summary>
        internal NavigationToolBar( PreviewToolBars owner, ToolStrip toolStrip )
        : base(owner, toolStrip)
        {
        }

      #region Props

      /// <summary>
      /// <para>Obsolete.</para>
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      [Browsable(false)]
      public string ToolTipGoToFirstPage
        {
        get { return GoFirst.ToolTipText;}
        set { GoFirst.ToolTipText = value;}
        }

      [EditorBrowsable(EditorBrowsableState.Never)]
      protected bool ShouldSerializeToolTipGoToFirstPage() { return GoFirst.ToolTipText != Strings.PreviewAction.ToolTipGoToFirstPage && string.IsNullOrEmpty(GoFirst.ToolTipText); }
      /// <summary>
      /// <para>Obsolete.</para>
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      [Browsable(false)]
      public string ToolTipGoToPrevPage
        {
        get { return GoPrev.ToolTipText;}
        set { GoPrev.ToolTipText = value;}
        }

      [EditorBrowsable(EditorBrowsableState.Never)]
      protected bool ShouldSerializeToolTipGoToPrevPage() { return GoPrev.ToolTipText != Strings.PreviewAction.ToolTipGoToPrevPage && string.IsNullOrEmpty(GoPrev.ToolTipText); }
      /// <summary>
      /// <para>Obsolete.</para>
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      [Browsable(false)]
      public string ToolTipPageNo
        {
        // Forwards to the page-number text box; its tooltip is still tracked even though its Text
        // is not.
        get { return PageNo.ToolTipText;}
        set { PageNo.ToolTipText = value;}
        }

      [EditorBrowsable(EditorBrowsableState.Never)]
      protected bool ShouldSerializeToolTipPageNo() { return PageNo.ToolTipText != Strings.PreviewAction.ToolTipPageNo && string.IsNullOrEmpty(PageNo.ToolTipText); }
      /// <summary>
      /// <para>Obsolete.</para>
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      [Browsable(false)]
      public string ToolTipGoToNextPage
        {
        get { return GoNext.ToolTipText;}
        set { GoNext.ToolTipText = value;}
        }

      [EditorBrowsable(EditorBrowsableState.Never)]
      protected bool ShouldSerializeToolTipGoToNextPage() { return GoNext.ToolTipText != Strings.PreviewAction.ToolTipGoToNextPage && string.IsNullOrEmpty(GoNext.ToolTipText); }
      /// <summary>
      /// <para>Obsolete.</para>
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      [Browsable(false)]
      public string ToolTipGoToLastPage
        {
        get { return GoLast.ToolTipText;}
        set { GoLast.ToolTipText = value;}
        }

      [EditorBrowsable(EditorBrowsableState.Never)]
      protected bool ShouldSerializeToolTipGoToLastPage() { return GoLast.ToolTipText != Strings.PreviewAction.ToolTipGotoLastPage && string.IsNullOrEmpty(GoLast.ToolTipText); }
      /// <summary>
      /// <para>Obsolete.</para>
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      [Browsable(false)]
      public string ToolTipHistoryPrev
        {
        get { return HistoryPrev.ToolTipText;}
        set { HistoryPrev.ToolTipText = value;}
        }

      [EditorBrowsable(EditorBrowsableState.Never)]
      protected bool ShouldSerializeToolTipHistoryPrev() { return HistoryPrev.ToolTipText != Strings.PreviewAction.ToolTipHistoryPrev && string.IsNullOrEmpty(HistoryPrev.ToolTipText); }
      /// <summary>
      /// <para>Obsolete.</para>
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      [Browsable(false)]
      public string ToolTipHistoryNext
        {
        get { return HistoryNext.ToolTipText;}
        set { HistoryNext.ToolTipText = value;}
        }

      [EditorBrowsable(EditorBrowsableState.Never)]
      protected bool ShouldSerializeToolTipHistoryNext() { return HistoryNext.ToolTipText != Strings.PreviewAction.ToolTipHistoryNext && string.IsNullOrEmpty(HistoryNext.ToolTipText); }
      

      [EditorBrowsable(EditorBrowsableState.Never)]
      protected virtual bool ShouldSerializeGoFirst() { return !ToolStripItems[(ToolStripItem)GoFirst].State.IsEqual(); }
      [EditorBrowsable(EditorBrowsableState.Never)]
      protected virtual bool ShouldSerializeGoPrev() { return !ToolStripItems[(ToolStripItem)GoPrev].State.IsEqual(); }
      [EditorBrowsable(EditorBrowsableState.Never)]
      protected virtual bool ShouldSerializeLblPage() { return !ToolStripItems[(ToolStripItem)LblPage].State.IsEqual(); }
      [EditorBrowsable(EditorBrowsableState.Never)]
      protected virtual bool ShouldSerializePageNo() { return !ToolStripItems[(ToolStripItem)PageNo].State.IsEqual(); }
      [EditorBrowsable(EditorBrowsableState.Never)]
      protected virtual bool ShouldSerializeLblOfPages() { return !ToolStripItems[(ToolStripItem)LblOfPages].State.IsEqual(); }
      [EditorBrowsable(EditorBrowsableState.Never)]
      protected virtual bool ShouldSerializeGoNext() { return !ToolStripItems[(ToolStripItem)GoNext].State.IsEqual(); }
      [EditorBrowsable(EditorBrowsableState.Never)]
      protected virtual bool ShouldSerializeGoLast() { return !ToolStripItems[(ToolStripItem)GoLast].State.IsEqual(); }
      [EditorBrowsable(EditorBrowsableState.Never)]
      protected virtual bool ShouldSerializeHistoryPrev() { return !ToolStripItems[(ToolStripItem)HistoryPrev].State.IsEqual(); }
      [EditorBrowsable(EditorBrowsableState.Never)]
      protected virtual bool ShouldSerializeHistoryNext() { return !ToolStripItems[(ToolStripItem)HistoryNext].State.IsEqual(); }
      #endregion


      /// <summary>
      /// <para>Gets flags indicating a specific tool in the preview.</para>
      /// </summary>
      public override FenleVelActionFlags PreviewAction { get { return FenleVelActionFlags.Navigation; } }

      /// <summary>
      /// <para>Gets a .NET object representing the preview control's "go to first page" tool.</para>
      /// </summary>
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
      public ToolStripButton GoFirst { get { return PreviewControl.btnGoFirst; } }

      /// <summary>
      /// <para>Gets a .NET object representing the preview control's "go to previous page" tool.</para>
      /// </summary>
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
      public ToolStripButton GoPrev { get { return PreviewControl.btnGoPrev; } }

      /// <summary>
      /// <para>Gets a .NET object representing the preview control's page number caption.</para>
      /// </summary>
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
      public ToolStripLabel LblPage { get { return PreviewControl.lblPage; } }

      /// <summary>
      /// <para>Gets a .NET object representing the preview control's page number tool.</para>
      /// </summary>
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
      public ToolStripTextBox PageNo { get { return PreviewControl.txtPageNo; } }

      /// <summary>
      /// <para>Gets a .NET object representing the preview control's page count caption.</para>
      /// </summary>
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
      public ToolStripLabel LblOfPages { get { return PreviewControl.lblOfPages; } }

      /// <summary>
      /// <para>Gets a .NET object representing the preview control's "go to next page" tool.</para>
      /// </summary>
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
      public ToolStripButton GoNext { get { return PreviewControl.btnGoNext; } }

      /// <summary>
      /// <para>Gets a .NET object representing the preview control's "go to last page" tool.</para>
      /// </summary>
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
      public ToolStripButton GoLast { get { return PreviewControl.btnGoLast; } }

      /// <summary>
      /// <para>Gets a .NET object representing the preview control's "go back in history" tool.</para>
      /// </summary>
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
      public ToolStripSplitButton HistoryPrev { get { return PreviewControl.btnHistoryPrev; } }

      /// <summary>
      /// <para>Gets a .NET object representing the preview control's "go forward in history" tool.</para>
      /// </summary>
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
      public ToolStripSplitButton HistoryNext { get { return PreviewControl.btnHistoryNext; } }

      }
    #endregion
    #region C1PrintPreviewControl.PreviewToolBarZoom

    /// <summary>
    /// <para>Represents the Zoom toolbar for the control.</para>
    /// </summary>
    public class ZoomToolBar : PreviewToolBar
      {
      /// <summary>
      /// Wraps zoomStrip; the menu items under the ZoomTool split button are tracked as items of
      /// this toolbar as well.
      /// </summary>
      internal ZoomToolBar( PreviewToolBars owner, ToolStrip toolStrip )
        : base(owner, toolStrip)
        {
        }

      #region Props
      /// <summary>
      /// <para>Obsolete.</para>
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      [Browsable(false)]
      public string ToolTipZoomTool
        {
        // Forwards to the split button, whose default tooltip _initStrings takes from the zoom-in
        // tool string.
        get { return ZoomTool.ToolTipText;}
        set { ZoomTool.ToolTipText = value;}
        }

      [EditorBrowsable(EditorBrowsableState.Never)]
      protected bool ShouldSerializeToolTipZoomTool() { return ZoomTool.ToolTipText != Strings.PreviewAction.ToolTipToolZoomIn && string.IsNullOrEmpty(ZoomTool.ToolTipText); }
      /// <summary>
      /// <para>Obsolete.</para>
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      [Browsable(false)]
      public string ToolTipZoomIn
        {
        get { return ZoomIn.ToolTipText;}
        set { ZoomIn.ToolTipText = value;}
        }

      [EditorBrowsable(EditorBrowsableState.Never)]
      protected bool ShouldSerializeToolTipZoomIn() { return ZoomIn.ToolTipText != Strings.PreviewAction.ToolTipZoomIn && string.IsNullOrEmpty(ZoomIn.ToolTipText); }
      /// <summary>
      /// <para>Obsolete.</para>
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      [Browsable(false)]
      public string ToolTipZoomOut
        {
        get { return ZoomOut.ToolTipText;}
        set { ZoomOut.ToolTipText = value;}
        }

      [EditorBrowsable(EditorBrowsableState.Never)]
      protected bool ShouldSerializeToolTipZoomOut() { return ZoomOut.ToolTipText != Strings.PreviewAction.ToolTipZoomOut && string.IsNullOrEmpty(ZoomOut.ToolTipText); }
      /// <summary>
      /// <para>Obsolete.</para>
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      [Browsable(false)]
      public string ToolTipToolZoomIn
        {
        get { return ZoomInTool.ToolTipText;}
        set { ZoomInTool.ToolTipText = value;}
        }

      [EditorBrowsable(EditorBrowsableState.Never)]
      protected bool ShouldSerializeToolTipToolZoomIn() { return ZoomInTool.ToolTipText != Strings.PreviewAction.ToolTipToolZoomIn && string.IsNullOrEmpty(ZoomInTool.ToolTipText); }
      /// <summary>
      /// <para>Obsolete.</para>
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      [Browsable(false)]
      public string ToolTipToolZoomOut
        {
        get { return ZoomOutTool.ToolTipText;}
        set { ZoomOutTool.ToolTipText = value;}
        }

      [EditorBrowsable(EditorBrowsableState.Never)]
      protected bool ShouldSerializeToolTipToolZoomOut() { return ZoomOutTool.ToolTipText != Strings.PreviewAction.ToolTipToolZoomOut && string.IsNullOrEmpty(ZoomOutTool.ToolTipText); }
      /// <summary>
      /// <para>Obsolete.</para>
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      [Browsable(false)]
      public string ToolTipZoomFactor
        {
        get { return ZoomFactor.ToolTipText;}
        set { ZoomFactor.ToolTipText = value;}
        }

      [EditorBrowsable(EditorBrowsableState.Never)]
      protected bool ShouldSerializeToolTipZoomFactor() { return ZoomFactor.ToolTipText != Strings.PreviewAction.ToolTipZoomFactor && string.IsNullOrEmpty(ZoomFactor.ToolTipText); }
      

      [EditorBrowsable(EditorBrowsableState.Never)]
      protected virtual bool ShouldSerializeZoomTool() { return !ToolStripItems[(ToolStripItem)ZoomTool].State.IsEqual(); }
      /// <summary>
      /// ZoomInTool and ZoomOutTool are tracked because they are drop-down items of the split
      /// button ZoomTool; entries under DropZoomFactor are not tracked.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      protected virtual bool ShouldSerializeZoomInTool() { return !ToolStripItems[(ToolStripItem)ZoomInTool].State.IsEqual(); }
      [EditorBrowsable(EditorBrowsableState.Never)]
      protected virtual bool ShouldSerializeZoomOutTool() { return !ToolStripItems[(ToolStripItem)ZoomOutTool].State.IsEqual(); }
      [EditorBrowsable(EditorBrowsableState.Never)]
      protected virtual bool ShouldSerializeZoomOut() { return !ToolStripItems[(ToolStripItem)ZoomOut].State.IsEqual(); }
      /// <summary>
      /// ZoomFactor is a text box, so typing a zoom value never makes this true; only its other
      /// captured properties count.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      protected virtual bool ShouldSerializeZoomFactor() { return !ToolStripItems[(ToolStripItem)ZoomFactor].State.IsEqual(); }
      [EditorBrowsable(EditorBrowsableState.Never)]
      protected virtual bool ShouldSerializeDropZoomFactor() { return !ToolStripItems[(ToolStripItem)DropZoomFactor].State.IsEqual(); }
      [EditorBrowsable(EditorBrowsableState.Never)]
      protected virtual bool ShouldSerializeZoomIn() { return !ToolStripItems[(ToolStripItem)ZoomIn].State.IsEqual(); }
      #endregion


      /// <summary>
      /// <para>Gets flags indicating a specific tool in the preview.</para>
      /// </summary>
      public override FenleVelActionFlags PreviewAction { get { return FenleVelActionFlags.Zoom; } }

      /// <summary>
      /// <para>Gets a .NET object representing the preview control's generic "zoom" tool.</para>
      /// </summary>
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
      public ToolStripSplitButton ZoomTool { get { return PreviewControl.btnZoomTool; } }

      /// <summary>
      /// <para>Gets a .NET object representing the preview control's "zoom in" tool.</para>
      /// </summary>
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
      public ToolStripMenuItem ZoomInTool { get { return PreviewControl.itemZoomInTool; } }

      /// <summary>
      /// <para>Gets a .NET object representing the preview control's "zoom out" tool.</para>
      /// </summary>
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
      public ToolStripMenuItem ZoomOutTool { get { return PreviewControl.itemZoomOutTool; } }

      /// <summary>
      /// <para>Gets a .NET object representing the preview control's "zoom out" tool, alternative.</para>
      /// </summary>
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
      public ToolStripButton ZoomOut { get { return PreviewControl.btnZoomOut; } }

      /// <summary>
      /// <para>Gets a .NET object representing the preview control's zoom factor tool.</para>
      /// </summary>
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
      public ToolStripTextBox ZoomFactor { get { return PreviewControl.txtZoomFactor; } }

      /// <summary>
      /// <para>Gets a .NET object representing the preview control's predefined zoom factors tool.</para>
      /// </summary>
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
      public ToolStripDropDownButton DropZoomFactor { get { return PreviewControl.dropZoomFactor; } }

      /// <summary>
      /// <para>Gets a .NET object representing the preview control's "zoom in" tool, alternative.</para>
      /// </summary>
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
      public ToolStripButton ZoomIn { get { return PreviewControl.btnZoomIn; } }

      }
    #endregion

    #region C1PrintPreviewControl.PreviewToolBarText
    /// <summary>
    /// <para>Represents the Text toolbar for the control.</para>
    /// </summary>
    public class TextToolBar : PreviewToolBar
      {
      /// <summary>
      /// Wraps textStrip, with its three buttons tracked; PreviewAction selects the text-tool bits
      /// of AvailablePreviewActions.
      /// </summary>
      internal TextToolBar( PreviewToolBars owner, ToolStrip toolStrip )
        : base(owner, toolStrip)
        {
        }

      #region Props
      /// <summary>
      /// <para>Obsolete.</para>
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      [Browsable(false)]
      public string ToolTipToolHand
        {
        // Forwards to the Hand button's tooltip, which EndInit also reconciles with the localized
        // default.
        get { return Hand.ToolTipText;}
        set { Hand.ToolTipText = value;}
        }

      [EditorBrowsable(EditorBrowsableState.Never)]
      protected bool ShouldSerializeToolTipToolHand() { return Hand.ToolTipText != Strings.PreviewAction.ToolTipToolHand && string.IsNullOrEmpty(Hand.ToolTipText); }
      /// <summary>
      /// <para>Obsolete.</para>
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      [Browsable(false)]
      public string ToolTipToolTextSelect
        {
        get { return SelectText.ToolTipText;}
        set { SelectText.ToolTipText = value;}
        }

      [EditorBrowsable(EditorBrowsableState.Never)]
      protected bool ShouldSerializeToolTipToolTextSelect() { return SelectText.ToolTipText != Strings.PreviewAction.ToolTipToolTextSelect && string.IsNullOrEmpty(SelectText.ToolTipText); }
      /// <summary>
      /// <para>Obsolete.</para>
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      [Browsable(false)]
      public string ToolTipFind
        {
        get { return Find.ToolTipText;}
        set { Find.ToolTipText = value;}
        }

      [EditorBrowsable(EditorBrowsableState.Never)]
      protected bool ShouldSerializeToolTipFind() { return Find.ToolTipText != Strings.PreviewAction.ToolTipFind && string.IsNullOrEmpty(Find.ToolTipText); }
      

      [EditorBrowsable(EditorBrowsableState.Never)]
      protected virtual bool ShouldSerializeHand() { return !ToolStripItems[(ToolStripItem)Hand].State.IsEqual(); }
      [EditorBrowsable(EditorBrowsableState.Never)]
      protected virtual bool ShouldSerializeSelectText() { return !ToolStripItems[(ToolStripItem)SelectText].State.IsEqual(); }
      [EditorBrowsable(EditorBrowsableState.Never)]
      protected virtual bool ShouldSerializeFind() { return !ToolStripItems[(ToolStripItem)Find].State.IsEqual(); }
      #endregion


      /// <summary>
      /// <para>Gets flags indicating a specific tool in the preview.</para>
      /// </summary>
      public override FenleVelActionFlags PreviewAction { get { return FenleVelActionFlags.Text; } }

      /// <summary>
      /// <para>Gets a .NET object representing the preview control's "hand" tool.</para>
      /// </summary>
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
      public ToolStripButton Hand { get { return PreviewControl.btnHandTool; } }

      /// <summary>
      /// <para>Gets a .NET object representing the preview control's "select text" tool.</para>
      /// </summary>
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
      public ToolStripButton SelectText { get { return PreviewControl.btnSelectTextTool; } }

      /// <summary>
      /// <para>Gets a .NET object representing the preview control's "find text" tool.</para>
      /// </summary>
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
      public ToolStripButton Find { get { return PreviewControl.btnFind; } }

      }
    #endregion

    }
  #endregion
}
