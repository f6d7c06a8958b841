// Stand-in for the super tooltip library's design-time editor base (no part holds it): a dialog that edits a
// tooltip text of a component, with the members its subclasses in the input panel's designer call.
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using C1.Win.SuperTooltip;

namespace C1.Win.C1SuperTooltip
{
    /// <summary>Picks an image file for a tooltip's image collection.</summary>
    public static class ImageEntry
    {
        /// <summary>Asks for an image file; the entry is keyed by the file name, or null when none is chosen.</summary>
        public static C1.Win.SuperTooltip.ImageEntry NewEntry()
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = "Images|*.bmp;*.gif;*.jpg;*.jpeg;*.png;*.ico";
                if (dlg.ShowDialog() != DialogResult.OK)
                    return null;
                C1.Win.SuperTooltip.ImageEntry entry = new C1.Win.SuperTooltip.ImageEntry();
                entry.Key = Path.GetFileName(dlg.FileName);
                entry.Image = Image.FromFile(dlg.FileName);
                return entry;
            }
        }
    }
}

namespace C1.Win.C1SuperTooltip.Design
{
    /// <summary>
    /// A dialog that edits a tooltip text (<see cref="EditValue"/>) in a text box; OK keeps the edit. Subclasses
    /// give the tooltip the text belongs to (<see cref="OwnerTip"/>), the design context, store and restore the
    /// tooltip's settings around the edit and pick new images.
    /// </summary>
    public class TooltipBaseEditorForm : Form
    {
        private readonly TextBox _textBox = new TextBox();

        /// <summary>The tooltip whose text is edited.</summary>
        protected C1SuperTooltipBase OwnerTip { get; set; }

        /// <summary>The design-time context of the edit.</summary>
        protected ITypeDescriptorContext Context { get; set; }

        /// <summary>The images the text may show.</summary>
        protected ImageCollection Images { get; set; }

        /// <summary>Gets or sets the edited text.</summary>
        public object EditValue
        {
            get { return _textBox.Text; }
            set { _textBox.Text = value as string ?? string.Empty; }
        }

        /// <summary>Builds the dialog: the text box and the OK and Cancel buttons; the tooltip's settings are
        /// stored so Cancel can restore them.</summary>
        protected void InitializeTooltipForm()
        {
            _textBox.Multiline = true;
            _textBox.Dock = DockStyle.Fill;
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
            Controls.Add(_textBox);
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
            SaveTooltipSettings();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (DialogResult != DialogResult.OK)
                LoadTooltipSettings();
            base.OnFormClosed(e);
        }

        /// <summary>Asks for a new image for the text.</summary>
        public virtual C1.Win.SuperTooltip.ImageEntry GetNewImage()
        {
            return ImageEntry.NewEntry();
        }

        /// <summary>Stores the tooltip's settings before the edit.</summary>
        protected virtual void SaveTooltipSettings()
        {
        }

        /// <summary>Restores the settings stored by SaveTooltipSettings.</summary>
        protected virtual void LoadTooltipSettings()
        {
        }
    }
}
