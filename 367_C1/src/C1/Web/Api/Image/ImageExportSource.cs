using System;
using System.Xml.Serialization;

namespace C1.Web.Api.Image
{
    /// <summary>
    /// Image export source.
    /// </summary>
    [Serializable]
    public class ImageExportSource : ExportSource
    {
        private float height;
        private float width;

        /// <summary>
        /// Gets or sets the height of exporting image.
        /// </summary>
        public float Height
        {
            get
            {
                // Zero or negative heights fall back to 600, so an unset value never yields an
                // empty image.
                return height > 0 ? height : 600;
            }

            set
            {
                height = value;
            }
        }

        /// <summary>
        /// Gets or sets the width of exporting image.
        /// </summary>
        public float Width
        {
            get
            {
                // Zero or negative widths fall back to 800.
                return width > 0 ? width : 800;
            }

            set
            {
                width = value;
            }
        }

        /// <summary>Gets or sets the capture view state of the control that is serialized as a JSON string.</summary>
        public string State { get; set; }

        /// <summary>
        /// Gets or sets an image control used to capture an image.
        /// </summary>
        [XmlIgnore]
        public ImageControlType ControlType { get; set; }
        
        /// <summary>
        /// Gets or sets a string containing the control's constructor (full name of the class)
        /// </summary>
        public string ControlConstructor
        {
            // Always derived from ControlType; the empty setter lets serializers round-trip the
            // property without changing it.
            get { return ControlType.ToConstuctor(); }
            set { /* do nothing */ }
        }
    }
}
