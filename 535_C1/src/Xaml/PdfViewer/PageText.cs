/*
 * Holds one page's text and a flag that FindIndexes.Fix sets once that page's matches are
 * replaced.
 */
namespace C1.Xaml.PdfViewer
{
	internal class PageText
	{
		private string _text;

		public string Text
		{
			get
			{
				return _text;
			}
			set
			{
				_text = value;
			}
		}

		public PageText(string text)
		{
			Text = text;
			IsFixed = false;
		}

		public override string ToString()
		{
			return Text;
		}

		public bool IsFixed { get; set; }
	}
}
