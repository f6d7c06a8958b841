using System.ComponentModel;
using System.Globalization;

namespace C1.C1DataExtender
{
    /// <summary>
    /// Represents the base implementation controller for VDL Expressions.
    /// </summary>
    /// <remarks>
    /// Defines the VDL Expression ability to handle VDL specific expressions as external implementation.
    /// It shouldn't be used directly.
    /// </remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class VDLExpressionImplBase : ExpressionImplBase
    {
        /// <summary>
        /// Plain state with no validation. Whatever evaluates the expression must assign Row,
        /// Locale and IgnoreCase before evaluating. Until then Row and Locale are null and
        /// IgnoreCase is false.
        /// </summary>
        private IRowAccessor _row;
        private CultureInfo _culture;
        private bool _ignoreCase;

        /// <summary>
        /// Gets or sets <see cref="IRowAccessor"/> for which expression is evaluated.
        /// </summary>
        /// <value>
        /// The <see cref="IRowAccessor"/> for which expression is evaluated.
        /// </value>
        public IRowAccessor Row
        {
            get { return _row; }
            set { _row = value; }
        }

        /// <summary>
        /// Gets or sets culture which is used in evaluation.
        /// </summary>
        /// <value>Culture which is used in evaluation.
        /// </value>
        public CultureInfo Locale
        {
            get { return _culture; }
            set { _culture = value; }
        }

        /// <summary>
        ///  Gets or sets a value indicating whether string comparison is case-insensitive.
        /// </summary>
        /// <value>
        /// true when string comparison is case-insensitive otherwise false.
        /// </value>
        public bool IgnoreCase
        {
            get { return _ignoreCase; }
            set { _ignoreCase = value; }
        }
    }
}
