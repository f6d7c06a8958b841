// Written from its callers (RichTextBoxColorTool.cs: the colour tools implement it, their drop-down's proxy calls it).
// No part holds it.
using System.Windows.Media;

namespace C1.WPF.RichTextBox.Ribbon
{
    /// <summary>
    /// A tool that applies the brush picked in its colour drop-down.
    /// </summary>
    internal interface IColorAction
    {
        /// <summary>
        /// Applies the picked brush.
        /// </summary>
        void OnBrushSelected(Brush brush);
    }
}
