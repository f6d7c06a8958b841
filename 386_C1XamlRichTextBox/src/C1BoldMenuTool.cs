/*
 * Toggles bold on the rich text box's edit ranges. Update reads whether every range is already
 * bold into IsChecked and derives _effectiveValue from that. SetValue then writes that stored
 * weight, so it follows whatever state Update or SetEffectiveValue last computed.
 */
using System;
using System.Linq;
using C1.Xaml.RichTextBox.Documents;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.ApplicationModel;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Navigation;
using Windows.UI.Text;

namespace C1.Xaml.RichTextBox
{
    /// <summary>
    /// A MenuTool that lets you bold the selection.
    /// </summary>
    public class C1BoldMenuTool : C1ToggleMenuTool
    {
        private FontWeight _effectiveValue;

        public C1BoldMenuTool()
        {
            this.DefaultStyleKey = typeof(C1BoldMenuTool);
        }
        protected override void SetEffectiveValue()
        {
            // The value is the opposite of the current state: checked (already bold) yields
            // Normal, so applying it unbolds.
            _effectiveValue = IsChecked ? FontWeights.Normal : FontWeights.Bold;
        }
        protected override void SetValue(C1TextRange range)
        {
            range.FontWeight = _effectiveValue;
        }
        public override void Update()
        {
            if (RichTextBox != null)
            {
                // All returns true for an empty EditRanges, and a range whose FontWeight is null
                // counts as not bold.
                IsChecked = RichTextBox.EditRanges.All(r => FontWeights.Bold.Equals(r.FontWeight));
                SetEffectiveValue();
            }
        }
    }
}
