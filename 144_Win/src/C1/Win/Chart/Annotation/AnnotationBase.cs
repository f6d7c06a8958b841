/*
 * Abstract base for chart annotations. It holds placement data (attachment, position, location,
 * point and series indices), tooltip text and two style objects, and raises PropertyChanged when
 * any of these or a property of either style changes. It implements the DorviRo annotation
 * interface explicitly. Size, bounds and distance are forwarded to protected members that
 * subclasses supply, and Location is converted between PointF and the DorviRo point type. As a
 * style provider it converts between ChartStyle and the DorviRo style, using the owner chart's
 * font and colors for missing parts. OwnerChart is set by the layer when the annotation is added,
 * and GetStyle and Convert read it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using C1.Win.Chart.Localization;

using ChartConverter = DorviRo.Annotation.IAnnotationBase;
using ChartAttachment = DorviRo.Annotation.AnnotationAttachment;
using ChartPosition = DorviRo.Annotation.AnnotationPosition;

namespace C1.Win.Chart.Annotation
{
    /// <summary>
    /// Represents an annotation that can be used in the FlexChart.
    /// </summary>
    public abstract class AnnotationBase : ChartConverter, DorviRo.IStyleProvider, INotifyPropertyChanged
    {
        /// <summary>
        /// AnnotationLayer assigns this when the item is added to its collection and clears it in
        /// its Remove. GetStyle and Convert dereference it, so they need a chart to be set.
        /// </summary>
        internal FlexChart OwnerChart;
        private ChartAttachment attachment;
        private ChartPosition position;
        private string tooltipText;
        private PointF location;
        private int pointIndex;
        private int seriesIndex;
        private ChartStyle contentStyle;
        private ChartStyle annotationStyle;

        /// <summary>
        /// Gets or sets the attachment of the annotation.
        /// </summary>
        [C1Description("Annotation.AnnotationBase.Attachment", "Gets or sets the attachment of the annotation.")]
        public ChartAttachment Attachment
        {
            get { return attachment; }
            set
            {
                // Every setter has this equality guard, so assigning the current value raises no
                // PropertyChanged and causes no redraw by the layer.
                if (attachment == value)
                {
                    return;
                }
                attachment = value;
                OnPropertyChanged("Attachment");
            }
        }

        /// <summary>
        /// Gets or sets the position of annotation.
        /// </summary>
        [C1Description("Annotation.AnnotationBase.Position", "Gets or sets the position of annotation.")]
        public ChartPosition Position
        {
            get { return position; }
            set
            {
                if (position == value) 
                {
                    return;
                }
                position = value;
                OnPropertyChanged("Position");
            }
        }

        /// <summary>
        /// Gets or sets the location of annotation.
        /// </summary>
        [C1Description("Annotation.AnnotationBase.Location", "Gets or sets the location of annotation.")]
        public PointF Location
        {
            get { return location; }
            set
            {
                if(location == value) 
                {
                    return;
                }
                location = value;
                OnPropertyChanged("Location");
            }
        }
        /// <summary>
        /// This is the interface view of Location. The setter narrows each double coordinate to
        /// float, so precision beyond float is dropped.
        /// </summary>
        DorviRo._Point ChartConverter.Location
        {
            get
            {
                return new DorviRo._Point(Location.X, Location.Y);
            }
            set
            {
                // Going through the public setter keeps its equality check and change
                // notification.
                Location = new PointF((float)value.X, (float)value.Y);
            }
        }
        /// <summary>
        /// Gets or sets the data point index of the annotation.
        /// </summary>
        [C1Description("Annotation.AnnotationBase.PointIndex", "Gets or sets the data point index of the annotation.")]
        public int PointIndex
        {
            get { return pointIndex; }
            set
            {
                if (pointIndex == value)
                {
                    return;
                }
                pointIndex = value;
                OnPropertyChanged("PointIndex");
            }
        }

        /// <summary>
        /// Gets or sets the data series index of the annotation.
        /// </summary>
        [C1Description("Annotation.AnnotationBase.SeriesIndex", "Gets or sets the data series index of the annotation.")]
        public int SeriesIndex
        {
            get { return seriesIndex; }
            set
            {
                if (seriesIndex == value)
                {
                    return;
                }
                seriesIndex = value;
                OnPropertyChanged("SeriesIndex");
            }
        }

        /// <summary>
        /// Gets or sets the tooltip of the annotation.
        /// </summary>
        [C1Description("Annotation.AnnotationBase.TooltipText", "Gets or sets the tooltip of the annotation.")]
        public string TooltipText
        {
            get { return tooltipText; }
            set
            {
                if (tooltipText == value)
                {
                    return;
                }
                tooltipText = value;
                OnPropertyChanged("TooltipText");
            }
        }

        /// <summary>
        /// Gets or sets the shape style of annotation.
        /// </summary>
        [C1Description("Annotation.AnnotationBase.ContentStyle", "Gets or sets the shape style of annotation.")]
        public ChartStyle ContentStyle
        {
            // There is no setter. The ChartStyle created in the constructor is kept for the
            // object's life, which keeps the constructor's PropertyChanged subscription attached.
            get { return contentStyle; }
        }

        /// <summary>
        /// Gets or sets the style of annotation.
        /// </summary>
        [C1Description("Annotation.AnnotationBase.Style", "Gets or sets the style of annotation.")]
        public ChartStyle Style
        {
            get { return annotationStyle; }
        }

        /// <summary>
        /// The public setters raise PropertyChanged here, but nothing is subscribed yet. Both
        /// styles start with the same values: red fill, dim gray stroke 2 wide, and 8 point generic
        /// sans serif font.
        /// </summary>
        public AnnotationBase()
        {
            Attachment = ChartAttachment.Absolute;
            Position = ChartPosition.Center;
            Location = new PointF(0, 0);
            contentStyle = new ChartStyle
            {
                FillColor = Color.Red,
                Font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Regular),
                StrokeColor = Color.DimGray,
                StrokeWidth = 2
            };
            // Edits to a style's own properties bubble out as this annotation's PropertyChanged,
            // carrying the style's property name.
            ContentStyle.PropertyChanged += ElementStyle_PropertyChanged;
            annotationStyle = new ChartStyle
            {
                FillColor = Color.Red,
                Font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Regular),
                StrokeColor = Color.DimGray,
                StrokeWidth = 2
            };
            Style.PropertyChanged += ElementStyle_PropertyChanged;
        }

        private void ElementStyle_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The property name is passed on unchanged, but the sender becomes this annotation
            // rather than the style.
            OnPropertyChanged(e.PropertyName);
        }

        #region ** INotifyPropertyChanged

        /// <summary>
        /// Notifies that a property of annotation value has changed.
        /// </summary>
        [C1Description("Annotation.AnnotationBase.PropertyChanged", "Notifies that a property of annotation value has changed.")]
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // With no subscribers, nothing is raised.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region ** IStyleProvider

        /// <summary>
        /// The name "Content" reads ContentStyle, and any other name reads Style. A null Font, Fill
        /// or Stroke falls back to the chart's Font, a BackColor brush or a ForeColor brush. An
        /// explicit float dash pattern is widened to double, e.g. {4f, 2f} becomes {4.0, 2.0};
        /// without one, GetDashPattern supplies it.
        /// </summary>
        DorviRo._Style DorviRo.IStyleProvider.GetStyle(string name)
        {
            var style = new DorviRo._Style();

            if (name == "Content")
            {
                style.Font = ContentStyle.Font ?? OwnerChart.Font;
                style.Fill = ContentStyle.Fill ?? new SolidBrush(OwnerChart.BackColor);
                style.Stroke = ContentStyle.Stroke ?? new SolidBrush(OwnerChart.ForeColor);
                style.StrokeThickness = ContentStyle.StrokeWidth;

                if (ContentStyle.StrokeDashPattern != null)
                {
                    style.StrokePattern = Array.ConvertAll(ContentStyle.StrokeDashPattern, x => (double)x);
                }
                else
                {
                    style.StrokePattern = ContentStyle.GetDashPattern();
                }
            }
            else
            {
                style.Font = Style.Font ?? OwnerChart.Font;
                style.Fill = Style.Fill ?? new SolidBrush(OwnerChart.BackColor);
                style.Stroke = Style.Stroke ?? new SolidBrush(OwnerChart.ForeColor);
                style.StrokeThickness = Style.StrokeWidth;

                if (Style.StrokeDashPattern != null)
                {
                    style.StrokePattern = Array.ConvertAll(Style.StrokeDashPattern, x => (double)x);
                }
                else
                {
                    style.StrokePattern = Style.GetDashPattern();
                }
            }
            return style;
        }

        /// <summary>
        /// The name "Anno" writes into ContentStyle, and other names write into Style. Each
        /// assignment can raise the style's PropertyChanged and so a layer redraw. Font and
        /// Fill/Stroke must hold Font and Brush objects for the casts, and StrokePattern must be
        /// non-null for Array.ConvertAll.
        /// </summary>
        void DorviRo.IStyleProvider.SetStyle(DorviRo._Style value, string name)
        {
            if (name == "Anno" && ContentStyle != null)
            {
                ContentStyle.Font = (Font)value.Font;
                ContentStyle.Fill = (Brush)value.Fill;
                ContentStyle.Stroke = (Brush)value.Stroke;
                ContentStyle.StrokeWidth = (float)value.StrokeThickness;
                ContentStyle.StrokeDashPattern = Array.ConvertAll(value.StrokePattern, x => (float)x);
            }
            else if (Style != null)
            {
                Style.Font = (Font)value.Font;
                Style.Fill = (Brush)value.Fill;
                Style.Stroke = (Brush)value.Stroke;
                Style.StrokeWidth = (float)value.StrokeThickness;
                Style.StrokeDashPattern = Array.ConvertAll(value.StrokePattern, x => (float)x);
            }
        }
        #endregion

        #region IAnnotationBase

        /// <summary>
        /// Explicit interface members forward to protected ones so subclasses can override them.
        /// </summary>
        DorviRo._Size ChartConverter.GetSize()
        {
            return GetSize();
        }
        /// <summary>
        /// The base returns a default-constructed size.
        /// </summary>
        protected virtual DorviRo._Size GetSize()
        {
            // Default shape size.
            return new DorviRo._Size();
        }

        DorviRo._Rect ChartConverter.Bounds
        {
            get { return Bounds; }
        }

        double ChartConverter.Distance(double x, double y)
        {
            return Distance(x, y);
        }

        /// <summary>
        /// Subclasses supply this, and the interface's Distance forwards here.
        /// </summary>
        protected abstract double Distance(double x, double y);

        /// <summary>
        /// Subclasses supply this, and the interface's Bounds forwards here.
        /// </summary>
        protected abstract DorviRo._Rect Bounds { get; }

        /// <summary>
        /// X is converted through the chart's X axis and Y through its Y axis, each independently.
        /// OwnerChart must be set.
        /// </summary>
        protected DorviRo._Point Convert(DorviRo._Point pt)
        {
            return new DorviRo._Point(OwnerChart.AxisX.Convert(pt.X), OwnerChart.AxisY.Convert(pt.Y));
        }
        #endregion IAnnotationBase
    }
}
