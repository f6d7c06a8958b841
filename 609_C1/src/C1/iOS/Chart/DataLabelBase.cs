using System.Linq.Expressions;
using UIKit;
using CoreGraphics;

using C1.iOS.Core;

namespace C1.iOS.Chart
{
    /// <summary>
    /// Represents datalabel in the chart.
    /// </summary>
    public abstract class DataLabelBase : IDependencyObject, IStyleProvider
    {
        /// <summary>
        /// Assigned by the owner; while it is null, Invalidate does nothing and GetStyle fails when
        /// it casts it to IStyleProvider.
        /// </summary>
        private ChartBase _chart;

        #region Constructors

        protected void SetValue(DependencyProperty dp, object value)
        {
            dp.SetValue(this, value, true);
        }
        protected object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataLabelBase"/> class.
        /// </summary>
        protected DataLabelBase()
        {
            // Default Styles
            Style = new ChartStyle();
            BorderStyle = new ChartStyle();
        }

        #endregion

        #region Dependency Properties

        /// <summary>
        /// Identifies the <see cref="Content"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ContentProperty =
          DependencyPropertyEx.Register<DataLabelBase, string>(
          p => p.Content, "", null, (s, o, n) => s.Invalidate()
        );

        /// <summary>
        /// Identifies the <see cref="Border"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BorderProperty =
          DependencyPropertyEx.Register<DataLabelBase, bool>(
          p => p.Border, false, null, (s, o, n) => s.Invalidate()
        );
        /// <summary>
        /// Identifies the <see cref="ConnectingLine"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ConnectingLineProperty =
          DependencyPropertyEx.Register<DataLabelBase, bool>(
          p => p.ConnectingLine, false, null, (s, o, n) => s.Invalidate()
        );

        /// <summary>
        /// Identifies the <see cref="Offset"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OffsetProperty =
          DependencyPropertyEx.Register<DataLabelBase, int>(
          p => p.Offset, 0, null, (s, o, n) => s.Invalidate()
        );
        /// <summary>
        /// Identifies the <see cref="Style"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StyleProperty =
            DependencyPropertyEx.Register<ChartDataLabel, ChartStyle>(
            p => p.Style, null
            );
        /// <summary>
        /// Identifies the <see cref="BorderStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BorderStyleProperty =
            DependencyPropertyEx.Register<ChartDataLabel, ChartStyle>(
            p => p.BorderStyle, null
            );
        #endregion

        /// <summary>
        ///  Gets or sets the content of <see cref="ChartDataLabel"/>.    
        /// </summary>
        public string Content
        {
            get
            {
                return (string)GetValue(ContentProperty);
            }
            set
            {
                SetValue(ContentProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to draw border around the <see cref="ChartDataLabel"/> 
        /// </summary>
        public bool Border
        {
            get
            {
                return (bool)GetValue(BorderProperty);
            }
            set
            {
                SetValue(BorderProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to display the lines that connect the datalables to the point.
        /// </summary>
        public bool ConnectingLine
        {
            get
            {
                return (bool)GetValue(ConnectingLineProperty);
            }
            set
            {
                SetValue(ConnectingLineProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets an additional offset for the location of datalabel.
        /// </summary>
        public int Offset
        {
            get
            {
                return (int)GetValue(OffsetProperty);
            }
            set
            {
                SetValue(OffsetProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the label visual style.
        /// </summary>
        public ChartStyle Style
        {
            get { return (ChartStyle)GetValue(StyleProperty); }
            set { SetValue(StyleProperty, value); }
        }
        
        /// <summary>
        /// Gets or sets the label border visual style.
        /// </summary>
        public ChartStyle BorderStyle
        {
            get { return (ChartStyle)GetValue(BorderStyleProperty); }
            set { SetValue(BorderStyleProperty, value); }
        }




        internal ChartBase Chart
        {
            get
            {
                return _chart;
            }

            set
            {
                _chart = value;
            }
        }

        /// <summary>
        /// A null chart means the label is not attached, so property changes are stored without a
        /// redraw.
        /// </summary>
        protected void Invalidate()
        {
            if (Chart != null)
            {
                Chart.Invalidate();
            }
        }
        _Style IStyleProvider.GetStyle(string name)
        {
            _Style style;
            // Border styling starts from BorderStyle. The label Style is merged in and its
            // StrokeThickness is used only when the border has none, and 1.0 is the last fallback.
            if (name == "Border")
            {
                style = new _Style();
                if (BorderStyle != null)
                {
                    style = BorderStyle.ToStyle();
                }
                if (Style != null)
                {
                    // The return value of Combine is discarded here, unlike the other calls in
                    // this method, so only a change Combine makes to style itself has any effect.
                    style.Combine(Style.ToStyle());
                    if (style.StrokeThickness == 0)
                        style.StrokeThickness = Style.StrokeThickness;
                }
                // Reason for StrokeThickness must be 1 : defaulf value of StrokeThickness is 0 as result without 
                // setting we will get invisible datalabel border
                if (style.StrokeThickness == 0)
                {
                    style.StrokeThickness = 1.0;
                }

                return style.Combine(((IStyleProvider)_chart).GetStyle());
            }
            else
            {
                // The 1.0 thickness holds only when Style is null; a non-null Style replaces this
                // object entirely, including its thickness.
                style = new _Style { StrokeThickness = 1.0 };
                if (Style != null)
                {
                    style = Style.ToStyle();
                }
                return style.Combine(((IStyleProvider)_chart).GetStyle());
            }
        }

        void IStyleProvider.SetStyle(_Style style, string name)
        {
            // A null style clears the property. Every name other than Border goes to the main
            // label Style.
            var oStyle = style != null ? new ChartStyle(style) : null;
            if (name == "Border")
                BorderStyle = oStyle;
            else
                Style = oStyle;
        }
    }
}
