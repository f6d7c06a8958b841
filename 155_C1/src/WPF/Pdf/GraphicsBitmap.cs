/*
 * Bundles a System.Drawing Graphics and a Bitmap into one value type, so both can be passed or
 * returned together.
 */
using System.Diagnostics.CodeAnalysis;
using System.Drawing;

namespace C1.WPF.Pdf
{
    internal struct GraphicsBitmap
    {
        private Graphics _g;
        private Bitmap _bmp;

        /// <summary>
        /// Stores both references as given, without null checks.
        /// </summary>
        public GraphicsBitmap(Graphics g, Bitmap bmp)
        {
            _g = g;
            _bmp = bmp;
        }

        public Graphics Graphics
        {
            get { return _g; }
        }

        public Bitmap Bitmap
        {
            get { return _bmp; }
        }
    }
}
