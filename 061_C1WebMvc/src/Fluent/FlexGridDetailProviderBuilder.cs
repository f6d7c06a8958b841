using C1.Web.Mvc.Grid;
using C1.Web.Mvc.GridDetail;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Builder for <see cref="FlexGridDetailProvider{T}" /> enabling fluent configuration.
    /// </summary>
    /// <typeparam name="T">Type of the concrete DetailProvider control.</typeparam>
    public class FlexGridDetailProviderBuilder<T> : ExtenderBuilder<FlexGridDetailProvider<T>, FlexGridDetailProviderBuilder<T>>
    {
        /// <summary>
        /// Create the HTML to be displayed in detail rows.
        /// </summary>
        /// <param name="value">Value of the CreateDetailCell property.</param>
        /// <returns>FlexGridDetailProviderBuilder object</returns>
        public FlexGridDetailProviderBuilder<T> CreateDetailCell(string value)
        {
            // The string is stored as given and is not checked or parsed here. Each setter returns
            // this same builder, so calls can be chained and a later call to the same method
            // replaces the earlier value.
            Object.CreateDetailCell = value;
            return this;
        }

        /// <summary>
        /// Specifies the visibility mode for the row details.
        /// </summary>
        /// <param name="value">Value of the DetailVisibilityMode property.</param>
        /// <returns>FlexGridDetailProviderBuilder object</returns>
        public FlexGridDetailProviderBuilder<T> DetailVisibilityMode(C1.Web.Mvc.Grid.DetailVisibilityMode value)
        {
            // Whatever enum value the caller passes is stored as is; nothing here checks it
            // against the other detail settings.
            Object.DetailVisibilityMode = value;
            return this;
        }

        /// <summary>
        /// The maximum height in pixels of the detail cells (zero for unlimited).
        /// </summary>
        /// <param name="value">Value of the MaxHeight property.</param>
        /// <returns>FlexGridDetailProviderBuilder object</returns>
        public FlexGridDetailProviderBuilder<T> MaxHeight(int value)
        {
            // The value is not range-checked here, so a negative number is stored just as a
            // positive one would be.
            Object.MaxHeight = value;
            return this;
        }

        /// <summary>
        /// Indicates whether a detail row should be attached to a given row.
        /// </summary>
        /// <param name="value">Value of the RowHasDetail property.</param>
        /// <returns>FlexGridDetailProviderBuilder object</returns>
        public FlexGridDetailProviderBuilder<T> RowHasDetail(string value)
        {
            // Stored as a plain string with no check here; empty or null is passed through
            // unchanged.
            Object.RowHasDetail = value;
            return this;
        }

        /// <summary>
        /// When using the detailRowTemplateContent property to generate the detail row content, value of the detailRowTemplateContent property indicates the id of the script element that holds the template.
        /// </summary>
        /// <param name="value">Value of the DetailRowTemplateId property.</param>
        /// <returns>FlexGridDetailProviderBuilder object</returns>
        public FlexGridDetailProviderBuilder<T> DetailRowTemplateId(string value)
        {
            // Only the id is stored. No check is made here that an element with this id exists, or
            // that DetailRowTemplateContent is left unset.
            Object.DetailRowTemplateId = value;
            return this;
        }

        /// <summary>
        /// When you create DetailProvider by declarative syntax, value of the detailRowTemplateContent property specifies the script template for the detail rows.
        /// </summary>
        /// <param name="value">Value of the DetailRowTemplateContent property.</param>
        /// <returns>FlexGridDetailProviderBuilder object</returns>
        public FlexGridDetailProviderBuilder<T> DetailRowTemplateContent(string value)
        {
            // Setting both this and DetailRowTemplateId is not prevented here; each value is kept
            // independently.
            Object.DetailRowTemplateContent = value;
            return this;
        }

        /// <summary>
        /// Dispose detail row content.
        /// </summary>
        /// <param name="value">Value of the DisposeDetailCell property.</param>
        /// <returns>FlexGridDetailProviderBuilder object</returns>
        public FlexGridDetailProviderBuilder<T> DisposeDetailCell(string value)
        {
            // Stored unvalidated, like the other string settings on this builder.
            Object.DisposeDetailCell = value;
            return this;
        }

        /// <summary>
        /// Indicates whether the details should be animated when expanded or collapsed.
        /// </summary>
        /// <param name="value">Value of the IsAnimated property.</param>
        /// <returns>FlexGridDetailProviderBuilder object</returns>
        public FlexGridDetailProviderBuilder<T> IsAnimated(bool value)
        {
            // Only the flag is recorded; this builder has no code of its own that animates
            // anything.
            Object.IsAnimated = value;
            return this;
        }

        /// <summary>
        /// Specifies whether to expand or collapse the detail when pressing the enter key.
        /// </summary>
        /// <param name="value">Value of the KeyActionEnter property.</param>
        /// <returns>FlexGridDetailProviderBuilder object</returns>
        public FlexGridDetailProviderBuilder<T> KeyActionEnter(C1.Web.Mvc.GridDetail.KeyAction value)
        {
            // The chosen enum value is stored as given, with no check here.
            Object.KeyActionEnter = value;
            return this;
        }

        #region ** constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="FlexGridDetailProviderBuilder&lt;T&gt;" /> class.
        /// </summary>
        /// <param name="extender">The <see cref="FlexGridDetailProvider{T}" /> extender to configure.</param>
        public FlexGridDetailProviderBuilder(FlexGridDetailProvider<T> extender) : base(extender)
        {
        }
        #endregion
    }
}
