using System.Collections;

namespace C1.Common
{
    /// <summary>
    /// IRepositorySet describes general interface of the DADescription component repository set of IRepositoryItem
    /// </summary>
    public interface IRepositorySet
    {
        string Name{get;}
        RepositoryTypeEnum RepositoryType{get;}
        /// <summary>
        /// Holds the set's repository items; RepositoryType tells their kind.
        /// </summary>
        IList List{get;}
    }

    /// <summary>
    /// Domain is the only kind of repository set defined.
    /// </summary>
    public enum RepositoryTypeEnum
    {
        Domain
    }
}
