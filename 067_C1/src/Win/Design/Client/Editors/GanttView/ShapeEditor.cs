/*
 * Drop-down editor for an int shape index that draws each shape as an image fetched through the
 * designer session. EditValue takes the DesignerSession from the context, builds an owner-drawn
 * list of indexes 0 to count-1 once, preselects the current value and shows the list in the editor
 * service's drop-down. Clicking an item closes the drop-down, and Escape sets a cancel flag;
 * EditValue then returns the selected index or the original value. PaintValue and the list's
 * DrawItem handler both go through DrawShape, which centers a freshly fetched image and disposes
 * of it.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.C1.Design;
using Microsoft.DotNet.DesignTools.Client;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using C1.Win.Design.Protocol.Endpoints.GanttView;

namespace C1.Win.Design.Client.Editors.GanttView
{
    class ShapeEditor : UITypeEditor
    {
        /// <summary>
        /// Reports Escape to the owning editor before normal key handling, so that closing the
        /// drop-down with Escape counts as a cancel.
        /// </summary>
        private class EditorListBox : ListBox
        {
            private ShapeEditor _editor;

            internal EditorListBox(ShapeEditor editor)
            {
                this._editor = editor;
            }

            protected override bool IsInputKey(Keys keyData)
            {
                if (keyData == Keys.Escape)
                    _editor.SetCancel();

                return base.IsInputKey(keyData);
            }
        }

        private ListBox _listBox;
        private IWindowsFormsEditorService _edSvc;
        bool _cancel;
        DesignerSession _session;

        #region ** overrides
        public ShapeEditor()
        {
        }

        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// In the property grid swatch only int values are drawn; for any other value nothing is
        /// painted.
        /// </summary>
        public override void PaintValue(PaintValueEventArgs e)
        {
            if (e.Value is int)
            {
                DrawShape(e.Bounds, (int)e.Value, e.Graphics);
            }
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctx)
        {
            if (_session == null)
            {
                _session = ctx?.GetRequiredService<DesignerSession>();
            }
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // The session is refreshed on every edit, unlike GetEditStyle, which keeps the first
            // session it sees.
            _session = context?.GetRequiredService<DesignerSession>();
            InitilizeListBox();
            _edSvc = null;
            if (context != null && provider != null)
                _edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

            if (_edSvc != null)
            {
                var items = _listBox.Items;
                int itemCount = items.Count;
                _listBox.SelectedIndex = -1;
                // The value must be a boxed int. The loop selects the first item equal to it, and
                // the selection stays at -1 when no item matches.
                int n = (int)value;
                for (int i = 0; i < itemCount; i++)
                {
                    if (n == (int)items[i])
                    {
                        _listBox.SelectedIndex = i;
                        break;
                    }
                }

                // Visible rows are capped at 12, at 18 px each plus 2 px. For example, 20 shapes
                // give 12*18+2 = 218 px and 5 shapes give 92 px; the list scrolls for any rows
                // beyond 12.
                if (itemCount > 12)
                    itemCount = 12;

                _listBox.Height = itemCount * 18 + 2;
                _cancel = false;
                _edSvc.DropDownControl(_listBox);
                // After the drop-down returns, the value changes only if Escape was not pressed
                // and an item is selected.
                n = _listBox.SelectedIndex;
                if (!_cancel && n >= 0)
                    value = items[n];

                _edSvc = null;
            }
            return value;
        }
        #endregion

        #region ** event handlers

        /// <summary>
        /// Each item shows its shape image in a 24 px slot, followed by its index as text. The text
        /// uses the window color when the item is selected, so it contrasts with the highlight.
        /// </summary>
        private void listBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            var items = _listBox.Items;

            if (e.Index >= 0 && e.Index < items.Count)
            {
                var bounds = e.Bounds;
                bounds.Width = 24;
                int shape = (int)items[e.Index];
                var g = e.Graphics;
                bounds = DrawShape(bounds, shape, g);

                bounds.Width = e.Bounds.Width - 27;
                bounds.X += 27;
                Color color = Color.FromKnownColor(KnownColor.WindowText);

                if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                    color = Color.FromKnownColor(KnownColor.Window);

                TextRenderer.DrawText(
                            g, shape.ToString(), e.Font, bounds, color,
                            TextFormatFlags.TextBoxControl | TextFormatFlags.SingleLine |
                            TextFormatFlags.VerticalCenter);

                if ((e.State & DrawItemState.Focus) == DrawItemState.Focus)
                    ControlPaint.DrawFocusRectangle(g, e.Bounds);
            }
        }

        Rectangle DrawShape(Rectangle r, int n, Graphics g)
        {
            Image image = GetShapeImage(n, r, Color.Black);
            if (image != null)
            {
                // A smaller image is centered in r. For example, width 24 and image width 16 give
                // delta 8, so X moves by 4 and the width becomes 16. A larger image is scaled into
                // r by DrawImage.
                int delta = r.Width - image.Width;
                if (delta > 0)
                {
                    r.X += delta >> 1;
                    r.Width -= delta;
                }
                delta = r.Height - image.Height;
                if (delta > 0)
                {
                    r.Y += delta >> 1;
                    r.Height -= delta;
                }
                g.DrawImage(image, r);
                // The image is disposed here because GetShapeImage builds a new Image on each
                // call.
                image.Dispose();
            }
            // Returns the rectangle actually drawn into, or r unchanged when no image came back.
            return r;
        }

        void listBox_MouseClick(object sender, MouseEventArgs e)
        {
            var lb = (ListBox)sender;
            // Clicks on blank space below the items return -1 and leave the drop-down open.
            if (lb.IndexFromPoint(e.X, e.Y) != -1)
                _edSvc.CloseDropDown();
        }
        #endregion

        #region ** Ui commands

        private void SetCancel()
        {
            _cancel = true;
        }
        #endregion

        #region ** implementation

        /// <summary>
        /// The list is built only once, and the shape count is requested at that moment. If the
        /// session is null then, the list has no items for the editor's lifetime.
        /// </summary>
        void InitilizeListBox()
        {
            if (_listBox == null)
            {
                _listBox = new EditorListBox(this);
                var items = _listBox.Items;
                for (int i = 0; i < (int)GetShapeCount(); i++)
                {
                    items.Add(i);
                }

                _listBox.BorderStyle = BorderStyle.None;
                _listBox.IntegralHeight = false;
                _listBox.ItemHeight = 18;
                // Owner drawing with fixed 18 px rows matches the height computed in EditValue.
                _listBox.DrawMode = DrawMode.OwnerDrawFixed;
                _listBox.DrawItem += new DrawItemEventHandler(listBox_DrawItem);
                _listBox.MouseClick += new MouseEventHandler(listBox_MouseClick);
            }
        }

        /// <summary>
        /// Returns zero without a session; otherwise it returns the count that the session's client
        /// reports.
        /// </summary>
        int GetShapeCount()
        {
            if(_session == null)
                return 0;
            return _session.Client.SendRequest<GetShapeCountResponse>(GetShapeCountRequest.Empty).ShapeCount;
        }

        /// <summary>
        /// Returns null without a session or when the response has no image. Otherwise the response
        /// image is turned into a local Image through its proxy's ImageAspect.
        /// </summary>
        Image GetShapeImage(int index, Rectangle bounds, Color color)
        {
            if (_session == null)
                return null;
            var image = _session.Client.SendRequest<GetShapeImageResponse>(new GetShapeImageRequest(index, color)).Image;
            if (image == null)
                return null;
            ICloneableAspectProxy proxy = image.ToProxy();
            return proxy.GetAspect<Microsoft.DotNet.DesignTools.Client.Proxies.Aspects.ImageAspect>().AsImage();
        }
        #endregion
    }
}
