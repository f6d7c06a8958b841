// Written from their callers (plan106.md P5, package dforms-b): the property forms that the preview pane's and the text
// search panel's glyphs drop down (418's FenleVelPaneDesigner, FenleVelPaneDesignerGlyphs, PageMarginGlyph,
// PartDesigners; 106's TextSearchPanelGlyph). They stand in no part; they follow 418's sibling forms
// (PreviewPaneBehaviorForm, PreviewPaneTooltipForm): the controls show the designed control's values when the form loads
// (RefreshControlsValues, under the update lock), which of them apply (RefreshControlsState), and each edit is one
// undoable change through the designer (SetValue, or a change section around a nested object's property).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.FenleVel;

namespace C1.Win.FenleVel.Design
{
	/// <summary>Lays a form's editors out one under another in its content panel.</summary>
	internal sealed class PaneDesignFormsLayout
	{
		private readonly Control _parent;
		private readonly ToolFormBase _form;
		private readonly Func<bool> _locked;
		private int _y = 4;

		/// <param name="form">the form whose content panel gets the editors, under its picture and caption</param>
		/// <param name="locked">whether the form is filling its editors (their events then change nothing)</param>
		internal PaneDesignFormsLayout(DropDownFormBase form, Panel content, PictureBox pbx, Label lbl, Image image, string caption, Func<bool> locked)
		{
			_form = form;
			_parent = content;
			_locked = locked;
			pbx.Image = image;
			lbl.Text = form.Text = caption;
		}

		internal int Bottom
		{
			get { return _y; }
		}

		internal T Add<T>(T control) where T : Control
		{
			control.Location = new Point(6, _y);
			if (!(control is CheckBox) && !(control is LinkLabel))
				control.Width = 200;
			else
				control.AutoSize = true;
			_parent.Controls.Add(control);
			_y += Math.Max(control.Height, 20) + 4;
			return control;
		}

		internal CheckBox Check(string text, EventHandler changed)
		{
			CheckBox box = Add(new CheckBox { Text = text });
			box.CheckedChanged += changed;
			return box;
		}

		/// <summary>A check box that sets a bool property of the designed control, as one undoable change.</summary>
		internal CheckBox Property(string text, string propName)
		{
			CheckBox box = Add(new CheckBox { Text = text });
			box.CheckedChanged += delegate
			{
				if (!_locked() && _form.Control != null)
					_form.Designer.SetValue(_form.Control, propName, box.Checked);
			};
			return box;
		}

		/// <summary>
		/// A check box over one bit of a flags property of the designed control: checking it sets the bit (or, with
		/// setWhenChecked false, clears it), as one undoable change; then <paramref name="changed"/> runs, if given.
		/// </summary>
		internal CheckBox Flag(string text, string propName, int flag, bool setWhenChecked, Action changed)
		{
			CheckBox box = Add(new CheckBox { Text = text });
			box.CheckedChanged += delegate
			{
				if (_locked() || _form.Control == null)
					return;
				PropertyDescriptor pd = TypeDescriptor.GetProperties(_form.Control)[propName];
				int value = Convert.ToInt32(pd.GetValue(_form.Control));
				value = box.Checked == setWhenChecked ? value | flag : value & ~flag;
				_form.Designer.SetValue(_form.Control, propName, Enum.ToObject(pd.PropertyType, value));
				if (changed != null)
					changed();
			};
			return box;
		}

		internal Label Caption(string text)
		{
			return Add(new Label { Text = text, AutoSize = false, Height = 16, Font = new Font(_parent.Font, FontStyle.Bold) });
		}

		internal T Labeled<T>(string text, T control) where T : Control
		{
			Label label = new Label { Text = text, AutoSize = false, Width = 90, Location = new Point(6, _y + 3) };
			_parent.Controls.Add(label);
			control.Location = new Point(100, _y);
			control.Width = 106;
			_parent.Controls.Add(control);
			_y += Math.Max(control.Height, 20) + 4;
			return control;
		}

		/// <summary>Sizes the form to hold the caption strip and the editors.</summary>
		internal void Fit(DropDownFormBase form, Panel caption)
		{
			form.ClientSize = new Size(216, caption.Height + _y + 4);
		}
	}

	/// <summary>The pane's look: the colour around the pages, the padding between them, page outlines, printable area.</summary>
	internal class PreviewPaneAppearanceForm : PreviewPaneFormBase
	{
		private readonly Button m_btnPagesFillColor;
		private readonly NumericUpDown m_numPaddingX;
		private readonly NumericUpDown m_numPaddingY;
		private readonly CheckBox m_chkShowPageOutline;
		private readonly CheckBox m_chkShowPrintableArea;
		private readonly LinkLabel m_lblResetToDefault;

