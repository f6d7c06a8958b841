/*
 * Toggle that shows or hides table gridlines by adding or removing one C1GridlinesPainter in the
 * editor's Painters list. Its checked state is whether that instance is present, and the range
 * argument is not used.
 */
using System;
using System.Windows;

using C1.WPF.RichTextBox.Documents;

namespace C1.WPF.RichTextBox.Ribbon
{
    /// <summary>
    /// The ShowGridlines tool for RichTextBoxRibbon.
    /// </summary>
    public class C1ShowGridlinesTool : RichTextBoxToggleButtonTool<bool>
    {
        /// <summary>
        /// There is one painter per tool, so Contains and Remove act on this exact instance.
        /// </summary>
        C1GridlinesPainter _painter = new C1GridlinesPainter();

        public C1ShowGridlinesTool() : base()
        {
            DefaultStyleKey = typeof(C1ShowGridlinesTool);

            UpdateLabel();
        }

        /// <inheritdoc />
        public override void UpdateLabel()
        {
            Label = Resources.Resources.Tools_Gridlines;
            Description = Resources.Resources.Tools_ShowGridlines;
        }

        protected override void SetValue(C1TextRange range, bool value)
        {
            // The Contains check stops repeated checked values from adding the painter twice;
            // unchecking removes it.
            if (value && !RichTextBox.Painters.Contains(_painter))
                RichTextBox.Painters.Add(_painter);
            else if (!value)
                RichTextBox.Painters.Remove(_painter);
        }
        protected override bool GetValue(C1TextRange range)
        {
            return RichTextBox.Painters.Contains(_painter);
        }

        protected override bool CheckedValue => true;
        protected override bool UnCheckedValue => false;
    }
}
