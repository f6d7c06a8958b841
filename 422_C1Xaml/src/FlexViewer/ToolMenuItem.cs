// An item of the viewer's tool menu, in no part for UWP (C1.WPF.Ribbon's ToolMenuItem is a ribbon button): written
// from its callers in C1FlexViewer.cs (the default items of FillMenu, GetIndexForTool, SetItemState, the menu
// containers that bind Visibility and IsEnabled one way and read Label for the accessible name) and ToolMenu.cs
// (InvokeItem opens the item's tool).
using System.ComponentModel;
using Windows.UI.Xaml;

namespace C1.Xaml.FlexViewer
{
    /// <summary>
    /// An item of the tool menu of <see cref="C1FlexViewer"/>: the glyph and label it shows and the tool it opens.
    /// </summary>
    public class ToolMenuItem : INotifyPropertyChanged
    {
        private bool _isEnabled = true;
        private Visibility _visibility = Visibility.Visible;

        /// <summary>
        /// Creates an item.
        /// </summary>
        /// <param name="glyph">The symbol shown (a character of the Segoe MDL2 Assets font).</param>
        /// <param name="tool">The tool the item opens.</param>
        /// <param name="label">The label, also the item's accessible name.</param>
        public ToolMenuItem(string glyph, FlexViewerTool tool, string label)
        {
            Glyph = glyph;
            Tool = tool;
            Label = label;
        }

        /// <summary>The symbol shown.</summary>
        public string Glyph { get; }

        /// <summary>The tool the item opens.</summary>
        public FlexViewerTool Tool { get; }

        /// <summary>The label.</summary>
        public string Label { get; }

        /// <summary>Whether the item can be invoked; the viewer enables an item when the document supports its tool.</summary>
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                if (_isEnabled != value)
                {
                    _isEnabled = value;
                    OnPropertyChanged(nameof(IsEnabled));
                }
            }
        }

        /// <summary>Whether the item is shown.</summary>
        public Visibility Visibility
        {
            get { return _visibility; }
            set
            {
                if (_visibility != value)
                {
                    _visibility = value;
                    OnPropertyChanged(nameof(Visibility));
                }
            }
        }

        /// <summary>Occurs when <see cref="IsEnabled"/> or <see cref="Visibility"/> changes.</summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
