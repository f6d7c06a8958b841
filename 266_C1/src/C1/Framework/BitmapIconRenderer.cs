/*
 * Resolves a bitmap for an icon and produces it at the renderer's scaled size, optionally as a
 * monochrome version and mirrored for right-to-left. The image comes from the icon's Source, or
 * failing that from its image list, looked up by ImageIndex or ImageKey. Size reports a size
 * according to the Stretch mode, and GetImage builds the final bitmap and stores it in CachedImage
 * when it had to make a new one. Every icon-backed property reads through BitmapImageIcon and
 * falls back to a default when the base Icon is not a C1BitmapIcon.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace C1.Framework
{
    /// <summary>
    /// Renderer for bitmap icon.
    /// </summary>
    public class BitmapIconRenderer : IconRenderer
    {
        /// <summary>
        /// Creates new instance of <see cref="BitmapIconRenderer"/> for icon and device dpi, optional.
        /// </summary>
        public BitmapIconRenderer(C1BitmapIcon icon, int deviceDpi = 96) : base(icon, deviceDpi) { }

        /// <summary>
        /// Null when the base Icon is some other icon type, which is why each property below checks
        /// for null before reading from it.
        /// </summary>
        private C1BitmapIcon BitmapImageIcon
        {
            get
            {
                return Icon as C1BitmapIcon;
            }
        }

        /// <inheritdoc />
        public override Size Size
        {
            get
            {
                switch (Stretch)
                {
                    case Stretch.None:
                        return GetImageSize();
                    case Stretch.Fill:
                        {
                            // Fill uses the size set on the renderer, but an unset (empty) size
                            // falls back to the image's own size.
                            var size = base.Size;
                            if (size.IsEmpty)
                            {
                                return GetImageSize();
                            }
                            return size;
                        }
                    // Uniform scales the image to fit inside the renderer's size while keeping its
                    // aspect ratio. For example, a 32x16 image in a 20x20 box gives scales of
                    // 0.625 and 1.25; the smaller one wins, so the result is 20x10.
                    case Stretch.Uniform:
                        {
                            var img = ResolveImage();
                            if (img == null)
                            {
                                return Size.Empty;
                            }
                            // An empty base size makes the scale 0, so Uniform then returns 0x0;
                            // Fill instead falls back to the image size in that case.
                            Size size = base.Size;
                            var swatchWidth = size.Width;
                            var swatchHeight = size.Height;

                            var imgWidth = img.Width;
                            var imgHeight = img.Height;

                            var scaleColumns = Convert.ToSingle(swatchWidth) / imgWidth;
                            var scaleRows = Convert.ToSingle(swatchHeight) / imgHeight;

                            var scale = Math.Min(scaleColumns, scaleRows);

                            var scaledWidth = Convert.ToInt32(imgWidth * scale);
                            swatchHeight = Convert.ToInt32(imgHeight * scale);

                            return new Size(scaledWidth, swatchHeight);
                        }
                    default:
                        return GetImageSize();
                }
            }
            set => base.Size = value;
        }

        private Size GetImageSize()
        {
            var image = ResolveImage();
            if (image == null)
            {
                return Size.Empty;
            }
            return image.Size;
        }

        /// <summary>
        /// Source takes priority over any image list; null is returned when neither yields an
        /// Image.
        /// </summary>
        private Image ResolveImage()
        {
            var image = Source;
            if (image != null)
            {
                return image;
            }

            var obj = ImageList;
            var imageList = obj as ImageList;
            if (imageList != null)
            {
                // For a WinForms ImageList, a non-negative index wins over ImageKey. Plain lists
                // and list sources are looked up only by ImageIndex.
                if (ImageIndex >= 0)
                    return imageList.Images[ImageIndex];
                return imageList.Images[ImageKey];
            }
            var iList = obj as System.Collections.IList;
            if (iList != null)
            {
                return iList[ImageIndex] as Image;
            }

            // A list source is asked for its list, and a null list falls through to the null
            // result.
            var listSource = obj as System.ComponentModel.IListSource;
            if (listSource != null)
            {
                System.Collections.IList list = listSource.GetList();
                if (list != null)
                    return list[ImageIndex] as Image;
            }

            return null;
        }

        /// <summary>
        /// Gets the <see cref="System.Drawing.Image"/> to display.
        /// </summary>
        public Image Source
        {
            get
            {
                var icon = BitmapImageIcon;
                if (icon == null)
                {
                    return null;
                }
                return icon.Source;
            }
        }

        /// <summary>
        /// Gets the image list that stores images.
        /// </summary>
        public object ImageList
        {
            get
            {
                var icon = BitmapImageIcon;
                if (icon == null)
                {
                    return null;
                }
                return icon.ImageList;
            }
        }

        /// <summary>
        /// Gets the key of the image in the image list.
        /// </summary>
        public string ImageKey
        {
            get
            {
                var icon = BitmapImageIcon;
                if (icon == null)
                {
                    return null;
                }
                return icon.ImageKey;
            }
        }

        /// <summary>
        /// Gets the zero-based location of the image.
        /// </summary>
        public int ImageIndex
        {
            get
            {
                var icon = BitmapImageIcon;
                if (icon == null)
                {
                    // -1 means no index, so an ImageList lookup then goes by ImageKey.
                    return -1;
                }
                return icon.ImageIndex;
            }
        }

        /// <summary>
        /// Specifies whether the image will be displayed as monochrome.
        /// </summary>
        public ShowAsMonochrome ShowAsMonochrome
        {
            get
            {
                var icon = BitmapImageIcon;
                if (icon == null)
                {
                    return ShowAsMonochrome.Never;
                }
                return icon.ShowAsMonochrome;
            }
        }

        /// <summary>
        /// Gets a value specifying how the image is stretched.
        /// </summary>
        public Stretch Stretch
        {
            get
            {
                var icon = BitmapImageIcon;
                if (icon == null)
                {
                    return Stretch.None;
                }
                return icon.Stretch;
            }
        }

        /// <inheritdoc />
        public override Image GetImage()
        {
            Size size = ScaledSize;
            // A cached image is returned as is, without checking it against the current
            // ScaledSize.
            Image image = CachedImage;

            if (image != null)
                return image;

            int width = size.Width;
            int height = size.Height;

            // A non-positive target size yields null before any image is resolved.
            if (width <= 0 || height <= 0)
                return null;

            image = ResolveImage();

            if (image == null)
                return null;

            Image cachedImage = image;

            if (ShowAsMonochrome == ShowAsMonochrome.Always)
                cachedImage = image.ToMonochrome(Color, 0, 0);

            bool sizeMatches = width == cachedImage.Width && height == cachedImage.Height;

            // When the size already matches and no tint or flip is needed, the image is returned
            // without being cached.
            if (sizeMatches && cachedImage == image && !RightToLeft)
                return cachedImage;

            // A new Bitmap is made when the size differs, or when the only remaining reason is the
            // flip and cachedImage is still the source image, so RotateFlip never mutates the
            // source. For example, a 16x16 source at a ScaledSize of 24x24 is copied to 24x24.
            if (!sizeMatches || cachedImage == image)
                cachedImage = new Bitmap(cachedImage, size);

            // The flip is applied to the renderer's own copy, which is then cached.
            if (RightToLeft)
                cachedImage.RotateFlip(RotateFlipType.RotateNoneFlipX);

            CachedImage = cachedImage;

            return cachedImage;
        }
    }
}
