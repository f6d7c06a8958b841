/*
 * Shared base for the ribbon collection editors. It gives the collection form the system
 * message-box font, a remembered size, and a caption and menu texts taken from a server-side view
 * model. It also replaces the property grid's toolbar with a context menu for resetting a value,
 * choosing categorized or alphabetical sort, and toggling the description pane.
 * CreateCollectionForm must load the texts before UpdateControls builds the menu, because
 * CreateMenuStrip reads the static texts at that moment. Being static, the texts and the size
 * carry over between dialogs and between all derived editors.
 */
using C1.Win.Design.Client.Proxies.Ribbon;
using C1.Win.Design.Protocol.Endpoints.Ribbon;
using Microsoft.DotNet.DesignTools.Client;
using Microsoft.DotNet.DesignTools.Client.Editors;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace C1.Win.Design.Client.Editors.Ribbon
{
    internal abstract class RibbonBaseCollectionEditor : CollectionEditor
    {
        /// <summary>
        /// They start empty. When a form model has no view-model aspect, the texts from the
        /// previous dialog are kept.
        /// </summary>
        private static string CategorizedMenuItemText = "";
        private static string AlphabeticMenuItemText = "";
        private static string ResetValueMenuItemText = "";
        private static string DescriptionMenuItemText = "";
        /// <summary>
        /// Initial dialog size, later replaced by the SizeChanged and FormClosing handlers.
        /// </summary>
        private static System.Drawing.Size _lastFormSize = new System.Drawing.Size(534, 382);
        /// <summary>
        /// Created by CreateMenuStrip. _pg is set by UpdateControls; if several property grids are
        /// found, the last one wins.
        /// </summary>
        internal ToolStripMenuItem _resetMenuItem;
        internal ToolStripMenuItem _categorizedMenuItem;
        internal ToolStripMenuItem _alphabeticMenuItem;
        internal ToolStripMenuItem _descriptionMenuItem;
        internal PropertyGrid _pg;

        public RibbonBaseCollectionEditor(System.Type type)
            : base(type)
        {
        }

        protected override ICollectionForm CreateCollectionForm(ObjectProxy formModel)
        {
            // Client is set before the form is built so derived editors can send requests, as in
            // CreateInstance.
            Client = formModel.Client;
            ICollectionForm collectionForm = base.CreateCollectionForm(formModel);
            // The result is used as a Form without a null check, so the base form must be a
            // WinForms Form.
            var form = collectionForm as Form;
            form.Font = System.Drawing.SystemFonts.MessageBoxFont;
            // The size is applied before SizeChanged is subscribed, so this assignment does not
            // trigger the handler.
            form.Size = _lastFormSize;
            form.SizeChanged += CollectionForm_SizeChanged;
            form.FormClosing += CollectionForm_FormClosing;
            if (formModel.TryGetAspect<RibbonBaseCollectionViewModelAspect>(out var viewModel))
            {
                var instance = Context.PropertyDescriptor.GetValue(Context.Instance);
                var response = viewModel.GetViewModel(instance);
                // If the view model returns null, all four texts become null.
                CategorizedMenuItemText = response?.CategorizedMenuItemText;
                AlphabeticMenuItemText = response?.AlphabeticMenuItemText;
                ResetValueMenuItemText = response?.ResetValueMenuItemText;
                DescriptionMenuItemText = response?.DescriptionMenuItemText;
                // The caption is replaced only when the server supplies a non-empty one.
                if (!string.IsNullOrEmpty(response?.Caption))
                {
                    form.Text = response?.Caption;
                }
            }

            UpdateControls(form.Controls);
            return collectionForm;
        }

        protected IDesignToolsClient Client { get; private set; }

        /// <summary>
        /// Stores the size divided by the DPI scale. At DeviceDpi 144 the scale is 1.5, so 801x573
        /// is stored as 534x382.
        /// </summary>
        private void CollectionForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            var form = (Form)sender;
            var size = form.Size;
            if (size.Width > 0 && size.Height > 0)
            {
                var device = form.DeviceDpi / 96.0f;
                _lastFormSize = new System.Drawing.SizeF(size.Width / device, size.Height / device).ToSize();
            }
        }

        /// <summary>
        /// While the form is open, the raw pixel size is stored; FormClosing later replaces it with
        /// the scaled value.
        /// </summary>
        private void CollectionForm_SizeChanged(object sender, System.EventArgs e)
        {
            var size = ((Form)sender).Size;
            if (size.Width > 0 && size.Height > 0)
            {
                _lastFormSize = size;
            }
        }

        /// <summary>
        /// Recurses only into TableLayoutPanels; a grid inside any other kind of container is not
        /// found.
        /// </summary>
        private void UpdateControls(Control.ControlCollection controlCollection)
        {
            foreach (Control c in controlCollection)
            {
                if (c is TableLayoutPanel)
                {
                    UpdateControls(((TableLayoutPanel)c).Controls);
                }
                else if (c is PropertyGrid)
                {
                    _pg = (PropertyGrid)c;
                    _pg.PropertySort = PropertySort.CategorizedAlphabetical;
                    _pg.HelpVisible = true;
                    _pg.ToolbarVisible = false;
                    // The toolbar is hidden, and this context menu provides its sort and help
                    // choices.
                    _pg.ContextMenuStrip = CreateMenuStrip();
                }
            }
        }

        private ContextMenuStrip CreateMenuStrip()
        {
            var contextMenu = new ContextMenuStrip();
            var sep1 = new ToolStripSeparator();
            var sep2 = new ToolStripSeparator();
            _resetMenuItem = new ToolStripMenuItem();
            _descriptionMenuItem = new ToolStripMenuItem();
            _categorizedMenuItem = new ToolStripMenuItem();
            _alphabeticMenuItem = new ToolStripMenuItem();
            contextMenu.Items.AddRange(new ToolStripItem[] { _resetMenuItem, sep1, _categorizedMenuItem, _alphabeticMenuItem, sep2, _descriptionMenuItem });
            _resetMenuItem.Text = ResetValueMenuItemText;
            _categorizedMenuItem.Text = CategorizedMenuItemText;
            _alphabeticMenuItem.Text = AlphabeticMenuItemText;
            _descriptionMenuItem.Text = DescriptionMenuItemText;
            contextMenu.Opening += contextMenu_Opening;
            _resetMenuItem.Click += resetMenuItem_Click;
            _categorizedMenuItem.Click += categorizedMenuItem_Click;
            _alphabeticMenuItem.Click += alphabeticMenuItem_Click;
            _descriptionMenuItem.Click += descriptionMenuItem_Click;
            return contextMenu;
        }

        /// <summary>
        /// Enables Reset only for a selected property that can be reset on its owner. The owner is
        /// the grid's selected object for a top-level property (parent Root or Category) and the
        /// parent's value for a nested one. The check marks mirror the grid's current state.
        /// </summary>
        private void contextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            bool canResetItems = false;
            var sel = _pg.SelectedGridItem;
            if (sel != null && sel.GridItemType == GridItemType.Property)
            {
                var parent = sel.Parent;
                var pd = sel.PropertyDescriptor;
                if (parent.GridItemType == GridItemType.Root || parent.GridItemType == GridItemType.Category)
                {
                    canResetItems = pd.CanResetValue(_pg.SelectedObject);
                }
                else if (parent.GridItemType == GridItemType.Property)
                {
                    canResetItems = pd.CanResetValue(parent.Value);
                }
            }

            _resetMenuItem.Enabled = canResetItems;
            _descriptionMenuItem.Checked = _pg.HelpVisible;
            _categorizedMenuItem.Checked = _pg.PropertySort == PropertySort.CategorizedAlphabetical;
            _alphabeticMenuItem.Checked = _pg.PropertySort == PropertySort.Alphabetical;
        }

        /// <summary>
        /// Finds the owner in the same way as contextMenu_Opening. The reset is wrapped in change
        /// notifications carrying the old and new values. With no owner or no change service
        /// nothing is reset, but the grid still refreshes.
        /// </summary>
        private void resetMenuItem_Click(object sender, System.EventArgs e)
        {
            var sel = _pg.SelectedGridItem;
            if (sel != null && sel.GridItemType == GridItemType.Property)
            {
                var parent = sel.Parent;
                var pd = sel.PropertyDescriptor;
                object instance = null;
                if (parent.GridItemType == GridItemType.Root || parent.GridItemType == GridItemType.Category)
                {
                    instance = _pg.SelectedObject;
                }
                else if (parent.GridItemType == GridItemType.Property)
                {
                    instance = parent.Value;
                }

                if (instance != null && GetService(typeof(IComponentChangeService)) is IComponentChangeService cs)
                {
                    cs.OnComponentChanging(instance, pd);
                    var oldValue = pd.GetValue(instance);
                    pd.ResetValue(instance);
                    cs.OnComponentChanged(instance, pd, oldValue, pd.GetValue(instance));
                }

                _pg.Refresh();
            }
        }

        private void descriptionMenuItem_Click(object sender, System.EventArgs e)
        {
            // Toggles the description pane; contextMenu_Opening shows the new state as a check
            // mark.
            _pg.HelpVisible = !_pg.HelpVisible;
        }

        private void categorizedMenuItem_Click(object sender, System.EventArgs e)
        {
            // Sets the same sort that UpdateControls applies when the grid is first found.
            _pg.PropertySort = PropertySort.CategorizedAlphabetical;
        }

        private void alphabeticMenuItem_Click(object sender, System.EventArgs e)
        {
            _pg.PropertySort = PropertySort.Alphabetical;
        }
    }
}
