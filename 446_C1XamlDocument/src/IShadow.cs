/*
 * Describes shadow settings: transparency, size and angle as floats, a Unit distance and a color,
 * hidden from editor browsing.
 */
using System.ComponentModel;
using Windows.UI;

namespace C1.Xaml.Document
{
#pragma warning disable 612        
	[EditorBrowsable(EditorBrowsableState.Never)]
#pragma warning restore 612
	public interface IShadow
	{
		float Transparency { get; set; }
		float Size { get; set; }
		Unit Distance { get; set; }
		float Angle { get; set; }
		Color Color { get; set; }
	}
}
