#if !GRAPECITY
using C1.Web.Mvc.Barcode;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    public abstract class UpcBaseTagHelper<TControl> : BarcodeBaseTagHelper<TControl>
        where TControl : UpcBase
    {
        /// <summary>
        /// Gets or sets whether labels are shown under the bars.
        /// </summary>
        public virtual bool ShowLabel
        {
            get
            {
                return TObject.ShowLabel;
            }
            set
            {
                TObject.ShowLabel = value;
            }
        }
        /// <summary>
        /// Gets or sets label position relative to a bar: above or below.
        /// </summary>
        public virtual LabelPosition LabelPosition
        {
            get
            {
                return TObject.LabelPosition;
            }
            set
            {
                TObject.LabelPosition = value;
            }
        }
        /// <summary>
        /// Gets or sets AddOn value to encode as a part of vertical barcode.
        /// </summary>
        public virtual string AddOn
        {
            get
            {
                return TObject.AddOn;
            }
            set
            {
                TObject.AddOn = value;
            }
        }
        /// <summary>
        /// Gets or sets the height of AddOn element.
        /// </summary>
        public virtual string AddOnHeight
        {
            get
            {
                return TObject.AddOnHeight;
            }
            set
            {
                TObject.AddOnHeight = value;
            }
        }
        /// <summary>
        /// Gets or sets AddOn label position relative to a bar: Above or Below.
        /// </summary>
        public virtual LabelPosition AddOnLabelPosition
        {
            get
            {
                return TObject.AddOnLabelPosition;
            }
            set
            {
                TObject.AddOnLabelPosition = value;
            }
        }
        /// <summary>
        /// Gets or sets the value specifying how much space (in pixels) the described image has on the left, right, top and bottom sides.
        /// </summary>
        public virtual IQuietZoneWithAddOn QuietZone
        {
            get
            {
                return ((UpcBase)TObject).QuietZone;
            }
            set
            {
                ((UpcBase)TObject).QuietZone = value;
            }
        }
    }
}
#endif
