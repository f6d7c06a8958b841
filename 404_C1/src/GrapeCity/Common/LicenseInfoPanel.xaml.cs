using System;
using System.Windows;
using System.Windows.Controls;

namespace GrapeCity.Common // FB25765 (LC update)
{
    /// <summary>
    /// LicenseInfoPanel.xaml の相互作用ロジック
    /// </summary>
    internal partial class LicenseInfoPanel : UserControl
    {
        public LicenseInfoPanel()
        {
            // Skips inherited property values up to the theme, so the host window's styling does
            // not reach the panel.
            this.InheritanceBehavior = InheritanceBehavior.SkipToThemeNow;
            InitializeComponent();
        }

        /// <summary>
        /// 右下のOKボタンが押された。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void okButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Raises Close; the panel does not close any window itself.
            if (Close != null)
            {
                Close(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// OKボタンが押された。
        /// </summary>
        public event EventHandler Close;

    }
}
