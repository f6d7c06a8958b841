/*
 * Carries the settings for the Kagi, Line Break, Renko and Point and Figure chart types, grouped
 * by name prefix; FinancialChartBuilder.Options edits an instance through
 * FinancialExtraOptionsBuilder.
 */
using System.ComponentModel;

namespace C1.Web.Mvc.Finance
{
    public class FinancialExtraOptions
    {
        /// <summary>
        /// The constructor is internal, so code outside this assembly gets an instance from an
        /// owner, such as the Options object that FinancialChartBuilder passes to its builder.
        /// </summary>
        internal FinancialExtraOptions() // To support object initializer scenario
        {
            // Defaults are set here and each one matches the DefaultValue attribute on its
            // property, so a change to one needs the same change to the other.
            Initialize();
        }

        private void Initialize()
        {
            KagiFields = DataFields.Close;
            KagiRangeMode = RangeMode.Fixed;
            KagiReversalAmount = 14;
            LineBreakNewLineBreaks = 3;
            RenkoFields = DataFields.Close;
            RenkoRangeMode = RangeMode.Fixed;
            RenkoBoxSize = 14;
            PointAndFigureBoxSize = 1;
            PointAndFigureReversal = 3;
            PointAndFigurePeriod = 20;
            PointAndFigureFields = DataFields.Close;
            PointAndFigureScaling = PointAndFigureScaling.Traditional;
        }

        /// <summary>
        /// Kagi and Renko each keep their own DataFields and RangeMode values, so changing one
        /// chart type's settings leaves the other's as they were.
        /// </summary>
        [DefaultValue(DataFields.Close)]
        public DataFields KagiFields { get; set; }

        [DefaultValue(RangeMode.Fixed)]
        public RangeMode KagiRangeMode { get; set; }

        [DefaultValue(14)]
        public int KagiReversalAmount { get; set; }

        [DefaultValue(3)]
        public int LineBreakNewLineBreaks { get; set; }

        [DefaultValue(DataFields.Close)]
        public DataFields RenkoFields { get; set; }

        [DefaultValue(RangeMode.Fixed)]
        public RangeMode RenkoRangeMode { get; set; }

        [DefaultValue(14)]
        public int RenkoBoxSize { get; set; }

        [DefaultValue(1)]
        public int PointAndFigureBoxSize { get; set; }

        [DefaultValue(3)]
        public int PointAndFigureReversal { get; set; }

        [DefaultValue(20)]
        public int PointAndFigurePeriod { get; set; }

        [DefaultValue(DataFields.Close)]
        public DataFields PointAndFigureFields { get; set; }

        [DefaultValue(PointAndFigureScaling.Traditional)]
        public PointAndFigureScaling PointAndFigureScaling { get; set; }
    }
}
