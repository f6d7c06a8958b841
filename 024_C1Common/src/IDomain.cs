namespace C1.Common
{
    /// <summary>
    /// IDomain describes interface for Domain in DADescription component
    /// </summary>
    public interface IDomain : IRepositoryItem
    {
        /// <summary>
        /// Whether the domain accepts database null values.
        /// </summary>
        bool AllowDbNull {get;}
    }
}
