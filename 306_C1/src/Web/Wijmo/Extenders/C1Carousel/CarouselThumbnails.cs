/*
 * Holds the options for the thumbnail pager. The size values and client handler names are stored
 * through GetPropertyValue and SetPropertyValue with fixed fallbacks. The image paths are kept in
 * a private array and resolved against the current page each time they are read. IsEmpty reports
 * whether every option still has its default value.
 */
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using C1.Web.Wijmo.Extenders.Localization;
using System.Linq.Expressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace C1.Web.Wijmo.Extenders.C1Carousel
{
	/// <summary>
	/// Determines the thumbnails list for pager when pagerType is Thumbnails. 
	/// </summary>
	public class CarouselThumbnails : Settings, IJsonEmptiable
	{
		#region Fields

		/// <summary>
		/// Holds the paths exactly as assigned; the Images getter may return resolved copies
		/// instead.
		/// </summary>
		private string[] _images;

		#endregion

		#region Properties

		/// <summary>
		/// Determines the width of the image.
		/// </summary>
		[C1Description("C1Carousel.Thumbnails.ImageWidth")]
		[NotifyParentProperty(true)]
		[DefaultValue(58)]
		[WidgetOption()]
		public int ImageWidth
		{
			get
			{
				// The fallback 58 also appears in DefaultValue and in IsEmpty. If one is changed
				// without the others, IsEmpty returns false for a default width.
				return GetPropertyValue<int>("ImageWidth", 58);
			}
			set
			{
				SetPropertyValue<int>("ImageWidth", value);
			}
		}

		/// <summary>
		/// Determines the height of the image.
		/// </summary>
		[C1Description("C1Carousel.Thumbnails.ImageHeight")]
		[NotifyParentProperty(true)]
		[DefaultValue(74)]
		[WidgetOption()]
		public int ImageHeight
		{
			get
			{
				// The fallback 74 must stay in step with DefaultValue and the check in IsEmpty, as
				// with ImageWidth.
				return GetPropertyValue<int>("ImageHeight", 74);
			}
			set
			{
				SetPropertyValue<int>("ImageHeight", value);
			}
		}

		/// <summary>
		/// Determines the images list.
		/// </summary>
		[C1Description("C1Carousel.Thumbnails.Images")]
		[C1Category("Category.Appearance")]
		[NotifyParentProperty(true)]
		[TypeConverter(typeof(System.Web.UI.WebControls.StringArrayConverter))]
		[WidgetOption()]
		public string[] Images
		{
			get
			{
				// A null array is replaced by an empty one, so Images never returns null and the
				// Length check in IsEmpty cannot throw.
				if (_images == null)
				{
					_images = new string[0];
				}

				// Paths are resolved only when there is a current request whose handler is a Page;
				// otherwise the stored array is returned unchanged.
				if (HttpContext.Current != null)
				{
					var c = HttpContext.Current.Handler as Page;
					if (c != null)
					{
						var list = new List<string>();
						foreach (var imge in _images)
						{
							// ResolveClientUrl turns an app-relative path such as "~/img/a.jpg"
							// into a URL relative to the page. The new array is built on every
							// read, so writing into it leaves _images untouched.
							list.Add(c.ResolveClientUrl(imge));
						}

						return list.ToArray();
					}
				}

				// In this branch the stored array itself is returned, so writing into its elements
				// changes the stored paths.
				return _images;
			}
			set
			{
				_images = value;
			}
		}

		/// <summary>
		/// Determines the custom mouseover function for thumbnails.
		/// </summary>
		[C1Description("C1Carousel.Thumbnails.OnClientMouseOver")]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[WidgetOptionName("mouseover")]
		[WidgetEvent()]
		public string OnClientMouseOver
		{
			get
			{
				// Each handler option holds a client function name. The empty default counts as
				// unset in IsEmpty.
				return GetPropertyValue<string>("OnClientMouseOver", "");
			}
			set
			{
				SetPropertyValue<string>("OnClientMouseOver", value);
			}
		}

		/// <summary>
		/// Determines the custom mouseout function for thumbnails.
		/// </summary>
		[C1Description("C1Carousel.Thumbnails.OnClientMouseOut")]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[WidgetOptionName("mouseout")]
		[WidgetEvent()]
		public string OnClientMouseOut
		{
			get
			{
				return GetPropertyValue<string>("OnClientMouseOut", "");
			}
			set
			{
				SetPropertyValue<string>("OnClientMouseOut", value);
			}
		}

		/// <summary>
		/// Determines the custom mouseup function for thumbnails.
		/// </summary>
		[C1Description("C1Carousel.Thumbnails.OnClientMouseUp")]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[WidgetOptionName("mouseup")]
		[WidgetEvent()]
		public string OnClientMouseUp
		{
			get
			{
				return GetPropertyValue<string>("OnClientMouseUp", "");
			}
			set
			{
				SetPropertyValue<string>("OnClientMouseUp", value);
			}
		}

		/// <summary>
		/// Determines the custom mousedown function for thumbnails.
		/// </summary>
		[C1Description("C1Carousel.Thumbnails.OnClientMouseDown")]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[WidgetOptionName("mousedown")]
		[WidgetEvent()]
		public string OnClientMouseDown
		{
			get
			{
				return GetPropertyValue<string>("OnClientMouseDown", "");
			}
			set
			{
				SetPropertyValue<string>("OnClientMouseDown", value);
			}
		}

		/// <summary>
		/// Determines the custom click function for thumbnails.
		/// </summary>
		[C1Description("C1Carousel.Thumbnails.OnClientClick")]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[WidgetOptionName("click")]
		[WidgetEvent()]
		public string OnClientClick
		{
			get
			{
				return GetPropertyValue<string>("OnClientClick", "");
			}
			set
			{
				SetPropertyValue<string>("OnClientClick", value);
			}
		}

		bool IJsonEmptiable.IsEmpty
		{
			get
			{
				// True only when all five handler names are null or empty, the width and height
				// are 58 and 74, and there are no images. For example, setting only ImageWidth to
				// 60 makes it false. Reading Images here may resolve URLs against the page.
				return string.IsNullOrEmpty(OnClientClick) && string.IsNullOrEmpty(OnClientMouseDown)
					&& string.IsNullOrEmpty(OnClientMouseOut) && string.IsNullOrEmpty(OnClientMouseOver)
					&& string.IsNullOrEmpty(OnClientMouseUp) && ImageHeight == 74 && ImageWidth == 58 && Images.Length == 0;
			}
		}

		#endregion
	}
}
