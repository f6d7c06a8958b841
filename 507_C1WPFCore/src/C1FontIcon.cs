/*
 * Clones the font icon and mirrors its templated text label horizontally when the control lays out
 * right to left.
 */
using System.Windows;
using C1.CodeGeneration;

namespace C1.WPF.Core
{
    partial class C1FontIcon
    {
        /// <summary>
        /// Creates a deep copy of the current <see cref="C1FontIcon"/>.
        /// </summary>
        /// <returns></returns>
        public C1FontIcon Clone()
        {
            // TextDecorations is cloned, while the text, font settings and brushes are assigned as
            // they are.
            return new C1FontIcon
            {
                Text = Text,
                TextDecorations = TextDecorations?.Clone(),
                FontFamily = FontFamily,
                FontSize = FontSize,
                FontStretch = FontStretch,
                FontStyle = FontStyle,
                FontWeight = FontWeight,
                Foreground = Foreground,
                Background = Background
            };
        }

        private void UpdateText()
        {
        }

        protected override void OnFlowDirectionChanged()
        {
            UpdateFlowDirection();
        }

        private void UpdateFlowDirection()
        {
            // Before the template is applied there is no label, and InitializeUI repeats this
            // update once the label exists.
            if (_label == null)
            {
                return;
            }

            // Right to left passes -1, which mirrors the label about the center origin (0.5, 0.5)
            // that InitializeUI sets; any other direction passes 1.
            _label.SetRenderScaleX(this.IsRTL() ? -1 : 1);
        }
    }
}
