using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace C1.Silverlight.Olap
{
    /// <summary>
    /// Contains a pair of value and its label
    /// </summary>
    public class ValueLabel
    {
        public double Value { get; set; }
        public string Label { get; set; }
        public override string ToString()
        {
            // Returns the label alone so that a list or combo box showing this pair displays the
            // label text, not the numeric value.
            return Label;
        }
    }
}
