using System;
using C1.Xamarin.Forms.Core;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Chart.Interaction
{
    /// <summary>
    /// The PositionChanged event handler's event arg when 'DragLines' is 'true'.
    /// </summary>
    public class PositionChangedArgs : EventArgs
    {
        /// <summary>
        /// Point is a struct, so the position is captured by value and later changes to the marker
        /// do not alter these args.
        /// </summary>
        private Point _pt;

        /// <summary>
        /// Initializes a new instance of the <see cref="PositionChangedArgs"/> class.
        /// </summary>
        /// <param name="pt">Position of line marker.</param>
        public PositionChangedArgs(Point pt)
        {
            _pt = pt;
        }

        /// <summary>
        /// Gets Position for this line marker.
        /// </summary>
        public Point Position
        {
            get
            {
                // Holds whatever point was passed to InvokePositionChangedEvent.
                return _pt;
            }
        }
    }

    /// <summary>
    /// Represents A dynamic annotation overlayer that can display a vertical and/or horizontal lines, and allow the user interactively change its position in data coordinates.
    /// </summary>
    public class C1LineMarker : View, IDependencyObject, IChartLayer
    {
        /// <summary>
        /// Identifies the X dependency property.
        /// </summary>
        public static readonly BindableProperty XProperty = BindablePropertyEx.Register<C1LineMarker, double>(nameof(X), 0.0);

        /// <summary>
        /// Identifies the Y dependency property.
        /// </summary>
        public static readonly BindableProperty YProperty = BindablePropertyEx.Register<C1LineMarker, double>(nameof(Y), 0.0);

        /// <summary>
        /// Getsor sets the position in data coordinates for the x value of the lines.
        /// </summary>
        public double X
        {
            get
            {
                // Data coordinates, not device units; the default is 0.0.
                return (double)GetValue(XProperty);
            }
            set
            {
                SetValue(XProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the position in data coordinates for the y value of the lines.
        /// </summary>
        public double Y
        {
            get
            {
                return (double)GetValue(YProperty);
            }
            set
            {
                SetValue(YProperty, value);
            }
        }

        /// <summary>
        /// Identifies the Alignment dependency property.
        /// </summary>
        public static readonly BindableProperty AlignmentProperty = BindablePropertyEx.Register<C1LineMarker, LineMarkerAlignment>(nameof(Alignment), LineMarkerAlignment.Auto);

        /// <summary>
        /// Getsor sets the alignment of the content view in relation to lines or the plot area.
        /// </summary>
        public LineMarkerAlignment Alignment
        {
            get
            {
                // Defaults to LineMarkerAlignment.Auto.
                return (LineMarkerAlignment)GetValue(AlignmentProperty);
            }
            set
            {
                SetValue(AlignmentProperty, value);
            }
        }

        /// <summary>
        /// Identifies the Content dependency property.
        /// </summary>
        public static readonly BindableProperty ContentProperty = BindablePropertyEx.Register<C1LineMarker, object>(nameof(Content));

        /// <summary>
        /// Gets or sets the content to display near the lines.
        /// </summary>
        public object Content
        {
            get
            {
                // Typed as object, so any value can be assigned; there is no default.
                return GetValue(ContentProperty);
            }
            set
            {
                SetValue(ContentProperty, value);
            }
        }

        /// <summary>
        /// Identifies the DragContent dependency property.
        /// </summary>
        public static readonly BindableProperty DragContentProperty = BindablePropertyEx.Register<C1LineMarker, bool>(nameof(DragContent), false);

        /// <summary>
        /// Gets or sets a value indicating whether the user can set the content view to a new location by dragging it on the chart.
        /// </summary>
        public bool DragContent
        {
            get
            {
                // Defaults to false, so content dragging is off unless enabled.
                return (bool)GetValue(DragContentProperty);
            }
            set
            {
                SetValue(DragContentProperty, value);
            }
        }

        /// <summary>
        /// Identifies the DragLines dependency property.
        /// </summary>
        public static readonly BindableProperty DragLinesProperty = BindablePropertyEx.Register<C1LineMarker, bool>(nameof(DragLines), false);

        /// <summary>
        /// Gets or sets a value indicating whether the user can set either set of lines to a new location by dragging them on the chart.
        /// </summary>
        public bool DragLines
        {
            get
            {
                // Defaults to false, so line dragging is off unless enabled.
                return (bool)GetValue(DragLinesProperty);
            }
            set
            {
                SetValue(DragLinesProperty, value);
            }
        }

        /// <summary>
        /// Identifies the DragThreshold dependency property.
        /// </summary>
        public static readonly BindableProperty DragThresholdProperty = BindablePropertyEx.Register<C1LineMarker, double>(nameof(DragThreshold), 15.0);

        /// <summary>
        /// Gets or sets the distance in device units that defines how close to a line marker line the user must be to select it.
        /// </summary>
        public double DragThreshold
        {
            get
            {
                // Measured in device units with a default of 15. Unlike X and Y, it is not in data
                // coordinates.
                return (double)GetValue(DragThresholdProperty);
            }
            set
            {
                SetValue(DragThresholdProperty, value);
            }
        }

        /// <summary>
        /// Identifies the Interaction dependency property.
        /// </summary>
        public static readonly BindableProperty InteractionProperty = BindablePropertyEx.Register<C1LineMarker, LineMarkerInteraction>(nameof(Interaction), LineMarkerInteraction.Move);

        /// <summary>
        /// Gets or sets the interaction mode that enables or disables selecting and dragging the content of a line marker.
        /// </summary>
        public LineMarkerInteraction Interaction
        {
            get
            {
                // Defaults to LineMarkerInteraction.Move.
                return (LineMarkerInteraction)GetValue(InteractionProperty);
            }
            set
            {
                SetValue(InteractionProperty, value);
            }
        }

        /// <summary>
        /// Identifies the Lines dependency property.
        /// </summary>
        public static readonly BindableProperty LinesProperty = BindablePropertyEx.Register<C1LineMarker, LineMarkerLines>(nameof(Lines), LineMarkerLines.Vertical);

        /// <summary>
        /// Gets or sets a value indicating which lines (if any) are displayed.
        /// </summary>
        public LineMarkerLines Lines
        {
            get
            {
                // Defaults to LineMarkerLines.Vertical.
                return (LineMarkerLines)GetValue(LinesProperty);
            }
            set
            {
                SetValue(LinesProperty, value);
            }
        }

        /// <summary>
        /// Identifies the HorizontalPosition dependency property.
        /// </summary>
        public static readonly BindableProperty HorizontalPositionProperty = BindablePropertyEx.Register<C1LineMarker, double>(nameof(HorizontalPosition), double.NaN);

        /// <summary>
        /// Gets or sets the horizontal position of the line marker within its parent chart.
        /// </summary>
        public double HorizontalPosition
        {
            get
            {
                // Defaults to NaN. Test it with double.IsNaN, because NaN never compares equal to
                // itself.
                return (double)GetValue(HorizontalPositionProperty);
            }
            set
            {
                SetValue(HorizontalPositionProperty, value);
            }
        }

        /// <summary>
        /// Identifies the VerticalPosition dependency property.
        /// </summary>
        public static readonly BindableProperty VerticalPositionProperty = BindablePropertyEx.Register<C1LineMarker, double>(nameof(VerticalPosition), double.NaN);

        /// <summary>
        /// Gets or sets the vertical position of the line marker within its parent chart.
        /// </summary>
        public double VerticalPosition
        {
            get
            {
                // Defaults to NaN, like HorizontalPosition.
                return (double)GetValue(VerticalPositionProperty);
            }
            set
            {
                SetValue(VerticalPositionProperty, value);
            }
        }

        /// <summary>
        /// Identifies the VerticalLineStyle dependency property.
        /// </summary>
        public static readonly BindableProperty VerticalLineStyleProperty = BindablePropertyEx.Register<C1LineMarker, ChartStyle>(nameof(VerticalLineStyle), null);

        /// <summary>
        /// Gets or sets a Style object that defines formatting for the lines displayed when the Lines property value is Vertical.
        /// </summary>
        public ChartStyle VerticalLineStyle
        {
            get
            {
                // The registered default is null, but the constructor always assigns a fresh
                // style, so each marker starts with its own instance.
                return (ChartStyle)GetValue(VerticalLineStyleProperty);
            }
            set
            {
                SetValue(VerticalLineStyleProperty, value);
            }
        }

        /// <summary>
        /// Identifies the HorizontalLineStyle dependency property.
        /// </summary>
        public static readonly BindableProperty HorizontalLineStyleProperty = BindablePropertyEx.Register<C1LineMarker, ChartStyle>(nameof(HorizontalLineStyle), null);

        /// <summary>
        /// Gets or sets a Style object that defines formatting for the lines displayed when the Lines property value is either Horizontal or Both.
        /// </summary>
        public ChartStyle HorizontalLineStyle
        {
            get
            {
                return (ChartStyle)GetValue(HorizontalLineStyleProperty);
            }
            set
            {
                SetValue(HorizontalLineStyleProperty, value);
            }
        }

        /// <summary>
        /// Set through IChartLayer.Chart when the marker is attached as a chart layer.
        /// </summary>
        internal FlexChart ParentChart
        {
            get
            {
                return _parentChart;
            }
            set
            {
                _parentChart = value;
            }
        }

        /// <summary>
        /// Assigning an IChart that is not a FlexChart stores null through the as cast, without
        /// raising an error.
        /// </summary>
        IChart IChartLayer.Chart { get => ParentChart; set => ParentChart = value as FlexChart; }

        private FlexChart _parentChart;


        /// <summary>
        /// Initializes a new instance of the <see cref="C1LineMarker"/> class.
        /// </summary>
        public C1LineMarker()
        {
                // Separate ChartStyle instances per marker and per direction, so editing one does
                // not restyle another. Both use a 1-unit stroke in the theme foreground colour.
                VerticalLineStyle = new ChartStyle()
                {
                    StrokeThickness = 1,
                    Stroke = ThemeEx.ForegroundColor
                };
                HorizontalLineStyle = new ChartStyle()
                { 
                    StrokeThickness = 1,
                    Stroke = ThemeEx.ForegroundColor
                };
        }

        internal void InvokePositionChangedEvent(Point p)
        {
            if (PositionChanged != null)
            {
                if (PositionChanged != null)
                {
                    // Raised synchronously on the caller's thread, with a new args object for each
                    // call.
                    PositionChanged(this, new PositionChangedArgs(p));
                }
            }
        }

        /// <summary>
        /// PositionChanged event.
        /// </summary>
        public event EventHandler<PositionChangedArgs> PositionChanged;

    }
}
