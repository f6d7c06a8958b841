/*
 * Button subclass whose look comes from a default style keyed to its own type; usable as a
 * filter-editor template button.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Automation.Peers;
using System.Windows.Automation;

namespace C1.WPF.FlexGrid
{
    /// <summary>
    /// Button with a hyperlink appearance.
    /// </summary>
    public class HyperlinkButton : Button
    {
        public HyperlinkButton()
        {
            this.DefaultStyleKey = typeof(HyperlinkButton);
        }
    }
}
