using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing.Design;
using System.ComponentModel;
using System.Web.UI.Design;
using System.Security.Permissions;
using C1.Web.UI.Localization;

namespace C1.Web.UI.Controls.C1Slider
{
	/// <summary>
	/// A class that defines a button of the C1Slider control.
	/// </summary>
	[Serializable()]
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class C1SliderButton : C1BaseStateManager
	{
		internal C1Slider _owner;

		// Keeps a reference to the owning C1Slider.
		internal C1SliderButton(C1Slider splitter)
		{
			_owner = splitter;
		}		

		/// <summary>
		/// Gets or sets the url of the image to be used in the button.
		/// </summary>
		[C1CategoryAttribute("Category.Appearance")]
		[NotifyParentProperty(true)]
		[Editor(typeof(ImageUrlEditor), typeof(UITypeEditor))]
		[JsonAttribute(true)]
		[DefaultValue("")]
		[RefreshProperties(RefreshProperties.All)]
		[C1Description("C1Slider.Button.ImageUrl", "Image url for button in the outlook user interface.")]		
		[Layout(LayoutType.Sizes)]
        public string ImageUrl
		{
			get 
			{
				// A missing entry reads as an empty string, the same as the DefaultValue, so a
				// button with no image set returns "" rather than null.
				object o = ViewState["ImageUrl"];
				if (o == null)
					return "";
				return (string)ViewState["ImageUrl"];
			}
			set { ViewState["ImageUrl"] = value; }
		}

		/// <summary>
		/// Gets or sets the url of the image to be used in the button when the mouse hover it.
		/// </summary>
		[NotifyParentProperty(true)]
		[C1CategoryAttribute("Category.Appearance")]
		[Editor(typeof(ImageUrlEditor), typeof(UITypeEditor))]
		[JsonAttribute(true)]
		[DefaultValue("")]
		[RefreshProperties(RefreshProperties.All)]
		[C1Description("C1Slider.Button.HoverImageUrl", "Image url for button in the outlook user interface.")]
		[Layout(LayoutType.Sizes)]
        public string HoverImageUrl
		{
			get 
			{
				// The hover image follows the same rule: an unset entry reads as an empty string
				// instead of null.
				object o = ViewState["HoverImageUrl"];
				if (o == null)
					return "";
				return (string) ViewState["HoverImageUrl"];
			}
			set { ViewState["HoverImageUrl"] = value; }
		}

		/// <summary>
		/// Gets or sets the url of the image to be used in the button when the mouse press it.
		/// </summary>
		[C1CategoryAttribute("Category.Appearance")]
		[NotifyParentProperty(true)]
		[Editor(typeof(ImageUrlEditor), typeof(UITypeEditor))]
		[JsonAttribute(true)]
		[DefaultValue("")]
		[RefreshProperties(RefreshProperties.All)]
		[C1Description("C1Slider.Button.PressedImageUrl", "Image url for button in the outlook user interface.")]
		[Layout(LayoutType.Sizes)]
        public string PressedImageUrl
		{
			get 
			{
				// The pressed image also reads as an empty string when it was never set.
				object o = ViewState["PressedImageUrl"];
				if (o == null)
					return "";
				return (string)ViewState["PressedImageUrl"];
			}
			set { ViewState["PressedImageUrl"] = value; }
		}
	}
}
