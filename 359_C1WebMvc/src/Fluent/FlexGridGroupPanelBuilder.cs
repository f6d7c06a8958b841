using System;
using System.ComponentModel;
using C1.Web.Mvc.WebResources;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Defines a builder class for <see cref="FlexGridGroupPanel&lt;T&gt;"/>.
    /// </summary>
    public class FlexGridGroupPanelBuilder<T> : ExtenderBuilder<FlexGridGroupPanel<T>, FlexGridGroupPanelBuilder<T>>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FlexGridGroupPanelBuilder&lt;T&gt;"/> class.
        /// </summary>
        /// <param name="extender">The object to be configured.</param>
        public FlexGridGroupPanelBuilder(FlexGridGroupPanel<T> extender) :
            base(extender)
        {
        }

        /// <summary>
        /// Sets the <see cref="FlexGridGroupPanel&lt;T&gt;.Selector"/> property ">
        /// that gets the CSS selector identifying the element to turn into a group panel.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <returns>The current builder.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use ShowGroupPanel(selector) instead.")]
        public FlexGridGroupPanelBuilder<T> Selector(string value)
        {
            // ShowGroupPanel passes its selector to the constructor before the build action runs.
            // A call here therefore overwrites that selector.
            this.Object.Selector = value;
            return this;
        }

        /// <summary>
        /// Configures the <see cref="FlexGridGroupPanel&lt;T&gt;.Filter"/> property ">
        /// that gets the filter for filtering groups.
        /// </summary>
        /// <param name="builder">The builder action.</param>
        /// <returns>The current builder.</returns>
        public FlexGridGroupPanelBuilder<T> Filter(Action<FlexGridFilterBuilder<T>> builder)
        {
            // The action edits the panel's own Filter object in place. That object is separate
            // from any filter added to the grid with Filterable.
            builder(new FlexGridFilterBuilder<T>(this.Object.Filter));
            return this;
        }

        /// <summary>
        /// Sets the <see cref="FlexGridGroupPanel&lt;T&gt;.MaxGroups"/> property ">
        /// that gets or sets the maximum number of groups that can be dragged into the panel.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <returns>The current builder.</returns>
        public FlexGridGroupPanelBuilder<T> MaxGroups(int value)
        {
            // Stored as given; there is no check for zero or negative counts.
            this.Object.MaxGroups = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="FlexGridGroupPanel&lt;T&gt;.HideGroupedColumns"/> property ">
        /// that gets or sets a value indicating whether to hide grouped columns.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <returns>The current builder.</returns>
        public FlexGridGroupPanelBuilder<T> HideGroupedColumns(bool value)
        {
            this.Object.HideGroupedColumns = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="FlexGridGroupPanel&lt;T&gt;.Placeholder"/> property ">
        /// that gets or sets the placeholder text to show inside the panel when empty.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <returns>The current builder.</returns>
        public FlexGridGroupPanelBuilder<T> Placeholder(string value)
        {
            // The text is stored as given; null and empty are not treated specially here.
            this.Object.Placeholder = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="FlexGridGroupPanel&lt;T&gt;.IsDisabled"/> property ">
        /// that gets or sets a value indicating whether a panel is disabled.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <returns>The current builder.</returns>
        public FlexGridGroupPanelBuilder<T> IsDisabled(bool value)
        {
            this.Object.IsDisabled = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="FlexGridGroupPanel&lt;T&gt;.GroupDescriptionCreator"/> property ">
        /// that gets a callback function which will be called to create the description for each group.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <returns>The current builder.</returns>
        public virtual FlexGridGroupPanelBuilder<T> GroupDescriptionCreator(string value)
        {
            // Virtual so a derived builder can change how the callback name is applied. Only the
            // name is stored.
            this.Object.GroupDescriptionCreator = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="FlexGridGroupPanel&lt;T&gt;.ShowDragGlyphs"/> property ">
        /// that gets or sets a value indicating whether the panel's items should show drag glyphs.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <returns>The current builder.</returns>
        public FlexGridGroupPanelBuilder<T> ShowDragGlyphs(bool value)
        {
            this.Object.ShowDragGlyphs = value;
            return this;
        }
    }
}
