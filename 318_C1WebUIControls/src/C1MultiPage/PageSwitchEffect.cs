// PageSwitchEffect stands in no part; written here from its callers (the multi page and the tab control).
namespace C1.Web.UI.Controls.C1MultiPage
{
	/// <summary>How a page view gives way to the next.</summary>
	public enum PageSwitchEffect
	{
		/// <summary>As the client decides.</summary>
		Auto,
		/// <summary>At once.</summary>
		None,
		/// <summary>Fading.</summary>
		Fade,
		/// <summary>Sliding.</summary>
		Slide
	}
}
