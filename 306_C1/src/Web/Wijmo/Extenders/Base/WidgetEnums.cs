// The option types of the widget framework that the extenders and their option classes name: stand in no part;
// written here from their callers (members as the callers name them).
using System.ComponentModel;

namespace C1.Web.Wijmo.Extenders
{
	/// <summary>How the pager shows its buttons (C1PagerExtender.Mode).</summary>
	public enum PagerMode
	{
		NextPrevious,
		NextPreviousFirstLast,
		Numeric,
		NumericFirstLast
	}

	/// <summary>The easing of an animation: "swing" or "linear" (Animation.Easing).</summary>
	public enum Easing
	{
		Swing,
		Linear
	}

	/// <summary>The kind of a widget's resource (WijmoResourceInfo): a style sheet or a script.</summary>
	public enum ResourceType
	{
		Js,
		Css
	}

	/// <summary>The pager's options, implemented by the pager extender.</summary>
	public interface IPagerOptions
	{
		PagerMode Mode { get; set; }

		int PageCount { get; set; }

		int PageIndex { get; set; }
	}

	/// <summary>The effect of an animation and whether it is off (Animation.Animated).</summary>
	public class AnimatedOption : Settings
	{
		[WidgetOption]
		[DefaultValue(false)]
		public bool Disabled
		{
			get { return GetPropertyValue("Disabled", false); }
			set { SetPropertyValue("Disabled", value); }
		}

		[WidgetOption]
		[DefaultValue("slide")]
		public string Effect
		{
			get { return GetPropertyValue("Effect", "slide"); }
			set { SetPropertyValue("Effect", value); }
		}
	}
}

namespace C1.Web.Wijmo.Extenders.C1Carousel
{
	/// <summary>The kind of pager the carousel shows (C1CarouselExtender.PagerType; its thumbnails serve the Thumbnails pager).</summary>
	public enum PagerType
	{
		Numbers,
		Thumbnails
	}

	/// <summary>Where the carousel's next and previous buttons stand (C1CarouselExtender.ButtonPosition).</summary>
	public enum ButtonPosition
	{
		Inside,
		Outside
	}
}

// imported by CarouselButtonStyle.cs; none of its members is called
namespace C1.Web.Wijmo.Extenders.Converters
{
}
