/*
 * Holds the settings of a chart legend (position, orientation, title and two styles) and answers
 * the chart engine's ILegend calls by handing layout, drawing and hit testing to a renderer that
 * the owning chart creates on first use. Styles are resolved through IStyleProvider by combining
 * the legend's own styles with the owning chart's base style. Owner must be set to a ChartBase
 * before any ILegend or IStyleProvider call, because both paths dereference it. Reversed is fixed
 * at false, ItemMaxWidth at 0 and TextWrapping at its default, and the last two discard assigned
 * values.
 */
using System;
using System.ComponentModel;
using Windows.UI;
using DorviRo;

namespace C1.Xaml.Document.FlexChart
{
    /// <summary>Represents the legend of the FlexChart.</summary>
    /// <remarks>This class is under development and may be changed.</remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class Legend : OwnedObject, ILegend, IStyleProvider
    {
        /// <summary>
        /// The legend starts on the left, while Orientation starts at its enum's zero value.
        /// </summary>
        private const Position c_DefPosition = Position.Left;
        private const Orientation c_DefOrientation = default(Orientation);

        private Position _position = c_DefPosition;
        private string _title;
        private Orientation _orientation;
        private ChartStyle _style = new ChartStyle();
        private ChartStyle _titleStyle = new ChartStyle();

        /// <summary>
        /// Built lazily by Renderer and then reused for the life of this legend; AssignFrom does
        /// not copy it.
        /// </summary>
        private LegendRenderer _renderer;

        internal LegendRenderer Renderer
        {
            get
            {
                // Created on first request through the owning chart, so this line throws if Owner
                // is still null.
                if (_renderer == null)
                {
                    _renderer = Owner.CreateLegendRenderer(this);
                }
                return _renderer;
            }
        }

        /// <summary>Gets the chart object this legend belongs to.</summary>
        public new ChartBase Owner
        {
            get
            {
                // A null owner stays null, and an owner of any other type makes this cast throw.
                return (ChartBase)base.Owner;
            }
            internal set
            {
                base.Owner = value;
            }
        }

        /// <summary>Gets or sets the legend position.</summary>
        public Position Position
        {
            get
            {
                return _position;
            }
            set
            {
                _position = value;
            }
        }


        /// <summary>Gets the legend items and others style.</summary>
        public ChartStyle Style
        {
            get
            {
                return _style;
            }
        }

        /// <summary>Gets the title style.</summary>
        public ChartStyle TitleStyle
        {
            get
            {
                return _titleStyle;
            }
        }

        /// <summary>Gets or sets the legend title text.</summary>
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
            }
        }

        /// <summary>Gets or sets a value indicating whether the legend items are positioned horizontal or vertical one after another.</summary> 
        public Orientation Orientation
        {
            get
            {
                return _orientation;
            }
            set
            {
                _orientation = value;
            }
        }

        /// <summary>Copies parameters from another Legend object.</summary>
        /// <param name="source">
        /// Object that is the source of values.
        /// </param>
        public override void AssignFrom(object source)
        {
            // A source that is not a Legend, including null, leaves this object unchanged.
            var src = source as Legend;
            if (src == null)
                return;
            _position = src._position;
            _orientation = src._orientation;
            _title = src._title;
            // Styles are copied into the existing ChartStyle instances instead of being replaced,
            // so references already taken from Style or TitleStyle stay valid.
            _titleStyle.AssignFrom(src._titleStyle);
            _style.AssignFrom(src._style);
        }

        /// <summary>Creates a new duplicate of the legend.</summary>
        public override object CreateSame()
        {
            return new Legend();
        }

        #region ILegend

        bool ILegend.Reversed
        {
            get { return false; }
        }

        Position ILegend.GetPosition(double w, double h)
        {
            return Renderer.GetPosition(w, h);
        }

        _Size ILegend.GetDesiredSize(IRenderEngine engine, double w, double h)
        {
            return Renderer.GetDesiredSize(engine, w, h);
        }

        void ILegend.Render(IRenderEngine engine, Position pos, _Rect rect)
        {
            Renderer.Render(engine, pos, rect);
        }

        int ILegend.HitTest(double x, double y)
        {
            // The engine's separate coordinates are packed into one point for the renderer.
            return Renderer.HitTest(new _Point(x, y));
        }

        #endregion

        #region IStyleProvider

        _Style IStyleProvider.GetStyle(String name)
        {
            // The chart's own style, requested with a null name, is combined last in both branches
            // below.
            _Style parent = ((IStyleProvider)Owner).GetStyle(null);
            // For "Title", the title style is combined with the general legend style and then with
            // the chart's style, in that order. Any other name, null included, combines the
            // general style with the chart's.
            if (name == "Title")
                return _titleStyle.ToStyle().Combine(_style.ToStyle()).Combine(parent);
            return _style.ToStyle().Combine(parent);
        }

        void IStyleProvider.SetStyle(_Style style, String name)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// This interface property reads and writes the same field as the public Position.
        /// </summary>
        Position ILegend.Position
        {
            get
            {
                return _position;
            }
            set
            {
                _position = value;
            }
        }

        string ILegend.Title
        {
            get { return _title; }
        }

        Orientation ILegend.Orientation
        {
            get { return _orientation; }
        }

        /// <summary>
        /// Always reports 0 and ignores assignments, because no width is stored.
        /// </summary>
        int ILegend.ItemMaxWidth
        {
            get
            {
                return 0;
            }
            set
            {
                
            }
        }

        TextWrapping ILegend.TextWrapping
        {
            get
            {
                return default(TextWrapping);
            }
            set
            {

            }
        }
        #endregion
    }
}
