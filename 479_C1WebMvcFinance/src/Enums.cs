using System;
using System.Linq;
using System.Web;

namespace C1.Web.Mvc.Finance
{
    /// <summary>
    /// Specifies the chart type used to plot the financial series.
    /// </summary>
    public enum ChartType 
    {
        /// <summary>
        /// Displays vertical columns representing the primary series.
        /// </summary>
        Column,
        /// <summary>
        /// Displays X/Y values of the primary series in the form of points.
        /// </summary>
        Scatter,
        /// <summary>
        /// Displays values of the primary series as points connected by lines.
        /// </summary>
        Line,
        /// <summary>
        /// Displays values of the primary series as points connected by lines with symbols visible at each data point.
        /// </summary>
        LineSymbols,
        /// <summary>
        /// Displays values of the primary series as points connected by lines creating filled areas.
        /// </summary>
        Area,
        /// <summary>
        /// Displays candlesticks that show the range between open and close prices. The high and low prices are shown by the stick line above and below the candle symbol.
        /// </summary>
        Candlestick,
        /// <summary>
        /// Displays the high, low, open, and close prices of the primary series using the high-low range, tick marks on the left for the open value, and tick marks on the right for the close value. The close tick mark is shown only if the close value is greater than the open value.
        /// </summary>
        HighLowOpenClose,
        /// <summary>
        /// Displays a variation of candlesticks that attempts to remove meaningless information from the chart. Instead of using Open-High-Low-Close, it uses an average value.
        /// </summary>
        HeikinAshi,
        /// <summary>
        /// Provides a graphical representation of an instrument\'s price movement over a period of time without considering the time variable. A line break chart is composed of a series of vertical boxes (or \'bricks\') that represent the minimum price movement required for a reversal. If prices are rising from the chart origin, a vertical white box is charted tracking the momentum. A red box is charted when the price falls below the white box and represents the momentum, but when prices exceed the top of the prior vertical white box, momentum has changed and a new white box is drawn. The number of boxes is determined by the Line Break Count property.
        /// </summary>
        LineBreak,
        /// <summary>
        /// Displays the bricks of the specified height for both rising and falling prices.  The height of a brick is specified by the setting for the smallest unit on the y-axis.   In a Renko chart, price movement is measured comparing a candle\'s Close against the recent (or previous) brick\'s low and high, against a predefined brick size.
        /// </summary>
        Renko,
        /// <summary>
        /// Provides a graphical representation of an instrument\'s price movement over a period of time without considering the time variable. A Kagi chart is composed of a series of thick or thin lines that change direction when prices strengthen past a previous benchmark in the opposite direction. If prices are falling, the lines are vertical and get longer until the closing price rises above the previous high, and then the direction of the lines changes and the lines become horizontal. If prices rise, the lines remain horizontal until the price falls below the previous low, then the direction changes and the lines become vertical again.
        /// </summary>
        Kagi,
        /// <summary>
        /// Displays a Candle chart, and a Volume Columns chart bound to the same data. The candle series and the columns series appear on separate axes: the candle series appears on the primary axes (left and bottom) and the volume columns appear on the secondary axes (right and top).
        /// </summary>
        ColumnVolume,
        /// <summary>
        /// Displays an EquiVolume chart whose columns\' widths are changed based on the ratio of the volume in the current column and the volume in the very next column.
        /// </summary>
        EquiVolume,
        /// <summary>
        /// Displays a chart similar to an EquiVolume chart, but with the Candlestick superimposed over the columns.
        /// </summary>
        CandleVolume,
        /// <summary>
        /// Displays ArmsCandleVolume chart(Candle, EquiVolume, and ArmsCandle) and an ArmsIndex(also known as TRIN) that measures market internals and displays volume data to evaluate price movement.
        /// </summary>
        ArmsCandleVolume,
        /// <summary>
        /// Provides a graphical representation of an instrument\'s price movement over a period of time without considering the time variable. It plots columns of \'X\'s\' or \'O\'s\' whenever the instrument\'s price moves above or below the user-defined variable called the Minimum Box Value. A new column of \'O\'s\' is plotted if the price moves below a minimum \'O\'s\' column value by the length of the Reversal Amount (usually equal to the Scaling Factor value). It has an X scale with no specific time measurement and a Y scale representing prices. Time flows from left to right, but the distance between successive points is not fixed.
        /// </summary>
        PointAndFigure,
    }


    /// <summary>
    /// Specifies the data fileds in an indicator that are used to calculate the aggregate series.
    /// </summary>
    public enum DataFields
    {
        /// <summary>
        /// Indicates the Close field is used to calculate the aggregate. This option ignores all other available fields for this calculation.
        /// </summary>
        Close,
        /// <summary>
        /// Indicates the High field is used to calculate the aggregate. This option ignores all other available fields for this calculation.
        /// </summary>
        High,
        /// <summary>
        /// Indicates the Low field is used to calculate the aggregate. This option ignores all other available fields for this calculation.
        /// </summary>
        Low,
        /// <summary>
        /// Indicates the Open field is used to calculate the aggregate. This option ignores all other available fields for this calculation.
        /// </summary>
        Open,
        /// <summary>
        /// Indicates that the average of the High and Low values is used to calculate the aggregate.
        /// </summary>
        HighLow,
        /// <summary>
        /// Indicates that the average of the High and Low values is used to calculate the aggregate.
        /// </summary>
        HL2,
        /// <summary>
        /// Indicates that the average of the High, Low, and Close values is used to calculate the aggregate.
        /// </summary>
        HLC3,
        /// <summary>
        /// Indicates that the average of the High, Low, Open, and Close values is used to calculate the aggregate.
        /// </summary>
        HLOC4,
    }

    /// <summary>
    /// Specifies the type of moving average course in an Envelopes indicator.
    /// </summary>
    public enum MovingAverageType
    {
        /// <summary>
        /// Calculates the Simple Moving Average
        /// </summary>
        Simple,
        /// <summary>
        /// Calculates the Exponential Moving Average
        /// </summary>
        Exponential
    }

    /// <summary>
    /// Specifies the scaling method used in the PointAndFigure chart.
    /// </summary>
    public enum PointAndFigureScaling
    {
        /// <summary>
        /// Calculates the box size based on a percentage of price movement.
        /// </summary>
        Traditional,
        /// <summary>
        /// Uses a fixed number of ticks to calculate each box.
        /// </summary>
        Fixed,
        /// <summary>
        /// Calculates the box size based on a number of ticks scaled by price movement.
        /// </summary>
        Dynamic
    }


    /// <summary>
    /// Specifies the mode to define the bricks sizes.
    /// </summary>
    public enum RangeMode { 
        /// <summary>
        /// Fixed size in ticks.
        /// </summary>
        Fixed,
        /// <summary>
        /// Uses the Average True Range.
        /// </summary>
        ATR,
        /// <summary>
        /// Uses a percentage of each candle High/Low.
        /// </summary>
        Percentage
    }
}
