using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using C1.WPF.RichTextBox.Documents;

namespace C1.WPF.RichTextBox.Ribbon
{
    /// <summary>
    /// Wraps and abstract class represents <see cref="RichTextBoxButtonTool" />
    /// instances within a ribbon.
    /// </summary>
    public abstract class RichTextBoxButtonTool : C1.WPF.Ribbon.C1ButtonTool
    {
        protected abstract void Do(C1TextRange range);

        /// <summary>
        /// Initializes a new instance of the <see cref="RichTextBoxButtonTool" /> class.
        /// </summary>
        public RichTextBoxButtonTool()
        {
            // Runs are trimmed by default; a subclass that must not change the selection turns
            // this off in its constructor.
            TrimRuns = true;
        }

        /// <summary>
        /// Invokes when the current item is clicked.
        /// </summary>
        protected override void OnClick()
        {
            base.OnClick();
            ButtonToolAction.OnButtonClick(RichTextBox, TrimRuns, Do);
        }

        protected bool TrimRuns
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the related <see cref="C1RichTextBox" />.
        /// </summary>
        public C1.WPF.RichTextBox.C1RichTextBox RichTextBox
        {
            get { return (C1.WPF.RichTextBox.C1RichTextBox)GetValue(RichTextBoxTool.RichTextBoxProperty); }
        }
    }
}
