using System.Linq;
using C1.Silverlight.RichTextBox.Documents;
using C1.Silverlight.RichTextBox.Resources;

namespace C1.Silverlight.RichTextBox
{
    /// <summary>
    /// Represent the tool of vertical center align.
    /// </summary>
    public class C1VerticalCenterAlignTool : C1ToggleButtonTool<C1VerticalAlignment?>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1VerticalCenterAlignTool"/> class.
        /// </summary>
        public C1VerticalCenterAlignTool()
        {
            DefaultStyleKey = typeof(C1VerticalCenterAlignTool);
            Extensions.SetToolTip(this, C1_Silverlight_RichTextBox_Toolbar.Tools_VerticalCenterAlign);
        }

        /// <summary>
        /// Updates the tool state.
        /// </summary>
        public override void Update()
        {
            base.Update();
            // Enabled only when some edit range holds table cells and the editor is enabled and
            // not read-only; this runs after base.Update so it overrides any enabled state the
            // base sets.
            IsEnabled = RichTextBox != null
                && RichTextBox.EditRanges.Any(r => r.Cells.Any())
                && RichTextBox.IsEnabled
                && !RichTextBox.IsReadOnly;
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="range">The range.</param>
        /// <param name="value">The value.</param>
        protected override void SetValue(C1TextRange range, C1VerticalAlignment? value)
        {
            // Unchecking writes Top rather than clearing, so cells never go back to an unset
            // alignment through this tool.
            range.VerticalAlignment = value;
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="range">The range.</param>
        /// <returns></returns>
        protected override C1VerticalAlignment? GetValue(C1TextRange range)
        {
            return range.VerticalAlignment;
        }

        /// <summary>
        /// Gets the checked value.
        /// </summary>
        /// <value>The checked value.</value>
        protected override C1VerticalAlignment? CheckedValue
        {
            // Middle is the checked state; any other alignment, including Bottom, shows this
            // button unchecked.
            get { return C1VerticalAlignment.Middle; }
        }

        /// <summary>
        /// Gets the UnChecked value.
        /// </summary>
        /// <value>The UnChecked value.</value>
        protected override C1VerticalAlignment? UnCheckedValue
        {
            get { return C1VerticalAlignment.Top; }
        }
    }
}
