/*
 * Presents an editable copy of an icon set in a designer view. Each icon from the given set goes
 * through C1IconUtil.GetClone, has a missing bitmap source restored from its image-list name, and
 * is wrapped in an IconViewModel inside a BindingList. Any later change to that list raises
 * IconSetChanged and repopulates the IconSetView panel, so callers edit IconSet and the view
 * follows. NoneIcon and ResetIcon build a new path icon on every read.
 */
using C1.Framework;
using C1.Win.Ribbon.Design.Forms.InnerElements;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Ribbon.Design.Forms.InnerControls
{
    internal class IconSetViewer : XView
    {
        #region Elements
        private readonly IconSetView _panel;
        #endregion

        #region Constructor
        internal IconSetViewer(IconSet iconSet, IServiceProvider provider)
        {
            Provider = provider;

            IconSet = new BindingList<IconViewModel>();

            BackColor = Color.White;
            AutoSizeElement = AutoSizeElement.Vertical;
            BorderStyle = BorderStyle.FixedSingle;
            foreach (C1Icon icon in iconSet)
            {
                // The list holds the result of GetClone, not the icon taken from iconSet.
                var newIcon = C1IconUtil.GetClone(icon);
                InitSource(newIcon);
                IconSet.Add(new IconViewModel(newIcon));
            }
            // Subscribed only after the initial fill, so the Adds above neither raise
            // IconSetChanged nor call PopulateIcons while _panel is still null.
            IconSet.ListChanged += IconSet_ListChanged;

            _panel = new IconSetView(this);
            _panel.PopulateIcons(IconSet);
            Element = _panel;
        }

        /// <summary>
        /// Walks composite icons recursively so nested bitmap icons also get their source; icons
        /// that are neither bitmap nor composite are left as they are.
        /// </summary>
        private static void InitSource(C1Icon c1Icon)
        {
            if (c1Icon is C1BitmapIcon bitmapIcon)
            {
                InitBitmapIcon(bitmapIcon);
                return;
            }

            if (c1Icon is C1CompositeIcon)
            {
                foreach (var child in ((C1CompositeIcon)c1Icon).Icons)
                {
                    InitSource(child);
                }
            }
        }

        private static void InitBitmapIcon(C1BitmapIcon bitmapIcon)
        {
            // Source is filled only when it is missing, the icon names a non-empty image list and
            // it has a key.
            if (bitmapIcon.ImageList != null &&
                bitmapIcon.Source == null &&
                bitmapIcon.ImageList.ToString().Length > 0 &&
                bitmapIcon.Key != null)
            {
                // The two default names map to fixed images, the three preset names are looked up
                // in PresetImageManager by the icon's width, key and index, and any other name
                // leaves Source null.
                switch (bitmapIcon.ImageList.ToString())
                {
                    case "DefaultImage":
                        bitmapIcon.Source = ImageUtil.DefaultImage;
                        return;

                    case "DefaultLargeImage":
                        bitmapIcon.Source = ImageUtil.DefaultLargeImage;
                        return;

                    case "Preset_LargeImages":
                    case "Preset_MediumImages":
                    case "Preset_SmallImages":
                        {
                            bitmapIcon.Source = PresetImageManager.GetImage(bitmapIcon.Size.Width, bitmapIcon.Key, bitmapIcon.ImageIndex, false);
                            return;
                        }

                    default:
                        break;
                }
            }
        }
        #endregion

        internal IServiceProvider Provider { get; private set; }

        internal BindingList<IconViewModel> IconSet { get; }

        #region Events
        public event EventHandler IconSetChanged;

        private void IconSet_ListChanged(object sender, System.ComponentModel.ListChangedEventArgs e)
        {
            // Listeners are told before the panel is rebuilt.
            IconSetChanged?.Invoke(this, EventArgs.Empty);
            _panel.PopulateIcons(IconSet);
        }

        #endregion

        #region Static Properties
        /// <summary>
        /// A new instance is returned on every read, so a caller may change it without affecting
        /// later reads. Its 24 by 24 view box is drawn at 90 by 90.
        /// </summary>
        internal static C1PathIcon NoneIcon {
            get {
                C1PathIcon noneIcon = new C1PathIcon("None")
                {
                    Data = "M12 11.293l10.293-10.293.707.707-10.293 10.293 10.293 10.293-.707.707-10.293-10.293-10.293 10.293-.707-.707 10.293-10.293-10.293-10.293.707-.707 10.293 10.293z",
                    ViewBox = new Rectangle(0, 0, 24, 24),
                    Color = Color.FromArgb(133, 145, 162),
                    Size = new Size(90, 90)
                };

                return noneIcon;
            }
        }

        /// <summary>
        /// Also built afresh on each read, with smoothing on and no explicit size or color.
        /// </summary>
        internal static C1PathIcon ResetIcon {
            get {
                C1PathIcon resetIcon = new C1PathIcon("Reset")
                {
                    Data = "M23 12c0 1.042-.154 2.045-.425 3h-2.101c.335-.94.526-1.947.526-3 0-4.962-4.037-9-9-9-1.706 0-3.296.484-4.654 1.314l1.857 2.686h-6.994l2.152-7 1.85 2.673c1.683-1.049 3.658-1.673 5.789-1.673 6.074 0 11 4.925 11 11zm-6.354 7.692c-1.357.826-2.944 1.308-4.646 1.308-4.963 0-9-4.038-9-9 0-1.053.191-2.06.525-3h-2.1c-.271.955-.425 1.958-.425 3 0 6.075 4.925 11 11 11 2.127 0 4.099-.621 5.78-1.667l1.853 2.667 2.152-6.989h-6.994l1.855 2.681zm-.646-5.108l-2.592-2.594 2.592-2.587-1.416-1.403-2.591 2.589-2.588-2.589-1.405 1.405 2.593 2.598-2.593 2.592 1.405 1.405 2.601-2.596 2.591 2.596 1.403-1.416z",
                    ViewBox = new Rectangle(0, 0, 24, 24),
                    AllowSmoothing = true,
                };

                return resetIcon;
            }
        }
        #endregion
    }
}
