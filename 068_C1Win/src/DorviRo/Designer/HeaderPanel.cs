using System.Windows.Forms;

namespace C1.Win.DorviRo.Designer
{
	// The half of HeaderPanel (CompassEditor.cs) that no part holds, written from its callers: the wizard's small
	// preview folds into a bar (the scroll-button bounds, its caption and an up arrow) when its arrow is clicked, and
	// unfolds to the preview (the text bounds) when the bar is clicked.
	internal partial class HeaderPanel
	{
		/// <summary>
		/// Folds the preview into the bar.
		/// </summary>
		private void ShowDropDownList()
		{
			m_BorderStyle = this.BorderStyle;
			this.BorderStyle = BorderStyle.None;
			m_BorderMode = BorderMode.Custom;
			if (!m_dropdownrect.IsEmpty)
				this.Bounds = m_dropdownrect;
			Invalidate();
		}

		/// <summary>
		/// Unfolds the bar into the preview.
		/// </summary>
		private void ShowDropDownWindow()
		{
			m_BorderMode = BorderMode.Native;
			this.BorderStyle = m_BorderStyle;
			if (!m_clientrect.IsEmpty)
				this.Bounds = m_clientrect;
			Invalidate();
		}
	}
}
