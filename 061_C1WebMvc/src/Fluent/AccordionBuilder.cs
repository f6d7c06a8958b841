using System;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Defines fluent interface for <see cref="Accordion"/> control.
    /// </summary>
    public class AccordionBuilder : ControlBuilder<Accordion, AccordionBuilder>
    {
        /// <summary>
        /// Configure tabs.
        /// </summary>
        /// <param name="build">The function to configure items.</param>
        /// <returns>The builder object.</returns>
        public virtual AccordionBuilder Tabs(Action<ListItemFactory<AccordionPane, AccordionPaneBuilder>> build)
        {
            // Each pane the factory creates is added to Object.Panes, so calling Tabs twice
            // appends to the existing panes rather than replacing them.
            build(new ListItemFactory<AccordionPane, AccordionPaneBuilder>(Object.Panes, () => new AccordionPane(), (t) => new AccordionPaneBuilder(t)));
            return this;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AccordionBuilder" /> class.
        /// </summary>
        /// <param name="component">The component.</param>
        public AccordionBuilder(Accordion component) : base(component) { }

        /// <summary>
        /// Sets the <see cref="Accordion.SelectedIndex" />.
        /// </summary>
        /// <param name="value"><see cref="Accordion.SelectedIndex" />.</param>
        public AccordionBuilder SelectedIndex(int value)
        {
            // The index is stored as given, with no range check against the number of panes.
            Object.SelectedIndex = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="Accordion.IsAnimated" />.
        /// </summary>
        /// <param name="value"><see cref="Accordion.IsAnimated" />.</param>
        public AccordionBuilder IsAnimated(bool value)
        {
            Object.IsAnimated = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="Accordion.ShowIcons" />.
        /// </summary>
        /// <param name="value"><see cref="Accordion.ShowIcons" />.</param>
        public AccordionBuilder ShowIcons(bool value)
        {
            Object.ShowIcons = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="Accordion.AutoSwitch" />.
        /// </summary>
        /// <param name="value"><see cref="Accordion.AutoSwitch" />.</param>
        public AccordionBuilder AutoSwitch(bool value)
        {
            Object.AutoSwitch = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="Accordion.AllowCollapseAll" />.
        /// </summary>
        /// <param name="value"><see cref="Accordion.AllowCollapseAll" />.</param>
        public AccordionBuilder AllowCollapseAll(bool value)
        {
            Object.AllowCollapseAll = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="Accordion.AllowExpandMany" />.
        /// </summary>
        /// <param name="value"><see cref="Accordion.AllowExpandMany" />.</param>
        public AccordionBuilder AllowExpandMany(bool value)
        {
            Object.AllowExpandMany = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="Accordion.OnClientSelectedIndexChanged" />.
        /// </summary>
        /// <param name="value"><see cref="Accordion.OnClientSelectedIndexChanged" />.</param>
        public AccordionBuilder OnClientSelectedIndexChanged(string value)
        {
            // This is the name of a client-side callback, not server code, and it is stored as a
            // string.
            Object.OnClientSelectedIndexChanged = value;
            return this;
        }
    }
}
