/*
 * Offers a drop-down property editor that lists names taken from the object being edited and
 * returns the one the user picks. Each subclass fills the list by checking the edited instance's
 * type and calling a fill method on that gauge object; an instance of any other type adds nothing
 * to the list. EditValue preselects the current name, sizes and shows the list through
 * IWindowsFormsEditorService, and returns the selection unless Escape was pressed or nothing was
 * chosen. A mouse click on an item closes the drop-down.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using C1.Web.UI.Controls.C1Gauge;
using C1.Shared.Design.C1Gauge;

namespace C1.Web.UI.Design.UITypeEditors
{
    public abstract class ItemNameEditor : UITypeEditor
    {
        /// <summary>
        /// One StringFormat shared by all editors, cloned so that setting vertical centering does
        /// not alter StringFormat.GenericDefault.
        /// </summary>
        private static StringFormat _sf;

        /// <summary>
        /// Implementations must add strings, because listBox_DrawItem and EditValue cast list
        /// entries to string.
        /// </summary>
        internal abstract void FillItemNames(object instance, IList list);

        static ItemNameEditor()
        {
            _sf = (StringFormat)StringFormat.GenericDefault.Clone();
            _sf.LineAlignment = StringAlignment.Center;
        }

        private IWindowsFormsEditorService _edSvc = null;
        private ListBox _listBox = null;
        private bool _cancel = false;

        /// <summary>
        /// Pressing Escape marks the edit as cancelled. The key is still passed on to the base
        /// check, so normal key handling continues.
        /// </summary>
        internal class MyListBox : ListBox
        {
            private ItemNameEditor _editor;

            internal MyListBox(ItemNameEditor editor)
            {
                _editor = editor;
            }

            protected override bool IsInputKey(Keys keyData)
            {
                if (keyData == Keys.Escape)
                {
                    _editor.SetCancel();
                }
                return base.IsInputKey(keyData);
            }
        }

        internal void SetCancel()
        {
            _cancel = true;
        }

        /// <summary>
        /// One list box is made per editor and reused for every edit. The item height of 18 must
        /// match the 18 used to size the drop-down in EditValue.
        /// </summary>
        public ItemNameEditor()
        {
            this._listBox = new MyListBox(this);
            this._listBox.BorderStyle = BorderStyle.None;
            this._listBox.IntegralHeight = false;
            this._listBox.ItemHeight = 18;
            this._listBox.DrawMode = DrawMode.OwnerDrawFixed;
            this._listBox.DrawItem += new DrawItemEventHandler(this.listBox_DrawItem);
            this._listBox.MouseClick += new MouseEventHandler(this.listBox_MouseClick);
        }

        /// <summary>
        /// DrawBackground paints the selection highlight, and selected text uses the window color
        /// so that it stays readable on top of that highlight.
        /// </summary>
        private void listBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            ListBox.ObjectCollection coll = this._listBox.Items;
            if (e.Index >= 0 && e.Index < coll.Count)
            {
                Brush brush = SystemBrushes.WindowText;
                if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                {
                    brush = SystemBrushes.Window;
                }
                e.Graphics.DrawString((string)coll[e.Index], e.Font, brush, e.Bounds, _sf);
            }
        }

        /// <summary>
        /// Only a click that lands on an item closes the drop-down; a click on empty space below
        /// the items leaves it open.
        /// </summary>
        private void listBox_MouseClick(object sender, MouseEventArgs e)
        {
            ListBox lb = (ListBox)sender;
            if (lb.IndexFromPoint(e.X, e.Y) != -1)
            {
                this._edSvc.CloseDropDown();
            }
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctx)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        /// <summary>
        /// The editor service is kept in a field only for the duration of this call, so
        /// listBox_MouseClick can close the drop-down. Without a context, a provider or the
        /// service, the value is returned unchanged.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            this._edSvc = null;
            if (context != null && provider != null)
            {
                this._edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            }
            if (this._edSvc != null)
            {
                IList list = this._listBox.Items;
                this.FillItemNames(context.Instance, list);
                int count = list.Count;
                this._listBox.SelectedIndex = -1;
                string originalName = (string)value;
                // Matching uses exact, case-sensitive string equality; if the current name is not
                // in the list, nothing is preselected.
                if (!string.IsNullOrEmpty(originalName))
                {
                    for (int i = 0; i < count; i++)
                    {
                        if (originalName.Equals(list[i]))
                        {
                            this._listBox.SelectedIndex = i;
                            break;
                        }
                    }
                }
                // Height shows at most 16 rows plus 7 pixels. For example, 20 names give 18*16+7 =
                // 295, 3 names give 61, and an empty list gives 7.
                if (count > 16)
                    count = 16;
                this._listBox.Height = 18 * count + 7;
                this._cancel = false;
                // Blocks until the drop-down closes, whether by a click, by Escape or by losing
                // focus.
                this._edSvc.DropDownControl(this._listBox);
                count = this._listBox.SelectedIndex;
                // count now holds the selected index; cancelling or leaving nothing selected
                // returns the original value.
                if (!this._cancel && count >= 0)
                {
                    value = list[count];
                }
                this._edSvc = null;
            }
            return value;
        }
    }

    /// <summary>
    /// Names come only from a C1GaugeClipping instance.
    /// </summary>
    public class GaugeShapeNameEditor : ItemNameEditor
    {
        internal override void FillItemNames(object instance, IList list)
        {
            if (instance is C1GaugeClipping)
            {
                ((C1GaugeClipping)instance).FillShapeNames(list);
            }
        }
    }

    public class CommonFontNameEditor : ItemNameEditor
    {
        internal override void FillItemNames(object instance, IList list)
        {
            // Both decorators and captions supply common font names; other instance types add
            // nothing.
            if (instance is C1GaugeDecorator)
            {
                ((C1GaugeDecorator)instance).FillCommonFontNames(list);
            }
            else if (instance is C1GaugeCaption)
            {
                ((C1GaugeCaption)instance).FillCommonFontNames(list);
            }
        }
    }

    public class CommonImageNameEditor : ItemNameEditor
    {
        internal override void FillItemNames(object instance, IList list)
        {
            // Names come only from a C1GaugeImage instance.
            if (instance is C1GaugeImage)
            {
                ((C1GaugeImage)instance).FillCommonImageNames(list);
            }
        }
    }

    public class ColorMapNameEditor : ItemNameEditor
    {
        internal override void FillItemNames(object instance, IList list)
        {
            // Color map names come only from a C1GaugeDecorator instance.
            if (instance is C1GaugeDecorator)
            {
                ((C1GaugeDecorator)instance).FillColorMapNames(list);
            }
        }
    }

    public class ImageMapNameEditor : ItemNameEditor
    {
        internal override void FillItemNames(object instance, IList list)
        {
            // Image map names come only from a C1GaugeDecorator instance.
            if (instance is C1GaugeDecorator)
            {
                ((C1GaugeDecorator)instance).FillImageMapNames(list);
            }
        }
    }

}
