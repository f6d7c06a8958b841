// Stand-in for Word's object model (Microsoft.Office.Interop.Word), which Word itself serves to an add-in and no
// registry ships. 620_PXMLAddIn takes the selection as the argument of IWordTableXml.GetFigure and calls its
// CopyAsPicture, which puts a picture of the selection on the clipboard. Called members only.
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.Office.Interop.Word
{
	public interface Selection
	{
		void CopyAsPicture();
	}

	/// <summary>
	/// The selection Word hands in, kept by the stand-in as the selected text.
	/// </summary>
	public class SelectionStandIn : Selection
	{
		public SelectionStandIn(string text)
		{
			Text = text;
		}

		public string Text { get; private set; }

		/// <summary>
		/// Draws the selected text, black on white, into a bitmap the text's size and puts it on the clipboard,
		/// replacing what was there.
		/// </summary>
		public void CopyAsPicture()
		{
			using (var font = new Font(FontFamily.GenericSansSerif, 11f))
			{
				Size size = TextRenderer.MeasureText(Text, font);
				// the clipboard keeps the bitmap: it is not disposed here
				var bitmap = new Bitmap(System.Math.Max(size.Width, 1), System.Math.Max(size.Height, 1));
				using (Graphics g = Graphics.FromImage(bitmap))
				{
					g.Clear(Color.White);
					TextRenderer.DrawText(g, Text, font, Point.Empty, Color.Black);
				}
				Clipboard.SetImage(bitmap);
			}
		}
	}
}
