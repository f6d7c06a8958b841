/*
 * Holds the CSS class names a carousel button uses in its default, hover and disabled states, each
 * saved in the inherited Settings property bag under a key that matches the property name, with an
 * empty string as the default. Each setter stores its value through SetPropertyValue and each
 * getter reads it back through GetPropertyValue. IJsonEmptiable.IsEmpty reports whether any of the
 * three classes is set.
 */
namespace C1.Web.Wijmo.Extenders.C1Carousel
{
	using System.ComponentModel;
	using System.Drawing.Design;
	using System.Web.UI;
	using System.Web.UI.HtmlControls;
	using C1.Web.Wijmo.Extenders.Converters;
	using C1.Web.Wijmo.Extenders.Localization;


	using C1.Web.Wijmo.Extenders.Licensing;


	using C1.Util.Licensing;



	/// <summary>
	/// Holds the CSS class settings of a carousel button.
	/// </summary>
	public class CarouselButtonStyle : Settings, IJsonEmptiable
	{
		/// <summary>
		/// Sets default class of the button.
		/// </summary>
		[C1Category("Category.Style")]
		[C1Description("C1Carousel.CarouselButtonStyle.DefaultClass", "Sets default class of the button.")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[WidgetOption]
		public string DefaultClass
		{
			get
			{
				// Falls back to an empty string when no value is stored under this key.
				return GetPropertyValue<string>("DefaultClass", "");
			}
			set
			{
				// A null value is stored as given; IsEmpty treats null and an empty string alike.
				SetPropertyValue<string>("DefaultClass", value);
			}
		}
		/// <summary>
		/// Sets disable class of the button.
		/// </summary>
		[C1Category("Category.Style")]
		[C1Description("C1Carousel.CarouselButtonStyle.DisableClass", "Sets disable class of the button.")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[WidgetOption]
		public string DisableClass
		{
			get
			{
				return GetPropertyValue<string>("DisableClass", "");
			}
			set
			{
				SetPropertyValue<string>("DisableClass", value);
			}
		}
		/// <summary>
		/// Sets hover class of the button.
		/// </summary>
		[C1Category("Category.Style")]
		[C1Description("C1Carousel.CarouselButtonStyle.HoverClass", "Sets hover class of the button.")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[WidgetOption]
		public string HoverClass
		{
			get
			{
				return GetPropertyValue<string>("HoverClass", "");
			}
			set
			{
				SetPropertyValue<string>("HoverClass", value);
			}
		}

		bool IJsonEmptiable.IsEmpty
		{
			get
			{
				// True only when all three classes are null or empty; for example, a HoverClass of
				// "hover" makes it false even if the other two are empty.
				return string.IsNullOrEmpty(DefaultClass) && string.IsNullOrEmpty(HoverClass) && string.IsNullOrEmpty(DisableClass);
			}
		}
	}
}
