/*
 * Collects WPF inline elements as a list, each AddSpan call appending one Run with its text and an
 * optional foreground brush.
 */
namespace C1.WPF
{
	using System.Collections.Generic;
	using System.Windows.Documents;
	using System.Windows.Media;

	internal class FormattedString : List<Inline>
	{
		public void AddSpan(string text, Brush foreground = null)
		{
			var run = new Run
			{
				Text = text
			};

			if (foreground != null)
				run.Foreground = foreground;

			this.Add(run);
		}
	}
}
