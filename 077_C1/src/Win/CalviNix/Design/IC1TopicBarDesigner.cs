/*
 * Designer hooks for a topic bar covering its glyph list, glyph positions, mouse-up and whether
 * the UI is enabled.
 */
using System.Windows.Forms;

namespace C1.Win.CalviNix.Design
{
	internal interface IC1TopicBarDesigner
	{
		void RefreshGlyphList();
		void UpdateGlyphsPositions();
		void OnMouseUp(MouseEventArgs e);
		bool GetEnableUI();
	}
}
