using System;
using C1.Xaml.FlexReport.Serialization;
#if ASPNET
using System.Web.UI.DataVisualization.Charting;
#else
using DorviRo;
#endif
#if !XAMARIN
using C1.Xaml.FlexReport.Chart;
#endif
using C1.Xaml.Document.Serialization;

namespace C1.Xaml.FlexReport.FlexChart
{

    /// <summary>
    /// Represents the specified element in <see cref="FlexChart"/> control.
    /// </summary>
    /// <remarks>
    /// This element defines the options of <see cref="FlexChart"/> control displayed on the output document(preview).
    /// </remarks>
#if ASPNET
    public class ChartOptions : ChartObject
#else
    public class ChartOptions : ChartObject
#endif
    {
        private const bool c_DefInterpolateNulls = false;
        private const ElementSizeType c_DefClusterSizeType = ElementSizeType.Auto;
        private const double c_DefClusterSizeValue = 70d;
        private const double c_DefBubbleMinSize = 5d;
        private const double c_DefBubbleMaxSize = 30d;
        private const bool c_DefHistogramNormalCurve = false;
        private const double c_DefHistogramBinWidth = double.NaN;
        private const HistogramAppearance c_DefHistogramAppearance = HistogramAppearance.Grouped;
        private const bool c_DefHistogramCumulativeMode = false;

        private bool _interpolateNulls;
        private ElementSize _clusterSize = new ElementSize { SizeType = c_DefClusterSizeType, Value = c_DefClusterSizeValue };
        private double _bubbleMinSize = c_DefBubbleMinSize;
        private double _bubbleMaxSize = c_DefBubbleMaxSize;
        private bool _histogramNormalCurve;
        private double _histogramBinWidth = double.NaN;
        private HistogramAppearance _histogramAppearance = c_DefHistogramAppearance;
        private bool _histogramCumulativeMode;

        internal ChartOptions(FlexChartFieldBase owner)
        {
            Owner = owner;
        }

        internal bool ShouldSerializeClusterSize()
            => _clusterSize != null && (_clusterSize.SizeType != ElementSizeType.Auto || _clusterSize.Value != c_DefClusterSizeValue);
        internal void ResetClusterSize()
        {
            _clusterSize = new ElementSize { SizeType = ElementSizeType.Auto, Value = c_DefClusterSizeValue };
        }

        internal virtual bool ShouldSerialize()
            => ShouldSerializeClusterSize() ||
            _interpolateNulls ||
            _bubbleMinSize != c_DefBubbleMinSize ||
            _bubbleMaxSize != c_DefBubbleMaxSize ||
            _histogramNormalCurve ||
            !double.IsNaN(_histogramBinWidth) ||
            _histogramAppearance != HistogramAppearance.Grouped ||
            _histogramCumulativeMode;

        internal virtual void Reset()
        {
            ResetClusterSize();
            _interpolateNulls = c_DefInterpolateNulls;
            _bubbleMinSize = c_DefBubbleMinSize;
            _bubbleMaxSize = c_DefBubbleMaxSize;
            _histogramNormalCurve = c_DefHistogramNormalCurve;
            _histogramBinWidth = c_DefHistogramBinWidth;
            _histogramAppearance = c_DefHistogramAppearance;
            _histogramCumulativeMode = c_DefHistogramCumulativeMode;
        }

        internal override IC1PropsTable GetPropsTable() => s_PropsTable;

        #region Object model

        /// <summary>
        ///This is a method with the same functionality as <see cref="AssignFrom"/>.
        /// </summary>
        /// <param name="source">
        /// Source object elements to assign.
        /// </param>
        public override void AssignFrom(object source)
        {
            var src = (ChartOptions)source;

            _bubbleMinSize = src._bubbleMinSize;
            _bubbleMaxSize = src._bubbleMaxSize;
            _interpolateNulls = src._interpolateNulls;
            // A copy of the cluster size, so changing its parts on one object leaves the other alone.
            _clusterSize = src._clusterSize == null ? null
                : new ElementSize { SizeType = src._clusterSize.SizeType, Value = src._clusterSize.Value };
            _histogramNormalCurve = src._histogramNormalCurve;
            _histogramBinWidth = src._histogramBinWidth;
            _histogramAppearance = src._histogramAppearance;
            _histogramCumulativeMode = src._histogramCumulativeMode;
        }

        /// <summary>
        /// Returns a new instance of a settings object.
        /// </summary>
        /// <returns>A new <see cref="Chart.ChartOptions.ChartOptions"/> object.</returns>
        public override object CreateSame() => new ChartOptions(null);

        /// <summary>
        /// Copies chart settings to specified <see href="C1.Xaml.Document.FlexChart.ChartOptions"/> object.
        /// </summary>
        /// <param name="dst">Instance of <see href="C1.Xaml.Document.FlexChart.ChartOptions"/> object to receive  chart settings.</param>
        /// <remarks>This method is intended for internal use.</remarks>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void CopyTo(C1.Xaml.Document.FlexChart.ChartOptions dst)
        {
            dst.BubbleMaxSize = _bubbleMaxSize;
            dst.BubbleMinSize = _bubbleMinSize;
            if (_clusterSize == null)
            {
                dst.ClusterSize.SizeType = c_DefClusterSizeType;
                dst.ClusterSize.Value = c_DefClusterSizeValue;
            }
            else
            {
                dst.ClusterSize.SizeType = _clusterSize.SizeType;
                dst.ClusterSize.Value = _clusterSize.Value;
            }
            dst.InterpolateNulls = _interpolateNulls;
            dst.HistogramNormalCurve = _histogramNormalCurve;
            dst.HistogramBinWidth = _histogramBinWidth;
            dst.HistogramAppearance = _histogramAppearance;
            dst.HistogramCumulativeMode = _histogramCumulativeMode;
        }

        #endregion

        #region Public properties

        /// <summary>
        /// FlexChartField in owner chain.
        /// </summary>
        public override FlexChartFieldBase Field
        {
            get
            {
                return (FlexChartFieldBase)Owner;
            }
        }

        /// <summary>
        /// Gets or sets a value that determines whether to interpolate missing values in the series or leave gaps.
        /// </summary>
        /// <remarks>
        /// This property determines whether missing values in the series are interpolated or whether the series is doesn’t display at all missing values.
        /// </remarks>
        [System.ComponentModel.DefaultValue(c_DefInterpolateNulls)]
        public bool InterpolateNulls
        {
            get { return _interpolateNulls; }
            set
            {
                if (_interpolateNulls == value)
                {
                    return;
                }

                _interpolateNulls = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the distance between clusters if several clustered elements are shown together.
        /// The <see cref="ElementSize.Value"/> is set to 100% by default and multiplied by the renderWidth size, if it is set to Auto.
        /// If there is no renderWidth, it fails back to the 70% of the chart width on 100px, if <see cref="ElementSize.Value"/> is set to Auto.
        /// </summary>
        public ElementSize ClusterSize
        {
            get { return _clusterSize; }
            set
            {
                if (_clusterSize == value)
                {
                    return;
                }

                _clusterSize = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the minimum radius of bubbles, in pixels.
        /// </summary>
        [System.ComponentModel.DefaultValue(c_DefBubbleMinSize)]
        public double BubbleMinSize
        {
            get { return _bubbleMinSize; }
            set
            {
                if (_bubbleMinSize == value)
                {
                    return;
                }

                _bubbleMinSize = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the maximum radius of bubbles, in pixels.
        /// </summary>
        [System.ComponentModel.DefaultValue(c_DefBubbleMaxSize)]
        public double BubbleMaxSize
        {
            get { return _bubbleMaxSize; }
            set
            {
                if (_bubbleMaxSize == value)
                {
                    return;
                }

                _bubbleMaxSize = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets whether to show the normal curve for the histogram series.
        /// </summary>
        /// <remarks>
        /// Normal distribution curve is displayed over the histogram using the calculated mean and standard distribution for the current data set.
        /// </remarks>
        [System.ComponentModel.DefaultValue(c_DefHistogramNormalCurve)]
        public bool HistogramNormalCurve
        {
            get { return _histogramNormalCurve; }
            set
            {
                if (_histogramNormalCurve == value)
                {
                    return;
                }

                _histogramNormalCurve = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the desired histogram bin width. This value is used only if non-NaN.
        /// </summary>
        [System.ComponentModel.DefaultValue(c_DefHistogramBinWidth)]
        public double HistogramBinWidth
        {
            get { return _histogramBinWidth; }
            set
            {
                if (_histogramBinWidth == value)
                {
                    return;
                }

                _histogramBinWidth = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the histogram appearance - as individual bars(Grouped) or stacked.
        /// </summary>
        [System.ComponentModel.DefaultValue(c_DefHistogramAppearance)]
        public HistogramAppearance HistogramAppearance
        {
            get { return _histogramAppearance; }
            set
            {
                if (_histogramAppearance == value)
                {
                    return;
                }

                _histogramAppearance = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets whether to show cumulative histogram values for the series.
        /// </summary>
        [System.ComponentModel.DefaultValue(c_DefHistogramCumulativeMode)]
        public bool HistogramCumulativeMode
        {
            get { return _histogramCumulativeMode; }
            set
            {
                if (_histogramCumulativeMode == value)
                {
                    return;
                }

                _histogramCumulativeMode = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region Serialization

        private static readonly PropsTable s_PropsTable = new PropsTable();

        private class PropsTable : C1PropsTable<ChartOptions>
        {
            #region Names

            private const string c_InterpolateNulls = "InterpolateNulls";
            private const string c_ClusterSize = "ClusterSize";
            private const string c_BubbleMinSize = "BubbleMinSize";
            private const string c_BubbleMaxSize = "BubbleMaxSize";
            private const string c_HistogramNormalCurve = "HistogramNormalCurve";
            private const string c_HistogramBinWidth = "HistogramBinWidth";
            private const string c_HistogramAppearance = "HistogramAppearance";
            private const string c_HistogramCumulativeMode = "HistogramCumulativeMode";

            #endregion

            public PropsTable()
            {
                RegisterProp(c_InterpolateNulls,
                (w, o) =>
                {
                    w.WriteBool(c_InterpolateNulls, o._interpolateNulls, false);
                },
                (r, o) =>
                {
                    o._interpolateNulls = r.ReadBool();
                });

                RegisterProp(c_BubbleMinSize,
                (w, o) =>
                {
                    w.WriteDouble(c_BubbleMinSize, o._bubbleMinSize, c_DefBubbleMinSize);
                },
                (r, o) =>
                {
                    o._bubbleMinSize = r.ReadDouble();
                });

                RegisterProp(c_BubbleMaxSize,
                (w, o) =>
                {
                    w.WriteDouble(c_BubbleMaxSize, o._bubbleMaxSize, c_DefBubbleMaxSize);
                },
                (r, o) =>
                {
                    o._bubbleMaxSize = r.ReadDouble();
                });

                RegisterProp(c_ClusterSize,
                (w, o) =>
                {
                    if (o.ShouldSerializeClusterSize())
                    {
                        w.WriteElementSize(c_ClusterSize, o._clusterSize);
                    }
                },
                (r, o) =>
                {
                    r.ReadElementSize(ref o._clusterSize);
                });

                RegisterProp(c_HistogramNormalCurve,
                (w, o) =>
                {
                    w.WriteBool(c_HistogramNormalCurve, o._histogramNormalCurve, c_DefHistogramNormalCurve);
                },
                (r, o) =>
                {
                    o._histogramNormalCurve = r.ReadBool();
                });

                RegisterProp(c_HistogramBinWidth,
                (w, o) =>
                {
                    w.WriteDouble(c_HistogramBinWidth, o._histogramBinWidth, c_DefHistogramBinWidth);
                },
                (r, o) =>
                {
                    o._histogramBinWidth = r.ReadDouble();
                });

                RegisterProp(c_HistogramAppearance,
                (w, o) =>
                {
                    w.WriteEnum(c_HistogramAppearance, o._histogramAppearance, c_DefHistogramAppearance);
                },
                (r, o) =>
                {
                    o._histogramAppearance = r.ReadEnum<HistogramAppearance>();
                });

                RegisterProp(c_HistogramCumulativeMode,
                (w, o) =>
                {
                    w.WriteBool(c_HistogramCumulativeMode, o._histogramCumulativeMode, c_DefHistogramCumulativeMode);
                },
                (r, o) =>
                {
                    o._histogramCumulativeMode = r.ReadBool();
                });
            }
        }

        #endregion
    }
}
