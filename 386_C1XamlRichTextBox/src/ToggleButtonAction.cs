using C1.Xaml.RichTextBox.Documents;
using System;
using Windows.UI.Xaml;
namespace C1.Xaml.RichTextBox
{
    internal class ToggleButtonAction {
        internal static void OnToggleButtonClick(C1RichTextBox rtb, bool IsAlignTool, Action<C1TextRange> action) {
            if (rtb != null)
            {
                // All the changes made by one click are grouped, so a single undo reverts them.
                using (new DocumentHistoryGroup(rtb.DocumentHistory))
                {
                    var range = rtb.Selection;
                    // For an align tool on a selected table, the whole selection is changed in one
                    // call, with no trimming or splitting into ranges.
                    if (range.Table != null && range.Table.IsSelected && IsAlignTool)
                    {
                        action.Invoke(range);
                        return;
                    }
                    // The runs are trimmed and the selection is reassigned before the ranges are
                    // enumerated, so the ranges follow the trimmed bounds.
                    range.TrimRuns();
                    rtb.Selection = range;
                    foreach (var r in range.ExactEditRanges)
                    {
                        action.Invoke(r);
                    }
                    // Focus goes back to the editor only on the per-range path; the early return
                    // for a selected table skips it.
                    rtb.Focus(FocusState.Programmatic);
                }
            }
        }
    }
    /// <summary>
    /// Toggle tool menu.
    /// </summary>
    public abstract class C1ToggleMenuTool : C1RadialMenuItem, IUpdateableTool
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1ToggleMenuTool"/> class.
        /// </summary>
        public C1ToggleMenuTool()
        {
            this.Click += OnClick;
        }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is align tool.
        /// </summary>
        protected bool IsAlignTool { get; set; }

        /// <summary>
        /// Performs the custom Click functionality.
        /// </summary>
        private void OnClick(object sender, SourcedEventArgs e)
        {
            // SetEffectiveValue is called first, so SetValue applies the value set for this click.
            SetEffectiveValue();
            ToggleButtonAction.OnToggleButtonClick(RichTextBox, IsAlignTool, (range) => SetValue(range));
        }

        /// <summary>
        /// Performs the action based on <see cref="IsChecked" />.
        /// </summary>
        /// <param name="range">The range.</param>
        protected abstract void SetValue(C1TextRange range);

        /// <summary>
        /// Sets the value of <see cref="IsChecked" />.
        /// </summary>
        protected abstract void SetEffectiveValue();

        /// <summary>
        /// Updates the specified instance.
        /// </summary>
        public virtual void Update()
        {
        }

        /// <summary>
        /// The dependency property is registered through C1RichTextTool, keyed by this type.
        /// </summary>
        public static readonly DependencyProperty RichTextBoxProperty = C1RichTextTool.RegisterProperty(typeof(C1ToggleMenuTool));
        /// <summary>
        /// Gets or sets a value indicating whether the tool is checked.
        /// </summary>
        /// <value>
        /// <c>true</c> if the value of the tool is checked; otherwise, <c>false</c>. 
        /// </value>
        protected bool IsChecked { get; set; } 

        /// <summary>
        /// Gets or sets <c>C1RichTextBox</c> associated with the RichTextBox property.
        /// </summary>
        public C1RichTextBox RichTextBox
        {
            get { return (C1RichTextBox)GetValue(RichTextBoxProperty); }
            set { SetValue(RichTextBoxProperty, value); }
        }
    }
}
