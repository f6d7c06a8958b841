// Written from their callers (SuperTooltipWizard, SuperLabelWizard and the input panel's ToolTipEditorForm): the
// bases of the design client's super tooltip and super label editor forms, which stand in no part. Each shows the
// HTML text being edited in a text box with a live preview (a C1SuperLabelBase holding the owner's images), an image
// button that adds an image through GetNewImage and inserts its "res://" reference, and OK/Cancel.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using C1.Win.Design.Client.Proxies;
using C1.Win.SuperTooltip;
using Microsoft.DotNet.DesignTools.Client.Proxies;

namespace C1.Win.C1SuperTooltip.Design
{
    internal class HtmlEditorFormBase : Form
    {
        private readonly TextBox _text = new TextBox();
        private readonly C1SuperLabelBase _preview = new C1SuperLabelBase();

        protected HtmlEditorFormBase()
        {
            ClientSize = new Size(520, 360);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;

            _text.Multiline = true;
            _text.ScrollBars = ScrollBars.Both;
            _text.AcceptsReturn = true;
            _text.Dock = DockStyle.Top;
            _text.Height = 170;
            _text.TextChanged += (s, e) => _preview.Text = _text.Text;

            _preview.Dock = DockStyle.Fill;

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var image = new Button { Text = "Image..." };
            image.Click += (s, e) => InsertImage();
            buttons.Controls.AddRange(new Control[] { cancel, ok, image });
            AcceptButton = ok;
            CancelButton = cancel;

            Controls.Add(_preview);
            Controls.Add(_text);
            Controls.Add(buttons);
        }

        public ITypeDescriptorContext Context { get; set; }

        /// <summary>The images the edited text may show (res:// references), as read from the server.</summary>
        public ImageCollection Images { get; set; }

        /// <summary>The preview of the edited text.</summary>
        public C1SuperLabelBase PreviewLabel => _preview;

        /// <summary>The edited text.</summary>
        public object EditValue
        {
            get => _text.Text;
            set => _text.Text = value as string ?? string.Empty;
        }

        /// <summary>Adds an image to the owner's images; null when none is added.</summary>
        public virtual ImageEntry GetNewImage() => null;

        /// <summary>
        /// Asks for an image file and makes an entry of it, keyed by its file name; null when the user cancels. (The
        /// wizards called ImageEntry.NewEntry, which the framework's ImageEntry lacks.)
        /// </summary>
        protected static ImageEntry NewEntry()
        {
            using (var dlg = new OpenFileDialog())
            {
                dlg.Filter = "Images|*.bmp;*.gif;*.jpg;*.jpeg;*.png;*.ico;*.emf;*.wmf|All files|*.*";
                if (dlg.ShowDialog() != DialogResult.OK)
                    return null;
                return new ImageEntry(System.IO.Path.GetFileName(dlg.FileName), Image.FromFile(dlg.FileName));
            }
        }

        /// <summary>Shows the current images in the preview.</summary>
        protected virtual void UpdateImages()
        {
            _preview.Images = Images;
            _preview.Text = _text.Text;
        }

        /// <summary>Adds an image and inserts its reference at the caret.</summary>
        public void InsertImage()
        {
            var entry = GetNewImage();
            if (entry != null)
                _text.SelectedText = "<img src=\"res://" + entry.Key + "\">";
        }

        /// <summary>Takes the preview's look from the edited owner and shows its images.</summary>
        protected void InitializePreview(Font font, Color foreColor, Color backColor)
        {
            _preview.Font = font;
            _preview.ForeColor = foreColor;
            _preview.BackColor = backColor;
            UpdateImages();
        }
    }

    /// <summary>Base of the editor form of a super label's text.</summary>
    internal class LabelBaseEditorForm : HtmlEditorFormBase
    {
        public C1SuperLabelAspect OwnerLabel { get; set; }

        protected void InitializeLabelForm()
        {
            Text = "C1SuperLabel Editor";
            InitializePreview(OwnerLabel.Font, OwnerLabel.ForeColor, OwnerLabel.BackColor);
        }
    }

    /// <summary>Base of the editor form of a super tooltip's text.</summary>
    internal class TooltipBaseEditorForm : HtmlEditorFormBase
    {
        public ComponentProxy OwnerTipProxy { get; set; }
        public C1SuperTooltipBaseAspect OwnerTip { get; set; }

        protected void InitializeTooltipForm()
        {
            Text = "C1SuperTooltip Editor";
            InitializePreview(OwnerTip.Font, OwnerTip.ForeColor, OwnerTip.BackColor);
        }

        /// <summary>Puts the owner's tooltip settings aside while the form is open (the input panel's form does).</summary>
        protected internal virtual void SaveTooltipSettings() { }

        /// <summary>Restores the settings that <see cref="SaveTooltipSettings"/> put aside.</summary>
        protected internal virtual void LoadTooltipSettings() { }

        protected override void OnLoad(EventArgs e)
        {
            SaveTooltipSettings();
            base.OnLoad(e);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            LoadTooltipSettings();
            base.OnFormClosed(e);
        }
    }
}
