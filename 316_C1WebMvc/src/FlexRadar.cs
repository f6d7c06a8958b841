using System.Collections.Generic;
using System.Linq.Expressions;
using C1.Web.Mvc.Chart;
using C1.Web.Mvc.Serialization;
using System.ComponentModel;
using C1.JsonNet;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents the C1FlexRadar control, that renders the <see cref="DataSourceControlBase.DataSource"/> and 
    /// shows each data point on a radar.
    /// </summary>
    /// <typeparam name="T">Specifies the type of the object that the control is bound to.</typeparam>
    public class FlexRadar<T> : FlexChartCore<T>, ISupportUpdater
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="FlexRadar{T}"/> class.
        /// </summary>
        /// <remarks>
        /// The default constructor can used to initialize a new instance of this type. Some properties must be set in 
        /// order to let the newly created control function properly.
        /// </remarks>
        public FlexRadar()
        {
            Initialize();
        }
        private void Initialize()
        {
            // These values must match the DefaultValue attributes. TotalAngle set to 360 means the
            // radar covers a full circle.
            ChartType = RadarChartType.Line;
            TotalAngle = 360;
        }
        #endregion

        #region Object Model

        #region Properties
        /// <summary>
        /// Gets or sets a value indicating the type of the <see cref="FlexRadar{T}"/> chart contents.
        /// </summary>
        [DefaultValue(RadarChartType.Line)]
        public RadarChartType ChartType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the direction of the series is reversed.
        /// </summary>
        public bool Reversed { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="Stacking"/> value of the <see cref="FlexRadar{T}"/>.
        /// </summary>
        public Stacking Stacking { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the angle at which the radar starts rendering.
        /// </summary>
        public int StartAngle { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the angular span of the chart.
        /// </summary>
        [DefaultValue(360)]
        public int TotalAngle { get; set; }
        #endregion

        /// <summary>
        /// Gets the list of available client-side event handlers for the control.
        /// </summary>
        /// <returns>
        /// The list of available client-side event handlers.
        /// </returns>
        protected override List<ClientEvent> CreateClientEvents()
        {
            // The base list is extended rather than replaced, so every event from FlexChartCore
            // stays available.
            List<ClientEvent> events = base.CreateClientEvents();
            events.Add(new ClientEvent("OnClientSeriesVisibilityChanged"));
            return events;
        }

        /// <summary>
        /// Used to determine the default index of the selection in design-time and in tag helpers.
        /// </summary>
        [C1Ignore]
        public override int DesignSelectionIndex 
        {
            // A null SelectionIndex is shown as index 0 at design time.
            get { return SelectionIndex.HasValue ? SelectionIndex.Value : 0; }
            // Assigning 0 clears SelectionIndex to null, so index 0 and "no selection" both
            // round-trip as null. For example, a value of 2 is stored as 2, and 0 is stored as
            // null.
            set { SelectionIndex = value != 0 ? value : (int?)null; }
        }

        /// <summary>
        /// Used to indicate the type of this control.
        /// </summary>
        [C1Ignore]
        public override ChartControlType ControlType
        {
            get { return ChartControlType.FlexRadar; }
        }

        /// <summary>
        /// Prepares the control for serialization.
        /// </summary>
        /// <remarks>
        /// Adds a default series if <see cref="DataSourceControlBase.EntitySetName"/> is set and no series is defined.
        /// </remarks>
        public override void BeforeSerialize()
        {
            // Base preparation runs first, and the default series is added only afterwards.
            base.BeforeSerialize();
            // A series is added only when an entity set is named and no series exists yet, so
            // running this again does not add a second series.
            if (!string.IsNullOrEmpty(EntitySetName) && Series.Count == 0)
            {
                Series.Add(new FlexRadarSeries<T>());
            }
        }

        /// <summary>
        /// Gets or sets the parsed setting of the control.
        /// </summary>
        [C1Ignore]
        [Browsable(false)]
        public MVCControl ParsedSetting { get; set; }

        #endregion    
    }
}
