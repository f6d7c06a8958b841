/*
 * Fluent configuration for an Accordion control. Each setter writes one property on the wrapped
 * control and returns the same builder, so calls chain and a later call to the same setter
 * overwrites an earlier one. Panes are added through a ListItemFactory that appends to the
 * control's own Panes list, so each new pane is created and configured in the order the callback
 * adds it.
 */
using System;

namespace C1.Web.Mvc.Fluent
{
    public class AccordionBuilder : ControlBuilder<Accordion, AccordionBuilder>
    {
        /// <summary>
        /// Tabs builds exactly the same factory over the same Object.Panes list as Panes does, so
        /// the two can be mixed and both append to one list.
        /// </summary>
        [Obsolete("Use the Panes property instead")]
        public virtual AccordionBuilder Tabs(Action<ListItemFactory<AccordionPane, AccordionPaneBuilder>> build)
        {
            // Each call gets a new factory, but the factory writes into the existing Object.Panes
            // list, so calling Tabs or Panes twice appends to the panes already there instead of
            // replacing them.
            build(new ListItemFactory<AccordionPane, AccordionPaneBuilder>(Object.Panes, () => new AccordionPane(), t => new AccordionPaneBuilder(t)));
            return this;
        }
        public virtual AccordionBuilder Panes(Action<ListItemFactory<AccordionPane, AccordionPaneBuilder>> build)
        {
            build(new ListItemFactory<AccordionPane, AccordionPaneBuilder>(Object.Panes, () => new AccordionPane(), t => new AccordionPaneBuilder(t)));
            return this;
        }
        public AccordionBuilder(Accordion component) : base(component) { }

        public AccordionBuilder SelectedIndex(int value)
        {
            Object.SelectedIndex = value;
            return this;
        }

        public AccordionBuilder IsAnimated(bool value)
        {
            Object.IsAnimated = value;
            return this;
        }

        public AccordionBuilder ShowIcons(bool value)
        {
            Object.ShowIcons = value;
            return this;
        }

        public AccordionBuilder AutoSwitch(bool value)
        {
            Object.AutoSwitch = value;
            return this;
        }

        public AccordionBuilder AllowCollapseAll(bool value)
        {
            Object.AllowCollapseAll = value;
            return this;
        }

        public AccordionBuilder AllowExpandMany(bool value)
        {
            Object.AllowExpandMany = value;
            return this;
        }

        public AccordionBuilder OnClientSelectedIndexChanged(string value)
        {
            Object.OnClientSelectedIndexChanged = value;
            return this;
        }

    }
}
