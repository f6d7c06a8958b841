using C1.Web.Mvc.Fluent;

namespace C1.Web.Mvc.Finance.Fluent
{
	/// <summary>
	/// Provides methods that help you to declaratively create a <see cref="Finance.FinancialExtraOptions" />.
	/// </summary>
	public class FinancialExtraOptionsBuilder : BaseBuilder<FinancialExtraOptions, FinancialExtraOptionsBuilder>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FinancialExtraOptionsBuilder" /> class.
		/// </summary>
		/// <param name="obj">
		/// The <see cref="Finance.FinancialExtraOptions" /> object to configure.
		/// </param>
		public FinancialExtraOptionsBuilder(FinancialExtraOptions obj)
			: base(obj)
		{
		}

		/// <summary>
		/// Sets the KagiFields.
		/// </summary>
		/// <param name="value">
		/// A <see cref="DataFields"/> value.
		/// </param>
		public FinancialExtraOptionsBuilder KagiFields(DataFields value)
		{
			// Chooses which price fields drive the Kagi chart.
			Object.KagiFields = value;
			return this;
		}

		/// <summary>
		/// Sets whether the size of the boxes is fixed or specified as a percentage of the price. Supported values are AverageTrueRange, FixedSize, and Percentage.
		/// </summary>
		/// <param name="value">
		/// A <see cref="RangeMode"/> value.
		/// </param>
		public FinancialExtraOptionsBuilder KagiRangeMode(RangeMode value)
		{
			// Chooses how the Kagi reversal amount is read: as a fixed size, a percentage or an
			// average true range.
			Object.KagiRangeMode = value;
			return this;
		}

		/// <summary>
		/// Sets the reversal amount.
		/// </summary>
		/// <param name="value">
		/// A <see cref="Int32"/> value.
		/// </param>
		public FinancialExtraOptionsBuilder KagiReversalAmount(int value)
		{
			// Read under the mode set by KagiRangeMode, so the same number means different things
			// under each mode.
			Object.KagiReversalAmount = value;
			return this;
		}

		/// <summary>
		/// Sets the number of new line breaks.
		/// </summary>
		/// <param name="value">
		/// A <see cref="Int32"/> value.
		/// </param>
		/// <returns>
		/// The current <see cref="FinancialExtraOptionsBuilder"/> object.
		/// </returns>
		public FinancialExtraOptionsBuilder LineBreakNewLineBreaks(int value)
		{
			// How many earlier lines a price must pass before a new line-break line is drawn in
			// reverse.
			Object.LineBreakNewLineBreaks = value;
			return this;
		}

		/// <summary>
		/// Sets the which data fields should be displayed by the chart. Supported values include: High, Low, High_Low, Open, and Close.
		/// </summary>
		/// <param name="value">
		/// A <see cref="DataFields"/> value.
		/// </param>
		/// <returns>
		/// The current <see cref="FinancialExtraOptionsBuilder"/> object.
		/// </returns>
		public FinancialExtraOptionsBuilder RenkoFields(DataFields value)
		{
			// Chooses which price fields the Renko boxes are built from.
			Object.RenkoFields = value;
			return this;
		}
		/// <summary>
		/// Sets whether the size of the boxes is fixed or specified as a percentage of the price. Supported  values are AverageTrueRange, FixedSize, and Percentage.
		/// </summary>
		/// <param name="value">
		/// A <see cref="RangeMode"/> value.
		/// </param>
		/// <returns>
		/// The current <see cref="FinancialExtraOptionsBuilder"/> object.
		/// </returns>
		public FinancialExtraOptionsBuilder RenkoRangeMode(RangeMode value)
		{
			// Chooses how RenkoBoxSize is read.
			Object.RenkoRangeMode = value;
			return this;
		}
		/// <summary>
		/// Sets the size of the box is specified in percentages such as 0.05 for 5%.
		/// </summary>
		/// <param name="value">
		/// A <see cref="Int32"/> value.
		/// </param>
		/// <returns>
		/// The current <see cref="FinancialExtraOptionsBuilder"/> object.
		/// </returns>
		public FinancialExtraOptionsBuilder RenkoBoxSize(int value)
		{
			// Stored as an int, so a fractional percent such as 0.05 cannot be held by this value.
			Object.RenkoBoxSize = value;
			return this;
		}
		/// <summary>
		/// Sets if box size is fixed, this is the size of the box.  It is specified in pips for forex symbols and points for non-forex symbols (such as stocks).
		/// </summary>
		/// <param name="value">
		/// A <see cref="Int32"/> value.
		/// </param>
		/// <returns>
		/// The current <see cref="FinancialExtraOptionsBuilder"/> object.
		/// </returns>
		public FinancialExtraOptionsBuilder PointAndFigureBoxSize(int value)
		{
			// The box size used by point-and-figure charts.
			Object.PointAndFigureBoxSize = value;
			return this;
		}

		/// <summary>
		/// Sets the reversal amount.Reversal amount is how many boxes price movement has to move in the opposite direction to start a new X (in an uptrend) or O (in a downtrend).
		/// </summary>
		/// <param name="value">
		/// A <see cref="Int32"/> value.
		/// </param>
		/// <returns>
		/// The current <see cref="FinancialExtraOptionsBuilder"/> object.
		/// </returns>
		public FinancialExtraOptionsBuilder PointAndFigureReversal(int value)
		{
			// Counts boxes: with a reversal of 3 and a box size of 2, price must move 6 the other
			// way to start a new column.
			Object.PointAndFigureReversal = value;
			return this;
		}

		/// <summary>
		/// Sets the period of the highest high or lowest low used to determine maximum price movement for the period.PP indicates the period of the highest high or lowest low used to determine maximum price movement for the period.
		/// For each period, both the High and Low field are examined, and the greater of the distance from the high to close or open to the low field is the maximum movement for the period. 
		/// </summary>
		/// <param name="value">
		/// A <see cref="Int32"/> value.
		/// </param>
		/// <returns>
		/// The current <see cref="FinancialExtraOptionsBuilder"/> object.
		/// </returns>
		public FinancialExtraOptionsBuilder PointAndFigurePeriod(int value)
		{
			// Number of periods examined to find the largest price movement.
			Object.PointAndFigurePeriod = value;
			return this;
		}

		/// <summary>
		/// Sets the which data fields should be displayed by the chart. Supported values include: High, Low, High_Low, Open, and Close.
		/// </summary>
		/// <param name="value">
		/// A <see cref="DataFields"/> value.
		/// </param>
		/// <returns>
		/// The current <see cref="FinancialExtraOptionsBuilder"/> object.
		/// </returns>
		public FinancialExtraOptionsBuilder PointAndFigureFields(DataFields value)
		{
			// Chooses which price fields the point-and-figure columns are built from.
			Object.PointAndFigureFields = value;
			return this;
		}

		/// <summary>
		/// Sets how the box size is determined.  Value of Classic indicates normal classic Point&amp;Figure, Previous indicates previous max movement, Atr indicates atr value for the period.
		/// </summary>
		/// <param name="value">
		/// Classic is typical Point/Figure behavior.  Previous means the box size is the size of the previous period.  ATR means use the average true range for the period specified.
		/// </param>
		/// <returns>
		/// The current <see cref="FinancialExtraOptionsBuilder"/> object.
		/// </returns>
		public FinancialExtraOptionsBuilder PointAndFigureScaling(PointAndFigureScaling value)
		{
			// Chooses how the box size is found: classic, previous movement or ATR.
			Object.PointAndFigureScaling = value;
			return this;
		}
	}
}
