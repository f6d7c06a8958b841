// Written here: what the XAML compiler, which this build does not have, would generate for ReportParametersControl.xaml
// and PageSettingsFlyout.xaml (their named elements and InitializeComponent). The markup is loaded at run time
// (Application.LoadComponent), the named elements found and the parameters' Apply button (the control's one button,
// unnamed) hooked to SetParameters_Click. And the flyout's constructor, which the part lacks: written from its callers
// (the viewer makes it; InitValues fills every editor, OkButton_Click applies them) and the editors' constructors
// (SettingsControl.cs, ColumnsSetting.cs, SpacingSetting.cs: each edits the page setting of its error flag).
using System;
using System.Collections.Generic;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using C1.Silverlight.SsrsViewer.Resources;

namespace C1.Xaml.SsrsViewer
{
    partial class ReportParametersControl
    {
        private Border paramsBorder;
        private StackPanel paramsStack;

        private void InitializeComponent()
        {
            Application.LoadComponent(this, new Uri("ms-appx:///C1.Xaml.SsrsViewer/ReportParametersControl.xaml"));
            paramsBorder = (Border)FindName("paramsBorder");
            paramsStack = (StackPanel)FindName("paramsStack");
            foreach (var child in ((Panel)paramsBorder.Child).Children)
            {
                if (child is Button button)
                    button.Click += SetParameters_Click;
            }
        }
    }

    partial class PageSettingsFlyout
    {
        private StackPanel settingsStack;

        private void InitializeComponent()
        {
            Application.LoadComponent(this, new Uri("ms-appx:///C1.Xaml.SsrsViewer/PageSettingsFlyout.xaml"));
            settingsStack = (StackPanel)FindName("settingsStack");
        }

        /// <summary>
        /// The page settings pane of a viewer: orientation, paper size, the four margins, columns and their spacing,
        /// each an editor over the viewer's page settings, and the OK button that applies them.
        /// </summary>
        internal PageSettingsFlyout(C1SsrsViewer viewer)
        {
            InitializeComponent();
            _viewer = viewer;
            Title = C1_SsrsViewer.PageSettings;
            _sets = new List<BaseSetting>
            {
                new OrientationSetting(this, SsrsViewer.PageSettings.ERR_IsLandscape, C1_SsrsViewer.OrientationPrompt),
                new PaperSizeSetting(this, SsrsViewer.PageSettings.ERR_MediaSize, C1_SsrsViewer.PaperSizePrompt),
                new SpacingSetting(this, SsrsViewer.PageSettings.ERR_TopMargin, C1_SsrsViewer.TopMarginPrompt),
                new SpacingSetting(this, SsrsViewer.PageSettings.ERR_BottomMargin, C1_SsrsViewer.BottomMarginPrompt),
                new SpacingSetting(this, SsrsViewer.PageSettings.ERR_LeftMargin, C1_SsrsViewer.LeftMarginPrompt),
                new SpacingSetting(this, SsrsViewer.PageSettings.ERR_RightMargin, C1_SsrsViewer.RightMarginPrompt),
                new ColumnsSetting(this, SsrsViewer.PageSettings.ERR_Columns, C1_SsrsViewer.ColumnsPrompt),
                new SpacingSetting(this, SsrsViewer.PageSettings.ERR_ColumnSpacing, C1_SsrsViewer.ColumnSpacingPrompt),
            };
            foreach (var set in _sets)
                settingsStack.Children.Add(set.Container);
            var ok = new Button { Content = "OK", HorizontalAlignment = HorizontalAlignment.Right };
            ok.Click += OkButton_Click;
            settingsStack.Children.Add(ok);
        }
    }
}