		public PreviewPaneAppearanceForm()
		{
			PaneDesignFormsLayout l = new PaneDesignFormsLayout(this, m_pnlContent, m_pbxImage, m_lblFormCaption,
				FenleVelDesignerBase.s_imagePreviewPaneAppearance, "Preview Pane Appearance", () => UpdateLocked);
			m_btnPagesFillColor = l.Labeled("Fill color:", new Button { FlatStyle = FlatStyle.Flat });
			m_btnPagesFillColor.Click += m_btnPagesFillColor_Click;
			m_numPaddingX = l.Labeled("Padding X:", new NumericUpDown { Maximum = 200 });
			m_numPaddingY = l.Labeled("Padding Y:", new NumericUpDown { Maximum = 200 });
			m_numPaddingX.ValueChanged += m_numPadding_ValueChanged;
			m_numPaddingY.ValueChanged += m_numPadding_ValueChanged;
			m_chkShowPageOutline = l.Property("Show page outline", "ShowPageOutline");
			m_chkShowPrintableArea = l.Property("Show printable area", "ShowPrintableArea");
			m_lblResetToDefault = l.Add(new LinkLabel { Text = "Reset fill color" });
			m_lblResetToDefault.LinkClicked += m_lblResetToDefault_LinkClicked;
			l.Fit(this, m_pnlCaption);
		}

		protected override void RefreshControlsValues()
		{
			base.RefreshControlsValues();
			m_btnPagesFillColor.BackColor = Control.PagesFillColor;
			m_btnPagesFillColor.Text = Control.PagesFillColor.Name;
			m_numPaddingX.Value = Math.Min(m_numPaddingX.Maximum, Math.Max(0, Control.PagesPadding.Width));
			m_numPaddingY.Value = Math.Min(m_numPaddingY.Maximum, Math.Max(0, Control.PagesPadding.Height));
			m_chkShowPageOutline.Checked = Control.ShowPageOutline;
			m_chkShowPrintableArea.Checked = Control.ShowPrintableArea;
		}

		protected override void RefreshControlsState()
		{
			base.RefreshControlsState();
			PropertyDescriptor pd = TypeDescriptor.GetProperties(Control)["PagesFillColor"];
			m_lblResetToDefault.Enabled = pd != null && pd.ShouldSerializeValue(Control);
		}

		private void m_btnPagesFillColor_Click(object sender, EventArgs e)
		{
			using (ColorDialog dlg = new ColorDialog())
			{
				dlg.Color = Control.PagesFillColor;
				if (dlg.ShowDialog(this) != DialogResult.OK)
					return;
				SetValue("PagesFillColor", dlg.Color);
			}
			FullRefresh();
		}

		private void m_numPadding_ValueChanged(object sender, EventArgs e)
		{
			if (UpdateLocked)
				return;
			SetValue("PagesPadding", new Size((int)m_numPaddingX.Value, (int)m_numPaddingY.Value));
		}



