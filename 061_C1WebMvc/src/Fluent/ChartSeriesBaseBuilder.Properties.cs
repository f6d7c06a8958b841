using System;
using C1.Web.Mvc.Chart;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Defines the base class for all chart series builders.
    /// </summary>
	public partial class ChartSeriesBaseBuilder<T, TControl, TBuilder> : BaseBuilder<TControl, TBuilder>
        where TControl : ChartSeriesBase<T>
        where TBuilder : ChartSeriesBaseBuilder<T, TControl, TBuilder>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ChartSeriesBaseBuilder{T, TControl, TBuilder}" /> class.
		/// </summary>
		/// <param name="obj"></param>
		public ChartSeriesBaseBuilder(TControl obj)
			: base(obj)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ChartSeriesBaseBuilder{T, TControl, TBuilder}" /> class.
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="Owner"></param>
		public ChartSeriesBaseBuilder(TControl obj, FlexChart<T> Owner)
			: base(obj)
		{
		}

        /// <summary>
        /// Sets <see cref="ChartSeriesBase{T}.Visibility"/> property.
        /// </summary>
        /// <param name="value"><see cref="ChartSeriesBase{T}.Visibility"/> value.</param>
        /// <returns>Current builder.</returns>
        public TBuilder Visibility(SeriesVisibility value)
        {
            this.Object.Visibility = value;
            return (TBuilder)this;
        }

        /// <summary>
        /// Create <see cref="ChartAxis{T}"/> for X axis with configured position.
        /// </summary>
        /// <param name="position">Configured position.</param>
        /// <returns>The current <see cref="ChartSeriesBaseBuilder{T, TControl, TBuilder}"/>.</returns>
        public TBuilder AxisX(Position position)
        {
            // The axis is created only on first use. An existing axis keeps all its settings, and
            // only Position changes below.
            if (Object.AxisX == null)
            {
                // The axis takes the series' _owner, not the builder, so it belongs to the same
                // chart as the series.
                Object.AxisX = new ChartAxis<T>(Object._owner, isX: true);
            }

            // This overwrites the position on every call, even when the axis already existed.
            this.Object.AxisX.Position = position;
            return (TBuilder)this;
        }

        /// <summary>
        /// Create <see cref="ChartAxis{T}"/> for X axis with configured position and properties setting.
        /// </summary>
        /// <param name="build">The <see cref="ChartAxisBuilder{T}"/> build action. Basic <see cref="ChartAxis{T}"/>
        /// configuration.</param>
        /// <returns>The current <see cref="ChartSeriesBaseBuilder{T, TControl, TBuilder}"/>.</returns>
        public TBuilder AxisX(Action<ChartAxisBuilder<T>> build)
        {
            if (Object.AxisX == null)
            {
                // Bottom is applied only when the axis is new. The build action can still change
                // it, and an existing axis keeps its own position.
                Object.AxisX = new ChartAxis<T>(Object._owner, isX: true);
                Object.AxisX.Position = Position.Bottom;
            }

            build(new ChartAxisBuilder<T>(Object.AxisX));
            return (TBuilder)this;
        }

        /// <summary>
        /// Create <see cref="ChartAxis{T}"/> for Y axis with configured position.
        /// </summary>
        /// <param name="position">Configured position.</param>
        /// <returns>The current <see cref="ChartSeriesBaseBuilder{T, TControl, TBuilder}"/>.</returns>
        public TBuilder AxisY(Position position)
        {
            if (Object.AxisY == null)
            {
                // A new Y axis starts at Left with no axis line and no major grid. Every AxisY
                // overload applies these defaults, and both overloads reuse an existing axis.
                Object.AxisY = new ChartAxis<T>(Object._owner, isX: false);
                Object.AxisY.Position = Position.Left;
                Object.AxisY.AxisLine = false;
                Object.AxisY.MajorGrid = false;
            }

            // Only Position changes here. AxisLine and MajorGrid keep their defaults or earlier
            // values.
            Object.AxisY.Position = position;
            return (TBuilder)this;
        }

        /// <summary>
        /// Create <see cref="ChartAxis{T}"/> for Y axis with configured position and properties setting.
        /// </summary>
        /// <param name="build">The <see cref="ChartAxisBuilder{T}"/> build action. Basic <see cref="ChartAxis{T}"/>
        /// configuration.</param>
        /// <returns>The current <see cref="ChartSeriesBaseBuilder{T, TControl, TBuilder}"/>.</returns>
        public TBuilder AxisY(Action<ChartAxisBuilder<T>> build)
        {
            if (Object.AxisY == null)
            {
                Object.AxisY = new ChartAxis<T>(Object._owner, isX: false);
                Object.AxisY.Position = Position.Left;
                Object.AxisY.AxisLine = false;
                Object.AxisY.MajorGrid = false;
            }
            // The build action runs after the defaults, so anything it sets takes precedence over
            // them.
            build(new ChartAxisBuilder<T>(Object.AxisY));
            return (TBuilder)this;
        }

        /// <summary>
        /// Sets the symbol marker style and symbol size.
        /// The marker style settings take effect only when the Marker value is one of the following: 
        /// <see cref="Marker.Box"/>, <see cref="Marker.Bubble"/>, <see cref="Marker.Ellipse"/>.
        /// </summary>
        /// <param name="marker">The symbol marker efect</param>
        /// <param name="symbolSize">The symbol marker size</param>
        /// <returns>The current <see cref="ChartSeriesBaseBuilder{T, TControl, TBuilder}"/>.</returns>
        public TBuilder Symbol(Marker marker, int symbolSize)
        {
            // Both Symbol overloads set the marker and the size together. A later SymbolSize or
            // SymbolMarker call replaces either value.
            Object.SymbolMarker = marker;
            Object.SymbolSize = symbolSize;
            return (TBuilder)this;
        }

        /// <summary>
        /// Sets the symbol marker style and symbol size, and the marker element's attributes.
        /// The marker style settings take effect only when the Marker value is one of the following: 
        /// <see cref="Marker.Box"/>, <see cref="Marker.Bubble"/>, <see cref="Marker.Ellipse"/>.
        /// </summary>
        /// <param name="marker">The symbol marker efect</param>
        /// <param name="symbolSize">The symbol marker size</param>
        /// <param name="symbolStyleBuilder">The symbol marker style</param>
        /// <returns>The current <see cref="ChartSeriesBaseBuilder{T, TControl, TBuilder}"/>.</returns>
        public TBuilder Symbol(Marker marker, int symbolSize, Action<SVGStyleBuilder> symbolStyleBuilder)
        {
            this.Object.SymbolMarker = marker;
            this.Object.SymbolSize = symbolSize;
            // The style action runs after the marker and size are set. A null action throws only
            // after both values are stored.
            symbolStyleBuilder(new SVGStyleBuilder(this.Object.SymbolStyle));
            return (TBuilder)this;
        }

        /// <summary>
        /// Sets <see cref="ChartSeriesBase{T}.SymbolMarker"/> property.
        /// </summary>
        /// <param name="value"><see cref="ChartSeriesBase{T}.SymbolMarker"/> value.</param>
        public TBuilder SymbolMarker(Marker value)
        {
            this.Object.SymbolMarker = value;
            return (TBuilder)this;
        }
	}
}
