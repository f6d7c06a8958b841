/*
 * Narrows the image formats offered as standard values in property grids to three choices, in this
 * order: GIF, JPEG and PNG.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;

namespace C1.Web.MiviToBase
{
    ///<exclude/>
    public class ImageFormatConverter : System.Drawing.ImageFormatConverter
    {
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new System.ComponentModel.TypeConverter.StandardValuesCollection(
                new ImageFormat[] { ImageFormat.Gif, ImageFormat.Jpeg, ImageFormat.Png }
            );
        }
    }
}
