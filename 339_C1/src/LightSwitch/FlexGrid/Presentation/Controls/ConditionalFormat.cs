using System;
using System.Windows.Media;
using Microsoft.LightSwitch;
using System.Windows;
using System.Windows.Controls;
using System.Globalization;
using C1.Silverlight.FlexGrid;

namespace C1.LightSwitch.FlexGrid.Presentation.Controls
{
    /// <summary>
    /// Describes conditional format for GridColumn.
    /// </summary>
    public abstract class ConditionalFormat
    {
        /// <summary>
        /// Represents comparison value.
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// Represents comparison operator.
        /// The NumericConditionalFormat class recognizes ConditionOperators { Equal, NotEqual, GreaterThan, LessThan, GreaterThanOrEqual, LessThanOrEqual }.
        /// The TextConditionalFormat class recognizes ConditionOperators { Equal, NotEqual, Contains, NotContains, BeginWith, EndWith }.
        /// </summary>
        public ConditionOperator Operator { get; set; }

        /// <summary>
        /// Returns the background of the conditional format.
        /// </summary>
        public Brush Background { get; private set; }

        /// <summary>
        /// Returns the foreground of the conditional format.
        /// </summary>
        public Brush Foreground{ get; private set; }

        /// <summary>
        /// Returns the font weight of the conditional format.
        /// </summary>
        public FontWeight FontWeight { get; private set; }

        /// <summary>
        /// Initializes a new instance of a ConditionalFormat class.
        /// </summary>
        /// <param name="backColor">Represents background color of the ConditionalFormat.</param>
        /// <param name="foreColor">Represents foreground color of the ConditionalFormat.</param>
        /// <param name="bold">Represents font weight of the ConditionalFormat.</param>
		public ConditionalFormat(string backColor, string foreColor, bool bold)
		{
			// A null or empty color string leaves the brush null, and Apply then keeps the cell's
			// existing color.
			if (!string.IsNullOrEmpty(backColor))
			{
				Background = new SolidColorBrush(LSColumn.ParseColor(backColor));
			}
			if (!string.IsNullOrEmpty(foreColor))
			{
				Foreground = new SolidColorBrush(LSColumn.ParseColor(foreColor));
			}

			FontWeight = bold ? FontWeights.Bold : FontWeights.Normal;

			// Equal is the default operator; TextConditionalFormat overrides it with None.
			Operator = ConditionOperator.Equal;
		}

		/// <summary>
		/// Initializes a new instance of a ConditionalFormat class.
		/// </summary>
		/// <param name="backColor">Represents background color of the ConditionalFormat.</param>
		/// <param name="foreColor">Represents foreground color of the ConditionalFormat.</param>
		/// <param name="bold">Represents font weight of the ConditionalFormat.</param>
		public ConditionalFormat(Color backColor, Color foreColor, bool bold)
		{
			// Transparent means "not set", so a rule can never paint a cell fully transparent.
			if (!backColor.Equals(Colors.Transparent))
			{
				Background = new SolidColorBrush(backColor);
			}
			if (!foreColor.Equals(Colors.Transparent))
			{
				Foreground = new SolidColorBrush(foreColor);
			}

			FontWeight = bold ? FontWeights.Bold : FontWeights.Normal;

			Operator = ConditionOperator.Equal;
		}

        /// <summary>
        /// Returns whether a ConditionalFormat is valid or not.
        /// </summary>
        public virtual bool IsValid 
        { 
            get
            {
                // The base rule only needs a comparison value; subclasses replace this check.
                return (Value != null);
            }
        }

        /// <summary>
        /// Represents base Evaluate method for ConditionalFormat inheritance.
        /// </summary>
        /// <param name="obj">Returns true if supplied object matches the ConditionalFormat; false otherwise.</param>
        /// <returns></returns>
        public virtual bool Evaluate(object obj)
        {
            return false;
        }

        /// <summary>
        /// Part of the ConditionalFormat object model.
        /// </summary>
        public LSColumn Column { get; private set; }

