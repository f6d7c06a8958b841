using System.Collections.Generic;
using C1.Xaml;
using C1.Xaml.RichTextBox;
using C1.Xaml.RichTextBox.Documents;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.RichTextBox
{
    /// <summary>
    /// MenuTool to change the font family of the selected text.
    /// </summary>
    public class C1FontFamilyMenuTool : C1MenuTool
    {
        /// <summary>
        /// Gets or sets the font families offered by the picker.
        /// </summary>
        public List<string> FontFamilies
        {
            get { return (List<string>)GetValue(FontFamiliesProperty); }
            set { SetValue(FontFamiliesProperty, value); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1FontFamilyMenuTool"/> class.
        /// </summary>
        public C1FontFamilyMenuTool()
        {
            this.DefaultStyleKey = typeof(C1FontFamilyMenuTool);
        }

        /// <summary>
        /// Called when <see cref="Button.Click"/> is raised for the owner menu.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="SourcedEventArgs"/> instance containing the event data.</param>
        protected override void OnClick(object sender, SourcedEventArgs e)
        {
            // Without an editor there is no selection to read or change, so no picker opens.
            if (this.RichTextBox == null)
            {
                return;
            }

            C1FontFamilyPicker dialog = new C1FontFamilyPicker();
            dialog.FontFamilies = FontFamilies;
            Flyout popup = new Flyout()
            {
                Content = dialog,
                Placement = FlyoutPlacementMode.Top,
            };

            // Preselects the selection's font each time the flyout opens. It skips this when the
            // selection reports no family.
            popup.Opening += (s, arg) =>
            {
                if (this.RichTextBox.Selection.FontFamily != null)
                {
                    dialog.SelectedFont = this.RichTextBox.Selection.FontFamily.Source;
                }
            };

            // Closes the flyout before editing. It checks the editor again because it may be
            // detached while the picker is open.
            dialog.Completed += (a, d) =>
            {
                popup.Hide();
                if (this.RichTextBox == null)
                {
                    return;
                }

                // Groups every edit range into one undo step.
                using (new DocumentHistoryGroup(this.RichTextBox.DocumentHistory))
                {
                    C1TextRange range = this.RichTextBox.Selection;
                    range.TrimRuns();
                    // Reassigns the trimmed range so the visible selection matches what gets
                    // changed.
                    this.RichTextBox.Selection = range;

                    foreach (C1TextRange rangeEdit in range.EditRanges)
                    {
                        rangeEdit.FontFamily = new FontFamily(dialog.SelectedFont);
                    }

                    // Gives focus back to the editor.
                    this.RichTextBox.Focus();
                }
            };

            // Work is done here through the flyout, which is why Do is empty.
            popup.ShowAt(this.Menu.RootElement);
        }

        /// <summary>
        /// Performs the operation with the specified <see cref="C1TextRange"/>.
        /// </summary>
        /// <param name="range">The <see cref="C1TextRange"/>.</param>
        protected override void Do(C1TextRange range)
        {
        }

        /// <summary>
        /// Identifies the <see cref="FontFamilies"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FontFamiliesProperty =
            DependencyProperty.Register("FontFamilies", typeof(List<string>), typeof(C1FontFamilyMenuTool), null);
    }
}
