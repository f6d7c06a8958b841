/*
 * Holds the vector-specific settings of an icon (view box, stroke thickness and color, and
 * smoothing) and raises a property change only when a value actually changes, which lets
 * VectorIconElement.OnIconChanged copy them. Two static switches apply to the whole process.
 * VectorIconElement sets IsDirect2DRendererAvailable when Direct2D setup or drawing succeeds or
 * fails. UseDirect2DRenderer lets callers turn Direct2D drawing off for every element at once.
 */
using System.ComponentModel;
using System.Drawing;

namespace C1.Framework
{
    public abstract class C1VectorIcon : C1Icon
    {
        /// <summary>
        /// Process-wide flag. It is cleared by any VectorIconElement whose Direct2D setup, geometry
        /// build or render throws, and every element then draws through GDI+.
        /// </summary>
        public static bool IsDirect2DRendererAvailable { get; internal set; }

        private float strokeThickness = 0f;

        private bool allowSmoothing = true;

        private Color stroke = Color.Empty;

        /// <summary>
        /// Empty means there is no fixed view box, so the rendering element takes its bounds from
        /// the path or geometry itself.
        /// </summary>
        private Rectangle viewBox = Rectangle.Empty;

        protected C1VectorIcon()
        {
        }

        protected C1VectorIcon(string key) : base(key)
        {
        }

        protected C1VectorIcon(string key, Size size, Color color) : base(key, size, color)
        {
        }

        protected C1VectorIcon(string key, Size size, Color color, Color backColor) : base(key, size, color, backColor)
        {
        }

        [DefaultValue(typeof(Rectangle), "0,0,0,0")]
        public Rectangle ViewBox
        {
            get { return this.viewBox; }
            set
            {
                if (this.viewBox != value)
                {
                    this.viewBox = value;
                    OnPropertyChanged("ViewBox");
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override bool IsFreeScale
        {
            get
            {
                return true;
            }
        }

        [DefaultValue(0f)]
        public float StrokeThickness
        {
            get { return this.strokeThickness; }
            set
            {
                if (this.strokeThickness != value)
                {
                    this.strokeThickness = value;
                    OnPropertyChanged("StrokeThickness");
                }
            }
        }

        [DefaultValue(typeof(Color), "Transparent")]
        public Color Stroke
        {
            get { return this.stroke; }
            set
            {
                if (this.stroke != value)
                {
                    this.stroke = value;
                    OnPropertyChanged("Stroke");
                }
            }
        }

        [DefaultValue(true)]
        public bool AllowSmoothing
        {
            get { return this.allowSmoothing; }
            set
            {
                if (this.allowSmoothing != value)
                {
                    this.allowSmoothing = value;
                    OnPropertyChanged("AllowSmoothing");
                }
            }
        }

        /// <summary>
        /// Defaults to true. GetImage checks it on every render, so setting it false sends later
        /// renders to GDI+ without changing the availability flag.
        /// </summary>
        public static bool UseDirect2DRenderer
        {
            get; set;
        } = true;
    }
}
