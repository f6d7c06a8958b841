namespace C1.Web.Mvc.Finance.Fluent
{
    /// <summary>
    /// The builder of <see cref="FinancialExtraOptions"/> class for fluent api.
    /// </summary>
    public class FinancialExtraOptionsBuilder : C1.Web.Mvc.Fluent.BaseBuilder<FinancialExtraOptions, FinancialExtraOptionsBuilder>
    {
        /// <summary>
        /// Creates one <see cref="FinancialExtraOptionsBuilder"/> instance.
        /// </summary>
        /// <param name="obj">The <see cref="FinancialExtraOptions"/> object to build upon.</param>
        public FinancialExtraOptionsBuilder(FinancialExtraOptions obj) : base(obj)
        {
        }

        /// <summary>
        /// Set the <see cref="FinancialExtraOptions.KagiFields"/> value.
        /// </summary>
        /// <param name="value">The enum value.</param>
        /// <returns>Current builder.</returns>
        public FinancialExtraOptionsBuilder KagiFields(DataFields value)
        {
            // This chooses which price field the Kagi calculation reads; the default is Close.
            Object.KagiFields = value;
            return this;
        }

        /// <summary>
        /// Set the <see cref="FinancialExtraOptions.KagiRangeMode"/> value.
        /// </summary>
        /// <param name="value">The enum value.</param>
        /// <returns>Current builder.</returns>
        public FinancialExtraOptionsBuilder KagiRangeMode(RangeMode value)
        {
            // This controls how the reversal amount is read; the default is Fixed.
            Object.KagiRangeMode = value;
            return this;
        }

        /// <summary>
        /// Set the <see cref="FinancialExtraOptions.KagiReversalAmount"/> value.
        /// </summary>
        /// <param name="value">The number value.</param>
        /// <returns>Current builder.</returns>
        public FinancialExtraOptionsBuilder KagiReversalAmount(int value)
        {
            // An int is stored without validation. With the default of 14, how the amount is
            // applied depends on KagiRangeMode.
            Object.KagiReversalAmount = value;
            return this;
        }

        /// <summary>
        /// Set the <see cref="FinancialExtraOptions.LineBreakNewLineBreaks"/> value.
        /// </summary>
        /// <param name="value">The number value.</param>
        /// <returns>Current builder.</returns>
        public FinancialExtraOptionsBuilder LineBreakNewLineBreaks(int value)
        {
            // This is the number of previous lines a close must exceed before the line reverses;
            // the default is 3.
            Object.LineBreakNewLineBreaks = value;
            return this;
        }

        /// <summary>
        /// Set the <see cref="FinancialExtraOptions.RenkoFields"/> value.
        /// </summary>
        /// <param name="value">The enum value.</param>
        /// <returns>Current builder.</returns>
        public FinancialExtraOptionsBuilder RenkoFields(DataFields value)
        {
            // This chooses which price field Renko bricks are built from.
            Object.RenkoFields = value;
            return this;
        }

        /// <summary>
        /// Set the <see cref="FinancialExtraOptions.RenkoRangeMode"/> value.
        /// </summary>
        /// <param name="value">The enum value.</param>
        /// <returns>Current builder.</returns>
        public FinancialExtraOptionsBuilder RenkoRangeMode(RangeMode value)
        {
            // This controls how RenkoBoxSize is read.
            Object.RenkoRangeMode = value;
            return this;
        }

        /// <summary>
        /// Set the <see cref="FinancialExtraOptions.RenkoBoxSize"/> value.
        /// </summary>
        /// <param name="value">The number value.</param>
        /// <returns>Current builder.</returns>
        public FinancialExtraOptionsBuilder RenkoBoxSize(int value)
        {
            // An int is stored without checking, and the default is 14. A value of zero or a
            // negative number is passed through unchanged.
            Object.RenkoBoxSize = value;
            return this;
        }

        /// <summary>
        /// Set the <see cref="FinancialExtraOptions.PointAndFigureBoxSize"/> value.
        /// </summary>
        /// <param name="value">The number value.</param>
        /// <returns>Current builder.</returns>
        public FinancialExtraOptionsBuilder PointAndFigureBoxSize(int value)
        {
            // The box height in price units; the default is 1. Only whole numbers are possible
            // because the type is int.
            Object.PointAndFigureBoxSize = value;
            return this;
        }

        /// <summary>
        /// Set the <see cref="FinancialExtraOptions.PointAndFigureReversal"/> value.
        /// </summary>
        /// <param name="value">The number value.</param>
        /// <returns>Current builder.</returns>
        public FinancialExtraOptionsBuilder PointAndFigureReversal(int value)
        {
            // The number of boxes needed to reverse. With a box size of 1 and a reversal of 3, a
            // move of 3 units starts a new column.
            Object.PointAndFigureReversal = value;
            return this;
        }

        /// <summary>
        /// Set the <see cref="FinancialExtraOptions.PointAndFigurePeriod"/> value.
        /// </summary>
        /// <param name="value">The number value.</param>
        /// <returns>Current builder.</returns>
        public FinancialExtraOptionsBuilder PointAndFigurePeriod(int value)
        {
            // The default period is 20. How it is used depends on the PointAndFigureScaling
            // setting.
            Object.PointAndFigurePeriod = value;
            return this;
        }

        /// <summary>
        /// Set the <see cref="FinancialExtraOptions.PointAndFigureFields"/> value.
        /// </summary>
        /// <param name="value">The enum value.</param>
        /// <returns>Current builder.</returns>
        public FinancialExtraOptionsBuilder PointAndFigureFields(DataFields value)
        {
            // This chooses the field point-and-figure reads; the default is Close.
            Object.PointAndFigureFields = value;
            return this;
        }

        /// <summary>
        /// Set the <see cref="FinancialExtraOptions.PointAndFigureScaling"/> value.
        /// </summary>
        /// <param name="value">The enum value.</param>
        /// <returns>Current builder.</returns>
        public FinancialExtraOptionsBuilder PointAndFigureScaling(PointAndFigureScaling value)
        {
            // The default scaling is Traditional.
            Object.PointAndFigureScaling = value;
            return this;
        }
    }
}
