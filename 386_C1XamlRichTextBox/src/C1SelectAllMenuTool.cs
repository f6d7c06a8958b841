using C1.Xaml.RichTextBox.Documents;

namespace C1.Xaml.RichTextBox
{
    ///  <summary>
    ///  Represents main menu tool, for select all.
    ///  </summary>
    public class C1SelectAllMenuTool : C1MenuTool
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1SelectAllMenuTool"/>.
        /// </summary>
        public C1SelectAllMenuTool()
        {
            DefaultStyleKey = typeof(C1SelectAllMenuTool);
        }

        /// <inheritdoc cref="C1MenuTool.Do(C1TextRange)"/>
        protected override void Do(C1TextRange range)
        {
            // The range argument is ignored; the whole document is selected.
            RichTextBox.SelectAll();
        }
    }
}