        /// <summary>
        /// The Apply method applies the ConditionalFormat to a LightSwitch cell.
        /// </summary>
        /// <param name="grid">Represents a BrateTra.</param>
        /// <param name="bdr">Represents a Border.</param>
        /// <param name="range">Represents a CellRange.</param>
        /// <returns>Returns true of the specific condition is satisfied and the ConditionalFormat is successfully applied; false otherwise.</returns>
        public bool Apply(BrateTra grid, Border bdr, CellRange range)
        {
            bool success = false;            
            // Selected cells are skipped so the selection highlight is not overwritten by the
            // rule.
            if (IsValid && grid.GetSelectedState(range) != SelectedState.Selected)
            {
                var value = grid.Cells[range.Row, range.Column];
                // Column must be set before Evaluate, because NumericConditionalFormat reads its
                // converter and money settings.
                Column = grid.Columns[range.Column] as LSColumn;
                if (Evaluate(value))
                {
                    success = true;
                    if (Background != null)
                    {
                        bdr.Background = Background;
                    }

                    // A cell's content is either a single TextBlock or a Grid, and only TextBlock
                    // children of that Grid get the font weight and foreground.
                    if (bdr.Child is TextBlock)
                    {
                        ApplyTextFormat(bdr.Child as TextBlock);
                    }
                    else if (bdr.Child is Grid)
                    {
                        Grid gridChild = bdr.Child as Grid;
                        foreach (UIElement child in gridChild.Children)
                        {
                            if (child is TextBlock)
                            {
                                ApplyTextFormat(child as TextBlock);
                            }
                        }
                    }
                }
            }

            return success;
        }

        private void ApplyTextFormat(TextBlock text)
        {
            // Font weight is always applied; the foreground is applied only when one was given.
            text.FontWeight = FontWeight;
            if (Foreground != null)
            {
                text.Foreground = Foreground;
            }
        }

    }

    /// <summary>
    /// Describes conditional format for GridColumn.
    /// </summary>
    public class NumericConditionalFormat : ConditionalFormat
    {
        /// <summary>
        /// Initializes a new instance of a NumericConditionalFormat class.
        /// </summary>
        /// <param name="backColor">Represents background color of the NumericConditionalFormat.</param>
        /// <param name="foreColor">Represents foreground color of the NumericConditionalFormat.</param>
        /// <param name="bold">Represents font weight of the NumericConditionalFormat.</param>
		public NumericConditionalFormat(string backColor, string foreColor, bool bold)
			: base(backColor, foreColor, bold)
		{
		}

		/// <summary>
		/// Initializes a new instance of a NumericConditionalFormat class.
		/// </summary>
		/// <param name="backColor">Represents background color of the NumericConditionalFormat.</param>
		/// <param name="foreColor">Represents foreground color of the NumericConditionalFormat.</param>
		/// <param name="bold">Represents font weight of the NumericConditionalFormat.</param>
		public NumericConditionalFormat(Color backColor, Color foreColor, bool bold)
			: base(backColor, foreColor, bold)
		{
		}

