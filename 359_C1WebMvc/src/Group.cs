namespace C1.Web.Mvc
{
    /// <summary>
    /// Defines the base class of the groups in a tile layout.
    /// </summary>
    public abstract class Group
    {
        #region ctor
        /// <summary>
        /// Internal, so group types can only be defined in this assembly.
        /// </summary>
        internal Group()
        {
            Initialize();
        }
        #endregion ctor

        private void Initialize()
        {
        }
    }
}