		private void m_lblResetToDefault_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			if (UpdateLocked)
				return;
			using (Designer.CreateChangePropertySection(Control, "PagesFillColor"))
				Control.ResetPagesFillColor();
			FullRefresh();
		}
	}

	/// <summary>How the pane shows and prints pages for the printer: its printing layout and the print options.</summary>
	internal class PreviewPanePrintingForm : PreviewPaneFormBase
	{
		private readonly CheckBox m_chkPrintingLayout;
		private readonly CheckBox m_chkAutoRotate;
		private readonly CheckBox m_chkAutoPaperSource;
		private readonly ComboBox m_cmbPageScaling;

		public PreviewPanePrintingForm()
		{
			PaneDesignFormsLayout l = new PaneDesignFormsLayout(this, m_pnlContent, m_pbxImage, m_lblFormCaption,
				FenleVelDesignerBase.s_imagePreviewPanePrinting, "Preview Pane Printing", () => UpdateLocked);
			m_chkPrintingLayout = l.Property("Printing layout", "PrintingLayout");
			l.Caption("Print options");
			m_chkAutoRotate = l.Check("Auto rotate", m_chkPrintOption_CheckedChanged);
			m_chkAutoPaperSource = l.Check("Auto paper source", m_chkPrintOption_CheckedChanged);
			m_cmbPageScaling = l.Labeled("Page scaling:", new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList });
			m_cmbPageScaling.SelectedIndexChanged += m_cmbPageScaling_SelectedIndexChanged;
			l.Fit(this, m_pnlCaption);
		}

		protected override void RefreshControlsValues()
		{
			base.RefreshControlsValues();
			m_chkPrintingLayout.Checked = Control.PrintingLayout;
			m_chkAutoRotate.Checked = Control.PrintOptions.AutoRotate;
			m_chkAutoPaperSource.Checked = Control.PrintOptions.AutoPaperSource;
			EnumValue_ComboInit(Control.PrintOptions, m_cmbPageScaling, typeof(PageScalingEnum), "PageScaling");
		}


		// the options live on the nested PrintOptions object: the whole PrintOptions property is reported as changed
		private void m_chkPrintOption_CheckedChanged(object sender, EventArgs e)
		{
			if (UpdateLocked)
				return;
			using (Designer.CreateChangePropertySection(Control, "PrintOptions"))
			{
				if (sender == m_chkAutoRotate)
					Control.PrintOptions.AutoRotate = m_chkAutoRotate.Checked;
				else
					Control.PrintOptions.AutoPaperSource = m_chkAutoPaperSource.Checked;
			}
		}

		private void m_cmbPageScaling_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (UpdateLocked || m_cmbPageScaling.SelectedItem == null)
				return;
			using (Designer.CreateChangePropertySection(Control, "PrintOptions"))
				Control.PrintOptions.PageScaling = (PageScalingEnum)m_cmbPageScaling.SelectedItem;
		}
	}

	/// <summary>The pane's rulers: which are shown, and whether they track the mouse (only while one is shown).</summary>
	internal class PreviewPaneRulersForm : PreviewPaneFormBase
	{
		private readonly CheckBox m_chkRulerHorzVisible;
		private readonly CheckBox m_chkRulerVertVisible;
		private readonly CheckBox m_chkTrackMousePosition;

		public PreviewPaneRulersForm()
		{
			PaneDesignFormsLayout l = new PaneDesignFormsLayout(this, m_pnlContent, m_pbxImage, m_lblFormCaption,
				FenleVelDesignerBase.s_imagePreviewPaneRulers, "Preview Pane Rulers", () => UpdateLocked);
			m_chkRulerHorzVisible = l.Flag("Horizontal ruler", "ShowRulers", (int)ShowRulersFlags.Horizontal, true, RefreshControlsState);
			m_chkRulerVertVisible = l.Flag("Vertical ruler", "ShowRulers", (int)ShowRulersFlags.Vertical, true, RefreshControlsState);
			m_chkTrackMousePosition = l.Property("Track mouse position", "TrackMousePosition");
			l.Fit(this, m_pnlCaption);
		}

		protected override void RefreshControlsValues()
		{
			base.RefreshControlsValues();
			m_chkRulerHorzVisible.Checked = (Control.ShowRulers & ShowRulersFlags.Horizontal) != 0;
			m_chkRulerVertVisible.Checked = (Control.ShowRulers & ShowRulersFlags.Vertical) != 0;
			m_chkTrackMousePosition.Checked = Control.TrackMousePosition;
		}

		protected override void RefreshControlsState()
		{
			base.RefreshControlsState();
			m_chkTrackMousePosition.Enabled = Control.ShowRulers != ShowRulersFlags.None;
		}


	}

	/// <summary>
	/// The pane's page margins: which are shown now (HideMarginsState: a set bit hides a margin) and which the user may
	/// hide (HideMargins).
	/// </summary>
	internal class PreviewPaneMarginsForm : PreviewPaneFormBase
	{
		private readonly CheckBox m_chkMarginHorzVisible;
		private readonly CheckBox m_chkMarginHorzAllowHide;
		private readonly CheckBox m_chkMarginVertVisible;
		private readonly CheckBox m_chkMarginVertAllowHide;

		public PreviewPaneMarginsForm()
		{
			PaneDesignFormsLayout l = new PaneDesignFormsLayout(this, m_pnlContent, m_pbxImage, m_lblFormCaption,
				FenleVelDesignerBase.s_imagePreviewPaneMargins, "Preview Pane Margins", () => UpdateLocked);
			l.Caption("Horizontal");
			m_chkMarginHorzVisible = l.Flag("Visible", "HideMarginsState", (int)HideMarginsFlags.Horizontal, false, null);
			m_chkMarginHorzAllowHide = l.Flag("Allow hide", "HideMargins", (int)HideMarginsFlags.Horizontal, true, null);
			l.Caption("Vertical");
			m_chkMarginVertVisible = l.Flag("Visible", "HideMarginsState", (int)HideMarginsFlags.Vertical, false, null);
			m_chkMarginVertAllowHide = l.Flag("Allow hide", "HideMargins", (int)HideMarginsFlags.Vertical, true, null);
			l.Fit(this, m_pnlCaption);
		}

		protected override void RefreshControlsValues()
		{
			base.RefreshControlsValues();
			m_chkMarginHorzVisible.Checked = (Control.HideMarginsState & HideMarginsFlags.Horizontal) == 0;
			m_chkMarginHorzAllowHide.Checked = (Control.HideMargins & HideMarginsFlags.Horizontal) != 0;
			m_chkMarginVertVisible.Checked = (Control.HideMarginsState & HideMarginsFlags.Vertical) == 0;
			m_chkMarginVertAllowHide.Checked = (Control.HideMargins & HideMarginsFlags.Vertical) != 0;
		}


	}

	/// <summary>The text search panel's texts: its label, buttons, check boxes and result columns.</summary>
	internal class TextSearchPanelAppearanceForm : TextSearchPanelFormBase
	{
		private static readonly string[] s_props =
		{
			"FindWhatText", "SearchButtonText", "HideButtonText", "MatchCaseText", "MatchWordText", "SearchUpText",
			"TextCaptionText", "PageCaptionText",
		};
		private static readonly string[] s_labels =
		{
			"Find what:", "Search:", "Hide:", "Match case:", "Whole word:", "Search up:", "Text column:", "Page column:",
		};
		private readonly TextBox[] m_txtTexts = new TextBox[s_props.Length];

		public TextSearchPanelAppearanceForm()
		{
			PaneDesignFormsLayout l = new PaneDesignFormsLayout(this, m_pnlContent, m_pbxImage, m_lblFormCaption,
				FenleVelDesignerBase.s_imagePreviewPaneAppearance, "Text Search Panel Appearance", () => UpdateLocked);
			for (int i = 0; i < s_props.Length; i++)
			{
				m_txtTexts[i] = l.Labeled(s_labels[i], new TextBox { Tag = s_props[i] });
				m_txtTexts[i].Validated += m_txtText_Validated;
			}
			l.Fit(this, m_pnlCaption);
		}

		protected override void RefreshControlsValues()
		{
			base.RefreshControlsValues();
			for (int i = 0; i < s_props.Length; i++)
				m_txtTexts[i].Text = (string)GetValue(s_props[i]);
		}

		// a text is written when its box is left, when it differs from the panel's
		private void m_txtText_Validated(object sender, EventArgs e)
		{
			TextBox box = (TextBox)sender;
			string prop = (string)box.Tag;
			if (UpdateLocked || Control == null || box.Text == (string)GetValue(prop))
				return;
			SetValue(prop, box.Text);
		}
	}

	/// <summary>The text search panel's behavior: whether it lists every instance found, whether it asks to be shown.</summary>
	internal class TextSearchPanelBehaviorForm : TextSearchPanelFormBase
	{
		private readonly CheckBox m_chkUsePanelForSearch;
		private readonly CheckBox m_chkDesiredVisible;

		public TextSearchPanelBehaviorForm()
		{
			PaneDesignFormsLayout l = new PaneDesignFormsLayout(this, m_pnlContent, m_pbxImage, m_lblFormCaption,
				FenleVelDesignerBase.s_imagePreviewPaneBehavior, "Text Search Panel Behavior", () => UpdateLocked);
			m_chkUsePanelForSearch = l.Property("List all instances found", "UsePanelForSearch");
			m_chkDesiredVisible = l.Property("Visible", "DesiredVisible");
			l.Fit(this, m_pnlCaption);
		}

		protected override void RefreshControlsValues()
		{
			base.RefreshControlsValues();
			FenleVelTextSearchPanel panel = Control as FenleVelTextSearchPanel;
			if (panel == null)
				return;
			m_chkUsePanelForSearch.Checked = panel.UsePanelForSearch;
			m_chkDesiredVisible.Checked = panel.DesiredVisible;
		}

		protected override void RefreshControlsState()
		{
			base.RefreshControlsState();
			m_chkUsePanelForSearch.Enabled = m_chkDesiredVisible.Enabled = Control != null;
		}

	}
}
