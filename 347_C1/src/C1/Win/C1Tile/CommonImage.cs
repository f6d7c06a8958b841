/*
 * Holds one image shared by tile elements, optionally split into a grid of _rows by _columns
 * cells, and hands out cropped cell images from a cache that is built only when first needed.
 * Changing the image, or the row or column count while an image is set, disposes the cached crops
 * and asks the owning control to repaint its tiles. ReadXml and WriteXml persist the two counts
 * and the image, using 1 as the default for both counts. Dispose releases only the cached crops,
 * not the source image.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Drawing;

using C1.Framework;
using C1.Win.C1Tile.Localization;
namespace C1.Win.C1Tile
{
    /// <summary>
    /// This class represents an image shared by other TileElement instances.
    /// </summary>
    public sealed class CommonImage : IDisposable
    {
        #region Fields

        /// <summary>
        /// Owning control; changes that alter what tiles draw call its InvalidateTiles.
        /// </summary>
        C1TileControl _tc;
        Image _image;
        /// <summary>
        /// Cached cropped cells, null until GetCellImage first needs them; indexed as _rows * row +
        /// column, so the length is _rows * _columns.
        /// </summary>
        Image[] _images;
        int _rows = 1;
        int _columns = 1;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="C1.Win.C1Tile.CommonImage"/> class.
        /// </summary>
        /// <param name="tc"><see cref="C1.Win.C1Tile.C1TileControl"/> instance that owns the <see cref="C1.Win.C1Tile.CommonImage"/>.</param>
        public CommonImage(C1TileControl tc)
        {
            _tc = tc;
        }

        #endregion Constructors

        #region Implementation of IDisposable

        /// <summary>
        /// Releases all resources used by the <see cref="C1.Win.C1Tile.CommonImage"/>.
        /// </summary>
        public void Dispose()
        {
            // Only the cached crops are disposed; the Image assigned by the caller is left alone.
            ClearCellImages();
        }

        #endregion Implementation of IDisposable

        #region Private Functions

        /// <summary>
        /// Values are assigned through the property setters, so the counts are range-checked and
        /// any cached crops are cleared.
        /// </summary>
        internal void ReadXml(XmlNode node)
        {
            ImageRows = XmlUtil.Read(node, "imageRows", 1);
            ImageColumns = XmlUtil.Read(node, "imageColumns", 1);
            Image = XmlUtil.ReadImage(node, "image");
        }

        internal void WriteXml(XmlWriter writer, string name)
        {
            writer.WriteStartElement(name);

            // The trailing 1 is passed as the default value for XmlUtil.Write, matching the
            // default used by ReadXml.
            XmlUtil.Write(writer, "imageRows", ImageRows, 1);
            XmlUtil.Write(writer, "imageColumns", ImageColumns, 1);
            XmlUtil.WriteImage(writer, "image", Image);

            writer.WriteEndElement();
        }

        #endregion Private Functions

        #region Public Functions

        /// <summary>
        /// Gets or sets the Image that is displayed in a <see cref="C1.Win.C1Tile.ImageElement"/> element.
        /// </summary>
        [DefaultValue(null)]
        [C1Description("CommonImage.Image", "The image to display in an ImageElement.")]
        public Image Image
        {
            get { return _image; }
            set
            {
                // This is a reference comparison, so assigning the same Image object again skips
                // the cache clear and the repaint.
                if (_image != value)
                {
                    _image = value;

                    // The cached crops were cut from the previous image and would show stale
                    // content.
                    ClearCellImages();

                    _tc.InvalidateTiles();
                }
            }
        }

        /// <summary>
        /// Gets or sets the number of rows in the compound image.
        /// </summary>
        [DefaultValue(1)]
        [C1Description("CommonImage.ImageRows", "The number rows in the compound image.")]
        public int ImageRows
        {
            get { return _rows; }
            set
            {
                if (value < 1)
                    Util.ConstraintGE("ImageRows", value, 1);
                if (value > 1000)
                    Util.ConstraintLE("ImageRows", value, 1000);

                if (_rows != value)
                {
                    _rows = value;

                    // With no image set, no crops are cached and there is nothing to redraw, so
                    // only the count is stored.
                    if (_image != null)
                    {
                        ClearCellImages();
                        _tc.InvalidateTiles();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the number of columns in the compound image.
        /// </summary>
        [DefaultValue(1)]
        [C1Description("CommonImage.ImageColumns", "The number of columns in the compound image.")]
        public int ImageColumns
        {
            get { return _columns; }
            set
            {
                if (value < 1)
                    Util.ConstraintGE("ImageColumns", value, 1);
                if (value > 1000)
                    Util.ConstraintLE("ImageColumns", value, 1000);

                if (_columns != value)
                {
                    _columns = value;

                    if (_image != null)
                    {
                        ClearCellImages();
                        _tc.InvalidateTiles();
                    }
                }
            }
        }
        #endregion Public Functions

        #region Internal Functions

        internal Image GetCellImage(int column, int row)
        {
            Image image = _image;
            int imageCount = _rows;
            int imageColumns = _columns;

            // A 1x1 grid or a missing image returns the source itself, uncropped and uncached.
            if (imageCount == 1 && imageColumns == 1 || image == null)
                return image;

            // Handle possible invalid values gracefully
            if (column < 0)
                column = 0;
            // column is clamped to 0.._rows-1 and row to 0.._columns-1; with _rows=2, a column of
            // 5 becomes 1.
            if (column >= imageCount)
                column = imageCount - 1;
            if (row < 0)
                row = 0;
            if (row >= imageColumns)
                row = imageColumns - 1;

            // With _rows=2 and _columns=3, column=1 and row=2 give index 2*2+1=5, the last slot of
            // a 6-entry array.
            int imageIndex = imageCount * row + column;

            Image newImage = null;

            if (_images != null)
                newImage = _images[imageIndex];
            else
            {
                // A source smaller in pixels than the grid in either dimension is returned whole
                // and no cache is allocated, so this check runs again on each call.
                if (image.Height < imageCount || image.Width < imageColumns)
                    return image;

                _images = new Image[imageCount * imageColumns];
            }

            if (newImage == null)
            {
                // The crop is stored so later calls for the same cell reuse it; this class owns it
                // and disposes it in ClearCellImages.
                newImage = Util.CropImage(image, row, imageColumns, column, imageCount);
                _images[imageIndex] = newImage;
            }

            return newImage;
        }

        internal void ClearCellImages()
        {
            if (_images != null)
            {
                Image[] images = _images;
                // The field is cleared before any crop is disposed, so the disposed array is no
                // longer reachable through _images.
                _images = null;
                for (int i = 0; i < images.Length; i++)
                {
                    if (images[i] != null)
                    {
                        images[i].Dispose();
                        images[i] = null;
                    }
                }
            }
        }
        #endregion Internal Functions
    }
}
