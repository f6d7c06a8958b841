using C1.Xaml.RichTextBox.Documents;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.RichTextBox
{
    ///  <summary>
    ///  An abstract base class that defines <see cref="C1RichTextBox"/> features.
    ///  </summary>
    public abstract class C1ApplyColorMenuTool : C1RadialMenuItem
    {
        /// <summary>
        /// Sets the color to the <paramref name="range"/>.
        /// </summary>
        /// <param name="range"></param>
        /// <param name="brush"></param>
        protected abstract void SetValue(C1TextRange range, Brush brush);
        /// <summary>
        /// Initializes a new instance of the <see cref="C1ApplyColorMenuTool"/>.
        /// </summary>
        public C1ApplyColorMenuTool()
        {
            // By default the selection is normalized to run boundaries before the color is
            // applied.
            TrimRuns = true;
            Click += OnClick;
        }

        /// <summary>
        /// Changes the color of the selected text.
        /// </summary>
        /// <param name="sender">Initiator of the callback function.</param>
        /// <param name="e">Event's args.</param>
        protected virtual void OnClick(object sender, SourcedEventArgs e)
        {
            // Acts only when the item carries a Brush in Tag, whatever its position in the menu.
            if (RichTextBox != null && Tag is Brush)
            {
                Update();
            }
        }

        internal virtual void Update()
        {
            if (RichTextBox != null)
            {
                Brush brush = Tag as Brush;
                // All edits below form one history group, so a single undo reverts the whole color
                // change.
                using (new DocumentHistoryGroup(RichTextBox.DocumentHistory))
                {
                    C1TextRange range = RichTextBox.Selection;
                    if (TrimRuns)
                    {
                        // The trimmed range is written back to the selection because EditRanges is
                        // read from RichTextBox.Selection, not from the local range.
                        range.TrimRuns();
                        RichTextBox.Selection = range;
                    }
                    // The selection may span several editable ranges, and each gets the brush
                    // separately.
                    foreach (var rg in RichTextBox.Selection.EditRanges)
                    {
                        SetValue(rg, brush);
                    }
                }
                C1ApplyColorMenuToolHeader h = Header as C1ApplyColorMenuToolHeader;
                if (h != null)
                {
                    // A new header instance is built so the displayed swatch refreshes to the
                    // applied brush.
                    Header = new C1ApplyColorMenuToolHeader { Text = h.Text, Color = brush };
                }
                if (Parent != null)
                {
                    // The parent group's swatch is updated too, so it shows the most recently
                    // applied color.
                    C1ApplyColorMenuToolGroup g = Parent as C1ApplyColorMenuToolGroup;
                    if (g != null)
                    {
                        h = g.Header as C1ApplyColorMenuToolHeader;
                        if (h != null)
                        {
                            g.Header = new C1ApplyColorMenuToolHeader { Text = h.Text, Color = brush };
                        }
                    }
                }
                // Returns focus to the editor after the menu click, so typing continues in the
                // document.
                RichTextBox.Focus(FocusState.Programmatic);
            }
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
        public static readonly DependencyProperty RichTextBoxProperty = C1RichTextTool.RegisterProperty(typeof(C1ApplyColorMenuTool));
    }
}
