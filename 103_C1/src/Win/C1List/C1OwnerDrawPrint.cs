using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using C1.FenleVelClient;

namespace C1.Win.C1List
{
    /// <summary>Provides the tools on which the OwnerDraw of Print designer is based.</summary>
    /// <remarks>Please refer to <see cref="C1PrintTrueDBGridNew"/> OwnerDraw event for more details.<p>
    /// Use the RenderDirectText method to render the text. </p>
    /// <p>Use the HeightInch property to get the height of the entire area of the OwnerDraw event.</p></remarks>
    public class C1OwnerDrawPrint
    {
        private const double DefaultHeightInch = 1.0;

        /// <summary>
        /// Shared by every instance and built once in the static constructor.
        /// </summary>
        private static readonly PageSettings _tunedPageSettings;
        private RenderObject _rootObject;

        private C1PrintDocument _doc;

        static C1OwnerDrawPrint()
        {
            _tunedPageSettings = new PageSettings();
            // PaperSize takes hundredths of an inch, so 850 by 100 is a page 8.5 inches wide and 1
            // inch tall, which matches DefaultHeightInch.
            _tunedPageSettings.PaperSize = new PaperSize("OwnerDrawArea", 850, (int)Math.Round(100.0));
            _tunedPageSettings.Margins = new Margins(0, 0, 0, 0);
        }

        internal C1OwnerDrawPrint(C1PrintDocument doc)
        {
            _doc = doc;
        }

        private PageSettings TunedPageSettings
        {
            get { return _tunedPageSettings; }
        }

        internal void SetHeightInch(double value)
        {
            // Negative heights are clamped to zero, so -0.5 is stored as 0.
            if (value >= 0)
                _height = value;
            else
                _height = 0;
        }

        private double _height = DefaultHeightInch;
        ///<summary>Gets the height (in inches) of the owner draw rectangle.</summary>
        [DisplayName("(Height)")]
        public double HeightInch
        {
            get { return _height; }
        }

        internal void StartDrawing()
        {
            // Call this before any Render method, since they all add children to this root. Each
            // call replaces the previous root and drops whatever was drawn before.
            _rootObject = new RenderArea(_doc);
            // The root's height is taken from the current value, so SetHeightInch must run before
            // StartDrawing to have any effect.
            _rootObject.Height = new Unit(_height, UnitTypeEnum.Inch);
        }

        internal void EndDrawing()
        {

        }

        internal RenderObject GetRootObject()
        {
            return _rootObject;
        }

        ///<summary>Renders the text.</summary>
        /// <param name="x">Indicates the horizontal position where to place the rendered text.</param>
        /// <param name="y">Indicates the vertical position where to place the rendered text.</param>
        /// <param name="text">Indicates the text to render.</param>
        /// <param name="width">Indicates the width of the area where the rendered text must be placed. Negative width values allocate no space.</param>
        /// <param name="font">Indicates the Font to use to render the text.</param>
        /// <param name="textColor">Indicates the color of the text.</param>
        /// <param name="horzAlign">Indicates the alignment of the text within the rendered area.</param>
        public void RenderDirectText(object x, object y, string text, object width, System.Drawing.Font font,
                                     System.Drawing.Color textColor, AlignHorzEnum horzAlign)
        {
            RenderText rt = new RenderText(_doc);
            // Left is the default, so Near and any value not listed below render left-aligned.
            rt.Style.TextAlignHorz = C1.FenleVelClient.AlignHorzEnum.Left;
            switch (horzAlign)
            {
                case Win.C1List.AlignHorzEnum.Far:
                    rt.Style.TextAlignHorz = C1.FenleVelClient.AlignHorzEnum.Right;
                    break;
                case Win.C1List.AlignHorzEnum.Center:
                    rt.Style.TextAlignHorz = C1.FenleVelClient.AlignHorzEnum.Center;
                    break;
                case Win.C1List.AlignHorzEnum.Justify:
                    rt.Style.TextAlignHorz = C1.FenleVelClient.AlignHorzEnum.Justify;
                    break;
            }

            // Tag replacement is skipped for empty text. A null text throws here when Length is
            // read.
            if (text.Length > 0)
            {
                text = C1PrintTrueDBGridNew.ReplaceGridTags(_doc, text);
            }

            rt.Text = text;
            rt.Style.Font = font;
            rt.Style.TextColor = textColor;
            // Position and size arguments are converted with ToString and parsed as Unit strings,
            // so each must print as a value Unit accepts.
            rt.Width = new Unit(width.ToString());
            rt.X = new Unit(x.ToString());
            rt.Y = new Unit(y.ToString());
            _rootObject.Children.Add(rt);
        }

        ///<summary>Renders the image.</summary>
        /// <param name="x">Indicates the horizontal position where to place the rendered image.</param>
        /// <param name="y">Indicates the vertical position where to place the rendered image.</param>
        /// <param name="image">Indicates the image to render.</param>
        /// <param name="width">Indicates the width of the area where the rendered image must be placed. Negative widths allocate no space.</param>
        /// <param name="height">Indicates the height of the area where the rendered image must be placed. Negative heights allocate no space.</param>
        /// <param name="imageAlign">Indicates the alignment of the image within the rendered area.</param>
        public void RenderDirectImage(object x, object y, Image image, object width, object height, BackgroundPictureDrawModeEnum imageAlign)
        {
            RenderImage ri = new RenderImage(_doc);

            // Any other draw mode keeps the default image alignment.
            switch (imageAlign)
            {
                case BackgroundPictureDrawModeEnum.Center:
                    ri.Style.ImageAlign.AlignHorz = C1.FenleVelClient.ImageAlignHorzEnum.Center;
                    ri.Style.ImageAlign.AlignVert = C1.FenleVelClient.ImageAlignVertEnum.Center;
                    break;
                case BackgroundPictureDrawModeEnum.Stretch:
                    ri.Style.ImageAlign.StretchHorz = true;
                    ri.Style.ImageAlign.StretchVert = true;
                    break;
                case BackgroundPictureDrawModeEnum.Tile:
                    ri.Style.ImageAlign.TileHorz = true;
                    ri.Style.ImageAlign.TileVert = true;
                    break;
            }
            ri.Image = image;
            ri.Width = new Unit(width.ToString());
            ri.Height = new Unit(height.ToString());
            ri.X = new Unit(x.ToString());
            ri.Y = new Unit(y.ToString());

            _rootObject.Children.Add(ri);
        }

        ///<summary>Renders a line at the specified coordinates.</summary>
        /// <param name="fromX">Indicates the initial horizontal coordinate for the line's start point.</param>
        /// <param name="fromY">Indicates the initial vertical coordinate for the line's start point.</param>
        /// <param name="toX">Indicates the final horizontal coordinate for the ending point of the line.</param>
        /// <param name="toY">Indicates the final vertical coordinate for the ending of the line.</param>
        /// <param name="color">Indicates the color used to draw the line.</param>
        /// <param name="width">Indicates the width of the rendered line.</param>
        public void RenderDirectLine(object fromX, object fromY, object toX, object toY, Color color, double width)
        {
        }
    }
}
