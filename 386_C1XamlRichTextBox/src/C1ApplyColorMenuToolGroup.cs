/*
 * Groups color tools in a menu and shows the chosen color in its own header. Its click handler and
 * SetValue are empty, so clicking the group itself never recolors text. When the selected index or
 * the item list changes, the header is rebuilt from the selected child's header.
 */
using C1.Xaml.RichTextBox.Documents;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.RichTextBox
{
    /// <summary>
    ///  Represents a group of color selectors in the menu.
    /// </summary>
    public class C1ApplyColorMenuToolGroup : C1ApplyColorMenuTool
    {
        /// <summary>
        /// Initializes the new instance of <see cref="C1ApplyColorMenuToolGroup"/>.
        /// </summary>
        public C1ApplyColorMenuToolGroup() 
        {
            DefaultStyleKey = typeof(C1ApplyColorMenuToolGroup);
        }

        /// <inheritdoc cref="C1ApplyColorMenuTool.OnClick(object, SourcedEventArgs)"/>
        protected override void OnClick(object sender, SourcedEventArgs e)
        {
        }

        /// <inheritdoc cref="C1ApplyColorMenuTool.SetValue"/>
        protected override void SetValue(C1TextRange range, Brush brush)
        {
        }

        /// <inheritdoc cref="C1MenuToolGroup.OnSelectedIndexChanged(int)"/>
        protected override void OnSelectedIndexChanged(int oldValue)
        {
            base.OnSelectedIndexChanged(oldValue);
            SetHeader();
        }

        /// <inheritdoc cref="C1MenuToolGroup.OnItemsChanged(object)"/>
        protected override void OnItemsChanged(object e)
        {
            base.OnItemsChanged(e);
            SetHeader();
        }
        private void SetHeader()
        {
            // An empty group, a SelectedIndex of -1, or an index past the end leaves the current
            // header unchanged.
            if (Items.Count > 0 && SelectedIndex >= 0 && SelectedIndex < Items.Count)
            {
                // Children that are not color tools, or whose header is not a
                // C1ApplyColorMenuToolHeader, also leave the header as it is.
                C1ApplyColorMenuTool item = Items[SelectedIndex] as C1ApplyColorMenuTool;
                if (item != null)
                {
                    C1ApplyColorMenuToolHeader h = item.Header as C1ApplyColorMenuToolHeader;
                    if (h != null)
                    {
                        // The label comes from the group's ToolTip rather than the child's Text,
                        // so the group keeps its own name while showing the child's color.
                        Header = new C1ApplyColorMenuToolHeader{ Text = ToolTip.ToString(), Color = h.Color };
                    }
                }
            }
        }
    }
}
