/*
 * Tool panel page for editing orientation, paper size and the four margins of the viewed document,
 * and then regenerating it. SetViewer copies the document source's page settings into a private
 * PageSettings working copy, converting every length to points. It then builds one setting editor
 * per property into settingsStack, each initialized from that copy. ApplyParameters writes the
 * copy back only when the source is not busy and the copy has no error bits. It then clears
 * existing pages and regenerates the document.
 */
using System.Collections.Generic;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.FlexViewer.Views
{
    #region PageSettingView
    internal sealed partial class PageSettingView : Page, IFlexViewerToolPanel
    {
        C1FlexViewer _fv;
        /// <summary>
        /// The six setting editors, in the order they are displayed.
        /// </summary>
        List<BaseSetting> _sets;
        /// <summary>
        /// Working copy that the editors are initialized from and that ApplyParameters writes back;
        /// it is exposed through PageSettings.
        /// </summary>
        PageSettings _pss;

        public PageSettingView()
        {
            this.InitializeComponent();
        }

        internal PageSettings PageSettings
        {
            get
            {
                return _pss;
            }
        }

        void IFlexViewerToolPanel.SetViewer(C1FlexViewer fv)
        {
            _fv  = fv;
            var pageSettings = _fv.Pane.DocumentSourceInternal.PageSettings;
            _pss = new PageSettings();
            _pss.IsLandscape = pageSettings.Landscape;
            _pss.SetDefaultSize(pageSettings.Width.Convert(C1.Xaml.Document.UnitTypeEnum.Point), pageSettings.Height.Convert(C1.Xaml.Document.UnitTypeEnum.Point));
            // SetDefaultSize has just recorded the document's current size in points, so the
            // starting paper-size entry is whatever GetDefaultSizeIndex returns for that size.
            _pss.PaperSizeIndex = _pss.GetDefaultSizeIndex();
            _pss.LeftMargin   = pageSettings.LeftMargin.Convert(C1.Xaml.Document.UnitTypeEnum.Point);
            _pss.TopMargin    = pageSettings.TopMargin.Convert(C1.Xaml.Document.UnitTypeEnum.Point);
            _pss.RightMargin  = pageSettings.RightMargin.Convert(C1.Xaml.Document.UnitTypeEnum.Point);
            _pss.BottomMargin = pageSettings.BottomMargin.Convert(C1.Xaml.Document.UnitTypeEnum.Point);

            _sets = new List<BaseSetting>(6);
            // The second arguments run 1, 2, 4, 8, 16, 32, a distinct power of two for each
            // editor.
            _sets.Add(new OrientationSetting(this, 1, C1.Xaml.FlexViewer.Resources.C1_UWP_FlexViewer.OrientationPrompt));
            _sets.Add(new PaperSizeSetting(this, 2, C1.Xaml.FlexViewer.Resources.C1_UWP_FlexViewer.PaperSizePrompt));
            _sets.Add(new SpacingSetting(this, 4, C1.Xaml.FlexViewer.Resources.C1_UWP_FlexViewer.TopMarginPrompt));
            _sets.Add(new SpacingSetting(this, 8, C1.Xaml.FlexViewer.Resources.C1_UWP_FlexViewer.BottomMarginPrompt));
            _sets.Add(new SpacingSetting(this, 16, C1.Xaml.FlexViewer.Resources.C1_UWP_FlexViewer.LeftMarginPrompt));
            _sets.Add(new SpacingSetting(this, 32, C1.Xaml.FlexViewer.Resources.C1_UWP_FlexViewer.RightMarginPrompt));

            foreach (BaseSetting s in _sets)
            {
                // Each editor's container is added to the stack before InitValue fills it from the
                // working copy.
                settingsStack.Children.Add(s.Container);
                s.InitValue(_pss);
            }
            // The apply button runs ApplyParameters through this lambda.
            setParamsButton.Click += (s,e) =>
            {
                ApplyParameters();
            };
            
        }

        void IFlexViewerToolPanel.OnHiding()
        {
        }

        ViewHeader IFlexViewerToolPanel.GetViewHeader()
        {
            return viewHeader;
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            _fv.HideToolPanel();
        }

        private void SetParamsButton_Click(object sender, RoutedEventArgs e)
        {
            ApplyParameters();
        }

        internal void ApplyParameters()
        {
            var pane = _fv.Pane;
            var ds   = pane.DocumentSourceInternal;
            // While the source is busy or any error bit is set, nothing is written and the panel
            // stays open.
            if (!ds.IsBusy && _pss.ErrBits == 0)
            {
                var pageSettings = ds.PageSettings;
                pageSettings.Landscape = _pss.IsLandscape;
                // A Default media size leaves the document's current PaperSize unchanged.
                if (_pss.MediaSize != Windows.Graphics.Printing.PrintMediaSize.Default)
                {
                    pageSettings.PaperSize = _pss.MediaSize;
                }
                // Margins were converted to points on load, so they are written back as point
                // units.
                pageSettings.LeftMargin   = new C1.Xaml.Document.Unit(_pss.LeftMargin, C1.Xaml.Document.UnitTypeEnum.Point);
                pageSettings.TopMargin    = new C1.Xaml.Document.Unit(_pss.TopMargin, C1.Xaml.Document.UnitTypeEnum.Point);
                pageSettings.RightMargin  = new C1.Xaml.Document.Unit(_pss.RightMargin, C1.Xaml.Document.UnitTypeEnum.Point);
                pageSettings.BottomMargin = new C1.Xaml.Document.Unit(_pss.BottomMargin, C1.Xaml.Document.UnitTypeEnum.Point);
                
                // The edited settings are assigned back to the document source so that it receives
                // them.
                ds.PageSettings = pageSettings;

                // With expanded content the panel stays visible; otherwise the pane is flagged to
                // reposition and the panel is hidden.
                if (!_fv.IsExpandedContent)
                {
                    pane.NeedReposition = true;
                    _fv.HideToolPanel();
                }
                // Pages laid out with the old settings are cleared, and a position reset is
                // scheduled, before the document is regenerated.
                if (pane.HasPages)
                {
                    pane.ScheduleResetPosition();
                    pane.ClearPages();
                }
                pane.DoGenerate();
            }
        }
    }
    #endregion
}
