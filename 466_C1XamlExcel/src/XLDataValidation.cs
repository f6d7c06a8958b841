using System;
using System.Collections.Generic;

namespace C1.Xaml.Excel
{
	/// <summary>
	/// Represents settings that control data validation for cells.
	/// </summary>
	public class XLDataValidation
	{
		/// <summary>
		/// Both formulas stay null until a setter runs; the getters then report an empty string
		/// instead of null.
		/// </summary>
		BiffFormula formula1;
		BiffFormula formula2;

		/// <summary>
		/// Initializes new instance of the <see cref="XLDataValidation" /> object with specified book.
		/// </summary>
		/// <param name="book">(<see cref="C1XLBook" />) that owns the <see cref="XLDataValidation" />.</param>
		public XLDataValidation(C1XLBook book)
		{
			// A book is required because every formula set later is tokenized against this book.
			if (book == null)
				throw new ArgumentNullException("book");
			// The range collection is created before Book is assigned, so it must not read Book
			// while being constructed.
			Ranges = new XLDataValidationRangeCollection(this);
			ValidationType = XLValidationType.None;
			Operator = XLComparisonOperator.NoComparision;
			Book = book;
		}

		/// <summary>
		/// Gets provider's instance (see <see cref="C1XLBook" />)
		/// </summary>
		public C1XLBook Book { get; private set; }

		/// <summary>
		/// Gets or sets the value that determines whether the entry in a cell is valid.
		/// </summary>
		/// <value>The value specifies <see cref="XLValidationType" /> enumeration value.</value>
		public XLValidationType ValidationType { get; set; }

		/// <summary>
		/// Gets or sets the value that determines the comparison that is performed between the value in the cell and the values that are obtained from the formulas.
		/// </summary>
		/// <value>The value specifies <see cref="XLComparisonOperator" /> enumeration value.</value>
		public XLComparisonOperator Operator { get; set; }

        /// <summary>
        /// Gets or sets the value that determines whether the validation operates ignoring case of letters.
        /// </summary>
        public bool TextLookup { get; set; }

        /// <summary>
        /// Gets or sets the value that determines whether empty (null) values are allowed.
        /// </summary>
        /// <value>False by default.</value>
        public bool AllowBlank { get; set; }

		/// <summary>
		/// Gets or sets the value that determines whether to show or hide the prompt while the cell that has the condition is current.
		/// </summary>
		/// <value>False by default.</value>
		public bool ShowInputMessage { get; set; }

		/// <summary>
		/// Gets or sets the value that determines whether to show or hide the error message when invalid data is entered.
		/// </summary>
		/// <value>False by default.</value>
		public bool ShowErrorMessage { get; set; }

		/// <summary>
		/// Gets or sets the value that determines whether to show or hide the drop-down arrow in the cell that has the condition while that cell is current.
		/// </summary>
		/// <value>False by default.</value>
		public bool HideDropDown { get; set; }

		/// <summary>
		/// Gets or sets the value that sets the behavior that occurs when the user makes an entry in the current cell that does not conform to the validation criteria.
		/// </summary>
		/// <value>The value specifies <see cref="XLErrorStyle" /> enumeration value.</value>
		public XLErrorStyle ErrorStyle { get; set; }

		/// <summary>
		/// Gets or sets the value that indicates the title in the error message.
		/// </summary>
		public string ErrorTitle { get; set; }

		/// <summary>
		/// Gets or sets the value that indicates the error message that is displayed when the user makes an invalid entry.
		/// </summary>
		public string Error { get; set; }

		/// <summary>
		/// Gets or sets the value that indicates the title in the pop-up message.
		/// </summary>
		public string PromptTitle { get; set; }

		/// <summary>
		/// Gets or sets the value that indicates the text that is displayed when a user selects a cell that has this condition applied to it.
		/// </summary>
		public string Prompt { get; set; }

		/// <summary>
		/// Gets or sets the value that determines the IME convention that is used.
		/// </summary>
		/// <value>The value specifies <see cref="IMEModeType" /> enumeration value.</value>
		public IMEModeType IMEMode { get; set; }

		/// <summary>
		/// Gets or sets the first formula.
		/// The formula to evaluate for the condition that a user specifies. This formula is required for all data validation conditions.
		/// </summary>
		public string FirstFormula
		{
			get
			{
				if (formula1 == null)
					return String.Empty;
				return formula1.Text;
			}
			set
			{
				// Each set replaces the whole formula object, so tokens from an earlier value
				// never carry over.
				formula1 = new BiffFormula(Book);
				// The text is parsed as a data-validation formula; a value the parser rejects
				// leaves formula1 already replaced by an empty formula.
				var tokens = BiffFormula.ToStack(Book, value, FormulaType.DataValidation);
				formula1.Tokens = tokens.ToArray();
			}
		}

		/// <summary>
		/// Gets or sets the second formula.
		/// The formula to evaluate for the condition that a user specifies. This formula is optional, based on whether you specify Between or NotBetween as the comparison operator.
		/// </summary>
		public string SecondFormula
		{
			get
			{
				if (formula2 == null)
					return String.Empty;
				return formula2.Text;
			}
			set
			{
				formula2 = new BiffFormula(Book);
				var tokens = BiffFormula.ToStack(Book, value, FormulaType.DataValidation);
				formula2.Tokens = tokens.ToArray();
			}
		}

        /// <summary>
        /// Gets or sets ranges of cells that this <see cref="XLDataValidation" /> applied to.
        /// </summary>
        public XLDataValidationRangeCollection Ranges { get; private set; }
		
		/// <summary>
		/// Clones present <see cref="XLDataValidation" /> instance.
		/// </summary>
		/// <returns>Created instance of the <see cref="XLDataValidation" />.</returns>
		public XLDataValidation Clone()
		{
			// The clone gets a Ranges collection of its own; it shares both formula objects with
			// this instance.
			XLDataValidation clone = (XLDataValidation)base.MemberwiseClone();
			clone.Ranges = new XLDataValidationRangeCollection(clone);
			clone.Ranges.ToughRecalc = Ranges.ToughRecalc;
			foreach (XLRange range in Ranges)
			{
				clone.Ranges.Add(range);
			}
			return clone;
		}

        /// <summary>
        /// Applies to list validation whose first formula is a single non-empty string token; that
        /// case turns TextLookup on.
        /// </summary>
        internal void Init()
        {
            if (ValidationType == XLValidationType.List && formula1 != null && formula1.Tokens.Length == 1)
            {
                var stoken = formula1.Tokens[0] as Tokens.StringToken;
                if (stoken != null && stoken.Value.Length > 0)
                {
                    TextLookup = true;
                    // The value is assigned back to itself; any effect depends on the token's own
                    // setter.
                    stoken.Value = stoken.Value;
                }
            }
        }
	}
}
