/*
 * Two design-time windows edit a ribbon component's IconSet through an embedded IconSetViewer. The
 * modal form writes the viewer's icons into the property's current IconSet only when it closes
 * with OK. The floatie form instead merges on every IconSetChanged event from its viewer. Both
 * merges go through MergeIcons and sit between OnComponentChanging and OnComponentChanged calls on
 * the change service. Each form is also its own service provider, type-descriptor context and
 * editor service: it answers requests for the editor service with itself, sends other requests to
 * the item's site, and disposes its viewer once closed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Framework;
using C1.Util.Win;
using C1.Win.Ribbon.Localization;
using C1.Win.Ribbon.Design.Forms.InnerControls;

namespace C1.Win.Ribbon.Design
{
    internal class IconSetEditorForm : Form, IServiceProvider, ITypeDescriptorContext, IWindowsFormsEditorService
    {
        /// <summary>
        /// The component being edited, the change service notified around the merge, and the
        /// descriptor used to read the component's IconSet on OK.
        /// </summary>
        private Component _item;
        private IComponentChangeService _cs;
        private PropertyDescriptor _pd;

        private IconSetViewer _iconSetViewer;

        private IContainer components;
        private Panel mainPanel;
        private Button btnOk;
        private Button btnCancel;

        /// <summary>
        /// The viewer starts from iconSet, but the merge on OK targets whatever _pd returns for
        /// _item at close time.
        /// </summary>
        public IconSetEditorForm(Component item, IComponentChangeService cs, IconSet iconSet, PropertyDescriptor pd, IServiceProvider provider)
        {
            _pd = pd;
            _item = item;
            _cs = cs;
            InitializeComponent();
            Text = DesignStrings.MiscStrings.ChangeImage;
            btnOk.Text = DesignStrings.MiscStrings.Ok;
            btnCancel.Text = DesignStrings.MiscStrings.Cancel;
            _iconSetViewer = new IconSetViewer(iconSet, provider) { Dock = DockStyle.Fill };
            mainPanel.Controls.Add(_iconSetViewer);
        }

        /// <summary>
        /// base.OnFormClosed runs first because it raises FormClosed. The handler reads
        /// _iconSetViewer.IconSet, so it must see the viewer before it is disposed here.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            if (!_iconSetViewer.IsDisposed)
                _iconSetViewer.Dispose();
        }

        /// <summary>
        /// DialogResult is OK only after btnOk or Enter through AcceptButton. Cancel, Escape or the
        /// close box skip the merge, and so does a property value that is not an IconSet.
        /// </summary>
        private void IconSetEditorForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                var iconSet = _pd.GetValue(_item) as IconSet;
                if (iconSet != null)
                {
                    // Old and new values are passed as null because the existing IconSet is
                    // changed in place rather than replaced.
                    _cs.OnComponentChanging(_item, _pd);
                    MergeIcons(iconSet, _iconSetViewer.IconSet);
                    _cs.OnComponentChanged(_item, _pd, null, null);
                }
            }
        }

        /// <summary>
        /// Merges clones of the viewer's icons into iconSet, and removes the sizes absent from
        /// them; used by this form on OK and by the floatie on every change.
        /// </summary>
        internal static void MergeIcons(IconSet iconSet, IEnumerable<IconViewModel> icons)
        {
            // Records the sizes kept by the viewer, so sizes absent from it can be removed
            // afterwards.
            var newIconSet = new List<C1Icon>();
            // Example: the set holds 16x16 and 32x32 and the viewer holds 16x16 and 24x24. The
            // 16x16 entry is swapped for a clone, 24x24 is added, and the pass below removes
            // 32x32.
            foreach (var ico in icons)
            {
                var newIcon = C1IconUtil.GetClone(ico.C1Icon);
                CheckIcon(newIcon);

                newIconSet.Add(newIcon);
                var icon = iconSet.Where(x => x.Size == newIcon.Size).FirstOrDefault() as C1Icon;
                if (icon == null)
                    iconSet.Add(newIcon);
                else
                {
                    iconSet.Remove(icon);
                    iconSet.Add(newIcon);
                }
            }

            // ToList fixes the matches before any removal, so iconSet is not changed while this
            // query is still reading it. If the viewer has no icons, newIconSet is empty and every
            // icon is removed.
            var deletedIconArr = iconSet.Where(x => !newIconSet.Any(i => i.Size == x.Size)).ToList();
            foreach (var item in deletedIconArr)
            {
                iconSet.Remove(item);
            }
        }

        /// <summary>
        /// A bitmap icon with a non-null ImageList whose text is non-empty, a Source and a Key has
        /// its Source cleared, leaving ImageList and Key. Composite icons are walked recursively so
        /// nested bitmap icons get the same check. Other icon types are left as they are.
        /// </summary>
        private static void CheckIcon(C1Icon newIcon)
        {
            var bmpIcon = newIcon as C1BitmapIcon;
            if (bmpIcon != null)
            {
                if (bmpIcon.ImageList != null && bmpIcon.Source != null && bmpIcon.ImageList.ToString().Length > 0 && bmpIcon.Key != null)
                    bmpIcon.Source = null;
            }
            else
            {
                var compositeIcon = newIcon as C1CompositeIcon;
                if (compositeIcon == null) return;

                foreach (var icon in compositeIcon.Icons)
                {
                    CheckIcon(icon);
                }
            }
        }

        /// <summary>
        /// If the item has no site, every service other than the editor service resolves to null.
        /// </summary>
        object IServiceProvider.GetService(Type serviceType)
        {
            if (serviceType == typeof(IWindowsFormsEditorService)) return this;
            return _item.Site == null ? null : _item.Site.GetService(serviceType);
        }
        #region ITypeDescriptorContext
        public object Instance { get { return _item; } }

        /// <summary>
        /// PropertyDescriptor is separate from _pd and starts null. The two change methods below
        /// pass whatever it holds.
        /// </summary>
        public PropertyDescriptor PropertyDescriptor { get; set; }

        /// <summary>
        /// Always returns true, so a caller never sees the change refused.
        /// </summary>
        public bool OnComponentChanging()
        {
            _cs.OnComponentChanging(_item, PropertyDescriptor);
            return true;
        }

        public void OnComponentChanged()
        {
            _cs.OnComponentChanged(_item, PropertyDescriptor, null, null);
        }
        #endregion

        #region IWindowsFormsEditorService
        /// <summary>
        /// Drop-down requests are ignored; of the editor-service members, only ShowDialog does
        /// anything.
        /// </summary>
        void IWindowsFormsEditorService.DropDownControl(Control control) { }
        void IWindowsFormsEditorService.CloseDropDown() { }
        /// <summary>
        /// Centres the dialog on the process's main window when GetWindowRect succeeds; otherwise
        /// the dialog keeps its own start position. Example: a window with left 100, top 50, width
        /// 800 and height 600, and a 400x300 dialog, give ((800-400)/2+100, (600-300)/2+50) = (300,
        /// 200).
        /// </summary>
        DialogResult IWindowsFormsEditorService.ShowDialog(Form dialog)
        {
            var parent = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
            Win32.RECT r = new Win32.RECT();
            if (Win32.GetWindowRect(parent, ref r))
            {
                dialog.StartPosition = FormStartPosition.Manual;
                dialog.Location = new Point((r.Width - dialog.Width) / 2 + r.left, (r.Height - dialog.Height) / 2 + r.top);
            }
            return dialog.ShowDialog();
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both buttons carry DialogResult values and act as Accept and Cancel buttons, so Enter or
        /// Escape closes the form with that result without any click handler. The constructor
        /// replaces the placeholder texts.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainPanel = new Panel();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // mainPanel
            // 
            this.mainPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.mainPanel.Location = new Point(0, 0);
            this.mainPanel.Name = "mainPanel";
            this.mainPanel.Size = new Size(438, 176);
            this.mainPanel.TabIndex = 0;
            // 
            // btnOk
            // 
            this.btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Location = new Point(297, 182);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(62, 23);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "button1";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(365, 182);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(62, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "button2";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // IconSetEditorForm
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(438, 216);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.mainPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "IconSetEditorForm";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "IconSetEditorForm";
            this.FormClosed += new FormClosedEventHandler(this.IconSetEditorForm_FormClosed);
            this.ResumeLayout(false);
        }
    }

    internal class IconSetFloatieForm : BaseFloatieForm, IServiceProvider, ITypeDescriptorContext, IWindowsFormsEditorService
    {
        private readonly IconSetViewer _iconSetViewer;
        private readonly Component _item;

        private IContainer components;

        public IconSetFloatieForm()
        {
            InitializeComponent();
            labFormCaption.Text = DesignStrings.MiscStrings.ChangeImage;
            
            linkResetToDefault.Visible = false;
        }

        /// <summary>
        /// The IconSet is read from a RibbonIconItem, then a RibbonGroup, then a RibbonTab. For any
        /// other component, set stays null. The viewer gets this form as its service provider, so
        /// its requests reach GetService below.
        /// </summary>
        public IconSetFloatieForm(Component item) : this()
        {
            _item = item;
            IconSet set = null;

            // get icons from item
            var icon = item as RibbonIconItem;
            if (icon != null)
                set = icon.IconSet;
            else
            {
                var group = item as RibbonGroup;
                if (@group != null)
                    set = @group.IconSet;
                else
                {
                    var tab = item as RibbonTab;
                    if (tab != null)
                        set = tab.IconSet;
                }
            }


            _iconSetViewer = new IconSetViewer(set, this) { Dock = DockStyle.Fill };
            // Each viewer edit is written back to the item immediately; OnFormClosed detaches this
            // handler.
            _iconSetViewer.IconSetChanged += IconSetViewer_IconSetChanged;
            panelContent.Controls.Add(_iconSetViewer);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            // If the viewer is already disposed, the unsubscribe and dispose are skipped.
            if (_iconSetViewer.IsDisposed) return;
            _iconSetViewer.IconSetChanged -= IconSetViewer_IconSetChanged;
            _iconSetViewer.Dispose();
        }

        private void IconSetViewer_IconSetChanged(object sender, EventArgs e)
        {
            // The descriptor is looked up by the name IconSet on each event. The merge runs only
            // while the property holds an IconSet.
            var pd = _sh.GetDescriptor(_item, "IconSet");
            var currentIconSet = pd.GetValue(_item) as IconSet;
            if (currentIconSet != null)
            {
                _sh.ChangeService.OnComponentChanging(_item, pd);
                // As in the modal editor.
                IconSetEditorForm.MergeIcons(currentIconSet, _iconSetViewer.IconSet);
                _sh.ChangeService.OnComponentChanged(_item, pd, null, null);
            }
        }

        object IServiceProvider.GetService(Type serviceType)
        {
            if (serviceType == typeof(IWindowsFormsEditorService)) return this;
            return _item.Site == null ? null : _item.Site.GetService(serviceType);
        }

        #region ITypeDescriptorContext

        public object Instance { get { return _item; } }

        public PropertyDescriptor PropertyDescriptor { get; set; }

        public bool OnComponentChanging()
        {
            _sh.ChangeService.OnComponentChanging(_item, PropertyDescriptor);
            return true;
        }

        public void OnComponentChanged()
        {
            _sh.ChangeService.OnComponentChanged(_item, PropertyDescriptor, null, null);
        }

        #endregion

        #region IWindowsFormsEditorService

        void IWindowsFormsEditorService.DropDownControl(Control control) { }
        void IWindowsFormsEditorService.CloseDropDown() { }
        DialogResult IWindowsFormsEditorService.ShowDialog(Form dialog)
        {
            var parent = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
            Win32.RECT r = new Win32.RECT();
            if (Win32.GetWindowRect(parent, ref r))
            {
                dialog.StartPosition = FormStartPosition.Manual;
                dialog.Location = new Point((r.Width - dialog.Width) / 2 + r.left, (r.Height - dialog.Height) / 2 + r.top);
            }
            return dialog.ShowDialog();
        }

        /// <summary>
        /// Begin sets the inherited _inDropDown flag and End clears it.
        /// </summary>
        internal void BeginShowChildForm()
        {
            _inDropDown = true;
        }

        internal void EndShowChildForm()
        {
            _inDropDown = false;
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Only sizes of the panels and caption label are set here; those controls come from the
        /// base form.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelCaption.SuspendLayout();
            this.panelContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelCaption
            // 
            this.panelCaption.Size = new Size(590, 19);
            // 
            // panelContent
            // 
            this.panelContent.Size = new Size(590, 218);
            // 
            // labFormCaption
            // 
            this.labFormCaption.Size = new Size(572, 15);
            // 
            // IconSetFloatieForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(590, 237);
            this.Name = "IconSetFloatieForm";
            this.Text = "IconSetEditorForm";
            this.panelCaption.ResumeLayout(false);
            this.panelContent.ResumeLayout(false);
            this.panelContent.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
