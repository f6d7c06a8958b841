/*
 * Lets the user choose the large and small images of a RibbonIconItem, either from two owner-drawn
 * combo boxes of preset images or through the Image UITypeEditor opened by the Import buttons.
 * RefreshControlsValues reads the item's IconSet, fills both combos and sets the previews while
 * _internalChange is raised, so the selection handlers do not write back. When the user picks an
 * entry, the handlers replace the IconSet entry of that size, wrapped in _sh's change-service
 * notifications. EditImage hands the form itself to the editor as type-descriptor context, service
 * provider and editor service.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Ribbon;
using C1.Framework;
using C1.Win.Ribbon.Localization;
using System.Reflection;
using System.Xml.Serialization.Advanced;
using System.Diagnostics;
using System.Windows.Forms.Design;
using C1.Util.Win;

namespace C1.Win.Ribbon.Design
{
    using Strings = C1.Win.Ribbon.Localization.DesignStrings;

    internal partial class ButtonImageFloatieForm : BaseFloatieForm, IServiceProvider, ITypeDescriptorContext, IWindowsFormsEditorService
    {
        /// <summary>
        /// Set only by the item constructor. GetService, RefreshControlsValues, the handlers and
        /// EditImage read it without a null check, so it must be set before they run.
        /// </summary>
        private RibbonIconItem _item;
        /// <summary>
        /// Stays null until EditImage stores the Source descriptor of the icon being edited. The
        /// editor sees it through ITypeDescriptorContext.PropertyDescriptor.
        /// </summary>
        private PropertyDescriptor _pd;
        /// <summary>
        /// Raised while RefreshControlsValues rebuilds the combos, so that Clear and the
        /// SelectedIndex assignments do not reach the SelectedIndexChanged handlers' write-back.
        /// </summary>
        private bool _internalChange = false;

        public ButtonImageFloatieForm()
        {
            InitializeComponent();

            labFormCaption.Text = Strings.MiscStrings.ChangeImage;
            label3.Text = Strings.MiscStrings.SelectImage;
            label1.Text = Strings.MiscStrings.Preview;
            groupBox1.Text = Strings.MiscStrings.LargeImage;
            btnLarge.Text = Strings.MiscStrings.Import;
            groupBox2.Text = Strings.MiscStrings.SmallImage;
            btnSmall.Text = Strings.MiscStrings.Import;
        }

        public ButtonImageFloatieForm(RibbonIconItem item)
            : this()
        {
            _item = item;
        }

        /// <summary>
        /// Returns the form itself for IWindowsFormsEditorService, so an editor's dialog is shown
        /// through ShowDialog below. Any other service comes from the item's site, or is null when
        /// the item is not sited.
        /// </summary>
        object IServiceProvider.GetService(Type serviceType)
        {
            if (serviceType == typeof(IWindowsFormsEditorService))
            {
                return this;
            }
            ISite site = _item.Site;
            if (site != null)
            {
                return site.GetService(serviceType);
            }
            return null;
        }

        public object Instance
        {
            get { return _item; }
        }

        public PropertyDescriptor PropertyDescriptor
        {
            get { return _pd; }
        }

        /// <summary>
        /// Reports the change on _item with _pd, the icon's Source descriptor, rather than the
        /// IconSet property. Always returns true, so the edit is allowed to proceed.
        /// </summary>
        public bool OnComponentChanging()
        {
            _sh.ChangeService.OnComponentChanging(_item, _pd);
            return true;
        }

        public void OnComponentChanged()
        {
            _sh.ChangeService.OnComponentChanged(_item, _pd, null, null);
        }

        /// <summary>
        /// Both drop-down members are empty, so an editor that uses drop-down style shows nothing
        /// here.
        /// </summary>
        void IWindowsFormsEditorService.DropDownControl(Control control)
        {
        }

        void IWindowsFormsEditorService.CloseDropDown()
        {
        }

        DialogResult IWindowsFormsEditorService.ShowDialog(Form dialog)
        {
            // Centers the dialog over the current process's main window. Example: a window with
            // left 100 and width 1000 and a dialog 400 wide gives x = (1000 - 400) / 2 + 100 =
            // 400. If GetWindowRect fails, the dialog keeps its own start position.
            IntPtr dte = Process.GetCurrentProcess().MainWindowHandle;
            Win32.RECT r = new Win32.RECT();
            if (Win32.GetWindowRect(dte, ref r))
            {
                dialog.StartPosition = FormStartPosition.Manual;
                dialog.Location = new Point((r.Width - dialog.Width) / 2 + r.left, (r.Height - dialog.Height) / 2 + r.top);
            }
            return dialog.ShowDialog();
        }

        protected override void RefreshControlsValues()
        {
            _internalChange = true;

            // large image
            Image li = null;
            // GetImageIndex's preset index is shifted by one into the combo, so preset 2 selects
            // entry 3. The index stays 0 when the icon has its own Source or no preset matches.
            int li_index = 0;
            if (_item.IconSet.Contains(RibbonConst.Ribbon_LargeImageSize))
            {
                var icon = _item.IconSet[RibbonConst.Ribbon_LargeImageSize] as C1BitmapIcon;
                li = icon != null ? icon.Source : null;
                // Presets are looked up only for icons without their own Source. An icon whose
                // ImageList reads "DefaultLargeImage" and matches no preset falls back to
                // ImageUtil.DefaultLargeImage for the preview.
                if (li == null && icon != null)
                {
                    int index = PresetImageManager.GetImageIndex(true, icon.ImageKey, icon.ImageIndex);
                    if (index >= 0)
                    {
                        li_index = index + 1;
                    }
                    else if (icon.ImageList != null && icon.ImageList.ToString() == "DefaultLargeImage")
                    {
                        li = ImageUtil.DefaultLargeImage;
                    }
                }
            }
            // The list is built with li, so a custom image is part of the items. The combo is
            // emptied and refilled on every refresh, inside BeginUpdate/EndUpdate.
            var list = PresetImageManager.GetImageItems(true, li);
            largePresetImageCombo.BeginUpdate();
            var items = largePresetImageCombo.Items;
            items.Clear();
            for (int i = 0; i < list.Count; i++)
            {
                items.Add(list[i]);
            }
            largePresetImageCombo.EndUpdate();

            // small image
            Image si = null;
            int si_index = 0;
            // Same steps as the large image, using the small size and the "DefaultImage" list
            // name.
            if (_item.IconSet.Contains(RibbonConst.Ribbon_SmallImageSize))
            {
                var icon = _item.IconSet[RibbonConst.Ribbon_SmallImageSize] as C1BitmapIcon;
                si = icon != null ? icon.Source : null;
                if (si == null && icon != null)
                {
                    int index = PresetImageManager.GetImageIndex(false, icon.ImageKey, icon.ImageIndex);
                    if (index >= 0)
                    {
                        si_index = index + 1;
                    }
                    else if (icon.ImageList != null && icon.ImageList.ToString() == "DefaultImage")
                    {
                        si = ImageUtil.DefaultImage;
                    }
                }
            }

            list = PresetImageManager.GetImageItems(false, si);
            smallPresetImageCombo.BeginUpdate();
            items = smallPresetImageCombo.Items;
            items.Clear();
            for (int i = 0; i < list.Count; i++)
            {
                items.Add(list[i]);
            }
            smallPresetImageCombo.EndUpdate();

            // set indices
            largePresetImageCombo.SelectedIndex = li_index;
            smallPresetImageCombo.SelectedIndex = si_index;

            // preview
            pictureBox1.Image = li ?? ((PresetImageItem)largePresetImageCombo.Items[li_index]).Image;
            pictureBox2.Image = si ?? ((PresetImageItem)smallPresetImageCombo.Items[si_index]).Image;

            _internalChange = false;
        }

        private void largePresetImageCombo_DrawItem(object sender, DrawItemEventArgs e)
        {
            PresetImageManager.DrawComboItem(largePresetImageCombo, e);
        }

        private void smallPresetImageCombo_DrawItem(object sender, DrawItemEventArgs e)
        {
            PresetImageManager.DrawComboItem(smallPresetImageCombo, e);
        }

        private void largePresetImageCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_internalChange)
            {
                // Assumes every combo item is a PresetImageItem, as GetImageItems supplies.
                var item = (PresetImageItem)largePresetImageCombo.SelectedItem;

                // The notification names the IconSet property. Changing is raised before the
                // collection is altered and Changed after, so the designer records the edit as one
                // change.
                var pd = _sh.GetDescriptor(_item, "IconSet");
                var iconset = pd.GetValue(_item) as IconSet;
                if (iconset != null)
                {
                    var key = item.ToString();
                    _sh.ChangeService.OnComponentChanging(_item, pd);
                    // "None" removes the large entry. Any other key builds an icon that references
                    // the preset list by key and index. An existing icon of that size is removed
                    // before Add, so only one remains per size.
                    if (key == "None")
                    {
                        if (iconset.Contains(RibbonConst.Ribbon_LargeImageSize))
                        {
                            iconset.Remove(RibbonConst.Ribbon_LargeImageSize);
                        }
                    }
                    else
                    {
                        var icon = new C1BitmapIcon();
                        icon.Key = key;
                        icon.ImageList = "Preset_LargeImages";
                        icon.ImageIndex = item.ImageIndex;
                        icon.Size = RibbonConst.Ribbon_LargeImageSize;

                        if (iconset.Contains(icon.Size))
                        {
                            iconset.Remove(icon.Size);
                        }
                        iconset.Add(icon);
                    }
                    _sh.ChangeService.OnComponentChanged(_item, pd, null, null);
                }

                // preview
                var img = item.ImageIndex != 0 ? item.Image : null;
                pictureBox1.Image = img;
            }
        }

        private void smallPresetImageCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Mirrors the large handler, using the small size and the "Preset_SmallImages" list.
            if (!_internalChange)
            {
                var item = (PresetImageItem)smallPresetImageCombo.SelectedItem;
                var pd = _sh.GetDescriptor(_item, "IconSet");
                var iconset = pd.GetValue(_item) as IconSet;
                if (iconset != null)
                {
                    var key = item.ToString();
                    _sh.ChangeService.OnComponentChanging(_item, pd);
                    if (key == "None")
                    {
                        if (iconset.Contains(RibbonConst.Ribbon_SmallImageSize))
                        {
                            iconset.Remove(RibbonConst.Ribbon_SmallImageSize);
                        }
                    }
                    else
                    {
                        var icon = new C1BitmapIcon();
                        icon.Key = key;
                        icon.ImageList = "Preset_SmallImages";
                        icon.ImageIndex = item.ImageIndex;
                        icon.Size = RibbonConst.Ribbon_SmallImageSize;

                        if (iconset.Contains(icon.Size))
                        {
                            iconset.Remove(icon.Size);
                        }
                        iconset.Add(icon);
                    }
                    _sh.ChangeService.OnComponentChanged(_item, pd, null, null);
                }

                // preview
                var img = item.ImageIndex != 0 ? item.Image : null;
                pictureBox2.Image = img;

            }
        }

        private void btnLarge_Click(object sender, EventArgs e)
        {
            EditImage(RibbonConst.Ribbon_LargeImageSize);
        }

        private void btnSmall_Click(object sender, EventArgs e)
        {
            EditImage(RibbonConst.Ribbon_SmallImageSize);
        }

        /// <summary>
        /// Works on the IconSet icon of the given size. If there is none, it uses a new icon that
        /// joins the set only when a different image is chosen.
        /// </summary>
        private void EditImage(Size size)
        {
            Image img = null;
            C1BitmapIcon icon = null;
            // find icon
            if (_item.IconSet.Contains(size))
            {
                icon = _item.IconSet[size] as C1BitmapIcon;
            }
            if (icon == null)
            {
                icon = new C1BitmapIcon();
                icon.Size = size;
            }

            // edit value
            img = icon.Source;
            // _pd must be set before EditValue, because the editor reads it through this form's
            // PropertyDescriptor.
            _pd = System.ComponentModel.TypeDescriptor.GetProperties(icon).Find("Source", false);
            var editor = System.ComponentModel.TypeDescriptor.GetEditor(typeof(Image), typeof(System.Drawing.Design.UITypeEditor)) as System.Drawing.Design.UITypeEditor;
            if (editor != null)
            {
                _sh.UpdateStatus(null);

                // The form is passed as both context and provider. The result is compared by
                // reference, so an editor that returns the same image leaves the item unchanged.
                var imgnew = editor.EditValue(this, this, img) as Image;

                if (imgnew != img)
                {
                    icon.Source = imgnew;
                    // Clearing Key and ImageList drops any preset reference, so only Source
                    // describes the icon from now on.
                    icon.Key = null;
                    icon.ImageList = null;

                    // apply icon
                    var pd = _sh.GetDescriptor(_item, "IconSet");
                    _sh.ChangeService.OnComponentChanging(_item, pd);
                    // The icon, possibly the same object already in the set, is removed and
                    // re-added between the Changing and Changed notifications.
                    if (_item.IconSet.Contains(size))
                    {
                        _item.IconSet.Remove(size);
                    }
                    _item.IconSet.Add(icon);
                    _sh.ChangeService.OnComponentChanged(_item, pd, null, null);
                }
            }
        }
    }
}
