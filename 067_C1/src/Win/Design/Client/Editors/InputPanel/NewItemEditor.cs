/*
 * Drop-down editor that adds a new item to the component being edited rather than changing the
 * property value, which it returns unchanged on every path. On first use it asks the server for
 * the component's item names and fills an owner-drawn list with them and their icons. A mouse
 * click or Enter records the chosen index and closes the drop-down. Once DropDownControl returns,
 * a chosen entry becomes an AddNewItemRequest. The InputControlHost entry first asks for a class
 * name in a ControlHostForm.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Resources;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Microsoft.DotNet.DesignTools.Client;
using C1.Win.Design.Client.Enums.InputPanel;
using C1.Win.Design.Client.Proxies.InputPanel;
using C1.Win.Design.Protocol.Endpoints.InputPanel;
using Microsoft.DotNet.DesignTools.Client.Proxies;

namespace C1.Win.Design.Client.Editors.InputPanel
{
    /// <summary>
    /// List entry pairing a NewItemType with its icon; Name, the enum member name, is both the
    /// drawn text and the type name sent to the server.
    /// </summary>
    class ItemType
    {
        public NewItemType NewItemType { get; set; }
        public string Name => NewItemType.ToString();
        public Image Icon { get; set; }
    }

    public sealed class NewItemEditor : UITypeEditor
    {
        ListBox _typesListBox;
        IWindowsFormsEditorService _editorService;
        readonly int _itemHeight = 18;
        readonly int _listBoxWidth = 148;
        readonly int _listBoxExtraWidth = 4;
        /// <summary>
        /// Index picked in the current drop-down session, or -1 when nothing was picked; written by
        /// the click and Enter handlers.
        /// </summary>
        int _selectedIndex;

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) => UITypeEditorEditStyle.DropDown;

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            _editorService = null;

            // Nothing happens unless a provider and a component instance are available.
            if (provider != null && context.Instance != null)
            {
                DesignerSession session = provider.GetRequiredService<DesignerSession>();

                _editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

                // The list and its entries are built only once, so the item names come from the
                // server once per editor instance.
                if (_typesListBox == null)
                {
                    _typesListBox = new ListBox
                    {
                        BorderStyle = BorderStyle.None,
                        DrawMode = DrawMode.OwnerDrawFixed,
                        ItemHeight = _itemHeight,
                        Width = _listBoxWidth
                    };

                    var inputComponent = session.Client.SendRequest<GetItemResponse>(new GetItemRequest(context.Instance)).InputComponent;

                    for (int i = 0; i < inputComponent.ItemNames.Length; i++)
                    {
                        // Each server-supplied name must match a NewItemType member name, or
                        // Enum.Parse throws.
                        NewItemType newItemType = (NewItemType)Enum.Parse(typeof(NewItemType), inputComponent.ItemNames[i]);
                        _typesListBox.Items.Add(new ItemType { NewItemType = newItemType, Icon = GaldaZoPanelAspect.GetItemImage(newItemType) });
                    }

                    // The list is sized to show every item without scrolling, e.g. 5 items × 18 px
                    // = 90 px.
                    _typesListBox.Height = _typesListBox.Items.Count * _typesListBox.ItemHeight;
                    _typesListBox.DrawItem += TypesListBox_DrawItem;
                    _typesListBox.MouseClick += TypesListBox_MouseClick;
                    _typesListBox.KeyDown += TypesListBox_KeyDown;
                }
                else if (_typesListBox.Parent != null)
                {
                    // On reuse the drop-down host is widened to the list width plus 4, i.e. 152
                    // px.
                    _typesListBox.Parent.Width = _listBoxWidth + _listBoxExtraWidth;
                }

                // Both are cleared so a selection from the previous session cannot add an item
                // now.
                _typesListBox.SelectedIndex = -1;
                _selectedIndex = -1;
                _editorService.DropDownControl(_typesListBox);

                if (_selectedIndex >= 0)
                {
                    ItemType typeItem = (ItemType)_typesListBox.Items[_selectedIndex];
                    string className = string.Empty;

                    // For a control host, cancelling the class-name dialog aborts without sending
                    // any request.
                    if (typeItem.NewItemType == NewItemType.InputControlHost)
                    {
                        using (ControlHostForm controlHostForm = new ControlHostForm(session.Client))
                        {
                            if (controlHostForm.ShowDialog() == DialogResult.OK)
                            {
                                className = controlHostForm.ClassName;
                            }
                            else
                            {
                                return value;
                            }
                        }

                    }

                    // Item types other than InputControlHost are sent with an empty class name.
                    session.Client.SendRequest<AddNewItemResponse>(new AddNewItemRequest(typeItem.Name, className, context.Instance));
                }
            }
            return value;
        }

        /// <summary>
        /// Paints a 24 px icon column with a 16×16 icon inset 4 px left and 1 px down, then the
        /// name in the remaining area, highlighted when the item is selected.
        /// </summary>
        void TypesListBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            const TextFormatFlags format = TextFormatFlags.VerticalCenter;

            // Index -1 means there is no item to draw, and nothing is painted then.
            if (e.Index != -1)
            {
                var item = (ItemType)((ListBox)sender).Items[e.Index];

                Rectangle imageBounds = new Rectangle(e.Bounds.X + 4, e.Bounds.Y + 1, 16, 16);
                Rectangle bgBounds = e.Bounds;
                bgBounds.Width = 24;
                e.Graphics.FillRectangle(SystemBrushes.Window, bgBounds);

                if (item.Icon != null)
                {
                    e.Graphics.DrawImage(item.Icon, imageBounds);
                }

                Rectangle itemBounds = e.Bounds;
                itemBounds.X = bgBounds.Right;
                itemBounds.Width -= bgBounds.Width;
                // Text starts 2 px right of the icon column and is 1 px shorter than the row.
                Rectangle textBounds = new Rectangle(itemBounds.X + 2, itemBounds.Y, itemBounds.Width - 2, itemBounds.Height - 1);

                Color color;
                if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                {
                    color = SystemColors.HighlightText;
                    e.Graphics.FillRectangle(SystemBrushes.Highlight, itemBounds);
                }
                else
                {
                    color = SystemColors.WindowText;
                    e.Graphics.FillRectangle(SystemBrushes.Window, itemBounds);
                }

                TextRenderer.DrawText(e.Graphics, item.Name, e.Font, textBounds, color, format);
            }
        }

        void TypesListBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (!e.Handled)
            {
                // Escape closes without touching _selectedIndex, which stays -1, so no item is
                // added.
                if (e.KeyData == Keys.Escape)
                {
                    _editorService.CloseDropDown();
                    e.Handled = true;
                }
                else if (e.KeyData == Keys.Enter)
                {
                    // Enter commits only when an item is selected; with no selection the drop-down
                    // stays open.
                    _selectedIndex = _typesListBox.SelectedIndex;
                    if (_selectedIndex >= 0)
                    {
                        _editorService.CloseDropDown();
                        e.Handled = true;
                    }
                }
            }
        }

        void TypesListBox_MouseClick(object sender, MouseEventArgs e)
        {
            // IndexFromPoint gives -1 for a click below the last item, which leaves the drop-down
            // open.
            _selectedIndex = _typesListBox.IndexFromPoint(e.X, e.Y);
            if (_selectedIndex >= 0)
            {
                _editorService.CloseDropDown();
            }
        }
    }
}
