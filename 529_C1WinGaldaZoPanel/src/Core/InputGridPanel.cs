using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.GaldaZoPanel
{
    /// <summary>
    /// The base of the panel's items that hold other items and lay them out themselves (the grid panel).
    /// Written from its callers (GaldaZoPanel, XInputLayoutPanelBase, the designers).
    /// </summary>
    public abstract class InputLayoutPanelBase : InputComponent
    {
        private InputComponentCollection _items;

        internal InputLayoutPanelBase()
        {
        }

        /// <summary>Gets the items the panel holds.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public InputComponentCollection Items
        {
            get { return _items; }
        }

        internal override void CreateCollection()
        {
            _items = new InputComponentCollection(this);
        }

        internal override void ClearCollection()
        {
            if (_items != null)
                _items.Clear();
        }

        internal override InputComponentCollection GetComponents()
        {
            return _items;
        }
    }

    /// <summary>The width of one column of an <see cref="InputGridPanel"/>.</summary>
    public class ColumnDefinition
    {
        /// <summary>Gets or sets how the width is given: in pixels, in percent of the width left, or by the content.</summary>
        [DefaultValue(SizeType.Percent)]
        public SizeType SizeType { get; set; } = SizeType.Percent;

        /// <summary>Gets or sets the width (pixels, or percent).</summary>
        public int Width { get; set; } = 50;
    }

    /// <summary>The height of one row of an <see cref="InputGridPanel"/>.</summary>
    public class RowDefinition
    {
        /// <summary>Gets or sets how the height is given: in pixels, in percent of the height left, or by the content.</summary>
        [DefaultValue(SizeType.AutoSize)]
        public SizeType SizeType { get; set; } = SizeType.AutoSize;

        /// <summary>Gets or sets the height (pixels, or percent).</summary>
        public int Height { get; set; } = 20;
    }

    /// <summary>
    /// Represents a grid in an input panel: its items sit in cells (their RowIndex and ColumnIndex, spanning
    /// RowSpan rows and ColumnSpan columns); the columns and rows are sized by their definitions.
    /// </summary>
    [ToolboxItem(false)]
    public class InputGridPanel : InputLayoutPanelBase
    {
        private readonly List<ColumnDefinition> _columns = new List<ColumnDefinition> { new ColumnDefinition(), new ColumnDefinition() };
        private readonly List<RowDefinition> _rows = new List<RowDefinition> { new RowDefinition(), new RowDefinition() };

        /// <summary>Initializes a new instance of the <see cref="InputGridPanel"/> class with two columns and two rows.</summary>
        public InputGridPanel()
        {
        }

        /// <summary>Gets the column definitions.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public List<ColumnDefinition> ColumnDefinitions
        {
            get { return _columns; }
        }

        /// <summary>Gets the row definitions.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public List<RowDefinition> RowDefinitions
        {
            get { return _rows; }
        }

        internal override void CreateElement()
        {
            XInputElement = new XInputGridPanel(this);
        }

        internal override NewItemType GetItemType()
        {
            return NewItemType.InputGridPanel;
        }

        internal XInputGridPanel XInputGridPanel
        {
            get { return (XInputGridPanel)XInputElement; }
        }

        /// <summary>The cell (column, row) under a point of the panel.</summary>
        internal Point GetLocation(Point location)
        {
            return XInputGridPanel.GetLocation(location);
        }
    }
}
