using System.ComponentModel;
using Windows.Foundation;
using Windows.UI;
using C1.Xaml.Document.Serialization;
using C1.Xaml.Document.Util;

namespace C1.Xaml.Document
{
    /// <summary>
    /// It is an abstract class that serves as the base class for brushes used in <see cref="BeldaTorBase"/>.
    /// </summary>
    public abstract class C1Brush : VisualPrimitive, IC1Background
    {
        #region Protected

        /// <summary>
        /// Initializes a new instance of the brush.
        /// </summary>
        protected C1Brush() { }

        #endregion

        #region Internal

        internal abstract bool IsSimple { get; }

        #endregion

        #region Public

        /// <summary>
        /// Determines if this brush affects host rectangle.
        /// </summary>
        /// <param name="bounds">Host rectangle.</param>
        public virtual bool IsVisible(Rect bounds)
        {
            // An empty host rectangle is never painted. Derived brushes can add their own
            // conditions.
            return !bounds.IsEmpty;
        }

        #endregion

        #region IC1Background

        Color IC1Background.GetColor()
        {
            // A brush reports a transparent color and no image, so consumers of IC1Background take
            // the brush path.
            return C1Colors.Transparent;
        }

        C1Brush IC1Background.GetBrush()
        {
            return this;
        }

        C1Image IC1Background.GetImage()
        {
            return null;
        }

        IImageAlign IC1Background.GetImageAlign()
        {
            return ImageAlign.Default;
        }

        #endregion
    }

    /// <summary>
    /// It is a brush that is used to display a color fill.
    /// </summary>
    public class C1SolidBrush : C1Brush
    {
        /// <summary>
        /// The same value initializes _color and is passed to the writer as the default. A new
        /// brush and an unsaved property therefore agree.
        /// </summary>
        private static Color c_DefColor = C1Colors.Transparent;
        private Color _color   = c_DefColor;

        #region ctors

        /// <summary>
        /// Initializes a new instance of <see cref="C1SolidBrush"/> with a transparent color.
        /// </summary>
        public C1SolidBrush()
        {
        }

        /// <summary>
        /// Returns an instance of <see cref="C1SolidBrush"/> with <see cref="Color"/>
        /// initialized by the specified color.
        /// </summary>
        /// <param name="color">The color for the new brush.</param>
        /// <returns>A new instance of <see cref="C1SolidBrush"/>.</returns>
        public C1SolidBrush(Color color)
        {
            _color = color;
        }
        #endregion

        #region Internal

        /// <summary>
        /// All instances share one static property table.
        /// </summary>
        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        internal override bool IsSimple
        {
            get { return true; }
        }

        /// <summary>
        /// Hash code used to improve performance.
        /// </summary>
        public override int GetHashCodeInt()
        {
            // The hash depends only on the color, which is the same value Compare checks.
            return _color.GetHashCode();
        }
        #endregion

        #region Public methods

        /// <summary>
        /// This method is obsolete. Please use the <see cref="Color"/> property instead.
        /// </summary>
        /// <param name="value">The new color value.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetColor(Color value)
        {
            // Unlike the Color setter, this raises no PropertyChanged.
            this._color = value;
        }

        /// <summary>
        /// Returns a new instance of <see cref="C1SolidBrush"/> with default property values.
        /// </summary>
        /// <returns>A new instance of <see cref="C1SolidBrush"/> with default property values.</returns>
        public override VisualPrimitive CreateSame() { return new C1SolidBrush(); }

        /// <summary>
        /// Copies all property values from the source object to this instance.
        /// </summary>
        /// <param name="source">The source object to copy all property values from.</param>
        public override void AssignFrom(VisualPrimitive source)
        {
            // A source that is not a C1SolidBrush leaves the color unchanged. Nothing is reported
            // either way.
            var br = source as C1SolidBrush;
            if (br != null)
            {
                this._color =  br._color;
            }
        }

        /// <summary>
        /// Compares this instance to the specified <see cref="C1SolidBrush"/> instance and determines wherher the color is the same.
        /// </summary>
        /// <param name="v">The solid brush instance to compare to.</param>
        /// <returns>true when the colors are the same; otherwise, false.</returns>
        public override bool Compare(VisualPrimitive v)
        {
            C1SolidBrush brush = v as C1SolidBrush;
            // Null or a non-solid brush gives false. The colors are compared with
            // C1Colors.AreColorsEqual.
            return brush != null && C1Colors.AreColorsEqual(_color, brush._color);
        }
        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets the color of the brush.
        /// </summary>
        public Color Color
        {
            get { return _color; }
            set 
            {
                // Assigning an equal color raises no notification.
                if (_color == value)
                    return;

                _color = value;
                OnPropertyChanged("Color");
            }
        }
        #endregion

        #region PropTable

        private static readonly PropsTable s_PropsTable = new PropsTable();

        internal class PropsTable : VisualPrimitive.PropsTable<C1SolidBrush>
        {
            /// <summary>Name of the color property.</summary>
            protected const string c_Color = "Color";
            public PropsTable()
            {
                // On read the field is set directly, bypassing the setter, so no PropertyChanged
                // is raised during loading.
                this.RegisterProp(PropsTable.c_Color, (w, o) => w.WriteColor(PropsTable.c_Color, o._color, c_DefColor), 
                                                      (r, o) => { o._color = r.ReadColor(); });
            }
        }
        #endregion
    }

}
