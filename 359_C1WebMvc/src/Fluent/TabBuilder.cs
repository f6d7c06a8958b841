namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// The builder of a tab of a <see cref="TabPanel"/> (written from its caller, the tab panel builder's tab list).
    /// </summary>
    public class TabBuilder : BaseBuilder<Tab, TabBuilder>
    {
        public TabBuilder(Tab tab)
            : base(tab)
        {
        }
    }
}
