/*
 * Dialog that edits a clone of a Style. The Style constructor clones the input, fills the mode and
 * stock-blend lists, loads the controls from the clone and hands the same clone to the preview.
 * Each control handler writes its value into the clone and invalidates the preview. Blend changes
 * reach the clone only through the blend panel's BlendChanged event. The caller reads Style after
 * the dialog closes, and the passed-in Style stays unchanged.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.C1Sizer.Design
{
	internal partial class StyleEditor : Form
	{
		public StyleEditor()
		{
			// Set before InitializeComponent so the controls created there take this font.
			Font = SystemInformation.MenuFont;
			InitializeComponent();

			C1.Win.Localization.StringsManager.LocalizeControl(typeof(DesignStrings), this, typeof(StyleEditor));
			toolTip1.SetToolTip(this._blendPanel, DesignStrings.StyleEditor.ToolTip_blendPanel);
		}

		internal StyleEditor(Style style)
			: this()
		{
			// Must come before the control values are set, because setting SelectedItem below
			// raises a handler that writes into _style.
			_style = style.Clone();
			
			foreach (GradientMode mode in
				Enum.GetValues(typeof(GradientMode)))
			{
				_cmbGradientMode.Items.Add(mode);
			}

			foreach (StockBlend s in Enum.GetValues(typeof(StockBlend)))
			{
				_cmbStockBlends.Items.Add(s);
			}

			// Raises _cmbGradientMode_SelectedIndexChanged, which writes the same mode back into
			// the clone.
			_cmbGradientMode.SelectedItem = _style.GradientMode;
			_cmbBackColor.Color = _style.BackColor;
			_cmbBackColor2.Color = _style.BackColor2;
			_chkGamma.Checked = _style.GammaCorrection;
			_blendPanel.Blend = _style.GradientBlend;

			// Set last. The preview shares this clone, so each handler's change shows once it
			// invalidates the preview.
			_preview.Style = _style;
		}

		private Style _style;

		internal Style Style
		{
			get { return _style; }
		}

		private void _cmbStockBlends_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_cmbStockBlends.SelectedItem != null)
			{
				// Seven points are used by the Exponential and Parabolic loops. Linear and ZigZag
				// replace both arrays.
				System.Drawing.Drawing2D.Blend b = new System.Drawing.Drawing2D.Blend();
				b.Positions = new float[7];
				b.Factors = new float[7];

				StockBlend sel = (StockBlend)_cmbStockBlends.SelectedItem;
				switch (sel)
				{
					case StockBlend.Linear:
						b.Positions = new float[] { 0, 1 };
						b.Factors = new float[] { 0, 1 };
						break;
					case StockBlend.Exponential:
						for (int i = 0; i < b.Positions.Length; i++)
						{
							// Evenly spaced positions i/6: 0, 0.167, …, 1.
							float pos = i / (float)(b.Positions.Length - 1);
							b.Positions[i] = pos;
							// Decays from 1 at position 0 to exp(-5), about 0.0067, at position 1.
							b.Factors[i] = (float)Math.Exp(-pos * 5);
						}
						break;
					case StockBlend.Parabolic:
						for (int i = 0; i < b.Positions.Length; i++)
						{
							float pos = i / (float)(b.Positions.Length - 1);
							b.Positions[i] = pos;
							// Factor is 1 at both ends and 0 at the middle (i = 3). At position
							// 1/6 it is 4·(1/3)² ≈ 0.444.
							b.Factors[i] = 4 * (pos - 0.5F) * (pos - 0.5F);
						}
						break;
					case StockBlend.ZigZag:
						// Two ramps up to 1, with an almost vertical drop to 0 between positions
						// 0.49 and 0.51.
						b.Positions = new float[] { 0f, 0.25f, 0.49f, 0.51f, 0.75f, 1 };
						b.Factors = new float[] { 0, 0.75f, 1, 0, 0.75f, 1 };
						break;
				}
				// The style is not updated here. _style.GradientBlend changes only in
				// blendPanel_BlendChanged.
				_blendPanel.Blend = b;
			}
		}

		private void btnFlipHorizintal_Click(object sender, EventArgs e)
		{
			// Mirrors the blend left-to-right and reverses the order so positions stay ascending.
			// For example, positions {0, 0.25, 1} with factors {0, 0.75, 1} become positions {0,
			// 0.75, 1} with factors {1, 0.75, 0}.
			int count = _blendPanel.Blend.Factors.Length;
			System.Drawing.Drawing2D.Blend b = new System.Drawing.Drawing2D.Blend();
			b.Factors = new float[count];
			b.Positions = new float[count];
			for (int i = 0; i < count; i++)
			{
				int j = count - 1 - i;
				b.Positions[i] = 1 - _blendPanel.Blend.Positions[j];
				b.Factors[i] = _blendPanel.Blend.Factors[j];
			}
			_blendPanel.Blend = b;
		}

		private void btnFlipVertical_Click(object sender, EventArgs e)
		{
			// Keeps the positions and inverts each factor as 1 − f, so 0.75 becomes 0.25 and 0
			// becomes 1.
			int count = _blendPanel.Blend.Factors.Length;
			System.Drawing.Drawing2D.Blend b = new System.Drawing.Drawing2D.Blend();
			b.Factors = new float[count];
			b.Positions = new float[count];

			for (int i = 0; i < count; i++)
			{
				b.Positions[i] = _blendPanel.Blend.Positions[i];
				b.Factors[i] = 1 - _blendPanel.Blend.Factors[i];
			}
			_blendPanel.Blend = b;
		}

		private void _cmbGradientMode_SelectedIndexChanged(object sender, EventArgs e)
		{
			_style.GradientMode = (GradientMode)_cmbGradientMode.SelectedItem;
			_preview.Invalidate();
		}

		private void _cmbBackColor_ValueChanged(object sender, EventArgs e)
		{
			_style.BackColor = _cmbBackColor.Color;
			// The blend panel mirrors the style colors, so its own gradient drawing follows the
			// color pickers.
			_blendPanel.Color1 = _style.BackColor;
			_preview.Invalidate();
		}

		private void _cmbBackColor2_ValueChanged(object sender, EventArgs e)
		{
			_style.BackColor2 = _cmbBackColor2.Color;
			_blendPanel.Color2 = _style.BackColor2;
			_preview.Invalidate();
		}

		private void blendPanel_BlendChanged(object sender, EventArgs e)
		{
			// Stores the panel's Blend object in the clone, then repaints the preview with it.
			_style.GradientBlend = _blendPanel.Blend;
			_preview.Invalidate();
		}

		private void _chkGamma_CheckedChanged(object sender, EventArgs e)
		{
			_style.GammaCorrection = _chkGamma.Checked;
			_preview.Invalidate();
		}

		/// <summary>
		/// Enum.GetValues returns these in value order, which sets their order in the stock-blend
		/// combo.
		/// </summary>
		public enum StockBlend
		{
			Linear,
			Exponential,
			Parabolic,
			ZigZag
		}
	}
}
