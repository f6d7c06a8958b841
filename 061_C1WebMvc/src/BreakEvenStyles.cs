// Written from its callers (the BreakEven series and BreakEvenStylesBuilder): the styles of a break-even chart's
// lines and areas, each an SVGStyle made on first read (the builder edits it in place), as WaterfallStyles holds its.
namespace C1.Web.Mvc
{
    /// <summary>
    /// Defines the styles of the BreakEven series' parts.
    /// </summary>
    public class BreakEvenStyles
    {
        private SVGStyle _fixedCost;
        private SVGStyle _variableCost;
        private SVGStyle _totalCost;
        private SVGStyle _salesRevenue;
        private SVGStyle _safetyMargin;
        private SVGStyle _marginalProfit;
        private SVGStyle _breakEven;

        /// <summary>Gets or sets the style of the fixed cost.</summary>
        public SVGStyle FixedCost { get { return _fixedCost ?? (_fixedCost = new SVGStyle()); } set { _fixedCost = value; } }

        /// <summary>Gets or sets the style of the variable cost.</summary>
        public SVGStyle VariableCost { get { return _variableCost ?? (_variableCost = new SVGStyle()); } set { _variableCost = value; } }

        /// <summary>Gets or sets the style of the total cost.</summary>
        public SVGStyle TotalCost { get { return _totalCost ?? (_totalCost = new SVGStyle()); } set { _totalCost = value; } }

        /// <summary>Gets or sets the style of the sales revenue.</summary>
        public SVGStyle SalesRevenue { get { return _salesRevenue ?? (_salesRevenue = new SVGStyle()); } set { _salesRevenue = value; } }

        /// <summary>Gets or sets the style of the safety margin.</summary>
        public SVGStyle SafetyMargin { get { return _safetyMargin ?? (_safetyMargin = new SVGStyle()); } set { _safetyMargin = value; } }

        /// <summary>Gets or sets the style of the marginal profit.</summary>
        public SVGStyle MarginalProfit { get { return _marginalProfit ?? (_marginalProfit = new SVGStyle()); } set { _marginalProfit = value; } }

        /// <summary>Gets or sets the style of the break-even point.</summary>
        public SVGStyle BreakEven { get { return _breakEven ?? (_breakEven = new SVGStyle()); } set { _breakEven = value; } }
    }
}
