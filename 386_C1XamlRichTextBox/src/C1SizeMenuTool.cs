using C1.Xaml.RichTextBox.Documents;
using Windows.UI.Xaml;

namespace C1.Xaml.RichTextBox
{
    ///  <summary>
    ///  An abstract base class that defines <see cref="C1RichTextBox"/> features.
    ///  </summary>
    public abstract class C1SizeMenuTool : C1RadialNumericItem
    {
        /// <summary>
        /// Sets the size to the <paramref name="range"/>.
        /// </summary>
        /// <param name="range"></param>
        /// <param name="value"></param>
        protected abstract void SetValue(C1TextRange range, double? value);

        /// <summary>
        /// Initializes a new instance of the <see cref="C1SizeMenuTool"/>.
        /// </summary>
        public C1SizeMenuTool()
        {
            TrimRuns = true;
            Click += OnClick;
        }

        private void OnClick(object sender, SourcedEventArgs e)
        {
            if (RichTextBox == null)
            {
                return;
            }
            // Groups the trim and the size change into one undo step.
            using (new DocumentHistoryGroup(RichTextBox.DocumentHistory))
            {
                C1TextRange range = RichTextBox.Selection;
                if (TrimRuns)
                {
                    range.TrimRuns();
                    // The trimmed range is written back to the selection so that it matches what
                    // was resized.
                    RichTextBox.Selection = range;
                }
                // Value may be null, and implementations receive it as is.
                SetValue(range, Value);
            }
            RichTextBox.Focus(FocusState.Programmatic);
        }

        /// <summary>
        /// Gets or sets a value that indicates if the tool will split the current selection 
        /// between two runs that have different formatting or combine adjoining runs with matching formatting into one run. The default value is true.
        /// </summary>
        protected bool TrimRuns
        {
            get;
            set;
        }

        ///  <summary>
        ///  Gets or sets the <see cref="C1RichTextBox"/> control that this tool acts on.
        ///  </summary>
        public C1RichTextBox RichTextBox
        {
            get { return (C1RichTextBox)GetValue(RichTextBoxProperty); }
            set { SetValue(RichTextBoxProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="RichTextBox"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RichTextBoxProperty = C1RichTextTool.RegisterProperty(typeof(C1SizeMenuTool));
    }
}
