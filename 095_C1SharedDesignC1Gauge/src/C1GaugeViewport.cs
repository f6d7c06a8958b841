/*
 * Describes how an element's drawing area is cut out of its parent's area. Translate and scale
 * move and stretch the parent span, margins shrink it, and X/Y with Width/Height place a
 * sub-rectangle anchored to either the start or the end. An optional aspect ratio then trims one
 * dimension. The settings are saved as XML attributes, and every accepted change asks the owner to
 * redraw. UpdatePaintInfo applies the settings to a source paint info, writes the resulting offset
 * and size into the destination, and stores a rounded pixel rectangle in Bounds.
 */
using System;
using System.Xml;
using System.Drawing;
using System.ComponentModel;

namespace C1.Shared.Design.C1Gauge
{
    internal class C1GaugeViewport
    {
        /// <summary>
        /// The owner must not be null, because every setter calls it without a check.
        /// </summary>
        internal C1GaugeViewport(IGaugeElementOwner owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// Values go through the setters, so out-of-range ones are dropped and each changed
        /// property triggers its own redraw.
        /// </summary>
        internal void Load(XmlNode node)
        {
            MarginX = XmlUtil.Read(node, "marginX", 0);
            MarginY = XmlUtil.Read(node, "marginY", 0);
            X = XmlUtil.Read(node, "x", 0);
            Y = XmlUtil.Read(node, "y", 0);
            Width = XmlUtil.Read(node, "width", 0);
            Height = XmlUtil.Read(node, "height", 0);

            TranslateX = XmlUtil.Read(node, "translateX", 0.0);
            TranslateY = XmlUtil.Read(node, "translateY", 0.0);
            ScaleX = XmlUtil.Read(node, "scaleX", 1.0);
            ScaleY = XmlUtil.Read(node, "scaleY", 1.0);

            AspectRatio = XmlUtil.Read(node, "aspectRatio", double.NaN);
            AspectPinX = XmlUtil.Read(node, "aspectPinX", double.NaN);
            AspectPinY = XmlUtil.Read(node, "aspectPinY", double.NaN);
        }

        internal void Save(XmlWriter writer, string elementName)
        {
            writer.WriteStartElement(elementName);

            XmlUtil.Write(writer, "marginX", MarginX, 0);
            XmlUtil.Write(writer, "marginY", MarginY, 0);
            XmlUtil.Write(writer, "x", X, 0);
            XmlUtil.Write(writer, "y", Y, 0);
            XmlUtil.Write(writer, "width", Width, 0);
            XmlUtil.Write(writer, "height", Height, 0);

            XmlUtil.Write(writer, "translateX", TranslateX, 0.0);
            XmlUtil.Write(writer, "translateY", TranslateY, 0.0);
            XmlUtil.Write(writer, "scaleX", ScaleX, 1.0);
            XmlUtil.Write(writer, "scaleY", ScaleY, 1.0);

            XmlUtil.Write(writer, "aspectRatio", AspectRatio, double.NaN);
            XmlUtil.Write(writer, "aspectPinX", AspectPinX, double.NaN);
            XmlUtil.Write(writer, "aspectPinY", AspectPinY, double.NaN);

            writer.WriteEndElement();
        }

        /// <summary>
        /// Copies fields directly, including the last computed Bounds, without range checks or
        /// redraw; the owner is not copied.
        /// </summary>
        internal void CopySettingsFrom(C1GaugeViewport vp)
        {
            _bounds = vp._bounds;
            _marginX = vp._marginX;
            _marginY = vp._marginY;
            _x = vp._x;
            _y = vp._y;
            _width = vp._width;
            _height = vp._height;
            _translateX = vp._translateX;
            _translateY = vp._translateY;
            _scaleX = vp._scaleX;
            _scaleY = vp._scaleY;
            _aspectRatio = vp._aspectRatio;
            _aspectPinX = vp._aspectPinX;
            _aspectPinY = vp._aspectPinY;
        }

        private IGaugeElementOwner _owner;
        /// <summary>
        /// Written only by UpdatePaintInfo, so Bounds returns the rectangle from the last call.
        /// </summary>
        private Rectangle _bounds = Rectangle.Empty;
        private double _translateX;
        private double _translateY;
        private double _scaleX = 1.0;
        private double _scaleY = 1.0;
        private int _marginX;
        private int _marginY;
        private int _x;
        private int _y;
        private int _width;
        private int _height;
        private double _aspectRatio = double.NaN;
        private double _aspectPinX = double.NaN;
        private double _aspectPinY = double.NaN;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Rectangle Bounds
        {
            get
            {
                return _bounds;
            }
        }

        [NotifyParentProperty(true)]
        [DefaultValue(0)]
        public int MarginX
        {
            get
            {
                return _marginX;
            }
            set
            {
                if (_marginX != value)
                {
                    _marginX = value;
                    _owner.Redraw(true);
                }
            }
        }

        [NotifyParentProperty(true)]
        [DefaultValue(0)]
        public int MarginY
        {
            get
            {
                return _marginY;
            }
            set
            {
                if (_marginY != value)
                {
                    _marginY = value;
                    _owner.Redraw(true);
                }
            }
        }

        [NotifyParentProperty(true)]
        [DefaultValue(0)]
        public int X
        {
            get
            {
                return _x;
            }
            set
            {
                if (_x != value)
                {
                    _x = value;
                    _owner.Redraw(true);
                }
            }
        }
        [NotifyParentProperty(true)]
        [DefaultValue(0)]
        public int Y
        {
            get
            {
                return _y;
            }
            set
            {
                if (_y != value)
                {
                    _y = value;
                    _owner.Redraw(true);
                }
            }
        }
        [NotifyParentProperty(true)]
        [DefaultValue(0)]
        public int Width
        {
            get
            {
                return _width;
            }
            set
            {
                if (_width != value)
                {
                    _width = value;
                    _owner.Redraw(true);
                }
            }
        }
        [NotifyParentProperty(true)]
        [DefaultValue(0)]
        public int Height
        {
            get
            {
                return _height;
            }
            set
            {
                if (_height != value)
                {
                    _height = value;
                    _owner.Redraw(true);
                }
            }
        }

        [NotifyParentProperty(true)]
        [DefaultValue(0.0)]
        public double TranslateX
        {
            get
            {
                return _translateX;
            }
            set
            {
                if (_translateX != value)
                {
                    // Translation is limited to the open range -1e5..1e5, in units of the source
                    // size; values at or beyond either end are ignored.
                    if (value > -1e5 && value < 1e5)
                    {
                        _translateX = value;
                        _owner.Redraw(true);
                    }
                }
            }
        }
        [NotifyParentProperty(true)]
        [DefaultValue(0.0)]
        public double TranslateY
        {
            get
            {
                return _translateY;
            }
            set
            {
                if (_translateY != value)
                {
                    if (value > -1e5 && value < 1e5)
                    {
                        _translateY = value;
                        _owner.Redraw(true);
                    }
                }
            }
        }
        [NotifyParentProperty(true)]
        [DefaultValue(1.0)]
        public double ScaleX
        {
            get
            {
                return _scaleX;
            }
            set
            {
                if (_scaleX != value)
                {
                    // Zero is allowed and collapses the span to nothing; negative scales are
                    // ignored.
                    if (value >= 0.0)
                    {
                        _scaleX = value;
                        _owner.Redraw(true);
                    }
                }
            }
        }
        [NotifyParentProperty(true)]
        [DefaultValue(1.0)]
        public double ScaleY
        {
            get
            {
                return _scaleY;
            }
            set
            {
                if (_scaleY != value)
                {
                    if (value >= 0.0)
                    {
                        _scaleY = value;
                        _owner.Redraw(true);
                    }
                }
            }
        }
        [NotifyParentProperty(true)]
        [DefaultValue(double.NaN)]
        public double AspectRatio
        {
            get
            {
                return _aspectRatio;
            }
            set
            {
                if (!_aspectRatio.Equals(value))
                {
                    // Must be positive, or NaN to turn aspect correction off; zero and negative
                    // values are ignored.
                    if (value > 0.0 || double.IsNaN(value))
                    {
                        _aspectRatio = value;
                        _owner.Redraw(true);
                    }
                }
            }
        }
        [NotifyParentProperty(true)]
        [DefaultValue(double.NaN)]
        public double AspectPinX
        {
            get
            {
                return _aspectPinX;
            }
            set
            {
                // Any value is stored. NaN means the pin passed to UpdatePaintInfo is used
                // instead.
                if (!_aspectPinX.Equals(value))
                {
                    _aspectPinX = value;
                    _owner.Redraw(true);
                }
            }
        }
        [NotifyParentProperty(true)]
        [DefaultValue(double.NaN)]
        public double AspectPinY
        {
            get
            {
                return _aspectPinY;
            }
            set
            {
                if (!_aspectPinY.Equals(value))
                {
                    _aspectPinY = value;
                    _owner.Redraw(true);
                }
            }
        }

        /// <summary>
        /// pinX and pinY decide where a trimmed dimension leaves its spare space: 0 keeps the start
        /// edge, 0.5 centres, and 1 keeps the end edge. AspectPinX and AspectPinY override them
        /// when set.
        /// </summary>
        internal void UpdatePaintInfo(BasePaintInfo sourceInfo, BasePaintInfo destInfo, double pinX, double pinY)
        {
            double offs, len;

            // horizontal position and offset
            double fullOffs = sourceInfo.Width;
            // Here len is an end coordinate, not a length. For example, a source width of 200 at
            // offset 10, with TranslateX 0 and ScaleX 1, gives offs 10 and len 210; a TranslateX
            // of 0.1 would shift both by 20.
            offs = fullOffs * TranslateX + sourceInfo.OffsetX;
            len = fullOffs * ScaleX + offs;
            destInfo.OffsetX = offs;
            // A zero width at the translated start is the result kept when the computed span turns
            // out empty.
            destInfo.Width = 0;

            // horizontal margins
            double offs2 = offs + MarginX;
            double len2 = len - MarginX;
            // Margins larger than half the span would cross, so both edges collapse to the
            // midpoint instead. For example, 10..30 with a margin of 15 becomes 25..15 and then
            // 20..20.
            if (offs2 > len2)
            {
                offs2 = (offs2 + len2) * 0.5;
                len2 = offs2;
            }
            // A non-negative X is measured from the start edge. Width 0 stretches to the end edge,
            // a positive Width fixes the size, and a negative Width extends backwards from the
            // position. Within margins of 15..205 and X of 20: Width 0 gives 35..205, Width 30
            // gives 35..65, and Width -30 gives 5..35.
            if (X >= 0)
            {
                offs = offs2 + X;
                if (Width == 0)
                {
                    len = len2;
                }
                else if (Width > 0)
                {
                    len = offs + Width;
                }
                else
                {
                    len = offs;
                    offs += Width;
                }
            }
            else
            {
                // A negative X is measured back from the end edge. With 15..205 and X of -20 the
                // end is 185: Width 0 starts at the margin and gives 15..185, Width 50 gives
                // 135..185, and Width -50 gives 185..235.
                len = len2 + X;
                if (Width == 0)
                {
                    offs = offs2;
                }
                else if (Width > 0)
                {
                    offs = len - Width;
                }
                else
                {
                    offs = len;
                    len -= Width;
                }
            }
            // An empty or inverted span keeps the zero width set above.
            if (offs < len)
            {
                destInfo.OffsetX = offs;
                destInfo.Width = len - offs;
            }

            // vertical position and offset
            fullOffs = sourceInfo.Height;
            // The vertical pass repeats the horizontal one, using TranslateY, ScaleY, MarginY, Y
            // and Height.
            offs = fullOffs * TranslateY + sourceInfo.OffsetY;
            len = fullOffs * ScaleY + offs;
            destInfo.OffsetY = offs;
            destInfo.Height = 0;

            // vertical margins
            offs2 = offs + MarginY;
            len2 = len - MarginY;
            if (offs2 > len2)
            {
                offs2 = (offs2 + len2) * 0.5;
                len2 = offs2;
            }
            if (Y >= 0)
            {
                offs = offs2 + Y;
                if (Height == 0)
                {
                    len = len2;
                }
                else if (Height > 0)
                {
                    len = offs + Height;
                }
                else
                {
                    len = offs;
                    offs += Height;
                }
            }
            else
            {
                len = len2 + Y;
                if (Height == 0)
                {
                    offs = offs2;
                }
                else if (Height > 0)
                {
                    offs = len - Height;
                }
                else
                {
                    offs = len;
                    len -= Height;
                }
            }
            if (offs < len)
            {
                destInfo.OffsetY = offs;
                destInfo.Height = len - offs;
            }

            // Aspect correction only shrinks. If the box is too tall for the ratio, its height
            // drops to w / ratio; otherwise its width drops to h * ratio. For example, 100 x 80
            // with ratio 2 gives 1.25 < 2, so the height becomes 50 and, with a pin of 0.5,
            // OffsetY moves down by 15.
            double aspectRatio = AspectRatio;
            if (!double.IsNaN(aspectRatio))
            {
                double w = destInfo.Width;
                double h = destInfo.Height;
                // Skipped for near-zero sizes, which also avoids dividing by a zero height.
                if (w > 1e-11 && h > 1e-11)
                {
                    if (w / h < aspectRatio) // decrease height
                    {
                        double dh = w / aspectRatio;
                        if (!double.IsNaN(AspectPinY))
                            pinY = AspectPinY;
                        destInfo.OffsetY += (h - dh) * pinY;
                        destInfo.Height = dh;
                    }
                    else // decrease width
                    {
                        double dw = h * aspectRatio;
                        if (!double.IsNaN(AspectPinX))
                            pinX = AspectPinX;
                        destInfo.OffsetX += (w - dw) * pinX;
                        destInfo.Width = dw;
                    }
                }
            }

            // Math.Round uses banker's rounding by default, so 2.5 becomes 2 and 3.5 becomes 4.
            _bounds.X = (int)Math.Round(destInfo.OffsetX);
            _bounds.Y = (int)Math.Round(destInfo.OffsetY);
            _bounds.Width = (int)Math.Round(destInfo.Width);
            _bounds.Height = (int)Math.Round(destInfo.Height);
            // A non-empty rectangle is inset by one pixel at its left and top while its right and
            // bottom edges stay put; for example, 35,20,170,50 becomes 36,21,169,49.
            if (_bounds.Width > 0)
            {
                _bounds.X++;
                _bounds.Width--;
            }
            if (_bounds.Height > 0)
            {
                _bounds.Y++;
                _bounds.Height--;
            }
        }
    }
}
