using System;
using C1.Web.Mvc.Serialization;
using System.ComponentModel;
using System.ComponentModel.Design;
#if ASPNETCORE
using Microsoft.AspNetCore.Html;
#endif

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents the chart's latest style properties.
    /// This class includes style property settings which support tag helper 
    /// </summary>
    [C1TagHelperName("c1-flex-chart-title-style")]
    [TypeConverter(typeof(C1.Web.Mvc.Converters.TitleStyleConverter))]
    public class TitleStyle : IC1Property
    {
        private HalignEnum _designHalign = HalignEnum.Center;

        internal TitleStyle()
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        /// <summary>
        /// Gets or sets FontSize property
        /// </summary>
        [C1Description("TitleStyle_FontSize")]
        public string FontSize { get; set; }

        /// <summary>
        /// Gets or sets Foreground
        /// </summary>
        [Browsable(false)]
        [C1Description("TitleStyle_Foreground")]
        public string Foreground { get; set; }

        /// <summary>
        /// Gets or sets Fill
        /// </summary>
        [Browsable(false)]
        [C1Description("TitleStyle_Fill")]
        public string Fill { get; set; }

        [C1Description("TitleStyle_FontFamily")]
        [TypeConverter(typeof(System.Drawing.FontConverter.FontNameConverter))]
        public string FontFamily { get; set; }

        [Browsable(false)]
        public string Halign { get; set; }

        [Browsable(false)]
        public string C1Property { get; set; }

        [C1Description("TitleStyle_Halign")]
        [DisplayName("Halign")]
        [DefaultValue(HalignEnum.Center)]
        [C1Ignore]
        public HalignEnum DesignHalign
        {
            get { return _designHalign; }
            set {
                _designHalign = value;
                Halign = Enum.GetName(typeof(HalignEnum), DesignHalign).ToLower();
            }
        }

        public bool ShouldSerializeHalign()
        {
            return !string.IsNullOrEmpty(Halign) && Halign != Enum.GetName(typeof(HalignEnum), HalignEnum.Center).ToLower();
        }
    }

    /// <summary>
    /// The base class of the tooltip of barChart
    /// </summary>
    public class TooltipBase
    {
        internal TooltipBase()
        {
            Initialize();
        }

        private void Initialize()
        {
            IsContentHtml = true;
            Position = PopupPosition.Above;
        }

        /// <summary>
        /// Gets or sets a value that indicates the distance between the tooltip and its target object.
        /// </summary>
        public int Gap { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates the delay between the mouse leaving the target element and 
        /// the tooltip disappearing.
        /// </summary>
        public int HideDelay { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates whether the content should be interpreted as HTML or pure text.
        /// </summary>
        [DefaultValue(true)]
        public bool IsContentHtml { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates the delay between the mouse entering the target element and 
        /// the tooltip appearing.
        /// </summary>
        public int ShowDelay { get; set; }

        /// <summary>
        /// Gets or sets the function takes the tooltip's HTMLElement as the parameter. 
        /// You can change the style or add extra element in the function.
        /// </summary>
        [C1Ignore]
        public string OnClientPopup { get; set; }

        /// <summary>
        /// Gets or sets a value that determines whether the tooltip is shown at the mouse cursor position regardless 
        /// of the position of the target object.
        /// </summary>
        [C1Ignore]
        public bool ShowAtMouse { get; set; }

        /// <summary>
        /// Gets or sets additional CSS class you want to add to the tooltip.
        /// </summary>
        [C1TagHelperName("class")]
        public string CssClass { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates the position of the tooltip relative to the target element.
        /// </summary>
        [C1Ignore]
        [DefaultValue(PopupPosition.Above)] 
        public C1.Web.Mvc.PopupPosition Position { get; set; }
    }
}
