/*
 * Code-behind whose only work is loading the control's markup in the constructor.
 */
using System.Windows;
using System.Windows.Controls;


namespace C1.LightSwitch.PdfViewer.Classes.Controls
{
    public partial class ProgressControl : UserControl
    {
        public ProgressControl()
        {
            InitializeComponent();
        }
    }
}
