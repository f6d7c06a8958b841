/*
 * Loads the viewer's page settings into this flyout's setting entries and, when OK is clicked,
 * asks the viewer to apply them.
 */
using System;
using System.Collections.Generic;

using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Navigation;
using Windows.Globalization.NumberFormatting;
using Windows.UI.Popups;
using C1.Xaml.ImportServices;

namespace C1.Xaml.SsrsViewer
{
    public sealed partial class PageSettingsFlyout : SettingsFlyout
    {
        C1SsrsViewer _viewer;
        List<BaseSetting> _sets;

        internal PageSettings PageSettings 
        {
            get { return _viewer.PageSettings; }
        }


        /// <summary>
        /// Reads PageSettings once so every setting entry is initialised from the same object.
        /// </summary>
        internal void InitValues()
        {
            var pageSettings = PageSettings;
            foreach (var set in _sets)
            {
                set.InitValue(pageSettings);
            }
        }

        /// <summary>
        /// The await hands control back to the UI while the viewer applies the settings.
        /// </summary>
        private async void OkButton_Click(object sender, RoutedEventArgs e)
        {
            await _viewer.ApplyPageSettings();
        }
    }
}
