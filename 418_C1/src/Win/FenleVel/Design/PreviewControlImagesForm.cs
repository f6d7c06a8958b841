/*
 * Shows a designer drop-down that lists one row per ImageSetEnum value, each with a radio button
 * and sample toolbar images. Choosing a row sets ImageSet on the C1PrintPreviewControl. The
 * constructor clones a template row panel once per enum value, stacks the clones, and grows the
 * group box, reset link and form by the extra height. The radio buttons are kept in _rbuttons with
 * the enum value in Tag, so RefreshControlsValues can check the row matching the current ImageSet.
 * The reset link writes RisenOversB and is enabled only while another set is selected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using SdDesign = System.Drawing.Design;

namespace C1.Win.FenleVel.Design
{
	[SmartAssembly.Attributes.DoNotObfuscateTypeAttribute]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)] 
internal partial class PreviewControlImagesForm : DropDownFormBase
	{
		/// <summary>
		/// Holds the radio buttons of all cloned rows; each Tag holds that row's ImageSetEnum
		/// value.
		/// </summary>
		List<RadioButton> _rbuttons = new List<RadioButton>();
        /// <summary>
        /// Lists the actions whose images fill a row's picture boxes, in the order the template
        /// lists them. The six entries match the template's six picture boxes.
        /// </summary>
        static C1.Win.FenleVel.FenleVelActionEnum[] s_showImages = new C1.Win.FenleVel.FenleVelActionEnum[]
        {
            C1.Win.FenleVel.FenleVelActionEnum.FirstPage,
			C1.Win.FenleVel.FenleVelActionEnum.PreviousPage,C1.Win.FenleVel.FenleVelActionEnum.NextPage, C1.Win.FenleVel.FenleVelActionEnum.LastPage,
			C1.Win.FenleVel.FenleVelActionEnum.ZoomOut,C1.Win.FenleVel.FenleVelActionEnum.ZoomIn
        };

		public PreviewControlImagesForm()
		{
			InitializeComponent();

			this.SuspendLayout();
			this.m_pbxImage.Image = FenleVelDesignerBase.s_imageSetImage;

			Array a = Enum.GetValues(typeof(C1.Win.FenleVel.ImageSetEnum));
			// Rows start where the template sat and are spaced by its height plus one. The
			// template is 24 high at 19, so rows land at 19, 44, 69 and so on.
			int top = this.m_pnlOneSet.Top;
			int step = this.m_pnlOneSet.Height + 1;
			// The template is detached so only the clones are shown; it still serves as the
			// pattern for _makeSet.
			this.m_pnlOneSet.Parent = null;
			Panel pnl;
			foreach (C1.Win.FenleVel.ImageSetEnum set in a)
			{
				pnl = this._makeSet(set, this.m_pnlOneSet);
				pnl.Top = top;
				this.m_grpImageSets.Controls.Add(pnl);				
				top += step;
			}
			// The template already left room for one row, so diff is the height of the extra rows.
			// With n values, top ends at 19 + 25n, so diff = 25(n - 1); with one value nothing
			// grows.
			int diff = (top - this.m_pnlOneSet.Top - step);
			this.m_grpImageSets.Height += diff;

			this.m_lblResetToDefault.Top += diff;
			this.Height += diff;

			C1.FenleVel.Localization.StringsManager.LocalizeControl(typeof(DesignStrings), this, this.GetType());

			this.ResumeLayout(true);
		}

		/// <summary>
		/// Rebuilds the template's children by type and copies their bounds. The radio button gets
		/// the enum name as text and the value in Tag, and is registered in _rbuttons. Picture
		/// boxes take images for this set, and labels keep their text. Other control types are not
		/// copied.
		/// </summary>
		private Panel _makeSet(C1.Win.FenleVel.ImageSetEnum set, Panel tpl)
		{
			Panel pnl = new Panel();
			pnl.Bounds = tpl.Bounds;
			pnl.BorderStyle = tpl.BorderStyle;
			int imgId = 0;
			foreach (Control ctl in tpl.Controls)
			{
				if (ctl is RadioButton)
				{
					RadioButton rb = new RadioButton();
					rb.Bounds = ctl.Bounds;
					rb.AutoSize = true;
					rb.Text = set.ToString();
					rb.Tag = set;
					rb.Click += new EventHandler(rbutton_Click);
					this._rbuttons.Add(rb);
					pnl.Controls.Add(rb);
				}
				else if (ctl is PictureBox && imgId < PreviewControlImagesForm.s_showImages.Length)
				{
					PictureBox pbx = new PictureBox();
					pbx.Bounds = ctl.Bounds;
					// imgId advances only when a picture box is filled, so images pair with boxes
					// in tpl.Controls order. Boxes beyond the array's length are skipped.
					pbx.Image = Win.FenleVel.FenleVelAction.GetImage(set, PreviewControlImagesForm.s_showImages[imgId++]);
					pnl.Controls.Add(pbx);
				}
				else if (ctl is Label)
				{
					Label lbl = new Label();
					lbl.Bounds = ctl.Bounds;
					lbl.Text = ctl.Text;
					pnl.Controls.Add(lbl);
				}
			}

			return pnl;
		}

		#region DropDownFormBase overrides

		protected override void RefreshControlsState()
		{
			// Enabled unless the current set is already RisenOversB, the value the reset handler
			// writes.
			this.m_lblResetToDefault.Enabled = (((C1.Win.FenleVel.C1PrintPreviewControl)this.Control).ImageSet != Win.FenleVel.ImageSetEnum.RisenOversB);
		}

		protected override void RefreshControlsValues()
		{
			base.RefreshControlsValues();

			foreach (RadioButton rb in this._rbuttons)
			{
				// Checks the button whose Tag equals the current ImageSet and clears the rest.
				rb.Checked = ((((C1.Win.FenleVel.C1PrintPreviewControl)this.Control).ImageSet == (C1.Win.FenleVel.ImageSetEnum)rb.Tag));
			}
		}

		#endregion

		public new C1PrintPreviewControl Control { get { return (C1PrintPreviewControl)base.Control; } }

		private void rbutton_Click(object sender, EventArgs e)
		{
			if (this.UpdateLocked) return;

			RadioButton rb = sender as RadioButton;
			if (rb == null) return;
			
			// Tag holds the boxed enum value, so it is passed as the ImageSet value directly. Only
			// the link state is refreshed afterwards.
			this.SetValue("ImageSet", rb.Tag);

			this.RefreshControlsState();
		}
		
		private void m_lblResetToDefault_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			if (this.UpdateLocked) return;

			C1PrintPreviewControl pc = ((C1.Win.FenleVel.C1PrintPreviewControl)this.Control);
			try
			{
				// The change notification brackets the direct write of pc.ImageSet. If it throws,
				// the message is shown and the set is left unchanged.
				this.Designer.ComponentChangeService.OnComponentChanging(pc, null);
			}
			catch (Exception exc)
			{
				System.Windows.Forms.MessageBox.Show(exc.Message);
				return;
			}
			
			pc.ImageSet = Win.FenleVel.ImageSetEnum.RisenOversB;
			
			this.Designer.ComponentChangeService.OnComponentChanged(pc, null, null, null);

			this.FullRefresh();
		}
	}
}