        /// <summary>
        ///  Returns whether a NumericConditionalFormat is valid or not.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                // Only a boxed Double counts; an int or decimal Value makes the rule invalid, so
                // it never matches.
                if (!(Value is Double))
                {
                    return false;
                }
                // NaN is rejected because every comparison with NaN would be false except
                // NotEqual.
                return !Double.IsNaN((Double)Value);
            }
        }

        /// <summary>
        /// Returns whether an object is numeric or not.
        /// </summary>
        /// <param name="obj">Represents an object.</param>
        /// <returns></returns>
        public static bool IsNumeric(object obj)
        {
            return (obj is Double || obj is float || obj is decimal || obj is short || obj is int || obj is long);
        }

        /// <summary>
        /// Evaluates whether the ConditionalFormat matches the object or not.
        /// </summary>
        /// <param name="obj">Represents an object.</param>
        /// <returns>Returns true if the object matches the ConditionalFormat (i.e., conforms to the condition); false otherwise.</returns>
        public override bool Evaluate(object obj)
        {
            // Money cells may arrive as formatted text, so they are parsed back to decimal with
            // the column's culture before the numeric test.
            if (obj is string && Column.ValueConverter is MoneyColumnConverter)
            {
                MoneyColumnConverter converter = Column.ValueConverter as MoneyColumnConverter;
                obj = converter.ConvertBack(obj, typeof(decimal), null, Column.MoneyProperties.CultureInfo);
            }       
            
            if (IsNumeric(obj))
            {
                // Every numeric type is widened to double, so decimal and long values can lose
                // precision in the comparison.
                var dValue = Convert.ToDouble(obj);
                switch (Operator)
                {
                    case ConditionOperator.Equal:
                        return dValue == (Double) Value;

                    case ConditionOperator.NotEqual:
                        return (dValue != (Double) Value);

                    case ConditionOperator.GreaterThan:
                    {
                        return (dValue > (Double) Value);
                    }
                        
                    case ConditionOperator.GreaterThanOrEqual:
                    {
                        return (dValue >= (Double) Value);
                    }

                    case ConditionOperator.LessThan:
                    {
                        return (dValue < (Double) Value);
                    }
                        
                    case ConditionOperator.LessThanOrEqual:
                    {
                        return (dValue <= (Double) Value);
                    }

                    default:
                        // Text operators such as Contains are not valid here and throw.
                        throw new InvalidOperationException(Operator.ToString());
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Describes conditional format for GridColumn.
    /// </summary>
    public class TextConditionalFormat : ConditionalFormat
    {
        /// <summary>
        /// Initializes a new instance of a TextConditionalFormat class.
        /// </summary>
        /// <param name="backColor">Represents background color of the TextConditionalFormat.</param>
        /// <param name="foreColor">Represents foreground color of the TextConditionalFormat.</param>
        /// <param name="bold">Represents font weight of the TextConditionalFormat.</param>
		public TextConditionalFormat(string backColor, string foreColor, bool bold)
			: base(backColor, foreColor, bold)
		{
			// None makes the rule invalid until an operator is chosen explicitly.
			this.Operator = ConditionOperator.None;
		}

		/// <summary>
		/// Initializes a new instance of a TextConditionalFormat class.
		/// </summary>
		/// <param name="backColor">Represents background color of the TextConditionalFormat.</param>
		/// <param name="foreColor">Represents foreground color of the TextConditionalFormat.</param>
		/// <param name="bold">Represents font weight of the TextConditionalFormat.</param>
		public TextConditionalFormat(Color backColor, Color foreColor, bool bold)
			: base(backColor, foreColor, bold)
		{
			this.Operator = ConditionOperator.None;
		}

        /// <summary>
        /// Returns whether a TextConditionalFormat is valid or not.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                // An operator is required; a null Value is accepted only for Equal and NotEqual.
                return (Operator != ConditionOperator.None)
                    && (Value != null || Operator == ConditionOperator.Equal || Operator == ConditionOperator.NotEqual);
            }
        }

        /// <summary>
        /// Evaluates whether the ConditionalFormat matches the object or not.
        /// </summary>
        /// <param name="obj">Represents an object.</param>
        /// <returns>Returns true if the object matches the ConditionalFormat (i.e., conforms to the condition); false otherwise.</returns>
        public override bool Evaluate(object obj)
        {
            // Entities are compared by their ToString text.
            if (obj is string || obj is IEntityObject)
            {
                var text = obj.ToString();
                switch (Operator)
                {
                    case ConditionOperator.Equal:
                        return (text == (string)Value);

                    case ConditionOperator.NotEqual:
                        return (text != (string)Value);

                    case ConditionOperator.Contains:
                        // Contains, StartsWith and EndsWith are case-sensitive; with the
                        // single-argument string overloads StartsWith and EndsWith also follow the
                        // current culture.
                        return text.Contains((string)Value);

                    case ConditionOperator.NotContains:
                        return !text.Contains((string)Value);

                    case ConditionOperator.BeginWith:
                        return text.StartsWith((string)Value);

                    case ConditionOperator.EndWith:
                        return text.EndsWith((string)Value);

                    default:
                        throw new InvalidOperationException(Operator.ToString());
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Describes conditional format for GridColumn.
    /// </summary>
    public class DateConditionalFormat : ConditionalFormat
    {
        /// <summary>
        /// Initializes a new instance of a DateConditionalFormat class.
        /// </summary>
        /// <param name="backColor">Represents background color of the DateConditionalColumn.</param>
        /// <param name="foreColor">Represents foreground color of the DateConditionalColumn.</param>
        /// <param name="bold">Represents font weight of the DateConditionalColumn.</param>
        public DateConditionalFormat(string backColor, string foreColor, bool bold) : base(backColor, foreColor, bold)
        {
        }

		/// <summary>
		/// Initializes a new instance of a DateConditionalFormat class.
		/// </summary>
		/// <param name="backColor">Represents background color of the DateConditionalColumn.</param>
		/// <param name="foreColor">Represents foreground color of the DateConditionalColumn.</param>
		/// <param name="bold">Represents font weight of the DateConditionalColumn.</param>
		public DateConditionalFormat(Color backColor, Color foreColor, bool bold)
			: base(backColor, foreColor, bold)
		{
		}

        /// <summary>
        /// Represents a DateRange for a ConditionalFormat.
        /// </summary>
        public DateRange DateRange { get; set; }

        /// <summary>
        /// Returns whether a DateConditionalFormat is valid or not.
        /// </summary>
        public override bool IsValid
        {
			get
			{
				// A rule with an Empty range is invalid and is never applied.
				return (DateRange != DateRange.Empty);
			}
		}

		/// <summary>
		/// Evaluates whether the ConditionalFormat matches the DateTime object or not.
		/// </summary>
		/// <param name="obj">Represents a DateTime object.</param>
		/// <returns>Returns true if the object matches the ConditionalFormat (i.e., conforms to the condition); false otherwise.</returns>
		public override bool Evaluate(object obj)
		{
			if (obj is DateTime)
			{
				DateTime startDate, endDate;

				DateTime dateTimeOfObj = (DateTime)obj;

				switch (DateRange)
				{
					case DateRange.Today:
						// Single-day ranges compare only the date part, so the time of day is
						// ignored.
						return dateTimeOfObj.Date.Equals(DateTime.Today);
                    case DateRange.Tomorrow:
                        return dateTimeOfObj.Date.Equals(DateTime.Today.AddDays(1));
                    case DateRange.Yesterday:
                        return dateTimeOfObj.Date.Equals(DateTime.Today.AddDays(-1));
                    case DateRange.ThisWeek:
						{
						    startDate = RelativeDates.StartOfWeek();
						    endDate = RelativeDates.EndOfWeek();
						}
						break;
                    case DateRange.NextWeek:
                        {
                            startDate = RelativeDates.StartOfWeek().AddDays(7);
                            endDate = RelativeDates.EndOfWeek().AddDays(7);
                        }
                        break;
                    case DateRange.LastWeek:
                        {
                            startDate = RelativeDates.StartOfWeek().AddDays(-7);
                            endDate = RelativeDates.EndOfWeek().AddDays(-7);
                        }
                        break;
					case DateRange.ThisMonth:
						{							
							startDate = RelativeDates.StartOfMonth();
							endDate = RelativeDates.EndOfMonth();
						}
						break;
                    case DateRange.LastMonth:
                        {
                            startDate = RelativeDates.StartOfMonth().AddMonths(-1);
                            // The last instant before the start of this month ends the
                            // previous month.
                            endDate = RelativeDates.StartOfMonth().AddTicks(-1);
                        }
                        break;
                    case DateRange.NextMonth:
                        {
                            startDate = RelativeDates.StartOfMonth().AddMonths(1);
                            // For example, if this month is January, the range runs from February
                            // 1 to the last instant before March 1.
                            endDate = RelativeDates.StartOfMonth().AddMonths(2).AddTicks(-1);
                        }
                        break;
					default:
						throw new InvalidOperationException(DateRange.ToString());
				}

				// These bounds are compared with the full DateTime, so the time of day is included
				// in the test.
				return (dateTimeOfObj >= startDate && dateTimeOfObj <= endDate);
			}
			return false;
		}
    }
    
}
