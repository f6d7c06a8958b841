using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using C1.WPF;

namespace C1.WPF.Extended
{
	internal class BlankItem
    {
		/// <summary>
		/// Returns an empty string.
		/// </summary>
		/// <returns>An empty string</returns>
		public override string ToString()
		{
			// ToString returns empty text, so text shown for a blank item is empty.
			return string.Empty;
		}
	}
}
