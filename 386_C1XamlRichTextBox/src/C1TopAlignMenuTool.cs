using C1.Xaml.RichTextBox.Documents;
using System.Linq;
using Windows.UI.Xaml;

namespace C1.Xaml.RichTextBox
{
    internal class C1TopAlignAction {
        internal static bool CanSetTopAlign(C1RichTextBox rtb) {
            if (rtb != null) {
                // The tool is enabled only if at least one edit range contains table cells and the
                // editor is enabled and writable.
                return rtb.EditRanges.Any((r) => { return r.Cells.Any(); }) && rtb.IsEnabled && !rtb.IsReadOnly;
            }
            return false;
        }
        internal static void SetVerticalAlignment(C1TextRange range,C1VerticalAlignment? value) {
            range.VerticalAlignment = value;
        }
        internal static C1VerticalAlignment? GetVerticalAlignment(C1TextRange range) {
            return range.VerticalAlignment;
        }        
    }

    /// <summary>
    /// Specifies the Top Align tool inside the Table Items tool.
    /// </summary>
    public class C1TopAlignMenuTool : C1ToggleMenuTool
    {
        private C1VerticalAlignment? _effectiveValue = null;
        /// <summary>
        /// Initializes a new instance of the <see cref="C1TopAlignMenuTool"/> class.
        /// </summary>
        public C1TopAlignMenuTool()
        {
            this.DefaultStyleKey = typeof(C1TopAlignMenuTool);
        }

        /// <summary>
        /// Updates the corresponding IsEnabled properties.
        /// </summary>
        public override void Update()
        {
            base.Update();
            if (this.RichTextBox != null)
            {
                // The tool is checked only when every edit range is top-aligned; a null alignment
                // does not match.
                this.IsChecked = this.RichTextBox.EditRanges.All((r) => { return C1VerticalAlignment.Top.Equals(r.VerticalAlignment); });
            }
            this.IsEnabled = C1TopAlignAction.CanSetTopAlign(RichTextBox);
        }

        /// <summary>
        /// Sets the value of <see cref="C1TextRange" /> object.
        /// </summary>
        /// <param name="range">The range.</param>
        protected override void SetValue(C1TextRange range)
        {
            // This applies the value chosen by SetEffectiveValue, which the click runs first.
            range.VerticalAlignment = _effectiveValue;
        }

        /// <summary>
        /// Sets the value of <see cref="IsChecked" />.
        /// </summary>
        protected override void SetEffectiveValue()
        {
            // When the tool is checked, clicking it resets the cells to Middle; when it is not
            // checked, clicking sets Top.
            _effectiveValue = this.IsChecked ? C1VerticalAlignment.Middle : C1VerticalAlignment.Top;
        }
    }
}
