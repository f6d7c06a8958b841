// C1SliderEventHandler stands in no part; written here from its caller (C1Slider's ValueChanged event).
namespace C1.Web.UI.Controls.C1Slider
{
	/// <summary>Handles a change of the slider's value.</summary>
	public delegate void C1SliderEventHandler(object sender, C1SliderEventArgs e);
}
