/*
 * Enumerates the read, create, update, delete and batch-edit commands of a collection view.
 */
namespace C1.Web.Mvc.CollectionView
{
    public enum CommandType
    {
        Read = 0,
        Create = 1,
        Update = 2,
        Delete = 3,
        BatchEdit = 4
    }
}
