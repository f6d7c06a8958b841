/*
 * Hosts a form for building an Office-style tooltip: a title with an optional image, optional
 * separator lines around a body, and a footer with an optional subimage. Edits are merged into the
 * TEMPLATE markup and written to the wizard's preview label. When the tab is shown, the preview
 * text is parsed back into the fields by reading its <parm> sections in order. InitTemplate must
 * run before TabSelected, because both the preview and the image list come from the wizard it
 * stores.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1SuperTooltip.Design
{
    internal class OfficeTemplate : UserControl
    {
        /// <summary>
        /// Marker entries placed at the top of both image combos; BuildImageTag never turns them
        /// into an &lt;img&gt; tag.
        /// </summary>
        private static string IMG_NEW = DesignStrings.AddImage;
        private static string IMG_NONE = DesignStrings.None;
        /// <summary>
        /// Seven &lt;parm&gt; slots in a fixed order: top image, title, top line, body, bottom
        /// line, subimage, footer; ParseParameters reads them back by these same indexes, so
        /// reordering one side breaks round-tripping.
        /// </summary>
        private const string TEMPLATE = "<table><tr>\r\n" +
            "  <td><parm>{0}</parm></td>\r\n" +
            "  <td><b><parm>{1}</parm></b></td>\r\n" +
            "</tr></table>\r\n" +
            "<parm>{2}</parm>\r\n" +
            "<div style='margin:1 12'><parm>\r\n" +
            "  {3}\r\n" +
            "</parm></div>\r\n" +
            "<parm>{4}</parm>\r\n" +
            "<table><tr>\r\n" +
            "  <td><parm>{5}</parm></td>\r\n" +
            "  <td><b><parm>{6}</parm></b></td>\r\n" +
            "</tr></table>";

        /// <summary>
        /// The wizard that owns the preview label, its image collection and the new-image dialog;
        /// null until InitTemplate runs.
        /// </summary>
        private C1SuperTooltipWizard _editorForm;
        /// <summary>
        /// The last HTML box that got focus; the toolbar buttons act on it, and it keeps its value
        /// after focus leaves.
        /// </summary>
        private HtmlTextBox _focusedBox;
        /// <summary>
        /// While true, UpdatePreview does nothing, so setting fields one by one during a parse does
        /// not write half-built markup back to the preview.
        /// </summary>
        private bool _updating;
        /// <summary>
        /// Stops ToolTipImageChanged from running again when it sets SelectedItem on the combo that
        /// raised it.
        /// </summary>
        private bool _inSelectedIndexChanged;

        private IContainer components;
        private ToolStrip toolStrip;
        private ToolStripButton boldButton;
        private ToolStripButton italicButton;
        private ToolStripButton underlineButton;
        private ToolStripSeparator separator1;
        private ToolStripButton cutButton;
        private ToolStripButton copyButton;
        private ToolStripButton pasteButton;
        private ToolStripSeparator separator2;
        private ToolStripButton bulletsButton;
        private ToolStripButton numberingButton;
        private ToolStripSeparator separator3;
        private ToolStripSplitButton imageSplitButton;
        private Label separatorLabel;
        private ComboBox topImageComboBox;
        private PictureBox topImagePictureBox;
        private CheckBox topLineCheckBox;
        private ComboBox bottomImageComboBox;
        private PictureBox bottomImagePictureBox;
        private CheckBox bottomLineCheckBox;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private HtmlTextBox titleHtmlBox;
        private HtmlTextBox bodyHtmlBox;
        private HtmlTextBox subtitleHtmlBox;

        public OfficeTemplate()
        {
            InitializeComponent();
            C1.Win.Localization.StringsManager.LocalizeControl(typeof(DesignStrings), this, typeof(OfficeTemplate));
        }

        /// <summary>
        /// Subscribes handlers on every call, so calling it twice would make each change run twice.
        /// </summary>
        internal void InitTemplate(C1SuperTooltipWizard editorForm)
        {
            _editorForm = editorForm;
            titleHtmlBox.TextChanged += new EventHandler(ToolTipTextChanged);
            topLineCheckBox.CheckedChanged += new EventHandler(ToolTipTextChanged);
            bodyHtmlBox.TextChanged += new EventHandler(ToolTipTextChanged);
            bottomLineCheckBox.CheckedChanged += new EventHandler(ToolTipTextChanged);
            subtitleHtmlBox.TextChanged += new EventHandler(ToolTipTextChanged);
            topImageComboBox.SelectedIndexChanged += new EventHandler(ToolTipImageChanged);
            bottomImageComboBox.SelectedIndexChanged += new EventHandler(ToolTipImageChanged);
            titleHtmlBox.GotFocus += new EventHandler(htmlBox_GotFocus);
            titleHtmlBox.LostFocus += new EventHandler(htmlBox_LostFocus);
            bodyHtmlBox.GotFocus += new EventHandler(htmlBox_GotFocus);
            bodyHtmlBox.LostFocus += new EventHandler(htmlBox_LostFocus);
            subtitleHtmlBox.GotFocus += new EventHandler(htmlBox_GotFocus);
            subtitleHtmlBox.LostFocus += new EventHandler(htmlBox_LostFocus);

            Font messageFont = new Font(SystemFonts.MessageBoxFont.FontFamily, 8.25f);
            titleHtmlBox.Font = messageFont;
            bodyHtmlBox.Font = messageFont;
            subtitleHtmlBox.Font = messageFont;
            this.Font = messageFont;
        }

        /// <summary>
        /// Repopulating the combos clears their items, leaving SelectedIndex at -1 until
        /// ParseParameters or ParseResource picks an entry.
        /// </summary>
        internal void TabSelected()
        {
            _updating = true;
            PopulateCombo(topImageComboBox);
            PopulateCombo(bottomImageComboBox);
            ParseParameters(_editorForm.PreviewLabel.Text);
            _updating = false;
        }

        private void ToolTipTextChanged(object sender, EventArgs e)
        {
            UpdatePreview();
        }

        private void ToolTipImageChanged(object sender, EventArgs e)
        {
            if (_inSelectedIndexChanged)
                return;

            _inSelectedIndexChanged = true;
            ComboBox combo = sender as ComboBox; // get the calling combo

            // Choosing the "add image" entry opens the wizard's image dialog; cancelling falls
            // back to the "none" entry.
            if (combo.Text == IMG_NEW) // add a new image
            {
                ImageEntry ie = _editorForm.GetNewImage(); // add new image
                if (ie == null) // user canceled
                {
                    combo.SelectedItem = IMG_NONE; // select "none"
                }
                else
                {
                    // Both combos get the same items, so checking only the top combo is enough to
                    // keep them in step; both are Sorted, so the new key lands in alphabetical
                    // order.
                    if (!topImageComboBox.Items.Contains(ie.Key)) // add new image to combos
                    {
                        topImageComboBox.Items.Add(ie.Key);
                        bottomImageComboBox.Items.Add(ie.Key);
                    }
                    combo.SelectedItem = ie.Key; // select the new image
                }
            }

            // update the image picture boxes
            ImageCollection imgList = _editorForm.PreviewLabel.Images;
            // The picture box is refreshed even while _updating is set, so parsing a tooltip still
            // shows the matching thumbnails.
            if (sender == topImageComboBox)
            {
                int index = imgList.IndexOf(topImageComboBox.Text);
                topImagePictureBox.Image = (index >= 0) ? imgList[index].Image : null;
            }
            else if (sender == bottomImageComboBox)
            {
                int index = imgList.IndexOf(bottomImageComboBox.Text);
                bottomImagePictureBox.Image = (index >= 0) ? imgList[index].Image : null;
            }
            UpdatePreview();
            _inSelectedIndexChanged = false;
        }

        private void PopulateCombo(ComboBox cmb)
        {
            cmb.Items.Clear();
            cmb.Items.Add(IMG_NONE);
            cmb.Items.Add(IMG_NEW);
            foreach (ImageEntry ie in _editorForm.PreviewLabel.Images)
            {
                cmb.Items.Add(ie.Key);
            }
        }

        /// <summary>
        /// Rebuilds the preview markup from every field on each text, checkbox or image change.
        /// </summary>
        private void UpdatePreview()
        {
            if (!_updating)
            {
                // get line for separator
                string line = null;
                // The separator is built once and reused for both lines, so the top and bottom
                // lines match.
                if (topLineCheckBox.Checked || bottomLineCheckBox.Checked)
                {
                    line = BuildSeparator();
                }
                // create top image
                string topImage = BuildImageTag(topImageComboBox.Text);
                // add Title
                string title = titleHtmlBox.Text;
                // add top line
                string topLine = (topLineCheckBox.Checked) ? line : string.Empty;
                // add body
                string body = bodyHtmlBox.Text;
                // add bottom line
                string bottomLine = (bottomLineCheckBox.Checked) ? line : string.Empty;
                // add bottom image
                string subImage = BuildImageTag(bottomImageComboBox.Text);
                // add bottom text
                string footer = subtitleHtmlBox.Text;
                // any content?
                if (topImage.Length == 0 && title.Length == 0 && topLine.Length == 0 &&
                    bottomLine.Length == 0 && subImage.Length == 0 && footer.Length == 0)
                {
                    // When only the body has content, it is written as plain HTML without the
                    // template, so a later parse finds no <parm> and loads it back into the body
                    // alone.
                    _editorForm.PreviewLabel.Text = body;
                    return;
                }
                // fill the template
                string s = string.Format(TEMPLATE, topImage, title, topLine, body, bottomLine, subImage, footer);
                _editorForm.PreviewLabel.Text = s; // show preview
            }
        }

        /// <summary>
        /// Uses the tooltip's border color when Border is set, else black, as lowercase hex; e.g.
        /// RGB(255,0,0) gives "#ff0000", while pure black and pure white are replaced by the
        /// keywords "darker" and "lighter".
        /// </summary>
        private string BuildSeparator()
        {
            C1SuperTooltip st = _editorForm.OwnerTip;
            Color clr = (st.Border) ? st.BorderColor : Color.Black;
            string color = String.Format("#{0:x2}{1:x2}{2:x2}", clr.R, clr.G, clr.B);
            if (color == "#000000")
                color = "darker";
            if (color == "#ffffff")
                color = "lighter";
            return string.Format("<hr noshade size=1 style='margin:2' color={0}>", color);
        }

        private string BuildImageTag(string imageSource)
        {
            if (!string.IsNullOrEmpty(imageSource) && imageSource != IMG_NONE && imageSource != IMG_NEW)
                return string.Format("<img src='res://{0}'>", imageSource);
            return string.Empty;
        }

        /// <summary>
        /// With no &lt;parm&gt; the whole label goes to the body and every other field is cleared;
        /// otherwise slots missing at the end come back as empty strings.
        /// </summary>
        private void ParseParameters(string label)
        {
            IList parms = GetParameters(label);
            // Each assignment below fires TextChanged or CheckedChanged, so the flag keeps
            // UpdatePreview from overwriting the label mid-parse.
            _updating = true;

            if (parms.Count == 0) // simple html
            {
                topImageComboBox.SelectedItem = IMG_NONE;
                bottomImageComboBox.SelectedItem = IMG_NONE;
                titleHtmlBox.Text = string.Empty;
                topLineCheckBox.Checked = false;
                bottomLineCheckBox.Checked = false;
                subtitleHtmlBox.Text = string.Empty;
                bodyHtmlBox.Text = label; // simple html
            }
            else
            {
                ParseResource(topImageComboBox, GetParameter(parms, 0));
                titleHtmlBox.Text = GetParameter(parms, 1);
                // Only whether the separator slot has content matters; its color is rebuilt from
                // the current border on the next preview update.
                topLineCheckBox.Checked = !string.IsNullOrEmpty(GetParameter(parms, 2));
                bodyHtmlBox.Text = GetParameter(parms, 3);
                bottomLineCheckBox.Checked = !string.IsNullOrEmpty(GetParameter(parms, 4));
                ParseResource(bottomImageComboBox, GetParameter(parms, 5));
                subtitleHtmlBox.Text = GetParameter(parms, 6);
            }
            _updating = false;
        }

        /// <summary>
        /// Collects the text between each &lt;parm&gt; and the next &lt;/parm&gt;. E.g.
        /// "&lt;parm&gt;a&lt;/parm&gt;&lt;parm&gt;b&lt;/parm&gt;": the first tag is at 0 and its
        /// end at 7, so Substring(6,1) gives "a"; the search then resumes at 1, finds the next tag
        /// at 14 and its end at 21, and Substring(20,1) gives "b".
        /// </summary>
        private ArrayList GetParameters(string label)
        {
            ArrayList list = new ArrayList();
            // The loop ends through the breaks, when no further begin tag or matching end tag is
            // found.
            for (int i = 0; i >= 0; i++)
            {
                i = label.IndexOf("<parm>", i); // find parameter begin tag
                if (i < 0)
                    break;
                int j = label.IndexOf("</parm>", i); // find parameter end tag
                if (j < 0)
                    break;
                // 6 is the length of "<parm>".
                string parm = label.Substring(i + 6, j - i - 6); // get the parameter string
                list.Add(parm); // save parameter
            }
            return list;
        }

        /// <summary>
        /// Trimming strips the line breaks and indentation TEMPLATE puts around the body slot, so a
        /// round trip does not add whitespace.
        /// </summary>
        private string GetParameter(IList parms, int index)
        {
            if (index >= parms.Count)
                return string.Empty;
            return ((string)parms[index]).Trim();
        }

        private void ParseResource(ComboBox combo, string text)
        {
            int i = text.IndexOf("'res://");
            if (i > -1)
            {
                int j = text.IndexOf("'", i + 1);
                if (j > -1)
                {
                    text = text.Substring(i + 7, j - i - 7);
                    // A key that is not in the combo is not selected; because the combos were just
                    // repopulated, SelectedIndex is then -1 and the "none" entry is chosen below.
                    if (combo.Items.Contains(text))
                        combo.SelectedItem = text;
                }
            }
            if (combo.SelectedIndex < 0)
                combo.SelectedItem = IMG_NONE;
        }

        /// <summary>
        /// The toolbar starts disabled and is enabled only here, so _focusedBox is set before any
        /// toolbar button can act.
        /// </summary>
        private void htmlBox_GotFocus(object sender, EventArgs e)
        {
            _focusedBox = (HtmlTextBox)sender;
            toolStrip.Enabled = true;
        }

        private void htmlBox_LostFocus(object sender, EventArgs e)
        {
            toolStrip.Enabled = false;
        }

        private void cutButton_Click(object sender, EventArgs e)
        {
            _focusedBox.Cut();
        }

        private void copyButton_Click(object sender, EventArgs e)
        {
            _focusedBox.Copy();
        }

        private void pasteButton_Click(object sender, EventArgs e)
        {
            _focusedBox.Paste();
        }

        private void boldButton_Click(object sender, EventArgs e)
        {
            _focusedBox.InsertTag("b");
        }

        private void italicButton_Click(object sender, EventArgs e)
        {
            _focusedBox.InsertTag("i");
        }

        private void underlineButton_Click(object sender, EventArgs e)
        {
            _focusedBox.InsertTag("u");
        }

        private void bulletsButton_Click(object sender, EventArgs e)
        {
            _focusedBox.InsertList(false);
        }

        private void numberingButton_Click(object sender, EventArgs e)
        {
            _focusedBox.InsertList(true);
        }

        /// <summary>
        /// The menu is rebuilt on each opening from the current image collection, listing only
        /// entries that have both a key and an image.
        /// </summary>
        private void imageSplitButton_DropDownOpening(object sender, EventArgs e)
        {
            // populate images menu
            ToolStripItemCollection items = imageSplitButton.DropDown.Items;
            items.Clear();
            ToolStripMenuItem mi = null;
            ImageCollection imgList = _editorForm.PreviewLabel.Images;
            foreach (ImageEntry ie in imgList)
            {
                if (ie.Key.Length > 0 && ie.Image != null)
                {
                    mi = new ToolStripMenuItem(ie.Key, ie.Image);
                    mi.Click += new EventHandler(insertImageMenuItem_Click);
                    mi.Tag = ie;
                    items.Add(mi);
                }
            }
            // The separator appears only when at least one image item was added; the new-image
            // item is always added last.
            if (items.Count > 0)
                items.Add(new ToolStripSeparator());
            mi = new ToolStripMenuItem(DesignStrings.NewImage);
            mi.Click += new EventHandler(newImageMenuItem_Click);
            items.Add(mi);
        }

        private void insertImageMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem mi = sender as ToolStripMenuItem;
            if (mi != null && mi.Tag is ImageEntry)
                _focusedBox.InsertImage(((ImageEntry)mi.Tag).Key);
        }

        /// <summary>
        /// Also runs on a click of the split button's main part; a new image is inserted into the
        /// focused box and added to both combos.
        /// </summary>
        private void newImageMenuItem_Click(object sender, EventArgs e)
        {
            ImageEntry ie = _editorForm.GetNewImage();
            if (ie != null)
            {
                _focusedBox.InsertImage(ie.Key);
                if (!topImageComboBox.Items.Contains(ie.Key))
                {
                    topImageComboBox.Items.Add(ie.Key);
                    bottomImageComboBox.Items.Add(ie.Key);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and their layout; the toolstrip is created disabled and depends on
        /// htmlBox_GotFocus to enable it.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PlainHtmlTemplate));
            this.toolStrip = new ToolStrip();
            this.boldButton = new ToolStripButton();
            this.italicButton = new ToolStripButton();
            this.underlineButton = new ToolStripButton();
            this.separator1 = new ToolStripSeparator();
            this.cutButton = new ToolStripButton();
            this.copyButton = new ToolStripButton();
            this.pasteButton = new ToolStripButton();
            this.separator2 = new ToolStripSeparator();
            this.bulletsButton = new ToolStripButton();
            this.numberingButton = new ToolStripButton();
            this.separator3 = new ToolStripSeparator();
            this.imageSplitButton = new ToolStripSplitButton();
            this.separatorLabel = new Label();
            this.titleHtmlBox = new HtmlTextBox();
            this.bodyHtmlBox = new HtmlTextBox();
            this.subtitleHtmlBox = new HtmlTextBox();
            this.topImageComboBox = new ComboBox();
            this.topImagePictureBox = new PictureBox();
            this.topLineCheckBox = new CheckBox();
            this.bottomImageComboBox = new ComboBox();
            this.bottomImagePictureBox = new PictureBox();
            this.bottomLineCheckBox = new CheckBox();
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.label4 = new Label();
            this.label5 = new Label();
            ((ISupportInitialize)(this.topImagePictureBox)).BeginInit();
            ((ISupportInitialize)(this.bottomImagePictureBox)).BeginInit();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip
            // 
            this.toolStrip.Enabled = false;
            this.toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new ToolStripItem[] {
                this.cutButton,
                this.copyButton,
                this.pasteButton,
                this.separator1,
                this.boldButton,
                this.italicButton,
                this.underlineButton,
                this.separator2,
                this.bulletsButton,
                this.numberingButton,
                this.separator3,
                this.imageSplitButton});
            this.toolStrip.Location = new Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.RenderMode = ToolStripRenderMode.System;
            this.toolStrip.Size = new Size(316, 25);
            this.toolStrip.TabIndex = 0;
            // 
            // cutButton
            // 
            this.cutButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.cutButton.Image = ((Image)(resources.GetObject("cutButton.Image")));
            this.cutButton.Name = "cutButton";
            this.cutButton.Size = new Size(23, 22);
            this.cutButton.ToolTipText = "Cut (Ctrl+X)";
            this.cutButton.Click += new EventHandler(this.cutButton_Click);
            // 
            // copyButton
            // 
            this.copyButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.copyButton.Image = ((Image)(resources.GetObject("copyButton.Image")));
            this.copyButton.Name = "copyButton";
            this.copyButton.Size = new Size(23, 22);
            this.copyButton.ToolTipText = "Copy (Ctrl+C)";
            this.copyButton.Click += new EventHandler(this.copyButton_Click);
            // 
            // pasteButton
            // 
            this.pasteButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.pasteButton.Image = ((Image)(resources.GetObject("pasteButton.Image")));
            this.pasteButton.Name = "pasteButton";
            this.pasteButton.Size = new Size(23, 22);
            this.pasteButton.ToolTipText = "Paste (Ctrl+V)";
            this.pasteButton.Click += new EventHandler(this.pasteButton_Click);
            // 
            // separator1
            // 
            this.separator1.Name = "separator1";
            this.separator1.Size = new Size(6, 25);
            // 
            // boldButton
            // 
            this.boldButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.boldButton.Image = ((Image)(resources.GetObject("boldButton.Image")));
            this.boldButton.Name = "boldButton";
            this.boldButton.Size = new Size(23, 22);
            this.boldButton.ToolTipText = "Bold (Ctrl+B)";
            this.boldButton.Click += new EventHandler(this.boldButton_Click);
            // 
            // italicButton
            // 
            this.italicButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.italicButton.Image = ((Image)(resources.GetObject("italicButton.Image")));
            this.italicButton.Name = "italicButton";
            this.italicButton.Size = new Size(23, 22);
            this.italicButton.ToolTipText = "Italic (Ctrl+I)";
            this.italicButton.Click += new EventHandler(this.italicButton_Click);
            // 
            // underlineButton
            // 
            this.underlineButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.underlineButton.Image = ((Image)(resources.GetObject("underlineButton.Image")));
            this.underlineButton.Name = "underlineButton";
            this.underlineButton.Size = new Size(23, 22);
            this.underlineButton.ToolTipText = "Underline (Ctrl+U)";
            this.underlineButton.Click += new EventHandler(this.underlineButton_Click);
            // 
            // separator2
            // 
            this.separator2.Name = "separator2";
            this.separator2.Size = new Size(6, 25);
            // 
            // bulletsButton
            // 
            this.bulletsButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.bulletsButton.Image = ((Image)(resources.GetObject("bulletsButton.Image")));
            this.bulletsButton.Name = "bulletsButton";
            this.bulletsButton.Size = new Size(23, 22);
            this.bulletsButton.ToolTipText = "Bulleted List (Ctrl+L)";
            this.bulletsButton.Click += new EventHandler(this.bulletsButton_Click);
            // 
            // numberingButton
            // 
            this.numberingButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.numberingButton.Image = ((Image)(resources.GetObject("numberingButton.Image")));
            this.numberingButton.Name = "numberingButton";
            this.numberingButton.Size = new Size(23, 22);
            this.numberingButton.ToolTipText = "Numbered List (Ctrl+N)";
            this.numberingButton.Click += new EventHandler(this.numberingButton_Click);
            // 
            // separator3
            // 
            this.separator3.Name = "separator3";
            this.separator3.Size = new Size(6, 25);
            // 
            // imageSplitButton
            // 
            this.imageSplitButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.imageSplitButton.Image = ((Image)(resources.GetObject("imageButton.Image")));
            this.imageSplitButton.Name = "imageButton";
            this.imageSplitButton.Size = new Size(23, 22);
            this.imageSplitButton.ToolTipText = "Insert Image";
            this.imageSplitButton.ButtonClick += new EventHandler(this.newImageMenuItem_Click);
            this.imageSplitButton.DropDownOpening += new EventHandler(this.imageSplitButton_DropDownOpening);
            // 
            // separatorLabel
            // 
            this.separatorLabel.AutoSize = false;
            this.separatorLabel.BorderStyle = BorderStyle.Fixed3D;
            this.separatorLabel.Dock = DockStyle.Top;
            this.separatorLabel.Name = "separatorLabel";
            this.separatorLabel.Size = new Size(316, 2);
            // 
            // titleHtmlBox
            // 
            this.titleHtmlBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.titleHtmlBox.BorderStyle = BorderStyle.FixedSingle;
            this.titleHtmlBox.Location = new Point(81, 33);
            this.titleHtmlBox.Name = "titleHtmlBox";
            this.titleHtmlBox.Size = new Size(230, 20);
            this.titleHtmlBox.TabIndex = 1;
            // 
            // bodyHtmlBox
            // 
            this.bodyHtmlBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.bodyHtmlBox.BorderStyle = BorderStyle.FixedSingle;
            this.bodyHtmlBox.Location = new Point(81, 108);
            this.bodyHtmlBox.Multiline = true;
            this.bodyHtmlBox.Name = "bodyHtmlBox";
            this.bodyHtmlBox.Size = new Size(230, 54);
            this.bodyHtmlBox.TabIndex = 6;
            // 
            // subtitleHtmlBox
            // 
            this.subtitleHtmlBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.subtitleHtmlBox.BorderStyle = BorderStyle.FixedSingle;
            this.subtitleHtmlBox.Location = new Point(81, 189);
            this.subtitleHtmlBox.Name = "subtitleHtmlBox";
            this.subtitleHtmlBox.Size = new Size(230, 20);
            this.subtitleHtmlBox.TabIndex = 9;
            // 
            // topImageComboBox
            // 
            this.topImageComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.topImageComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.topImageComboBox.FormattingEnabled = true;
            this.topImageComboBox.Location = new Point(81, 60);
            this.topImageComboBox.Name = "topImageComboBox";
            this.topImageComboBox.Size = new Size(230, 21);
            this.topImageComboBox.Sorted = true;
            this.topImageComboBox.TabIndex = 3;
            // 
            // topImagePictureBox
            // 
            this.topImagePictureBox.Location = new Point(58, 60);
            this.topImagePictureBox.Name = "topImagePictureBox";
            this.topImagePictureBox.Size = new Size(21, 21);
            this.topImagePictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            this.topImagePictureBox.TabIndex = 18;
            this.topImagePictureBox.TabStop = false;
            // 
            // topLineCheckBox
            // 
            this.topLineCheckBox.AutoSize = true;
            this.topLineCheckBox.Location = new Point(81, 87);
            this.topLineCheckBox.Name = "topLineCheckBox";
            this.topLineCheckBox.Size = new Size(98, 17);
            this.topLineCheckBox.TabIndex = 4;
            this.topLineCheckBox.Text = "To&p Separator";
            this.topLineCheckBox.UseVisualStyleBackColor = true;
            // 
            // bottomImageComboBox
            // 
            this.bottomImageComboBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.bottomImageComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.bottomImageComboBox.FormattingEnabled = true;
            this.bottomImageComboBox.Location = new Point(81, 216);
            this.bottomImageComboBox.Name = "bottomImageComboBox";
            this.bottomImageComboBox.Size = new Size(230, 21);
            this.bottomImageComboBox.Sorted = true;
            this.bottomImageComboBox.TabIndex = 11;
            // 
            // bottomImagePictureBox
            // 
            this.bottomImagePictureBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.bottomImagePictureBox.Location = new Point(58, 216);
            this.bottomImagePictureBox.Name = "bottomImagePictureBox";
            this.bottomImagePictureBox.Size = new Size(21, 21);
            this.bottomImagePictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            this.bottomImagePictureBox.TabIndex = 17;
            this.bottomImagePictureBox.TabStop = false;
            // 
            // bottomLineCheckBox
            // 
            this.bottomLineCheckBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.bottomLineCheckBox.AutoSize = true;
            this.bottomLineCheckBox.Location = new Point(81, 168);
            this.bottomLineCheckBox.Name = "bottomLineCheckBox";
            this.bottomLineCheckBox.Size = new Size(117, 17);
            this.bottomLineCheckBox.TabIndex = 7;
            this.bottomLineCheckBox.Text = "B&ottom Separator";
            this.bottomLineCheckBox.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(0, 35);
            this.label1.Name = "label1";
            this.label1.Size = new Size(28, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "&Title";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(0, 110);
            this.label2.Name = "label2";
            this.label2.Size = new Size(56, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "&Body Text";
            // 
            // label3
            // 
            this.label3.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.label3.AutoSize = true;
            this.label3.Location = new Point(0, 191);
            this.label3.Name = "label3";
            this.label3.Size = new Size(47, 13);
            this.label3.TabIndex = 8;
            this.label3.Text = "&Subtitle";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(0, 63);
            this.label4.Name = "label4";
            this.label4.Size = new Size(38, 13);
            this.label4.TabIndex = 2;
            this.label4.Text = "&Image";
            // 
            // label5
            // 
            this.label5.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.label5.AutoSize = true;
            this.label5.Location = new Point(0, 219);
            this.label5.Name = "label5";
            this.label5.Size = new Size(58, 13);
            this.label5.TabIndex = 10;
            this.label5.Text = "Subi&mage";
            // 
            // OfficeTemplate
            // 
            this.Controls.Add(this.bottomImageComboBox);
            this.Controls.Add(this.subtitleHtmlBox);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.topImageComboBox);
            this.Controls.Add(this.bottomLineCheckBox);
            this.Controls.Add(this.titleHtmlBox);
            this.Controls.Add(this.topLineCheckBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.topImagePictureBox);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.bodyHtmlBox);
            this.Controls.Add(this.bottomImagePictureBox);
            this.Controls.Add(this.separatorLabel);
            this.Controls.Add(this.toolStrip);
            this.Name = "OfficeTemplate";
            this.Size = new Size(316, 242);
            ((ISupportInitialize)(this.topImagePictureBox)).EndInit();
            ((ISupportInitialize)(this.bottomImagePictureBox)).EndInit();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
