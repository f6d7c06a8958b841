/*
 * Zooms a ListView according to its view mode: column widths in Details and List, image lists and
 * icon spacing in the icon views, and the fonts of items that carry their own Font. ZoomBounds
 * does its work only when ZoomColumnWidth is true, so ZoomIcon takes effect only together with it.
 * Layout is suspended around the changes, and the base then resizes the control. Image lists are
 * replaced by new lists with a zoomed ImageSize. Icon spacing and the list-mode column width are
 * read and written with Win32 list-view messages through User32.SendMessage.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
    /// <summary>
    /// Represents a zoom algorithm for ListView.
    /// </summary>
    public class ListViewZoomPolicy : ZoomPolicy
    {
        /// <summary>
        /// Win32 list-view message numbers sent through User32.SendMessage.
        /// </summary>
        private const int LVM_GETCOLUMNWIDTH = 0x101D;
        private const int LVM_SETCOLUMNWIDTH = 0x101E;
        private const int LVM_SETICONSPACING = 0x1035;

        bool _aflColumnWidth = true;
        bool _aflItemFont = true;
        bool _aflIcon = true;

        public override Type TargetType
        {
            get { return typeof (ListView); }
        }

        /// <summary>
        /// Gets or sets the value whether resize the column width.
        /// </summary>
        [DefaultValue(true)]
        public bool ZoomColumnWidth
        {
            get { return _aflColumnWidth; }
            set { _aflColumnWidth = value; }
        }

        /// <summary>
        /// Gets or sets the value whether resize the ListViewItem font.
        /// </summary>
        [DefaultValue(true)]
        public bool ZoomItemFont
        {
            get { return _aflItemFont; }
            set { _aflItemFont = value; }
        }

        /// <summary>
        /// Gets or sets the value whether resize the Icon image.
        /// </summary>
        [DefaultValue(true)]
        public bool ZoomIcon
        {
            get { return _aflIcon; }
            set { _aflIcon = value; }
        }

        public override void ZoomBounds(Control control, ZoomBoundsInfo infos)
        {
            if (ZoomColumnWidth)
            {
                ListView lv = control as ListView;
                lv.SuspendLayout();

                if (lv.View == View.Details)
                {
                    if (lv.Columns.Count > 0)
                    {
                        foreach (ColumnHeader c in lv.Columns)
                            c.Width = infos.Zoom(c.Width);
                    }
                }
                else if (lv.View == View.LargeIcon)
                {
                    if (ZoomIcon)
                        lv.LargeImageList = CloneImageList(lv.LargeImageList, infos);

                    SetIconSpacing(lv, infos);
                }
                else if (lv.View == View.SmallIcon)
                {
                    if (ZoomIcon)
                        lv.SmallImageList = CloneImageList(lv.SmallImageList, infos);

                    SetIconSpacing(lv, infos);
                }
                else if (lv.View == View.List)
                {
                    if (ZoomIcon)
                        lv.SmallImageList = CloneImageList(lv.SmallImageList, infos);

                    // http://msdn.microsoft.com/en-us/library/windows/desktop/bb761080(v=vs.85).aspx
                    // We read and zoom the width and set it again when the ImageList is null only.
                    // Or we set it again after resize Icon.
                    if (lv.SmallImageList == null || ZoomIcon == false)
                    {
                        // With no ColumnHeader objects, the list-mode column width exists only in
                        // the native control. It is read with LVM_GETCOLUMNWIDTH, scaled, and
                        // written back with LVM_SETCOLUMNWIDTH for column 0.
                        if (lv.Columns.Count <= 0)
                        {
                            int width = User32.SendMessage(lv.Handle, LVM_GETCOLUMNWIDTH, IntPtr.Zero, IntPtr.Zero).ToInt32();
                            // Narrowed to short because the message carries the width in the low
                            // word of lParam.
                            short result = (short)infos.Zoom(width);
                            User32.SendMessage(lv.Handle, LVM_SETCOLUMNWIDTH, new IntPtr(0), new IntPtr(result)).ToInt32();
                        }
                        else
                        {
                            foreach (ColumnHeader c in lv.Columns)
                                c.Width = infos.Zoom(c.Width);
                        }
                    }
                }
                else if (lv.View == View.Tile)
                {
                    if (ZoomIcon)
                        lv.LargeImageList = CloneImageList(lv.LargeImageList, infos);
                }

                // ResumeLayout(true) performs the pending layout before base.ZoomBounds resizes
                // the control.
                lv.ResumeLayout(true);
            }
            base.ZoomBounds(control, infos);
        }

        public override void ZoomFont(Control control, ZoomFontInfo infos)
        {
            base.ZoomFont(control, infos);

            // Runs after base.ZoomFont, so an item without its own Font compares equal to the list
            // view's already zoomed Font and is skipped. Only items with their own font are
            // scaled.
            if (ZoomItemFont)
            {
                ListView lv = control as ListView;
                if (lv.Items != null)
                {
                    if (lv.Items.Count > 0)
                    {
                        foreach (ListViewItem i in lv.Items)
                        {
                            if (i.Font != lv.Font)
                            {
                                i.Font = infos.Zoom(i.Font);
                                // The Text is cleared and set again so the item takes its text
                                // anew under the new font.
                                string s = i.Text;
                                i.Text = string.Empty;
                                i.Text = s;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a new ImageList whose ImageSize is the target's size zoomed (16x16 becomes 24x24
        /// if Zoom maps 16 to 24) and adds the same Image objects, which the list draws at its new
        /// size. A null target returns null.
        /// </summary>
        ImageList CloneImageList(ImageList target, ZoomBoundsInfo model)
        {
            if (target == null)
                return null;

            int zoomWidth = model.Zoom(target.ImageSize.Width);
            int zoomHeight = model.Zoom(target.ImageSize.Height);

            ImageList result = new ImageList();
            result.ImageSize = new Size(zoomWidth, zoomHeight);

            foreach (Image i in target.Images)
            {
                result.Images.Add(i);
            }

            return result;
        }

        void SetIconSpacing(ListView lv, ZoomBoundsInfo model)
        {
            // LVM_SETICONSPACING with lParam -1 resets the spacing to its default and returns the
            // previous spacing, with the width in the low word and the height in the high word.
            // Each half is zoomed and repacked as height * 65536 + width; zoomed values 112 and
            // 105 give 105 * 65536 + 112 = 6881392.
            int spacing = User32.SendMessage(lv.Handle, LVM_SETICONSPACING, IntPtr.Zero, new IntPtr(-1)).ToInt32();
            int newX = model.Zoom((int)User32.LoWord(spacing));
            int newY = model.Zoom((int)User32.HiWord(spacing));
            User32.SendMessage(lv.Handle, LVM_SETICONSPACING, IntPtr.Zero, new IntPtr(newY * 65536 + newX));
        }
    }
}
