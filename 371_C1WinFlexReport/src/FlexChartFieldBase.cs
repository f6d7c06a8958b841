/*
 * Holds the shared settings of a chart field in a report (data source name, font, header, footer,
 * legend, plot style, tooltip text and palette) and turns them into a render brick. A nested
 * property table maps each setting to a named entry for writing and reading, and the
 * ShouldSerialize/Reset pairs decide which settings differ from their defaults. At render time
 * InternalBuildBrick calls BuildChartBrick, which asks the subclass for a chart through
 * BuildFlexChart, wraps it in render objects and links it to a style built once and kept in
 * m_StyleCache. Subclasses supply the chart itself and can copy the shared visual settings onto it
 * through BuildChartVisualProps.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using C1.Win.BeldaTor;
using System.Drawing;
using Reporting = C1.Win.FlexReport.Rendering;
using C1.Win.FlexReport.FlexChart;
using DorviRo;
using C1.Win.BeldaTor.Serialization;
using C1.Win.FlexReport.Serialization;
using C1.Win.Localization;
using C1.Win.FlexReport.Design;
using IStyleOwner = C1.Win.FlexReport.FlexChart.IStyleOwner;

#pragma warning disable 1591

namespace C1.Win.FlexReport
{
    /// <summary>
    /// Base class for FlexChart fields.
    /// </summary>
    public abstract class FlexChartFieldBase : FieldBase, IStyleOwner
    {
        private const Palette c_DefPalette = Palette.Standard;
        /// <summary>
        /// Null or empty means no named source is used; GetDataSource then returns null instead of
        /// looking one up.
        /// </summary>
        private string _dataSourceName;
        /// <summary>
        /// Created once in the constructor and never replaced: the Font setter and AssignFrom copy
        /// values into it, so the FontChanged handler attached in the constructor stays in place.
        /// </summary>
        private FontHolder _font;
        /// <summary>
        /// Created in the constructor with this field as owner and exposed only through getters, so
        /// callers change them in place rather than swapping them.
        /// </summary>
        private ChartTitle _header, _footer;
        private Legend     _legend;
        private ChartStyle _plotStyle;
        /// <summary>
        /// Default tooltip template; ShouldSerializeToolTipText and ResetToolTipText both compare
        /// against or restore this exact string.
        /// </summary>
        private const string c_DefToolTipText = "{value}";
        private string _toolTipText = c_DefToolTipText;
        /// <summary>
        /// Not assigned in the constructor, so it starts at the default value of the Palette enum
        /// until set or read.
        /// </summary>
        private Palette _palette;
        #region Serialization

        /// <summary>
        /// Registers a writer and a reader lambda for each chart setting under a fixed name. The
        /// writer stores the value under that name, so changing a constant changes the key, and
        /// entries stored under the old key would no longer match.
        /// </summary>
        internal class PropsTable<T> : FieldBase.PropsTable<T>
            where T : FlexChartFieldBase
        {
            private const string c_DataSourceName  = "DataSourceName";
            private const string c_Font            = "Font";
            private const string c_Header          = "Header";
            private const string c_Footer          = "Footer";
            private const string c_Legend          = "Legend";
            private const string c_PlotStyle       = "PlotStyle";
            private const string c_ToolTipText     = "ToolTipText";
            private const string c_Palette         = "Palette";

            public PropsTable()
            {
                RegisterProp(c_DataSourceName,
                    (w, o) =>
                    {
                        // A null or empty name writes nothing, so on reading the field keeps its
                        // constructor value of null.
                        w.WriteIfNotNullOrEmpty(c_DataSourceName, o._dataSourceName);
                    },
                    (r, o) =>
                    {
                        o._dataSourceName = r.ReadString();
                    });

                RegisterProp(c_Font,
                    (w, o) =>
                    {
                        w.WriteFont(c_Font, o._font);
                    },
                    (r, o) =>
                    {
                        // The reader fills the existing FontHolder in place rather than creating a
                        // new one, which keeps its parent link and change handler.
                        r.ReadFont(o._font);
                    });

                RegisterProp(c_Header,
                    (w, o) =>
                    {
                        // Written only when the header differs from its defaults; the reader fills
                        // the existing object, so a missing entry leaves the constructor-created
                        // header as it was.
                        if (o.ShouldSerializeHeader())
                            w.WriteObject(c_Header, o._header);
                    },
                    (r, o) =>
                    {
                        r.ReadObject(o._header);
                    });

                RegisterProp(c_Footer,
                    (w, o) =>
                    {
                        if (o.ShouldSerializeFooter())
                            w.WriteObject(c_Footer, o._footer);
                    },
                    (r, o) =>
                    {
                        r.ReadObject(o._footer);
                    });

                RegisterProp(c_Legend,
                    (w, o) =>
                    {
                        if (o.ShouldSerializeLegend())
                            w.WriteObject(c_Legend, o._legend);
                    },
                    (r, o) =>
                    {
                        r.ReadObject(o._legend);
                    });

                RegisterProp(c_PlotStyle,
                    (w, o) =>
                    {
                        if (o.ShouldSerializePlotStyle())
                            w.WriteObject(c_PlotStyle, o._plotStyle);
                    },
                    (r, o) =>
                    {
                        r.ReadObject(o._plotStyle);
                    });

                RegisterProp(c_ToolTipText,
                          (w, o) =>
                          {
                              // Skipped when the text still equals the default template, so a
                              // reader that finds no entry leaves the initial value in place.
                              if (o.ShouldSerializeToolTipText())
                                  w.WriteString(c_ToolTipText, o._toolTipText);
                          },
                          (r, o) =>
                          {
                              o._toolTipText = r.ReadString();
                          });


                RegisterProp(c_Palette,
                          (w, o) =>
                          {
                              // Palette.Standard is passed as the default, matching the
                              // DefaultValue attribute on the Palette property.
                              w.WriteEnum(c_Palette, o._palette, Palette.Standard);
                          },
                          (r, o) =>
                          {
                              o._palette = r.ReadEnum<Palette>();
                          });
            }
        }

        #endregion Serialization

        #region Constructor

        /// <summary>
        /// The font is created before the plot style because the plot style is built from
        /// this.Font; header, footer, legend and plot style all receive this field as owner.
        /// </summary>
        public FlexChartFieldBase()
        {
            // Created without a parent; the ParentReport setter later links it to the report's
            // font.
            _font = new FontHolder(null);
            _font.PropertyChanged += FontChanged;

            _header   = new ChartTitle(this);
            _footer   = new ChartTitle(this);
            _legend   = new Legend(this);
            _plotStyle = new ChartStyle(this, this.Font);
            
        }

        #endregion Constructor

        #region Properties

        [C1Category(typeof(AttrStrings), "Data")]
        [C1Description(typeof(AttrStrings), "FlexChartFieldBase.DataSourceName", "The chart's data source. The default is to use the report's main data source.")]
        public string DataSourceName
        {
            get { return _dataSourceName; }
            set
            {
                // Assigning the value already held raises no change notification.
                if (_dataSourceName == value) return;
                _dataSourceName = value;
                OnPropertyChanged();
            }
        }

        [C1Category(typeof(AttrStrings), "Chart")]
        [C1Description(typeof(AttrStrings), "FlexChartFieldBase.Font", "The default font used in the chart.")]
        public FontHolder Font
        {
            get { return _font; }
            set
            {
                // A false result from AssignFrom ends the setter without raising a notification;
                // otherwise the values were copied into the existing holder.
                if (!_font.AssignFrom(value)) return;
                OnPropertyChanged();
            }
        }


        [C1Category(typeof(AttrStrings), "Chart")]
        [C1Description(typeof(AttrStrings), "FlexChartFieldBase.Header", "Specifies the chart header.")]
        public ChartTitle Header
        {
            get { return _header; }
        }

        [C1Category(typeof(AttrStrings), "Chart")]
        [C1Description(typeof(AttrStrings), "FlexChartFieldBase.Footer", "Specifies the chart footer.")]
        public ChartTitle Footer
        {
            get { return _footer; }
        }

        [C1Category(typeof(AttrStrings), "Chart")]
        [C1Description(typeof(AttrStrings), "FlexChartFieldBase.Legend", "Specifies the chart legend.")]
        public Legend Legend
        {
            get { return _legend; }
        }

        [C1Category(typeof(AttrStrings), "Chart")]
        [C1Description(typeof(AttrStrings), "FlexChartFieldBase.PlotStyle", "Specifies the style of plot area (area inside axes).")]
        public ChartStyle PlotStyle
        {
            get { return _plotStyle; }
        }


        [C1Category(typeof(AttrStrings), "Chart")]
        [C1Description(typeof(AttrStrings), "FlexChartFieldBase.ToolTipText", "Specifies the content of chart tooltip.")]
        internal string ToolTipText
        {
            get
            {
                return _toolTipText;
            }
            set
            {
                if (_toolTipText == value) return;
                _toolTipText = value;

                OnPropertyChanged();
            }
        }

        [DefaultValue(Palette.Standard)]
        [C1Category(typeof(AttrStrings), "Chart")]
        [C1Description(typeof(AttrStrings), "FlexChartFieldBase.Palette", "Specifies the chart palette.")]
        public Palette Palette
        {
            get
            {
                return _palette;
            }
            set
            {
                if (_palette == value) return;
                _palette = value;

                OnPropertyChanged();
            }
        }

        #endregion  Properties

        #region Default Serialization

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeDataSourceName()
        {
            // Null and empty names both count as unset.
            return !string.IsNullOrEmpty(_dataSourceName);
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetDataSourceName()
        {
            // Unlike the setter, resetting raises no change notification.
            _dataSourceName = null;
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeFont()
        {
            return _font.ShouldSerialize();
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetFont()
        {
            _font.Reset();
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeHeader()
        {
            return _header.ShouldSerialize();
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetHeader()
        {
            _header.Reset();
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeFooter()
        {
            return _footer.ShouldSerialize();
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetFooter()
        {
            _footer.Reset();
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeLegend()
        {
            return _legend.ShouldSerialize();
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetLegend()
        {
            _legend.Reset();
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializePlotStyle()
        {
            return _plotStyle.ShouldSerialize();
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetPlotStyle()
        {
            _plotStyle.Reset();
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeToolTipText()
        {
            // Uses string equality, so only text exactly equal to the template counts as default;
            // null or an empty string counts as changed and is written.
            return _toolTipText != c_DefToolTipText; 
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetToolTipText()
        {
            _toolTipText = c_DefToolTipText;  
        }
        #endregion Default Serialization

        #region Private methods

        /// <summary>
        /// Handles any property change of the font holder and reports it as a change of this field;
        /// subclasses can override to react further.
        /// </summary>
        internal virtual void FontChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged();
        }

        /// <summary>
        /// Fills a style key through BuildStyleKey and has m_StyleCache build the style from it;
        /// callers check m_StyleCache.Style for null so this runs only when no style is cached yet.
        /// </summary>
        private void InitStyle()
        {
            StyleKey key = new StyleKey();

            BuildStyleKey(key);

            m_StyleCache.BuildStyle(key);
        }

        /// <summary>
        /// Creates the brick, gets a new chart from the subclass and wires the render object and a
        /// fragment that wraps that same render object, then copies split behavior, style and
        /// bounds.
        /// </summary>
        private Reporting.FlexChartBrick BuildChartBrick()
        {
            Reporting.FlexChartBrick brick = new Reporting.FlexChartBrick(this);

            // Any exception from the subclass, such as a missing data source, leaves this method
            // and is caught in InternalBuildBrick.
            C1.Win.BeldaTor.FlexChart.ChartBase chart = BuildFlexChart();

            brick.RenderObject = new RenderFlexChart();
            brick.RenderObject.Chart = chart;
            brick.RenderFragment = new RenderFlexChartFragment(brick.RenderObject);

            brick.SplitHorzBehavior = SplitHorzBehavior;
            brick.SplitVertBehavior = SplitVertBehavior;
            
            if (m_StyleCache.Style == null)          // is it first invoke?
                InitStyle();

            brick.RenderObject.Style.Parents = m_StyleCache.Style;

            brick.Bounds = m_RenderBounds;

            return brick;
        }

        #endregion Private methods

        #region Overrides

        /// <summary>
        /// By default chart fields do not grow to their content and are never split in either
        /// direction.
        /// </summary>
        internal override AutoSizeBehavior GetDefAutoWidth()
        {
            return AutoSizeBehavior.None;
        }

        internal override AutoSizeBehavior GetDefAutoHeight()
        {
            return AutoSizeBehavior.None;
        }

        internal override SplitBehavior GetDefSplitHorzBehavior()
        {
            return SplitBehavior.Never;
        }

        internal override SplitBehavior GetDefSplitVertBehavior()
        {
            return SplitBehavior.Never;
        }

        /// <summary>
        /// The auto size is just the current client area, so the width or height passed in is
        /// ignored and auto-sizing leaves the chart's size unchanged.
        /// </summary>
        internal override double GetContentAutoHeight(double width)
        {
            return GetClientHeight();
        }

        internal override double GetContentAutoWidth(double height)
        {
            return GetClientWidth();
        }

        internal override void GetContentAutoSize(out double width, out double height)
        {
            width = GetClientWidth();
            height = GetClientHeight();
        }

        /// <summary>
        /// Builds the chart brick and attaches its render object and fragment to the subsection. If
        /// building throws, for example because GetDataSource finds no source of that name, an
        /// error message brick naming this field takes the chart's place and the exception is not
        /// rethrown.
        /// </summary>
        internal override Reporting.FieldBrickBase InternalBuildBrick(Reporting.SubSectionBrick subSectionBrick)
        {
            Reporting.FieldBrickBase brick;

            try
            {
                brick = BuildChartBrick();

                if (m_StyleCache.Style == null)          // is it first invoke?
                    InitStyle();

                brick.RenderObject.Style.Parents = m_StyleCache.Style;
            }
            catch (Exception ex)
            {
                // The field's Name is the only format argument, and two line breaks are appended
                // to the message text.
                brick = ParentReport.BuildErrorMessageBrick(this, string.Format(DevStrings.FlexChartCanNotRender + "\r\n\r\n", Name), ex);
            }

            // Runs for both the chart brick and the error brick, so either one ends up in the
            // subsection.
            subSectionBrick.RenderObject.ChildObjects.Add(brick.RenderObject);
            subSectionBrick.RenderFragment.ChildFragments.Add(brick.RenderFragment);

            // Set here again so that an error brick also gets this field's split behavior and
            // bounds.
            brick.SplitHorzBehavior = SplitHorzBehavior;
            brick.SplitVertBehavior = SplitVertBehavior;
            brick.Bounds = m_RenderBounds;

            return brick;
        }

        /// <summary>
        /// Only chart bricks are relinked to the cached style; an error brick from a failed build
        /// is left as it is.
        /// </summary>
        internal override void InternalRefreshBrick(Reporting.FieldBrickBase brick)
        {
			if (brick is Reporting.FlexChartBrick)
			{
				if (m_StyleCache.Style == null)
					InitStyle();

				brick.RenderObject.Style.Parents = m_StyleCache.Style;
			}
        }

        /// <summary>
        /// Copies header, footer, legend, plot style and palette onto the given chart; subclasses
        /// can override to copy further settings.
        /// </summary>
        internal virtual void BuildChartVisualProps(C1.Win.BeldaTor.FlexChart.ChartBase dst)
        {
            Header.CopyTo(dst.Header);
            Footer.CopyTo(dst.Footer);

            Legend.CopyTo(dst.Legend);
            
            PlotStyle.CopyTo(dst.PlotStyle);

            dst.Palette = _palette;
        }

        #endregion Overrides

        abstract protected C1.Win.BeldaTor.FlexChart.ChartBase BuildFlexChart();

        /// <summary>
        /// Returns null when no name is set. A name that matches no source in the parent report
        /// throws, and InternalBuildBrick turns that into an error brick.
        /// </summary>
        protected DataSource GetDataSource()
        {
            if (string.IsNullOrEmpty(_dataSourceName))
                return null;

            DataSource ds = this.ParentReport.DataSources.FindByName(_dataSourceName);
            if (ds == null)
                throw new Exception(string.Format(DevStrings.FlexChartDataSourceNotFound, _dataSourceName));

            return ds;
        }

        /// <summary>
        /// Copies the base settings first, then the chart settings only when the source is also a
        /// chart field; any other source stops after the base copy. Sub-objects are copied into the
        /// existing instances, so their owner links stay on this field.
        /// </summary>
        public override void AssignFrom(ReportObject source, bool assignName)
        {
            base.AssignFrom(source, assignName);
            
            FlexChartFieldBase src = source as FlexChartFieldBase;
            if (src == null) return;

            _dataSourceName = src._dataSourceName;
            _font.AssignFrom(src._font);
            _header.AssignFrom(src._header);
            _footer.AssignFrom(src._footer);
            _legend.AssignFrom(src._legend);
            _plotStyle.AssignFrom(src._plotStyle);

            _toolTipText = src._toolTipText;
            _palette = src._palette;
        }

        /// <summary>
        /// Setting the report also points the font's parent at the report's font, or at null when
        /// the field is detached.
        /// </summary>
        public override BraneLia ParentReport
        {
            get
            {
                return base.ParentReport;
            }
            internal set
            {
                base.ParentReport = value;
                _font.Parent = value == null ? null : value.Font;
            }
        }

        #region IStyleOwner Members

        /// <summary>
        /// Explicit interface member that gives IStyleOwner callers access to this field.
        /// </summary>
        FlexChartFieldBase IStyleOwner.Field
        {
            get { return this; }
        }
        #endregion
    }
}
