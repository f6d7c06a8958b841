using System.Linq;
using C1.Silverlight.RichTextBox.Documents;
using C1.Silverlight.RichTextBox.Resources;

namespace C1.Silverlight.RichTextBox
{
    /// <summary>
    /// Represent the tool of bottom align.
    /// </summary>
    public class C1BottomAlignTool : C1ToggleButtonTool<C1VerticalAlignment?>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1BottomAlignTool"/> class.
        /// </summary>
        public C1BottomAlignTool()
        {
            DefaultStyleKey = typeof(C1BottomAlignTool);
            Extensions.SetToolTip(this, C1_Silverlight_RichTextBox_Toolbar.Tools_BottomAlign);
        }

        /// <summary>
        /// Updates the tool state.
        /// </summary>
        public override void Update()
        {
            base.Update();
            // Alignment applies to table cells only, so the button is disabled unless some edit
            // range contains at least one cell and the editor accepts input.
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
            // Null is passed straight through to the range; unchecking sets Top rather than
            // clearing the alignment.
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
            // Bottom and the vertical-center tool's Middle share Top as the unchecked value, so
            // turning either off returns cells to Top.
            get { return C1VerticalAlignment.Bottom; }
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
