// Written from its callers (IconSetForm, which opens it for a tile of the icon set, and IconPickerPage, the base of
// its pages): the dialog that picks one icon of a given size. It stands in no part; its pages (IconPickerPage's
// subclasses, which call IconPickerPage.Initialize(form)) stand in no part either, so it shows none.
using System;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;

using C1.Win.Design.Client.Proxies.Ribbon;
using C1.Win.Design.Protocol.Endpoints.Ribbon;

using Microsoft.DotNet.DesignTools.Client;

namespace C1.Win.Design.Client.Editors.Ribbon
{
    /// <summary>
    /// Dialog that picks an icon for one tile of the icon set editor. A page sets the picked icon
    /// (<see cref="SelectedAspect"/>) and the size chosen on it (<see cref="SelectedSize"/>).
    /// </summary>
    internal class IconPickerForm : Form
    {
        private readonly IServiceProvider _provider;
        private Button btnOk;
        private Button btnCancel;

        public IconPickerForm(IServiceProvider provider)
        {
            _provider = provider;
            btnOk = new Button { DialogResult = DialogResult.OK, Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            btnCancel = new Button { DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            ClientSize = new Size(480, 360);
            btnOk.Location = new Point(ClientSize.Width - 170, ClientSize.Height - 35);
            btnCancel.Location = new Point(ClientSize.Width - 85, ClientSize.Height - 35);
            Controls.Add(btnOk);
            Controls.Add(btnCancel);
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            BackColor = SystemColors.Window;
            Font = SystemFonts.MessageBoxFont;
        }

        /// <summary>
        /// Prepares the dialog for the clicked tile: its current icon (null for a placeholder) and
        /// the tile's height as the size to pick.
        /// </summary>
        public void Initialize(IconSetEditorFormViewModel viewModel, IconSetForm owner, C1IconAspect aspect, int size,
            IDesignToolsClient client, IDesignerHost designerHost)
        {
            ViewModel = viewModel;
            IconSetForm = owner;
            Client = client;
            DesignerHost = designerHost;
            SelectedAspect = aspect;
            SelectedSize = size;
            Text = viewModel.SelectImage;
            btnOk.Text = viewModel.OK;
            btnCancel.Text = viewModel.Cancel;
        }

        public IconSetEditorFormViewModel ViewModel { get; private set; }
        public IconSetForm IconSetForm { get; private set; }
        public IDesignToolsClient Client { get; private set; }
        public IDesignerHost DesignerHost { get; private set; }
        public C1IconAspect SelectedAspect { get; set; }
        public int SelectedSize { get; set; }
    }
}
