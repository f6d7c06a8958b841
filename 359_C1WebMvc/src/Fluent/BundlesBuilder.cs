namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// The base class of the builders which register script bundles.
    /// </summary>
    public abstract class BundlesBuilder : HideObjectMembers
    {
        /// <summary>
        /// Internal construction ties every bundle builder to a single Scripts instance. All
        /// registrations go into that instance's OwnerTypes list.
        /// </summary>
        internal BundlesBuilder(Scripts scripts)
        {
            Scripts = scripts;
        }

        internal Scripts Scripts { get; private set; }
    }
}
