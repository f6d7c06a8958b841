namespace C1.Common
{
    /// <summary>
    /// IRepositoryItem describes general interface of the DADescription component repository item
    /// </summary>
    public interface IRepositoryItem
    {
        /// <summary>
        /// Name identifying the item in its repository.
        /// </summary>
        string Name {get;}
    }
}
