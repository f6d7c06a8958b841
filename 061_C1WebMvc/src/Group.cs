namespace C1.Web.Mvc
{
    using C1.Web.Mvc.Serialization;

    /// <summary>
    /// Represents the people who share same traits.
    /// </summary>
    public abstract class Group
    {
        internal Group()
        {
            // Constructor is internal, so only this assembly can derive groups.
            Initialize();
        }

        private void Initialize()
        {
        }
    }
}
