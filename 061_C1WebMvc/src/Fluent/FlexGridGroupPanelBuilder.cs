using C1.Web.Mvc.Grid;
using System;
using System.ComponentModel;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Builder for <see cref="FlexGridGroupPanel{T}" /> enabling fluent configuration.
    /// </summary>
    /// <typeparam name="T">Type of the concrete GroupPanel control.</typeparam>
    public class FlexGridGroupPanelBuilder<T> : ExtenderBuilder<FlexGridGroupPanel<T>, FlexGridGroupPanelBuilder<T>>
    {
        /// <summary>
        /// Specifies the maximum number of groups that can be created.
        /// </summary>
        /// <param name="value">Value of the MaxGroups property.</param>
        /// <returns>FlexGridGroupPanelBuilder object</returns>
        public FlexGridGroupPanelBuilder<T> MaxGroups(int value)
        {
            // No lower or upper bound is enforced here; zero and negative values are stored
            // unchanged.
            Object.MaxGroups = value;
            return this;
        }

        /// <summary>
        /// Indicates whether to keep columns in place after creating a group.
        /// </summary>
        /// <param name="value">Value of the HideGroupedColumns property.</param>
        /// <returns>FlexGridGroupPanelBuilder object</returns>
        public FlexGridGroupPanelBuilder<T> HideGroupedColumns(bool value)
        {
            // Only the flag is set; columns are not hidden or moved by this builder.
            Object.HideGroupedColumns = value;
            return this;
        }

        /// <summary>
        /// Message to show on the drop area.
        /// </summary>
        /// <param name="value">Value of the Placeholder property.</param>
        /// <returns>FlexGridGroupPanelBuilder object</returns>
        public FlexGridGroupPanelBuilder<T> Placeholder(string value)
        {
            // A null or empty message is stored as given.
            Object.Placeholder = value;
            return this;
        }

        /// <summary>
        /// Indicates whether this FlexGridGroupPanel would be disabled when initializing.
        /// </summary>
        /// <param name="value">Value of the IsDisabled property.</param>
        /// <returns>FlexGridGroupPanelBuilder object</returns>
        public FlexGridGroupPanelBuilder<T> IsDisabled(bool value)
        {
            // Only the initial state is recorded here; nothing in this builder changes it later.
            Object.IsDisabled = value;
            return this;
        }

        /// <summary>
        /// Description of create new group function.
        /// Function should return string which will be used as group name.
        /// </summary>
        /// <param name="value">Value of the GroupDescriptionCreator property.</param>
        /// <returns>FlexGridGroupPanelBuilder object</returns>
        public virtual FlexGridGroupPanelBuilder<T> GroupDescriptionCreator(string value)
        {
            // Unlike the other setters, this one is virtual, so a derived builder may replace how
            // the value is stored.
            Object.GroupDescriptionCreator = value;
            return this;
        }

        #region ** constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="FlexGridGroupPanelBuilder&lt;T&gt;" /> class.
        /// </summary>
        /// <param name="extender">The <see cref="FlexGridGroupPanel{T}" /> extender to configure.</param>
        public FlexGridGroupPanelBuilder(FlexGridGroupPanel<T> extender) : base(extender)
        {
        }
        #endregion
        /// <summary>
        /// Sets the <see cref="FlexGridGroupPanel{T}.Selector"/> property for <see cref="FlexGridGroupPanel{T}"/>.
        /// </summary>
        [Obsolete("Use ShowGroupPanel(selector) instead.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public FlexGridGroupPanelBuilder<T> Selector(string value)
        {
            // Kept so older calls still compile. The attributes hide it from IntelliSense and make
            // the compiler warn at each use.
            Object.Selector = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="FlexGridGroupPanel{T}.Filter"/> property for <see cref="FlexGridGroupPanel{T}"/>.
        /// </summary>
        /// <remarks>
        /// Configuration is the same as <see cref="FlexGridBuilder{T}.Filter(Action{FlexGridFilterBuilder{T}})"/>.
        /// </remarks>
        /// <param name="builder">Action that takes a <see cref="FlexGridFilterBuilder{T}"/> as parameter.</param>
        public FlexGridGroupPanelBuilder<T> Filter(Action<FlexGridFilterBuilder<T>> builder)
        {
            // The action runs at once, against a builder wrapping the panel's existing Filter
            // object, so its changes land on that object. A null action throws a
            // NullReferenceException when it is invoked.
            builder(new FlexGridFilterBuilder<T>(Object.Filter));
            return this;
        }
    }
}
