using System.Windows;
using Xamarin.Forms;
using C1.Xamarin.Forms.Core;

namespace C1.Xamarin.Forms.Chart
{
    /// <summary>
    /// Represents the abstract base class of datalabel, and defines the customization of the items appearing in the labels.
    /// </summary>
    public abstract class DataLabelBase : BindableObject, IStyleProvider
    {
        ChartBase _chart;

        /// <summary>
        /// Changes to Content, Border, ConnectingLine and Offset all call Invalidate, not
        /// InvalidateDataLabel.
        /// </summary>
        public static readonly BindableProperty ContentProperty = BindablePropertyEx.Register<DataLabelBase, string>("Content",
                       "",
                       delegate (DataLabelBase s, string o, string n)
                       {
                           s.Invalidate();
                       });

        public static readonly BindableProperty BorderProperty = BindablePropertyEx.Register<DataLabelBase, bool>("Border",
                       false,
                         delegate (DataLabelBase s, bool o, bool n)
                         {
                             s.Invalidate();
                         });

        public static readonly BindableProperty ConnectingLineProperty = BindablePropertyEx.Register<DataLabelBase, bool>("ConnectingLine",
                       false,
                         delegate (DataLabelBase s, bool o, bool n)
                         {
                             s.Invalidate();
                         });

        public static readonly BindableProperty OffsetProperty = BindablePropertyEx.Register<DataLabelBase, int>("Offset",
                        0,
                         delegate (DataLabelBase s, int o, int n)
                         {
                             s.Invalidate();
                         });

        /// <summary>
        /// Identifies the <see cref="DataLabelBase.Style"/> dependency property.
        /// </summary>
        public static readonly BindableProperty StyleProperty = BindablePropertyEx.Register<ChartDataLabel, ChartStyle>("Style");

        /// <summary>
        /// Identifies the <see cref="DataLabelBase.BorderStyle"/> dependency property.
        /// </summary>
        public static readonly BindableProperty BorderStyleProperty = BindablePropertyEx.Register<ChartDataLabel, ChartStyle>("BorderStyle");

        /// <summary>
        /// Identifies the <see cref="DataLabelBase.ContentTemplate"/> dependency property.
        /// </summary>
        public static readonly BindableProperty ContentTemplateProperty = BindablePropertyEx.Register<ChartDataLabel, DataTemplate>("ContentTemplate");

        /// <summary>
        /// A protected constructor for DataLabelBase class.
        /// </summary>
        protected DataLabelBase()
        {
            // Each label gets its own Style and BorderStyle, so GetStyle starts from non-null
            // styles unless SetStyle later stores null.
            Style = new ChartStyle();
            BorderStyle = new ChartStyle();
        }

        #region ** public object model

        /// <summary>
        /// Gets or sets the value displayed in the label.
        /// </summary>
        public string Content
        {
            get { return (string)GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value determining whether the label has a border or not.
        /// </summary>
        public bool Border
        {
            get { return (bool)GetValue(BorderProperty); }
            set { SetValue(BorderProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value determining whether the label has a connecting line or not.
        /// </summary>
        public bool ConnectingLine
        {
            get { return (bool)GetValue(ConnectingLineProperty); }
            set { SetValue(ConnectingLineProperty, value); }
        }

        /// <summary>
        /// Gets or sets the offset of the label position from the symbol center.
        /// </summary>
        public int Offset
        {
            get { return (int)GetValue(OffsetProperty); }
            set { SetValue(OffsetProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style that is applied to the label.
        /// </summary>
        public ChartStyle Style
        {
            get { return (ChartStyle)GetValue(StyleProperty); }
            set { SetValue(StyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style that is applied to the border of the label.
        /// </summary>
        public ChartStyle BorderStyle
        {
            get { return (ChartStyle)GetValue(BorderStyleProperty); }
            set { SetValue(BorderStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the data template that is applied to the label.
        /// </summary>
        /// <remarks>
        /// Using templates requires leveraging Xamarin.Forms framework objects (see StackLayout example in 'ChartGettingStarted' project)
        /// and will likely not work with other 'User Controls'.
        /// </remarks>
        public DataTemplate ContentTemplate
        {
            get { return (DataTemplate)GetValue(ContentTemplateProperty); }
            set { SetValue(ContentTemplateProperty, value); }
        }

        #endregion ** public object model 

        #region ** inner properties
        internal ChartBase Chart
        {
            get { return _chart; }
            set { _chart = value; }
        }

        #endregion ** inner properties

        #region ** internal and protected methods

        /// <summary>
        /// Invalidates the chart.
        /// </summary>
        protected void Invalidate()
        {
            // Chart is null until the label is attached. Property changes before that only store
            // the value.
            if (Chart != null)
            {
                Chart.Invalidate();
            }
        }

        /// <summary>
        /// When the chart reports custom data labels, a layout pass is requested instead of a plain
        /// redraw. A null Chart makes this a no-op.
        /// </summary>
        protected void InvalidateDataLabel()
        {
            if (Chart != null)
            {
                if(Chart.HasCustomDataLabel())
                {
                    Chart.InvalidateLayout();
                }
                else
                {
                    Chart.Invalidate();
                }
            }
        }
        #endregion ** internal and protected methods

        #region ** internal interface
        /// <summary>
        /// internal interface to get the current style.
        /// </summary>
        /// <param name="name">name of the element we want the style for.</param>
        _Style IStyleProvider.GetStyle(string name)
        {
            _Style st;
            // The border style starts from BorderStyle, or from an empty style when BorderStyle is
            // null. Stroke thickness then falls back in order: border thickness, label Style
            // thickness, 1.0. Example: border 0 and Style 2 give 2; both 0 give 1.
            if (name == "Border")
            {
                st = new _Style();
                if (BorderStyle != null)
                {
                    st = BorderStyle.ToStyle();
                }
                if (Style != null)
                {
                    // if user has not set a border blend "column" style
                    st.Combine(Style.ToStyle());
                    // A zero border thickness takes the label Style's thickness.
                    if (st.StrokeThickness == 0)
                        st.StrokeThickness = Style.StrokeThickness;
                }
                // A thickness still at 0 becomes 1.0.
                if (st.StrokeThickness == 0)
                    st.StrokeThickness = 1.0;
                // _chart must be set and implement IStyleProvider, otherwise the cast fails.
                st = st.Combine(((IStyleProvider)_chart).GetStyle(null));
            }
            else
            {
                // This thickness of 1 applies only when Style is null. A set Style replaces this
                // object entirely.
                st = new _Style() { StrokeThickness = 1 };
                if (Style != null)
                {
                    st = Style.ToStyle();
                }
                // Same requirement: _chart must be set and implement IStyleProvider.
                st = st.Combine(((IStyleProvider)_chart).GetStyle(null));
            }
            return st;
        }

        /// <summary>
        /// Wraps the _Style in a new ChartStyle, and null stores null. GetStyle checks both Style
        /// and BorderStyle for null. Names other than "Border" set Style.
        /// </summary>
        void IStyleProvider.SetStyle(_Style style, string name)
        {
            ChartStyle cs = style != null ? new ChartStyle(style) : null;
            if (name == "Border")
            {
                BorderStyle = cs;
            }
            else
            {
                Style = cs;
            }
        }

        #endregion ** internal interface
    }
}
