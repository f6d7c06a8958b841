/*
 * A designer page that edits a preview label's markup as plain text in an HtmlTextBox, with a
 * toolbar for clipboard, tags, lists and images. One of the two InitTemplate overloads must run
 * first, because every handler reaches the preview label through the wizard it stores. TabSelected
 * copies the preview text into the box, and each edit copies it back. A shared _updating flag
 * keeps those two copies from triggering each other.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1SuperTooltip;

namespace C1.Win.C1SuperTooltip.Design
{
	internal class PlainHtmlTemplate : UserControl
	{
		/// <summary>
		/// Only one of these two wizard references is set, depending on which InitTemplate overload
		/// was called.
		/// </summary>
		private C1SuperLabelWizard _labelWizard;
		private C1SuperTooltipWizard _tooltipWizard;
		/// <summary>
		/// Set only by the tooltip overload; while false, every handler uses _labelWizard instead.
		/// </summary>
		private bool _tt;
		/// <summary>
		/// Re-entrancy guard shared by TabSelected and htmlBox_TextChanged, so text loaded into the
		/// box is not written back to the preview.
		/// </summary>
		private bool _updating;
		private System.ComponentModel.IContainer components;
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
		private HtmlTextBox htmlBox;

		public PlainHtmlTemplate()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

			// Runs after InitializeComponent because localization needs the child controls to
			// exist already.
			C1.Win.Localization.StringsManager.LocalizeControl(typeof(DesignStrings), this, typeof(PlainHtmlTemplate));
		}

		#region Internal Methods
		internal void InitTemplate(C1SuperLabelWizard labelWizard)
		{
			_labelWizard = labelWizard;
		}

		internal void InitTemplate(C1SuperTooltipWizard tooltipWizard)
		{
			_tooltipWizard = tooltipWizard;
			_tt = true;
		}
		#endregion

		#region Internal Methods
		/// <summary>
		/// Loads the current preview text when the page is shown; the flag makes the resulting
		/// TextChanged event a no-op.
		/// </summary>
		internal void TabSelected()
		{
			_updating = true;
			if (_tt)
			{
				htmlBox.Text = _tooltipWizard.PreviewLabel.Text;
			}
			else
			{
				htmlBox.Text = _labelWizard.PreviewLabel.Text;
			}
			_updating = false;
		}
		#endregion

		#region Event Handlers
		/// <summary>
		/// Pushes each user edit to the preview label. The flag is set during the write so that a
		/// change echoed back to the box is ignored.
		/// </summary>
		private void htmlBox_TextChanged(object sender, System.EventArgs e)
		{
			if (!_updating)
			{
				_updating = true;
				if (_tt)
				{
					_tooltipWizard.PreviewLabel.Text = htmlBox.Text;
				}
				else
				{
					_labelWizard.PreviewLabel.Text = htmlBox.Text;
				}
				_updating = false;
			}
		}

		private void cutButton_Click(object sender, System.EventArgs e)
		{
			htmlBox.Cut();
		}

		private void copyButton_Click(object sender, System.EventArgs e)
		{
			htmlBox.Copy();
		}

		private void pasteButton_Click(object sender, System.EventArgs e)
		{
			htmlBox.Paste();
		}

		private void boldButton_Click(object sender, System.EventArgs e)
		{
			htmlBox.InsertTag("b");
		}

		private void italicButton_Click(object sender, System.EventArgs e)
		{
			htmlBox.InsertTag("i");
		}

		private void underlineButton_Click(object sender, System.EventArgs e)
		{
			htmlBox.InsertTag("u");
		}

		private void bulletsButton_Click(object sender, System.EventArgs e)
		{
			// false inserts a bulleted list and true inserts a numbered one, matching the two
			// buttons.
			htmlBox.InsertList(false);
		}

		private void numberingButton_Click(object sender, System.EventArgs e)
		{
			htmlBox.InsertList(true);
		}

		/// <summary>
		/// Rebuilds the menu on every opening, so it always lists the preview's current images.
		/// </summary>
		private void imageSplitButton_DropDownOpening(object sender, System.EventArgs e)
		{
			ToolStripItemCollection items = imageSplitButton.DropDown.Items;
			items.Clear();

			ToolStripMenuItem insertImageItem = null;
			ImageCollection images;
			if (_tt)
			{
				images = _tooltipWizard.PreviewLabel.Images;
			}
			else
			{
				images = _labelWizard.PreviewLabel.Images;
			}
			foreach (ImageEntry ie in images)
			{
				// Entries with an empty key or no image are skipped, because insertion refers to
				// an image only by its key.
				if (ie.Key.Length > 0 && ie.Image != null)
				{
					insertImageItem = new ToolStripMenuItem(ie.Key, ie.Image);
					insertImageItem.Click += new EventHandler(insertImageMenuItem_Click);
					insertImageItem.Tag = ie;
					items.Add(insertImageItem);
				}
			}

			// The separator is added only when at least one image item precedes it.
			if (items.Count > 0)
			{
				items.Add(new ToolStripSeparator());
			}

			insertImageItem = new ToolStripMenuItem(DesignStrings.NewImage);
			insertImageItem.Click += new EventHandler(newImageMenuItem_Click);

			items.Add(insertImageItem);
		}

		/// <summary>
		/// The menu item's Tag carries the ImageEntry set when the menu was built; only its Key is
		/// inserted into the markup.
		/// </summary>
		private void insertImageMenuItem_Click(object sender, EventArgs e)
		{
			ToolStripMenuItem menuItem = sender as ToolStripMenuItem;
			if (menuItem != null && menuItem.Tag is ImageEntry)
			{
				htmlBox.InsertImage(((ImageEntry)menuItem.Tag).Key);
			}
		}

		/// <summary>
		/// Also wired to the split button's own click. If GetNewImage returns null, nothing is
		/// inserted.
		/// </summary>
		private void newImageMenuItem_Click(object sender, EventArgs e)
		{
			ImageEntry ie = _tt ? _tooltipWizard.GetNewImage() : _labelWizard.GetNewImage();
			if (ie != null)
			{
				htmlBox.InsertImage(ie.Key);
			}
		}
		#endregion

		#region cleanup
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Components are released only on an explicit Dispose, not during finalization.
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlainHtmlTemplate));
			this.toolStrip = new System.Windows.Forms.ToolStrip();
			this.boldButton = new System.Windows.Forms.ToolStripButton();
			this.italicButton = new System.Windows.Forms.ToolStripButton();
			this.underlineButton = new System.Windows.Forms.ToolStripButton();
			this.separator1 = new System.Windows.Forms.ToolStripSeparator();
			this.cutButton = new System.Windows.Forms.ToolStripButton();
			this.copyButton = new System.Windows.Forms.ToolStripButton();
			this.pasteButton = new System.Windows.Forms.ToolStripButton();
			this.separator2 = new System.Windows.Forms.ToolStripSeparator();
			this.bulletsButton = new System.Windows.Forms.ToolStripButton();
			this.numberingButton = new System.Windows.Forms.ToolStripButton();
			this.separator3 = new System.Windows.Forms.ToolStripSeparator();
			this.imageSplitButton = new System.Windows.Forms.ToolStripSplitButton();
			this.separatorLabel = new System.Windows.Forms.Label();
			this.htmlBox = new C1.Win.C1SuperTooltip.Design.HtmlTextBox();
			this.toolStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStrip
			// 
			this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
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
			this.toolStrip.Location = new System.Drawing.Point(0, 0);
			this.toolStrip.Name = "toolStrip";
			this.toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.toolStrip.Size = new System.Drawing.Size(316, 25);
			this.toolStrip.TabIndex = 0;
			// 
			// cutButton
			// 
			this.cutButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.cutButton.Image = ((System.Drawing.Image)(resources.GetObject("cutButton.Image")));
			this.cutButton.Name = "cutButton";
			this.cutButton.Size = new System.Drawing.Size(23, 22);
			this.cutButton.ToolTipText = "Cut (Ctrl+X)";
			this.cutButton.Click += new System.EventHandler(this.cutButton_Click);
			// 
			// copyButton
			// 
			this.copyButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.copyButton.Image = ((System.Drawing.Image)(resources.GetObject("copyButton.Image")));
			this.copyButton.Name = "copyButton";
			this.copyButton.Size = new System.Drawing.Size(23, 22);
			this.copyButton.ToolTipText = "Copy (Ctrl+C)";
			this.copyButton.Click += new System.EventHandler(this.copyButton_Click);
			// 
			// pasteButton
			// 
			this.pasteButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.pasteButton.Image = ((System.Drawing.Image)(resources.GetObject("pasteButton.Image")));
			this.pasteButton.Name = "pasteButton";
			this.pasteButton.Size = new System.Drawing.Size(23, 22);
			this.pasteButton.ToolTipText = "Paste (Ctrl+V)";
			this.pasteButton.Click += new System.EventHandler(this.pasteButton_Click);
			// 
			// separator1
			// 
			this.separator1.Name = "separator1";
			this.separator1.Size = new System.Drawing.Size(6, 25);
			// 
			// boldButton
			// 
			this.boldButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.boldButton.Image = ((System.Drawing.Image)(resources.GetObject("boldButton.Image")));
			this.boldButton.Name = "boldButton";
			this.boldButton.Size = new System.Drawing.Size(23, 22);
			this.boldButton.ToolTipText = "Bold (Ctrl+B)";
			this.boldButton.Click += new System.EventHandler(this.boldButton_Click);
			// 
			// italicButton
			// 
			this.italicButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.italicButton.Image = ((System.Drawing.Image)(resources.GetObject("italicButton.Image")));
			this.italicButton.Name = "italicButton";
			this.italicButton.Size = new System.Drawing.Size(23, 22);
			this.italicButton.ToolTipText = "Italic (Ctrl+I)";
			this.italicButton.Click += new System.EventHandler(this.italicButton_Click);
			// 
			// underlineButton
			// 
			this.underlineButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.underlineButton.Image = ((System.Drawing.Image)(resources.GetObject("underlineButton.Image")));
			this.underlineButton.Name = "underlineButton";
			this.underlineButton.Size = new System.Drawing.Size(23, 22);
			this.underlineButton.ToolTipText = "Underline (Ctrl+U)";
			this.underlineButton.Click += new System.EventHandler(this.underlineButton_Click);
			// 
			// separator2
			// 
			this.separator2.Name = "separator2";
			this.separator2.Size = new System.Drawing.Size(6, 25);
			// 
			// bulletsButton
			// 
			this.bulletsButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.bulletsButton.Image = ((System.Drawing.Image)(resources.GetObject("bulletsButton.Image")));
			this.bulletsButton.Name = "bulletsButton";
			this.bulletsButton.Size = new System.Drawing.Size(23, 22);
			this.bulletsButton.ToolTipText = "Bulleted List (Ctrl+L)";
			this.bulletsButton.Click += new System.EventHandler(this.bulletsButton_Click);
			// 
			// numberingButton
			// 
			this.numberingButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.numberingButton.Image = ((System.Drawing.Image)(resources.GetObject("numberingButton.Image")));
			this.numberingButton.Name = "numberingButton";
			this.numberingButton.Size = new System.Drawing.Size(23, 22);
			this.numberingButton.ToolTipText = "Numbered List (Ctrl+N)";
			this.numberingButton.Click += new System.EventHandler(this.numberingButton_Click);
			// 
			// separator3
			// 
			this.separator3.Name = "separator3";
			this.separator3.Size = new System.Drawing.Size(6, 25);
			// 
			// imageSplitButton
			// 
			this.imageSplitButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.imageSplitButton.Image = ((System.Drawing.Image)(resources.GetObject("imageButton.Image")));
			this.imageSplitButton.Name = "imageButton";
			this.imageSplitButton.Size = new System.Drawing.Size(23, 22);
			this.imageSplitButton.ToolTipText = "Insert Image";
			this.imageSplitButton.ButtonClick += new System.EventHandler(this.newImageMenuItem_Click);
			this.imageSplitButton.DropDownOpening += new System.EventHandler(this.imageSplitButton_DropDownOpening);
			// 
			// separatorLabel
			// 
			this.separatorLabel.AutoSize = false;
			this.separatorLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.separatorLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this.separatorLabel.Name = "separatorLabel";
			this.separatorLabel.Size = new System.Drawing.Size(316, 2);
			// 
			// htmlBox
			// 
			this.htmlBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.htmlBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.htmlBox.Location = new System.Drawing.Point(3, 3);
			this.htmlBox.Multiline = true;
			this.htmlBox.Name = "htmlBox";
			this.htmlBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.htmlBox.Size = new System.Drawing.Size(316, 236);
			this.htmlBox.TabIndex = 1;
			this.htmlBox.TextChanged += new System.EventHandler(this.htmlBox_TextChanged);
			// 
			// PlainHtmlTemplate
			// 
			this.Controls.Add(this.htmlBox);
			this.Controls.Add(this.separatorLabel);
			this.Controls.Add(this.toolStrip);
			this.Name = "PlainHtmlTemplate";
			this.Size = new System.Drawing.Size(322, 242);
			this.toolStrip.ResumeLayout(false);
			this.toolStrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
