// Written here: what the XAML compiler, which this build does not have, would generate for RecChoiceControl.xaml
// (its named buttons and InitializeComponent). The markup is loaded at run time and the named elements found.
using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.Schedule
{
    public partial class RecChoiceControl
    {
        private Button one;
        private Button series;

        private void InitializeComponent()
        {
            Application.LoadComponent(this, new Uri("ms-appx:///C1.UWP.Schedule/Xaml/Schedule/RecChoiceControl.xaml"));
            one = (Button)FindName("one");
            series = (Button)FindName("series");
            one.Click += one_Click;
            series.Click += series_Click;
        }
    }
}
