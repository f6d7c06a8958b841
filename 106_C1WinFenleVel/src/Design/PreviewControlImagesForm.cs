/*
 * Builds the drop-down that picks the toolbar image set of a C1PrintPreviewControl at design time.
 * The constructor makes one copy of the designer's template row for each ImageSetEnum value. Each
 * copy has a radio button tagged with its set and preview images for the actions in s_showImages.
 * Clicking a radio button writes ImageSet through SetValue, and RefreshControlsValues checks the
 * button whose tag equals the control's current set. The reset link writes ImageSet = XP between
 * component change notifications so the designer records it.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;
using C1.FenleVel.Localization;


namespace C1.Win.FenleVel.Design
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal partial class PreviewControlImagesForm : DropDownFormBase
	{
		public PreviewControlImagesForm()
		{
			InitializeComponent();

			SuspendLayout();

			m_pbxImage.Image = FenleVelDesignerBase.s_imageSetImage;

			Array setEnums = Enum.GetValues(typeof(ImageSetEnum));

			int top = m_pnlOneSet.Top;
			// The extra pixel leaves a one-pixel gap between stacked rows.
			int stepY = m_pnlOneSet.Height + 1;

			// Detaching the template keeps only the generated copies visible.
			m_pnlOneSet.Parent = null;

			foreach (ImageSetEnum set in setEnums)
			{
				Panel oneSet = _makeSet(set, m_pnlOneSet);
				oneSet.Top = top;
				m_grpImageSets.Controls.Add(oneSet);
				top += stepY;
			}

			// Growth beyond the single row laid out in the designer; with three sets and a
			// 24-pixel row, top ends 75 below the start and dy = 75 - 25 = 50.
			int dy = top - m_pnlOneSet.Top - stepY;

			m_grpImageSets.Height += dy;
			m_lblResetToDefault.Top += dy;
			Height += dy;

			C1.Win.Localization.StringsManager.LocalizeControl(typeof(Strings), this, GetType());

			ResumeLayout(true);
		}

		private Panel _makeSet(ImageSetEnum set, Panel tpl)
		{
			Panel pnl = new Panel();
			pnl.Bounds = tpl.Bounds;
			pnl.BorderStyle = tpl.BorderStyle;

			// Index into s_showImages, so picture boxes beyond its six entries get no copy.
			int i = 0;

			foreach (Control c in tpl.Controls)
			{
				if (c is RadioButton)
				{
					RadioButton rbutton = new RadioButton();
					rbutton.Bounds = c.Bounds;
					rbutton.AutoSize = true;
					rbutton.Text = set.ToString();
					rbutton.Tag = set;
					rbutton.Click += new EventHandler(rbutton_Click);

					_rbuttons.Add(rbutton);
					pnl.Controls.Add(rbutton);
				}
				else if (c is PictureBox && i < s_showImages.Length)
				{
					PictureBox pbox = new PictureBox();
					pbox.Bounds = c.Bounds;
					pbox.Image = FenleVelAction.GetImage(set, s_showImages[i++]);
					pnl.Controls.Add(pbox);
				}
				else if (c is Label)
				{
					Label lbl = new Label();
					lbl.Bounds = c.Bounds;
					lbl.Text = c.Text;
					pnl.Controls.Add(lbl);
				}
			}

			return pnl;
		}

		protected override void RefreshControlsState()
		{
			// The link stays disabled when the set already equals XP, the value that reset writes.
			m_lblResetToDefault.Enabled = !(Control.ImageSet == ImageSetEnum.XP);
		}

		protected override void RefreshControlsValues()
		{
			base.RefreshControlsValues();

			foreach (RadioButton rbutton in _rbuttons)
			{
				rbutton.Checked = Control.ImageSet == (ImageSetEnum) rbutton.Tag;
			}
		}

		public C1PrintPreviewControl Control
		{
			get
			{
				return (C1PrintPreviewControl) base.Control;
			}
		}

		private void rbutton_Click(object sender, EventArgs e)
		{
			if (UpdateLocked)
				return;

			RadioButton rbutton = sender as RadioButton;

			if (rbutton == null)
				return;

			// The tag holds the ImageSetEnum value given in _makeSet, so the property receives the
			// enum itself.
			SetValue("ImageSet", rbutton.Tag);

			RefreshControlsState();
		}

		private void m_lblResetToDefault_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			if (UpdateLocked)
				return;

			try
			{
				// If the change service refuses, the message is shown and the property is left
				// untouched.
				Designer.ComponentChangeService.OnComponentChanging(Control, null);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				return;
			}

			Control.ImageSet = ImageSetEnum.XP;

			Designer.ComponentChangeService.OnComponentChanged(Control, null, null, null);

			FullRefresh();
		}
	}
}
