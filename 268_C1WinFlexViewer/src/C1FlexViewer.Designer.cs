namespace C1.Win.FlexViewer
{
    public partial class C1FlexViewer
    {
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(C1FlexViewer));
            this._rpcStatusBar = new C1.Win.C1Ribbon.C1StatusBar();
            this._closeSearchButton = new C1.Win.C1Ribbon.RibbonButton();
            this._searchTextBox = new C1.Win.C1Ribbon.RibbonTextBox();
            this._searchNextButton = new C1.Win.C1Ribbon.RibbonButton();
            this._searchPrevButton = new C1.Win.C1Ribbon.RibbonButton();
            this._sbSearchSeparator1 = new C1.Win.C1Ribbon.RibbonSeparator();
            this._matchCaseButton = new C1.Win.C1Ribbon.RibbonToggleButton();
            this._sbSearchSeparator2 = new C1.Win.C1Ribbon.RibbonSeparator();
            this._matchWholeWordButton = new C1.Win.C1Ribbon.RibbonToggleButton();
            this._sbSearchSeparator3 = new C1.Win.C1Ribbon.RibbonSeparator();
            this._searchOnCurrentPageButton = new C1.Win.C1Ribbon.RibbonToggleButton();
            this._sbSearchSeparator4 = new C1.Win.C1Ribbon.RibbonSeparator();
            this._statusLabel = new C1.Win.C1Ribbon.RibbonLabel();
            this._sbProgressBar = new C1.Win.C1Ribbon.RibbonProgressBar();
            this._rotateCCWButton = new C1.Win.C1Ribbon.RibbonButton();
            this._rotateCWButton = new C1.Win.C1Ribbon.RibbonButton();
            this._sbRotateSeparator = new C1.Win.C1Ribbon.RibbonSeparator();
            this._singlePageButton = new C1.Win.C1Ribbon.RibbonToggleButton();
            this._continuousViewButton = new C1.Win.C1Ribbon.RibbonToggleButton();
            this._twoPagesButton = new C1.Win.C1Ribbon.RibbonToggleButton();
            this._twoPagesContinuousButton = new C1.Win.C1Ribbon.RibbonToggleButton();
            this._sbZoomSeparator = new C1.Win.C1Ribbon.RibbonSeparator();
            this._zoomTrackBar = new C1.Win.C1Ribbon.RibbonTrackBar();
            this._sbZoomLevelButton = new C1.Win.C1Ribbon.RibbonButton();
            this._rpcRibbon = new C1.Win.C1Ribbon.C1Ribbon();
            this._ribbonAppMenu = new C1.Win.C1Ribbon.RibbonApplicationMenu();
            this._ribbonBottomToolBar = new C1.Win.C1Ribbon.RibbonBottomToolBar();
            this._ribbonConfigToolBar = new C1.Win.C1Ribbon.RibbonConfigToolBar();
            this._ctxCopyButton = new C1.Win.C1Ribbon.RibbonButton();
            this._ctxDeselectAllButton = new C1.Win.C1Ribbon.RibbonButton();
            this._ctxSelectAllButton = new C1.Win.C1Ribbon.RibbonButton();
            this._ctxSelectToolButton = new C1.Win.C1Ribbon.RibbonToggleButton();
            this._ctxSeparator1 = new C1.Win.C1Ribbon.RibbonSeparator();
            this._ctxZoomInButton = new C1.Win.C1Ribbon.RibbonButton();
            this._ctxZoomOutButton = new C1.Win.C1Ribbon.RibbonButton();
            this._ctxSeparator2 = new C1.Win.C1Ribbon.RibbonSeparator();
            this._ctxFindTextButton = new C1.Win.C1Ribbon.RibbonButton();
            this._ribbonQat = new C1.Win.C1Ribbon.RibbonQat();
            this._selectToolButton = new C1.Win.C1Ribbon.RibbonToggleButton();
            this._backButton = new C1.Win.C1Ribbon.RibbonButton();
            this._forwardButton = new C1.Win.C1Ribbon.RibbonButton();
            this._ribbonTab = new C1.Win.C1Ribbon.RibbonTab();
            this._viewGroup = new C1.Win.C1Ribbon.RibbonGroup();
            this._paginatedButton = new C1.Win.C1Ribbon.RibbonToggleButton();
            this._stopLoadingButton = new C1.Win.C1Ribbon.RibbonButton();
            this._refreshButton = new C1.Win.C1Ribbon.RibbonButton();
            this._viewGroupSeparator1 = new C1.Win.C1Ribbon.RibbonSeparator();
            this._parametersButton = new C1.Win.C1Ribbon.RibbonToggleButton();
            this._outlineButton = new C1.Win.C1Ribbon.RibbonToggleButton();
            this._thumbnailsButton = new C1.Win.C1Ribbon.RibbonToggleButton();
            this._navigationGroup = new C1.Win.C1Ribbon.RibbonGroup();
            this._pageToolBar = new C1.Win.C1Ribbon.RibbonToolBar();
            this._firstPageButton = new C1.Win.C1Ribbon.RibbonButton();
            this._prevPageButton = new C1.Win.C1Ribbon.RibbonButton();
            this._pageNumberBox = new C1.Win.C1Ribbon.RibbonTextBox();
            this._pageCountLabel = new C1.Win.C1Ribbon.RibbonLabel();
            this._nextPageButton = new C1.Win.C1Ribbon.RibbonButton();
            this._lastPageButton = new C1.Win.C1Ribbon.RibbonButton();
            this._backForthToolBar = new C1.Win.C1Ribbon.RibbonToolBar();
            this._pageSetsCheck = new C1.Win.C1Ribbon.RibbonCheckBox();
            this._zoomGroup = new C1.Win.C1Ribbon.RibbonGroup();
            this._zoomLevelButton = new C1.Win.C1Ribbon.RibbonButton();
            this._zoomGroupSeparator1 = new C1.Win.C1Ribbon.RibbonSeparator();
            this._pageWidthButton = new C1.Win.C1Ribbon.RibbonToggleButton();
            this._wholePageButton = new C1.Win.C1Ribbon.RibbonToggleButton();
            this._zoom100Button = new C1.Win.C1Ribbon.RibbonToggleButton();
            this._pagesGroup = new C1.Win.C1Ribbon.RibbonGroup();
            this._pageSetupButton = new C1.Win.C1Ribbon.RibbonButton();
            this._portraitButton = new C1.Win.C1Ribbon.RibbonToggleButton();
            this._landscapeButton = new C1.Win.C1Ribbon.RibbonToggleButton();
            this._pagesGroupSeparator1 = new C1.Win.C1Ribbon.RibbonSeparator();
            this._printButton = new C1.Win.C1Ribbon.RibbonButton();
            this._exportButton = new C1.Win.C1Ribbon.RibbonButton();
            this._toolsGroup = new C1.Win.C1Ribbon.RibbonGroup();
            this._findTextButton = new C1.Win.C1Ribbon.RibbonToggleButton();
            this._toolsGroupSeparator = new C1.Win.C1Ribbon.RibbonSeparator();
            this._handToolButton = new C1.Win.C1Ribbon.RibbonToggleButton();
            this._copyTextButton = new C1.Win.C1Ribbon.RibbonButton();
            this._ribbonTopToolBar = new C1.Win.C1Ribbon.RibbonTopToolBar();
            this._tbPaginatedButton = new C1.Win.C1Ribbon.RibbonToggleButton();
            this._tbParametersButton = new C1.Win.C1Ribbon.RibbonToggleButton();
            this._tbOutlinesButton = new C1.Win.C1Ribbon.RibbonToggleButton();
            this._tbThumbnailsButton = new C1.Win.C1Ribbon.RibbonToggleButton();
            this._tbSeparator1 = new C1.Win.C1Ribbon.RibbonSeparator();
            this._tbFirstPageButton = new C1.Win.C1Ribbon.RibbonButton();
            this._tbPrevPageButton = new C1.Win.C1Ribbon.RibbonButton();
            this._tbPageNumberBox = new C1.Win.C1Ribbon.RibbonTextBox();
            this._tbPageCountLabel = new C1.Win.C1Ribbon.RibbonLabel();
            this._tbNextPageButton = new C1.Win.C1Ribbon.RibbonButton();
            this._tbLastPageButton = new C1.Win.C1Ribbon.RibbonButton();
            this._tbSeparator2 = new C1.Win.C1Ribbon.RibbonSeparator();
            this._tbPrintButton = new C1.Win.C1Ribbon.RibbonButton();
            this._tbExportButton = new C1.Win.C1Ribbon.RibbonButton();
            this._tbFindTextButton = new C1.Win.C1Ribbon.RibbonToggleButton();
            this._tbMinimizeRibbonButton = new C1.Win.C1Ribbon.RibbonButton();
            this._tbExpandRibbonButton = new C1.Win.C1Ribbon.RibbonButton();
            this._fvp = new C1.Win.FlexViewer.C1FlexViewerPane();
            ((System.ComponentModel.ISupportInitialize)(this._rpcStatusBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._rpcRibbon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._fvp)).BeginInit();
            this.SuspendLayout();
            // 
            // _rpcStatusBar
            // 
            this._rpcStatusBar.LeftPaneItems.Add(this._closeSearchButton);
            this._rpcStatusBar.LeftPaneItems.Add(this._searchTextBox);
            this._rpcStatusBar.LeftPaneItems.Add(this._searchPrevButton);
            this._rpcStatusBar.LeftPaneItems.Add(this._searchNextButton);
            this._rpcStatusBar.LeftPaneItems.Add(this._sbSearchSeparator1);
            this._rpcStatusBar.LeftPaneItems.Add(this._matchCaseButton);
            this._rpcStatusBar.LeftPaneItems.Add(this._sbSearchSeparator2);
            this._rpcStatusBar.LeftPaneItems.Add(this._matchWholeWordButton);
            this._rpcStatusBar.LeftPaneItems.Add(this._sbSearchSeparator3);
            this._rpcStatusBar.LeftPaneItems.Add(this._searchOnCurrentPageButton);
            this._rpcStatusBar.LeftPaneItems.Add(this._sbSearchSeparator4);
            this._rpcStatusBar.LeftPaneItems.Add(this._statusLabel);
            this._rpcStatusBar.LeftPaneItems.Add(this._sbProgressBar);
            this._rpcStatusBar.Location = new System.Drawing.Point(0, 398);
            this._rpcStatusBar.Name = "_rpcStatusBar";
            this._rpcStatusBar.RightPaneItems.Add(this._rotateCCWButton);
            this._rpcStatusBar.RightPaneItems.Add(this._rotateCWButton);
            this._rpcStatusBar.RightPaneItems.Add(this._sbRotateSeparator);
            this._rpcStatusBar.RightPaneItems.Add(this._singlePageButton);
            this._rpcStatusBar.RightPaneItems.Add(this._continuousViewButton);
            this._rpcStatusBar.RightPaneItems.Add(this._twoPagesButton);
            this._rpcStatusBar.RightPaneItems.Add(this._twoPagesContinuousButton);
            this._rpcStatusBar.RightPaneItems.Add(this._sbZoomSeparator);
            this._rpcStatusBar.RightPaneItems.Add(this._zoomTrackBar);
            this._rpcStatusBar.RightPaneItems.Add(this._sbZoomLevelButton);
            this._rpcStatusBar.Size = new System.Drawing.Size(680, 22);
            this._rpcStatusBar.VisualStyle = C1.Win.C1Ribbon.VisualStyle.Custom;
            this._rpcStatusBar.RibbonEvent += new C1.Win.C1Ribbon.RibbonEventHandler(this.Ribbon_RibbonEvent);
            // 
            // _closeSearchButton
            // 
            this._closeSearchButton.Name = "_closeSearchButton";
            this._closeSearchButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("_closeSearchButton.SmallImage")));
            this._closeSearchButton.ToolTip = "Close the text search bar";
            // 
            // _searchTextBox
            // 
            this._searchTextBox.Label = "Find:";
            this._searchTextBox.Name = "_searchTextBox";
            this._searchTextBox.TextAreaWidth = 132;
            this._searchTextBox.ToolTip = "Text to search";
            // 
            // _searchNextButton
            // 
            this._searchNextButton.Name = "_searchNextButton";
            this._searchNextButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("_searchNextButton.SmallImage")));
            this._searchNextButton.Text = "Next";
            this._searchNextButton.ToolTip = "Search for the next occurrence";
            // 
            // _searchPrevButton
            // 
            this._searchPrevButton.Name = "_searchPrevButton";
            this._searchPrevButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("_searchPrevButton.SmallImage")));
            this._searchPrevButton.Text = "Previous";
            this._searchPrevButton.ToolTip = "Search for the previous occurrence";
            // 
            // _sbSearchSeparator1
            // 
            this._sbSearchSeparator1.Name = "_sbSearchSeparator1";
            // 
            // _matchCaseButton
            // 
            this._matchCaseButton.Name = "_matchCaseButton";
            this._matchCaseButton.Text = "Match Case";
            this._matchCaseButton.ToolTip = "Match case while searching";
            // 
            // _sbSearchSeparator2
            // 
            this._sbSearchSeparator2.Name = "_sbSearchSeparator2";
            // 
            // _matchWholeWordButton
            // 
            this._matchWholeWordButton.Name = "_matchWholeWordButton";
            this._matchWholeWordButton.Text = "Whole Word";
            this._matchWholeWordButton.ToolTip = "Match whole word";
            // 
            // _sbSearchSeparator3
            // 
            this._sbSearchSeparator3.Name = "_sbSearchSeparator3";
            // 
            // _searchOnCurrentPageButton
            // 
            this._searchOnCurrentPageButton.Name = "_searchOnCurrentPageButton";
            this._searchOnCurrentPageButton.Text = "Current Page";
            this._searchOnCurrentPageButton.ToolTip = "Limit search to current page";
            // 
            // _sbSearchSeparator4
            // 
            this._sbSearchSeparator4.Name = "_sbSearchSeparator4";
            // 
            // _statusLabel
            // 
            this._statusLabel.Name = "_statusLabel";
            // 
            // _sbProgressBar
            // 
            this._sbProgressBar.Name = "_sbProgressBar";
            // 
            // _rotateCCWButton
            // 
            this._rotateCCWButton.Name = "_rotateCCWButton";
            this._rotateCCWButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("_rotateCCWButton.SmallImage")));
            this._rotateCCWButton.ToolTip = "Rotate view counterclockwise";
            // 
            // _rotateCWButton
            // 
            this._rotateCWButton.Name = "_rotateCWButton";
            this._rotateCWButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("_rotateCWButton.SmallImage")));
            this._rotateCWButton.ToolTip = "Rotate view clockwise";
            // 
            // _sbRotateSeparator
            // 
            this._sbRotateSeparator.Name = "_sbRotateSeparator";
            // 
            // _singlePageButton
            // 
            this._singlePageButton.CanDepress = false;
            this._singlePageButton.Name = "_singlePageButton";
            this._singlePageButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("_singlePageButton.SmallImage")));
            this._singlePageButton.ToolTip = "Single page view";
            // 
            // _continuousViewButton
            // 
            this._continuousViewButton.CanDepress = false;
            this._continuousViewButton.Name = "_continuousViewButton";
            this._continuousViewButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("_continuousViewButton.SmallImage")));
            this._continuousViewButton.ToolTip = "Continuous view";
            // 
            // _twoPagesButton
            // 
            this._twoPagesButton.CanDepress = false;
            this._twoPagesButton.Name = "_twoPagesButton";
            this._twoPagesButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("_twoPagesButton.SmallImage")));
            this._twoPagesButton.ToolTip = "Two pages view";
            // 
            // _twoPagesContinuousButton
            // 
            this._twoPagesContinuousButton.CanDepress = false;
            this._twoPagesContinuousButton.Name = "_twoPagesContinuousButton";
            this._twoPagesContinuousButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("_twoPagesContinuousButton.SmallImage")));
            this._twoPagesContinuousButton.ToolTip = "Two pages continuous view";
            // 
            // _sbZoomSeparator
            // 
            this._sbZoomSeparator.Name = "_sbZoomSeparator";
            // 
            // _zoomTrackBar
            // 
            this._zoomTrackBar.Name = "_zoomTrackBar";
            this._zoomTrackBar.StepFrequency = 25;
            this._zoomTrackBar.TickFrequency = 1000;
            this._zoomTrackBar.ToolTip = "Zoom";
            this._zoomTrackBar.Value = 50;
            this._zoomTrackBar.Width = 130;
            // 
            // _sbZoomLevelButton
            // 
            this._sbZoomLevelButton.Name = "_sbZoomLevelButton";
            this._sbZoomLevelButton.OwnerDraw = true;
            this._sbZoomLevelButton.Text = "   {0}%";
            this._sbZoomLevelButton.ToolTip = "Zoom level. Click to open the Zoom dialog box.";
            // 
            // _rpcRibbon
            // 
            this._rpcRibbon.ApplicationMenuHolder = this._ribbonAppMenu;
            this._rpcRibbon.BottomToolBarHolder = this._ribbonBottomToolBar;
            this._rpcRibbon.CaptionAlignment = System.Windows.Forms.HorizontalAlignment.Left;
            this._rpcRibbon.ConfigToolBarHolder = this._ribbonConfigToolBar;
            this._rpcRibbon.ContextMenuItems.Add(this._ctxCopyButton);
            this._rpcRibbon.ContextMenuItems.Add(this._ctxDeselectAllButton);
            this._rpcRibbon.ContextMenuItems.Add(this._ctxSelectAllButton);
            this._rpcRibbon.ContextMenuItems.Add(this._ctxSelectToolButton);
            this._rpcRibbon.ContextMenuItems.Add(this._ctxSeparator1);
            this._rpcRibbon.ContextMenuItems.Add(this._ctxZoomInButton);
            this._rpcRibbon.ContextMenuItems.Add(this._ctxZoomOutButton);
            this._rpcRibbon.ContextMenuItems.Add(this._ctxSeparator2);
            this._rpcRibbon.ContextMenuItems.Add(this._ctxFindTextButton);
            this._rpcRibbon.HideTabHeaderRow = true;
            this._rpcRibbon.Location = new System.Drawing.Point(0, 0);
            this._rpcRibbon.MinimumWidth = 360;
            this._rpcRibbon.Name = "_rpcRibbon";
            this._rpcRibbon.QatHolder = this._ribbonQat;
            this._rpcRibbon.Size = new System.Drawing.Size(680, 118);
            this._rpcRibbon.Tabs.Add(this._ribbonTab);
            this._rpcRibbon.TopToolBarHolder = this._ribbonTopToolBar;
            this._rpcRibbon.VisualStyle = C1.Win.C1Ribbon.VisualStyle.Custom;
            this._rpcRibbon.RibbonEvent += new C1.Win.C1Ribbon.RibbonEventHandler(this.Ribbon_RibbonEvent);
            this._rpcRibbon.MinimizedChanged += new System.EventHandler(this.Ribbon_MinimizedChanged);
            // 
            // _ribbonAppMenu
            // 
            this._ribbonAppMenu.Name = "_ribbonAppMenu";
            this._ribbonAppMenu.Visible = false;
            // 
            // _ribbonBottomToolBar
            // 
            this._ribbonBottomToolBar.Name = "_ribbonBottomToolBar";
            // 
            // _ribbonConfigToolBar
            // 
            this._ribbonConfigToolBar.Name = "_ribbonConfigToolBar";
            // 
            // _ctxCopyButton
            // 
            this._ctxCopyButton.Name = "_ctxCopyButton";
            this._ctxCopyButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("_ctxCopyButton.SmallImage")));
            this._ctxCopyButton.Text = "Copy";
            // 
            // _ctxDeselectAllButton
            // 
            this._ctxDeselectAllButton.Name = "_ctxDeselectAllButton";
            this._ctxDeselectAllButton.Text = "Deselect All";
            // 
            // _ctxSelectAllButton
            // 
            this._ctxSelectAllButton.Name = "_ctxSelectAllButton";
            this._ctxSelectAllButton.Text = "Select All";
            // 
            // _ctxSelectToolButton
            // 
            this._ctxSelectToolButton.Name = "_ctxSelectToolButton";
            this._ctxSelectToolButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("_ctxSelectToolButton.SmallImage")));
            this._ctxSelectToolButton.Text = "Select Tool";
            // 
            // _ctxSeparator1
            // 
            this._ctxSeparator1.Name = "_ctxSeparator1";
            // 
            // _ctxZoomInButton
            // 
            this._ctxZoomInButton.Name = "_ctxZoomInButton";
            this._ctxZoomInButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("_ctxZoomInButton.SmallImage")));
            this._ctxZoomInButton.Text = "Zoom In";
            // 
            // _ctxZoomOutButton
            // 
            this._ctxZoomOutButton.Name = "_ctxZoomOutButton";
            this._ctxZoomOutButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("_ctxZoomOutButton.SmallImage")));
            this._ctxZoomOutButton.Text = "Zoom Out";
            // 
            // _ctxSeparator2
            // 
            this._ctxSeparator2.Name = "_ctxSeparator2";
            // 
            // _ctxFindTextButton
            // 
            this._ctxFindTextButton.Name = "_ctxFindTextButton";
            this._ctxFindTextButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("_ctxFindTextButton.SmallImage")));
            this._ctxFindTextButton.Text = "Find Text";
            // 
            // _ribbonQat
            // 
            this._ribbonQat.HotItemLinks.Add(this._selectToolButton);
            this._ribbonQat.ItemLinks.Add(this._backButton);
            this._ribbonQat.ItemLinks.Add(this._forwardButton);
            this._ribbonQat.ItemLinks.Add(this._selectToolButton);
            this._ribbonQat.Name = "_ribbonQat";
            // 
            // _selectToolButton
            // 
            this._selectToolButton.KeyTip = "J";
            this._selectToolButton.Name = "_selectToolButton";
            this._selectToolButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("_selectToolButton.SmallImage")));
            this._selectToolButton.Text = "Text Select Tool";
            this._selectToolButton.ToolTip = "Select text to copy";
            // 
            // _backButton
            // 
            this._backButton.FlipImageRtl = true;
            this._backButton.KeyTip = "B";
            this._backButton.Name = "_backButton";
            this._backButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("_backButton.SmallImage")));
            this._backButton.Text = "Back";
            this._backButton.ToolTip = "Go back";
            // 
            // _forwardButton
            // 
            this._forwardButton.FlipImageRtl = true;
            this._forwardButton.KeyTip = "W";
            this._forwardButton.Name = "_forwardButton";
            this._forwardButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("_forwardButton.SmallImage")));
            this._forwardButton.Text = "Forward";
            this._forwardButton.ToolTip = "Go forward";
            // 
            // _ribbonTab
            // 
            this._ribbonTab.Groups.Add(this._viewGroup);
            this._ribbonTab.Groups.Add(this._navigationGroup);
            this._ribbonTab.Groups.Add(this._zoomGroup);
            this._ribbonTab.Groups.Add(this._pagesGroup);
            this._ribbonTab.Groups.Add(this._toolsGroup);
            this._ribbonTab.Name = "_ribbonTab";
            this._ribbonTab.Text = "VIEW";
            // 
            // _viewGroup
            // 
            this._viewGroup.GroupKeyTip = "GV";
            this._viewGroup.Image = ((System.Drawing.Image)(resources.GetObject("_viewGroup.Image")));
            this._viewGroup.Items.Add(this._paginatedButton);
            this._viewGroup.Items.Add(this._stopLoadingButton);
            this._viewGroup.Items.Add(this._refreshButton);
            this._viewGroup.Items.Add(this._viewGroupSeparator1);
            this._viewGroup.Items.Add(this._parametersButton);
            this._viewGroup.Items.Add(this._outlineButton);
            this._viewGroup.Items.Add(this._thumbnailsButton);
            this._viewGroup.Name = "_viewGroup";
            this._viewGroup.Text = "View";
            // 
            // _paginatedButton
            // 
            this._paginatedButton.KeyTip = "I";
            this._paginatedButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("_paginatedButton.LargeImage")));
            this._paginatedButton.Name = "_paginatedButton";
            this._paginatedButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("_paginatedButton.SmallImage")));
            this._paginatedButton.Text = "Print Layout";
            this._paginatedButton.ToolTip = "Switch between printable and non-formatted layout";
            // 
            // _stopLoadingButton
            // 
            this._stopLoadingButton.KeyTip = "Q";
            this._stopLoadingButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("_stopLoadingButton.LargeImage")));
            this._stopLoadingButton.Name = "_stopLoadingButton";
            this._stopLoadingButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("_stopLoadingButton.SmallImage")));
            this._stopLoadingButton.Text = "Stop";
            this._stopLoadingButton.ToolTip = "Stop loading report";
            // 
            // _refreshButton
            // 
            this._refreshButton.KeyTip = "R";
            this._refreshButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("_refreshButton.LargeImage")));
            this._refreshButton.Name = "_refreshButton";
            this._refreshButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("_refreshButton.SmallImage")));
            this._refreshButton.Text = "Refresh";
            this._refreshButton.ToolTip = "Regenerate the report";
            // 
            // _viewGroupSeparator1
            // 
            this._viewGroupSeparator1.Name = "_viewGroupSeparator1";
            // 
            // _parametersButton
            // 
            this._parametersButton.KeyTip = "V";
            this._parametersButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("_parametersButton.LargeImage")));
            this._parametersButton.Name = "_parametersButton";
            this._parametersButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("_parametersButton.SmallImage")));
            this._parametersButton.Text = "Parameters";
            this._parametersButton.ToolTip = "Show report parameters";
            // 
            // _outlineButton
            // 
            this._outlineButton.FlipImageRtl = true;
            this._outlineButton.KeyTip = "E";
            this._outlineButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("_outlineButton.LargeImage")));
            this._outlineButton.Name = "_outlineButton";
            this._outlineButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("_outlineButton.SmallImage")));
            this._outlineButton.Text = "Outlines";
            this._outlineButton.ToolTip = "Outlines panel";
            // 
            // _thumbnailsButton
            // 
            this._thumbnailsButton.FlipImageRtl = true;
            this._thumbnailsButton.KeyTip = "T";
            this._thumbnailsButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("_thumbnailsButton.LargeImage")));
            this._thumbnailsButton.Name = "_thumbnailsButton";
            this._thumbnailsButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("_thumbnailsButton.SmallImage")));
            this._thumbnailsButton.Text = "Thumbnails";
            this._thumbnailsButton.ToolTip = "Page Thumbnails";
            // 
            // _navigationGroup
            // 
            this._navigationGroup.GroupKeyTip = "GN";
            this._navigationGroup.Image = ((System.Drawing.Image)(resources.GetObject("_navigationGroup.Image")));
            this._navigationGroup.Items.Add(this._pageToolBar);
            this._navigationGroup.Items.Add(this._backForthToolBar);
            this._navigationGroup.Name = "_navigationGroup";
            this._navigationGroup.Text = "Navigation";
            // 
            // _pageToolBar
            // 
            this._pageToolBar.Items.Add(this._firstPageButton);
            this._pageToolBar.Items.Add(this._prevPageButton);
            this._pageToolBar.Items.Add(this._pageNumberBox);
            this._pageToolBar.Items.Add(this._pageCountLabel);
            this._pageToolBar.Items.Add(this._nextPageButton);
            this._pageToolBar.Items.Add(this._lastPageButton);
            this._pageToolBar.Name = "_pageToolBar";
            // 
            // _firstPageButton
            // 
            this._firstPageButton.FlipImageRtl = true;
            this._firstPageButton.KeyTip = "K";
            this._firstPageButton.Name = "_firstPageButton";
            this._firstPageButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("_firstPageButton.SmallImage")));
            this._firstPageButton.ToolTip = "Go to the first page of the document";
            // 
            // _prevPageButton
            // 
            this._prevPageButton.FlipImageRtl = true;
            this._prevPageButton.KeyTip = "U";
            this._prevPageButton.Name = "_prevPageButton";
            this._prevPageButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("_prevPageButton.SmallImage")));
            this._prevPageButton.ToolTip = "Go to the previous page of the document";
            // 
            // _pageNumberBox
            // 
            this._pageNumberBox.KeyTip = "H";
            this._pageNumberBox.Label = "Page ";
            this._pageNumberBox.Name = "_pageNumberBox";
            this._pageNumberBox.TextAreaWidth = 36;
            this._pageNumberBox.ToolTip = "The current page number";
            // 
            // _pageCountLabel
            // 
            this._pageCountLabel.Name = "_pageCountLabel";
            this._pageCountLabel.Text = " of {0}";
            this._pageCountLabel.ToolTip = "Number of pages in the current document";
            // 
            // _nextPageButton
            // 
            this._nextPageButton.FlipImageRtl = true;
            this._nextPageButton.KeyTip = "N";
            this._nextPageButton.Name = "_nextPageButton";
            this._nextPageButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("_nextPageButton.SmallImage")));
            this._nextPageButton.ToolTip = "Go to the next page of the document";
            // 
            // _lastPageButton
            // 
            this._lastPageButton.FlipImageRtl = true;
            this._lastPageButton.KeyTip = "L";
            this._lastPageButton.Name = "_lastPageButton";
            this._lastPageButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("_lastPageButton.SmallImage")));
            this._lastPageButton.ToolTip = "Go to the last page of the document";
            // 
            // _backForthToolBar
            // 
            this._backForthToolBar.Items.Add(this._backButton);
            this._backForthToolBar.Items.Add(this._forwardButton);
            this._backForthToolBar.Items.Add(this._pageSetsCheck);
            this._backForthToolBar.Name = "_backForthToolBar";
            // 
            // _pageSetsCheck
            // 
            this._pageSetsCheck.Name = "_pageSetsCheck";
            this._pageSetsCheck.Text = "Page Sets";
            this._pageSetsCheck.ToolTip = "Navigate to page sets instead of pages (for non-continuous mode)";
            // 
            // _zoomGroup
            // 
            this._zoomGroup.GroupKeyTip = "GZ";
            this._zoomGroup.Image = ((System.Drawing.Image)(resources.GetObject("_zoomGroup.Image")));
            this._zoomGroup.Items.Add(this._zoomLevelButton);
            this._zoomGroup.Items.Add(this._zoomGroupSeparator1);
            this._zoomGroup.Items.Add(this._zoom100Button);
            this._zoomGroup.Items.Add(this._pageWidthButton);
            this._zoomGroup.Items.Add(this._wholePageButton);
            this._zoomGroup.Name = "_zoomGroup";
            this._zoomGroup.Text = "Zoom";
            // 
            // _zoomLevelButton
            // 
            this._zoomLevelButton.KeyTip = "Z";
            this._zoomLevelButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("_zoomLevelButton.LargeImage")));
            this._zoomLevelButton.Name = "_zoomLevelButton";
            this._zoomLevelButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("_zoomLevelButton.SmallImage")));
            this._zoomLevelButton.Text = "Zoom";
            this._zoomLevelButton.ToolTip = "Click to open the Zoom dialog box";
            // 
            // _zoomGroupSeparator1
            // 
            this._zoomGroupSeparator1.Name = "_zoomGroupSeparator1";
            // 
            // _zoom100Button
            // 
            this._zoom100Button.CanDepress = false;
            this._zoom100Button.KeyTip = "CA";
            this._zoom100Button.Name = "_zoom100Button";
            this._zoom100Button.SmallImage = ((System.Drawing.Image)(resources.GetObject("_zoom100Button.SmallImage")));
            this._zoom100Button.Text = "Actual Size";
            this._zoom100Button.ToolTip = "Zoom the document to 100% of the normal size";
            // 
            // _pageWidthButton
            // 
            this._pageWidthButton.CanDepress = false;
            this._pageWidthButton.KeyTip = "CD";
            this._pageWidthButton.Name = "_pageWidthButton";
            this._pageWidthButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("_pageWidthButton.SmallImage")));
            this._pageWidthButton.Text = "Page Width";
            this._pageWidthButton.ToolTip = "Zoom pages to fill the window width";
            // 
            // _wholePageButton
            // 
            this._wholePageButton.CanDepress = false;
            this._wholePageButton.KeyTip = "CN";
            this._wholePageButton.Name = "_wholePageButton";
            this._wholePageButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("_wholePageButton.SmallImage")));
            this._wholePageButton.Text = "Whole Page";
            this._wholePageButton.ToolTip = "Zoom pages to fit within the window";
            // 
            // _pagesGroup
            // 
            this._pagesGroup.GroupKeyTip = "GP";
            this._pagesGroup.Image = ((System.Drawing.Image)(resources.GetObject("_pagesGroup.Image")));
            this._pagesGroup.Items.Add(this._portraitButton);
            this._pagesGroup.Items.Add(this._landscapeButton);
            this._pagesGroup.Items.Add(this._pagesGroupSeparator1);
            this._pagesGroup.Items.Add(this._pageSetupButton);
            this._pagesGroup.Name = "_pagesGroup";
            this._pagesGroup.Text = "Pages";
            // 
            // _pageSetupButton
            // 
            this._pageSetupButton.KeyTip = "D";
            this._pageSetupButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("_pageSetupButton.LargeImage")));
            this._pageSetupButton.Name = "_pageSetupButton";
            this._pageSetupButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("_pageSetupButton.SmallImage")));
            this._pageSetupButton.Text = "Page Setup";
            this._pageSetupButton.ToolTip = "Change page settings of the current report";
            // 
            // _portraitButton
            // 
            this._portraitButton.CanDepress = false;
            this._portraitButton.KeyTip = "XP";
            this._portraitButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("_portraitButton.LargeImage")));
            this._portraitButton.Name = "_portraitButton";
            this._portraitButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("_portraitButton.SmallImage")));
            this._portraitButton.Text = "Portrait";
            this._portraitButton.ToolTip = "Portrait orientation";
            // 
            // _landscapeButton
            // 
            this._landscapeButton.CanDepress = false;
            this._landscapeButton.KeyTip = "XL";
            this._landscapeButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("_landscapeButton.LargeImage")));
            this._landscapeButton.Name = "_landscapeButton";
            this._landscapeButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("_landscapeButton.SmallImage")));
            this._landscapeButton.Text = "Landscape";
            this._landscapeButton.ToolTip = "Landscape orientation";
            // 
            // _pagesGroupSeparator1
            // 
            this._pagesGroupSeparator1.Name = "_pagesGroupSeparator1";
            // 
            // _printButton
            // 
            this._printButton.KeyTip = "P";
            this._printButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("_printButton.LargeImage")));
            this._printButton.Name = "_printButton";
            this._printButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("_printButton.SmallImage")));
            this._printButton.Text = "Print";
            this._printButton.ToolTip = "Print the current report";
            // 
            // _exportButton
            // 
            this._exportButton.KeyTip = "S";
            this._exportButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("_exportButton.LargeImage")));
            this._exportButton.Name = "_exportButton";
            this._exportButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("_exportButton.SmallImage")));
            this._exportButton.Text = "Export";
            this._exportButton.ToolTip = "Export the current report to a file";
            // 
            // _toolsGroup
            // 
            this._toolsGroup.GroupKeyTip = "GT";
            this._toolsGroup.Image = ((System.Drawing.Image)(resources.GetObject("_toolsGroup.Image")));
            this._toolsGroup.Items.Add(this._printButton);
            this._toolsGroup.Items.Add(this._exportButton);
            this._toolsGroup.Items.Add(this._findTextButton);
            this._toolsGroup.Items.Add(this._toolsGroupSeparator);
            this._toolsGroup.Items.Add(this._handToolButton);
            this._toolsGroup.Items.Add(this._selectToolButton);
            this._toolsGroup.Items.Add(this._copyTextButton);
            this._toolsGroup.Name = "_toolsGroup";
            this._toolsGroup.Text = "Tools";
            // 
            // _findTextButton
            // 
            this._findTextButton.KeyTip = "F";
            this._findTextButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("_findTextButton.LargeImage")));
            this._findTextButton.Name = "_findTextButton";
            this._findTextButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("_findTextButton.SmallImage")));
            this._findTextButton.Text = "Find";
            this._findTextButton.ToolTip = "Find text in the document";
            // 
            // _toolsGroupSeparator
            // 
            this._toolsGroupSeparator.Name = "_toolsGroupSeparator";
            // 
            // _handToolButton
            // 
            this._handToolButton.KeyTip = "A";
            this._handToolButton.Name = "_handToolButton";
            this._handToolButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("_handToolButton.SmallImage")));
            this._handToolButton.Text = "Hand Tool";
            this._handToolButton.ToolTip = "Scroll in window using the mouse";
            // 
            // _copyTextButton
            // 
            this._copyTextButton.KeyTip = "Y";
            this._copyTextButton.Name = "_copyTextButton";
            this._copyTextButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("_copyTextButton.SmallImage")));
            this._copyTextButton.Text = "Copy Text";
            this._copyTextButton.ToolTip = "Copy the selected text";
            // 
            // _ribbonTopToolBar
            // 
            this._ribbonTopToolBar.Items.Add(this._tbPaginatedButton);
            this._ribbonTopToolBar.Items.Add(this._tbParametersButton);
            this._ribbonTopToolBar.Items.Add(this._tbOutlinesButton);
            this._ribbonTopToolBar.Items.Add(this._tbThumbnailsButton);
            this._ribbonTopToolBar.Items.Add(this._tbSeparator1);
            this._ribbonTopToolBar.Items.Add(this._tbFirstPageButton);
            this._ribbonTopToolBar.Items.Add(this._tbPrevPageButton);
            this._ribbonTopToolBar.Items.Add(this._tbPageNumberBox);
            this._ribbonTopToolBar.Items.Add(this._tbPageCountLabel);
            this._ribbonTopToolBar.Items.Add(this._tbNextPageButton);
            this._ribbonTopToolBar.Items.Add(this._tbLastPageButton);
            this._ribbonTopToolBar.Items.Add(this._tbSeparator2);
            this._ribbonTopToolBar.Items.Add(this._tbPrintButton);
            this._ribbonTopToolBar.Items.Add(this._tbExportButton);
            this._ribbonTopToolBar.Items.Add(this._tbFindTextButton);
            this._ribbonTopToolBar.Items.Add(this._tbMinimizeRibbonButton);
            this._ribbonTopToolBar.Items.Add(this._tbExpandRibbonButton);
            this._ribbonTopToolBar.Name = "_ribbonTopToolBar";
            // 
            // _tbPaginatedButton
            // 
            this._tbPaginatedButton.KeyTip = "I";
            this._tbPaginatedButton.Name = "_tbPaginatedButton";
            this._tbPaginatedButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("_tbPaginatedButton.SmallImage")));
            this._tbPaginatedButton.ToolTip = "Switch between printable and non-formatted layout";
            // 
            // _tbParametersButton
            // 
            this._tbParametersButton.KeyTip = "V";
            this._tbParametersButton.Name = "_tbParametersButton";
            this._tbParametersButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("_tbParametersButton.SmallImage")));
            this._tbParametersButton.ToolTip = "Report parameters";
            // 
            // _tbOutlinesButton
            // 
            this._tbOutlinesButton.FlipImageRtl = true;
            this._tbOutlinesButton.KeyTip = "E";
            this._tbOutlinesButton.Name = "_tbOutlinesButton";
            this._tbOutlinesButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("_tbOutlinesButton.SmallImage")));
            this._tbOutlinesButton.ToolTip = "Outlines panel";
            // 
            // _tbThumbnailsButton
            // 
            this._tbThumbnailsButton.FlipImageRtl = true;
            this._tbThumbnailsButton.KeyTip = "T";
            this._tbThumbnailsButton.Name = "_tbThumbnailsButton";
            this._tbThumbnailsButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("_tbThumbnailsButton.SmallImage")));
            this._tbThumbnailsButton.ToolTip = "Page Thumbnails";
            // 
            // _tbSeparator1
            // 
            this._tbSeparator1.Name = "_tbSeparator1";
            // 
            // _tbFirstPageButton
            // 
            this._tbFirstPageButton.FlipImageRtl = true;
            this._tbFirstPageButton.KeyTip = "K";
            this._tbFirstPageButton.Name = "_tbFirstPageButton";
            this._tbFirstPageButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("_tbFirstPageButton.SmallImage")));
            this._tbFirstPageButton.ToolTip = "Go to the first page";
            // 
            // _tbPrevPageButton
            // 
            this._tbPrevPageButton.FlipImageRtl = true;
            this._tbPrevPageButton.KeyTip = "U";
            this._tbPrevPageButton.Name = "_tbPrevPageButton";
            this._tbPrevPageButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("_tbPrevPageButton.SmallImage")));
            this._tbPrevPageButton.ToolTip = "Go to the previous page";
            // 
            // _tbPageNumberBox
            // 
            this._tbPageNumberBox.KeyTip = "H";
            this._tbPageNumberBox.Label = "Page ";
            this._tbPageNumberBox.Name = "_tbPageNumberBox";
            this._tbPageNumberBox.TextAreaWidth = 36;
            this._tbPageNumberBox.ToolTip = "The current page number";
            // 
            // _tbPageCountLabel
            // 
            this._tbPageCountLabel.Name = "_tbPageCountLabel";
            this._tbPageCountLabel.Text = " of {0}";
            this._tbPageCountLabel.ToolTip = "Number of pages";
            // 
            // _tbNextPageButton
            // 
            this._tbNextPageButton.FlipImageRtl = true;
            this._tbNextPageButton.KeyTip = "N";
            this._tbNextPageButton.Name = "_tbNextPageButton";
            this._tbNextPageButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("_tbNextPageButton.SmallImage")));
            this._tbNextPageButton.ToolTip = "Go to the next page";
            // 
            // _tbLastPageButton
            // 
            this._tbLastPageButton.FlipImageRtl = true;
            this._tbLastPageButton.KeyTip = "L";
            this._tbLastPageButton.Name = "_tbLastPageButton";
            this._tbLastPageButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("_tbLastPageButton.SmallImage")));
            this._tbLastPageButton.ToolTip = "Go to the last page";
            // 
            // _tbSeparator2
            // 
            this._tbSeparator2.Name = "_tbSeparator2";
            // 
            // _tbPrintButton
            // 
            this._tbPrintButton.KeyTip = "P";
            this._tbPrintButton.Name = "_tbPrintButton";
            this._tbPrintButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("_tbPrintButton.SmallImage")));
            this._tbPrintButton.ToolTip = "Print the document";
            // 
            // _tbExportButton
            // 
            this._tbExportButton.KeyTip = "S";
            this._tbExportButton.Name = "_tbExportButton";
            this._tbExportButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("_tbExportButton.SmallImage")));
            this._tbExportButton.ToolTip = "Export to a file";
            // 
            // _tbFindTextButton
            // 
            this._tbFindTextButton.KeyTip = "F";
            this._tbFindTextButton.Name = "_tbFindTextButton";
            this._tbFindTextButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("_tbFindTextButton.SmallImage")));
            this._tbFindTextButton.ToolTip = "Find text in the document";
            // 
            // _tbMinimizeRibbonButton
            // 
            this._tbMinimizeRibbonButton.KeyTip = "M";
            this._tbMinimizeRibbonButton.Name = "_tbMinimizeRibbonButton";
            this._tbMinimizeRibbonButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("_tbMinimizeRibbonButton.SmallImage")));
            this._tbMinimizeRibbonButton.ToolTip = "Minimize the Ribbon";
            // 
            // _tbExpandRibbonButton
            // 
            this._tbExpandRibbonButton.KeyTip = "M";
            this._tbExpandRibbonButton.Name = "_tbExpandRibbonButton";
            this._tbExpandRibbonButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("_tbExpandRibbonButton.SmallImage")));
            this._tbExpandRibbonButton.ToolTip = "Expand the Ribbon";
            // 
            // _fvp
            // 
            this._fvp.Dock = System.Windows.Forms.DockStyle.Fill;
            this._fvp.Location = new System.Drawing.Point(0, 118);
            this._fvp.Name = "_fvp";
            this._fvp.Size = new System.Drawing.Size(680, 280);
            this._fvp.TabIndex = 2;
            // 
            // C1FlexViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this._fvp);
            this.Controls.Add(this._rpcStatusBar);
            this.Controls.Add(this._rpcRibbon);
            this.Name = "C1FlexViewer";
            this.Size = new System.Drawing.Size(680, 420);
            ((System.ComponentModel.ISupportInitialize)(this._rpcStatusBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._rpcRibbon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._fvp)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
